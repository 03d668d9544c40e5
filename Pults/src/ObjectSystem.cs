/*
 * Shows one object's group of pults in a WinForms window: a combo box picks one pult, and the
 * window rebuilds its sensor panel from that pult's structure and copies the pult's sensor data
 * into it. Link-state methods mark pults as lost or restored, keep a loss flag per pult in
 * ErConnPultStates, and report the result through label2, whose back colour also serves as the
 * object's stored connection state. The window also builds Modbus RTU request frames that read and
 * write each pult's registers from its address and function maps. A non-map window can hold a
 * ParentObject that many updates are mirrored into. A map window holds a ReferencedObject whose
 * state a 500 ms timer copies in. ListObjectPults, ListAdress, ErConnPultStates and the combo
 * items are filled together by AddPult and are matched by index throughout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml.Serialization;
using TypesAndInterfaces;
using SensorControls;
using System.Linq;

namespace Pults
{
    public sealed class ObjectSystem : FarObjectForm, ISystemObject, IManualCloseable
    {
        /// <summary>
        /// Records only the last value read or written; the getter re-reads the rich text box each
        /// time, so the box holds the real text.
        /// </summary>
        private string prtextZametki1;
        [Category("Свойства пульта")]
        [Description("Заметки на вкладке №1")]
        public string textZametki1
        {
            get
            {
                prtextZametki1 = this.richTextBoxZametki1.Text;
                return prtextZametki1;
            }
            // The setter also writes the parent window's box, so text set through the property
            // shows in both windows; a parent attached later does not receive text set earlier.
            set
            {
                prtextZametki1 = value;
                this.richTextBoxZametki1.Text = value;
                if (ParentObject != null)
                {
                    ParentObject.richTextBoxZametki1.Text = value;
                }
            }
        }

        private string prtextZametki2;
        [Category("Свойства пульта")]
        [Description("Заметки на вкладке №2")]
        public string textZametki2
        {
            get
            {
                prtextZametki2 = this.richTextBoxZametki2.Text;
                return prtextZametki2;
            }
            set
            {
                prtextZametki2 = value;
                this.richTextBoxZametki2.Text = value;
                if (ParentObject != null)
                {
                    ParentObject.richTextBoxZametki2.Text = value;
                }
            }
        }

        private string prtextZametki3;
        [Category("Свойства пульта")]
        [Description("Заметки на вкладке №3")]
        public string textZametki3
        {
            get
            {
                prtextZametki3 = this.richTextBoxZametki3.Text;
                return prtextZametki3;
            }
            set
            {
                prtextZametki3 = value;
                this.richTextBoxZametki3.Text = value;
                if (ParentObject != null)
                {
                    ParentObject.richTextBoxZametki3.Text = value;
                }
            }
        }

        /// <summary>
        /// These are static, so every ObjectSystem shares them; the set ending in 2 is overwritten
        /// at run time by SetNoUSDConnection, SetNoUSOConnection and SetNoPSIConnection.
        /// </summary>
        public static string PSI_STATE_NORMAL = "Норма";
        public static string PSI_STATE_NOPSI = "НЕТ";
        public static string PSI_STATE_NOUSD = "УСД";
        public static string PSI_STATE_NOUSO = "УСО";

        public static string PSI_STATE_NORMAL1 = "Норма";
        public static string PSI_STATE_NOPSI1 = "НЕМАЄ";
        public static string PSI_STATE_NOUSD1 = "ПЗД";
        public static string PSI_STATE_NOUSO1 = "ПЗО";

        public static string PSI_STATE_NORMAL2 = "ОК";
        public static string PSI_STATE_NOPSI2 = "НЕМАЄ";

        /// <summary>
        /// NOUSD2 and NOUSO2 start with the same text, so until a setter changes one of them,
        /// SetOkUSOConnection and SetOkUSDConnection both match the same label text.
        /// </summary>
        public static string PSI_STATE_NOUSD2 = "н";
        public static string PSI_STATE_NOUSO2 = "н";

        #region Поля 
        /// <summary>
        /// Pult addresses in the same order as ListObjectPults, so IndexOf on an address gives the
        /// pult's index and its combo position.
        /// </summary>
        public List<int> ListAdress = new List<int>();
        public List<IPult> ListObjectPults = new List<IPult>();
        /// <summary>
        /// Sensor controls now on panelSensors, one for each visible sensor of the selected pult;
        /// SetPultStruct rebuilds the list on every selection change.
        /// </summary>
        private List<ListElementSensor> ListOfSensors = new List<ListElementSensor>();
        /// <summary>
        /// Register addresses taken from the selected pult's structure; UpdateAtAdr pairs its
        /// entries with stored values by position.
        /// </summary>
        private List<int> MapAdrList = new List<int>();
        /// <summary>
        /// SetPultStruct fills it with one zero for each MapAdrList entry.
        /// </summary>
        private List<int> MapValueList = new List<int>();
        /// <summary>
        /// Number of entries in ListOfSensors; AddSensor uses it as the index of the sensor just
        /// added, so it must equal ListOfSensors.Count.
        /// </summary>
        public int iSensorsCount;
        /// <summary>
        /// Form and sensor panel heights taken in the constructor; SetPultStruct resets to them
        /// before laying out new sensors.
        /// </summary>
        public int StartHeight;
        public int psHeight;
        /// <summary>
        /// Stays -1 until a pult is selected, then holds the address of the selected pult.
        /// </summary>
        public int SelectedAdr = -1;
        public int UsoAdr = -1;
        public int UsdAdr1 = -1;
        public int UsdAdr2 = -1;
        public string Metka = "";
        public bool IsOnMap = false;
        public string NameObject = "";
        private MapaObjectConnectionStates prConnState;
        /// <summary>
        /// Y position for the next sensor added; it starts from startSensorLocation and grows by
        /// each sensor's height plus one.
        /// </summary>
        public int SensorLocation;
        public int startSensorLocation = 2;
        /// <summary>
        /// Ten slots, one per pult index, each a list of [address, value] pairs; AddDataToValues
        /// and UpdateAtAdr index it by pult position, so only the first ten pults have a slot.
        /// </summary>
        public List<int[]>[] ArrayValuesAllObjects = new List<int[]>[10];
        /// <summary>
        /// Used only when IsMapPult is false: a second window whose labels, flags, combo and
        /// sensors many methods here update along with this one.
        /// </summary>
        ObjectSystem ParentObject;
        /// <summary>
        /// Used only when IsMapPult is true: the window whose connection state
        /// UpdateFromReferencedObject copies on each timer tick.
        /// </summary>
        ObjectSystem ReferencedObject;
        public bool IsCanGenControl = false;
        public int TimeFromLastRequest = 0;
        public int lastUpdatedAdr = -1;
        /// <summary>
        /// Raised just before the code changes the combo selection; the selection handler then
        /// skips the ListUpdates bookkeeping and lowers the flag.
        /// </summary>
        public bool UpdateComboFromProg = false;
        /// <summary>
        /// SetNoPSIConnection builds it as ': ' followed by [address]; for each lost pult and
        /// appends it to the status label.
        /// </summary>
        public string TextErPults = "";
        /// <summary>
        /// Started in OnLoad with a 500 ms interval; stopped on a real close and in Dispose.
        /// </summary>
        Timer UpdateReferencedObjectTimer = new Timer();
        /// <summary>
        /// Decides whether the getters and setters use ParentObject or ReferencedObject, and adds
        /// the map prefix to the title.
        /// </summary>
        private bool IsMapPult;

        /// <summary>
        /// Количество УСД в посылке
        /// </summary> 
        public int NumberUSD = -1;
        /// <summary>
        /// Номер в котором УСО в УСД
        /// </summary>
        public int NumberUsoInUSD = -1;
        /// <summary> Массив состояний err_conn на пультах</summary>
        public List<bool> ErConnPultStates = new List<bool>();
        /// <summary>
        /// Лист со всеми посылками по данному объекту для чтения
        /// </summary>
        public List<byte[]> PacksForReadObject = new List<byte[]>();
        /// <summary>
        /// Лист с посылками по одному ПСИ для чтения
        /// </summary>
        public List<byte[]> PacksForReadOnePult = new List<byte[]>();
        /// <summary>
        /// Лист со всеми посылками по данному объекту для записи
        /// </summary>
        public List<byte[]> PacksForWriteObject = new List<byte[]>();
        /// <summary>
        /// Лист с посылками по одному ПСИ для записи
        /// </summary>
        public List<byte[]> PacksForWriteOnePult = new List<byte[]>();
        /// <summary> Регистры для записи </summary>
        private Dictionary<int, int> RegsToWrite = new Dictionary<int, int>();

        /// <summary>
        /// Overall alarm level, computed by UpdateAlarm from the pults' map states.
        /// </summary>
        public MapaObjectStates AlarmState = MapaObjectStates.Unknown;
        public bool IsEditable = false;
        private int prMapPultNumObj = -1;
        /// <summary>
        /// Indices of pults selected by UpdateSelected; a selection by the user removes the new
        /// index and old_selected from it.
        /// </summary>
        public List<int> ListUpdates = new List<int>();
        public int old_selected = -1;
        public string AddText = "";
        /// <summary>Адреса ПСИ с потерей связи</summary>
        private List<int> ErConn = new List<int>();

        /// <summary> Начальные данные типов датчиков </summary>
        private List<InitSensorData> CurSensorInitData = new List<InitSensorData>();

        #endregion

        #region Конструктор

        /// <summary>
        /// The layout is created first, then StartHeight and psHeight are read from the designed
        /// sizes before any sensor is added; the notes are cleared while ParentObject is still
        /// null, so only this window's boxes change.
        /// </summary>
        public ObjectSystem()
        {
            this.InitializeComponent();
            this.SetConnectionState(MapaObjectConnectionStates.Unknown);
            // Replaces the array from the field initializer and fills all ten slots, so
            // AddDataToValues never meets a null list.
            ArrayValuesAllObjects = new List<int[]>[10];

            for (int i = 0; i < 10; i++)
                ArrayValuesAllObjects[i] = new List<int[]>();

            this.ComboListPults.SelectedIndexChanged += new EventHandler(ComboListPults_SelectedIndexChanged);
            this.panelSensors.VerticalScroll.Enabled = true;
            this.panelSensors.HorizontalScroll.Enabled = true;
            this.panelSensors.AutoScroll = true;
            StartHeight = this.Height;
            psHeight = this.panelSensors.Height;

            this.buttonOnOFFZametki.FlatAppearance.BorderSize = 0;
            this.FormClosing += new FormClosingEventHandler(ObjectSystem_FormClosing);
            textZametki1 = "";
            textZametki2 = "";
            textZametki3 = "";
            // A gray label marks the unknown state; while it stays Gray, SetConnectionStateString
            // ignores new text.
            label2.BackColor = System.Drawing.Color.Gray;
            label2.Text = "Норма";

            // The title bar buttons are hidden; any close attempt still passes FormClosing, which
            // hides the window unless CanClose or IsEditable is set.
            this.ControlBox = false;
            this.KeyUp += new KeyEventHandler(ObjectSystem_KeyUp);
        }

        #endregion

        #region Функции MapaObject

        /// <summary>Обновление состояния подчиненного объекта</summary>
        private void UpdateReferencedObjectTimer_Tick(object sender, EventArgs e)
        {
            this.UpdateFromReferencedObject();
        }

        public string GetMapMetka()
        {
            return this.Metka;
        }

        public void SetMapMetka(string NewMetka)
        {
            this.Metka = NewMetka;
        }

        public bool GetIsOnMap()
        {
            return this.IsOnMap;
        }

        public void SetIsOnMap(bool newIsOnMap)
        {
            this.IsOnMap = newIsOnMap;
        }

        /// <summary>
        /// Map windows report no parent, even if the field was set before SetIsFastMapPult turned
        /// IsMapPult on.
        /// </summary>
        public ObjectSystem GetParentObject()
        {
            if (!IsMapPult)
            {
                return ParentObject;
            }
            else return null;
        }

        /// <summary>
        /// The timer is detached and stopped before base disposal, so no tick runs against a
        /// disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.UpdateReferencedObjectTimer.Tick -= new EventHandler(UpdateReferencedObjectTimer_Tick);
            this.UpdateReferencedObjectTimer.Stop();
            this.UpdateReferencedObjectTimer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Загрузка данных состояния подчиненного объекта</summary>
        public void UpdateFromReferencedObject()
        {
            if (ReferencedObject == null) return;

            SetConnectionState(ReferencedObject.GetConnectionState());
            // Colour is copied before text: SetConnectionStateString drops text while label2 is
            // Gray, so the referenced text gets through only once a non-gray colour is in place.
            SetConnectionStateColor(ReferencedObject.GetConnectionStateColor());
            SetConnectionStateString(ReferencedObject.GetConnectionStateString());
        }

        /// <summary>
        /// Установить указатель на подчиненный объект
        /// </summary>
        public void SetParentObject(ObjectSystem referencedObject)
        {
            // Ignored for map windows, which use SetReferencedObject instead.
            if (!IsMapPult)
            {
                this.ParentObject = referencedObject;
            }
        }

        /// <summary>
        /// Only map windows return their referenced object; other windows get null.
        /// </summary>
        public ObjectSystem GetReferencedObject()
        {
            if (IsMapPult)
            {
                return this.ReferencedObject;
            }
            else return null;
        }

        public void SetReferencedObject(ObjectSystem referencedObject)
        {
            // Ignored for non-map windows, so SetIsFastMapPult(true) must be called before this.
            if (IsMapPult)
            {
                this.ReferencedObject = referencedObject;
            }
        }

        /// <summary> Разрешает закрытие и закрывает форму</summary>
        public void ManualClose()
        {
            // CanClose must be true before Close, so ObjectSystem_FormClosing lets the close
            // through and stops the timer instead of hiding the window.
            this.CanClose = true;
            this.Close();
        }

        /// <summary> Подтверждает состояние всех пультов</summary>
        public void ConfirmObjectChanges(bool confirmationState)
        {
            //Подтверждает изменения всех своих пультов 
            ListObjectPults.ForEach(item => item.ConfirmChanges(confirmationState));
            // Only sensors that implement IControlledSensor take part; the rest of ListOfSensors
            // is skipped.
            ListOfSensors.Select(item => item.SensorObject).Where(item => item as IControlledSensor != null).OfType<IControlledSensor>()
                .ToList().ForEach(item => item.ConfirmChanges(confirmationState));
            //Подтверждает изменения всех пультов в подчиненном объекте*(если объект включен)
            if (ParentObject != null)
            {
                ParentObject.ListObjectPults.ForEach(item => item.ConfirmChanges(confirmationState));
                ParentObject.ListOfSensors.Select(item => item.SensorObject).Where(item => item as IControlledSensor != null)
                .OfType<IControlledSensor>().ToList().ForEach(item => item.ConfirmChanges(confirmationState));
            }
        }

        /// <summary> Подтверждает состояние всех пультов в пакете адресов</summary>
        public void ConfirmObjectChanges(bool confirmationState, int AdrReg)
        {
            //Подтверждает изменения всех своих пультов 
            ListObjectPults.ForEach(
                item => item.ConfirmChanges(confirmationState, AdrReg)
                );
            // Only controlled sensors whose memory or current register equals AdrReg are
            // confirmed; with AdrReg 40, a sensor on registers 40 and 41 is confirmed and one on
            // 12 and 13 is not.
            ListOfSensors
                .Select(item => item.SensorObject)
                .Where(item => item as IControlledSensor != null)
                .OfType<IControlledSensor>().ToList()
                .Where(item => (item as ISensor).GetRegNumMem() == AdrReg
                                                                        || (item as ISensor).GetRegNumCur() == AdrReg)
                .ToList().ForEach(item => item.ConfirmChanges(confirmationState));
            //Подтверждает изменения всех пультов в подчиненном объекте*(если объект включен)
            if (ParentObject != null)
            {
                ParentObject.ListObjectPults.ForEach(
                    item => item.ConfirmChanges(confirmationState, AdrReg)
                    );
                ParentObject.ListOfSensors
                    .Select(item => item.SensorObject)
                    .Where(item => item as IControlledSensor != null)
                    .OfType<IControlledSensor>().ToList()
                    .Where(item => (item as ISensor).GetRegNumMem() == AdrReg || (item as ISensor).GetRegNumCur() == AdrReg)
                    .ToList().ForEach(item => item.ConfirmChanges(confirmationState));
            }
            // A rejected confirmation redraws the sensors from the pult's data.
            if (!confirmationState)
            {
                this.UpdateSensorStates();
            }
        }

        public bool IsHasPult(IPult pult)
        {
            // Uses List.Contains, so a match depends on the pult's Equals, which by default means
            // the same instance.
            if (ListObjectPults.Contains(pult))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Выбирает первый элемент в списке пультов, если он есть
        /// </summary>
        public void SelectFirstPult()
        {
            // Guards in turn against no pults, no combo and no items before selecting; setting the
            // index raises ComboListPults_SelectedIndexChanged, which also syncs the parent.
            if (ListObjectPults != null)
                if (ListObjectPults.Count > 0)
                    if (ComboListPults != null)
                        if (ComboListPults.Items.Count > 0)
                            ComboListPults.SelectedIndex = 0;
            // The parent's combo is reset on its own, even when this window has no pults.
            if (ParentObject != null)
                if (ParentObject.ComboListPults != null)
                    if (ParentObject.ComboListPults.Items.Count > 0)
                        ParentObject.ComboListPults.SelectedIndex = 0;
        }

        /// <summary>
        /// Text is kept only after the label has left Gray, the unknown colour set in the
        /// constructor.
        /// </summary>
        public void SetConnectionStateString(string newStr)
        {
            if (label2.BackColor != Color.Gray)
            {
                label2.Text = newStr;
            }
        }

        public void SetConnectionStateColor(Color newColor)
        {
            label2.BackColor = newColor;
        }

        /// <summary>
        /// The new text goes into a static field, so SetOkUSDConnection in every window compares
        /// against it.
        /// </summary>
        public void SetNoUSDConnection(string str1)
        {
            PSI_STATE_NOUSD2 = str1;
            SetNoUSOorUSDConnection(this, str1);
            SetNoUSOorUSDConnection(ParentObject, str1);
        }

        private void SetNoUSOorUSDConnection(ObjectSystem objectSys, string str1)
        {
            if (objectSys == null) return;
            Color defColor = new Color();
            defColor = Color.Red;
            // Every console becomes NoConnection, and the label takes the colour of the last console.
            // With no consoles it stays Red.
            foreach (IPult item in objectSys.ListObjectPults)
            {
                item.SetConnectionState(PultConnectionStates.NoConnection);
                item.SetConnectionStateString(str1);
                defColor = item.GetConnectionStateColor();
            }
            objectSys.label2.Text = str1;
            objectSys.label2.BackColor = defColor;
            objectSys.UpdateAlarm();
        }

        /// <summary>
        /// Undoes SetNoUSOorUSDConnection only while the label still shows the same text; any other
        /// text, such as a pult-loss message, leaves the object as it is.
        /// </summary>
        private void SetOkUSOorUSDConnection(ObjectSystem objectSys, string stateString)
        {
            if (objectSys == null) return;

            if (objectSys.label2.Text != stateString) return;

            if (objectSys == null) return;
            // Starts from the current colour, with Red raised to Yellow; each pult then overrides
            // it, so Yellow remains only when the object has no pults.
            Color defColor = objectSys.label2.BackColor;
            if (defColor == Color.Red)
            {
                defColor = Color.Yellow;
            }
            foreach (IPult item in objectSys.ListObjectPults)
            {
                item.SetConnectionState(PultConnectionStates.ConnectionGood);
                defColor = item.GetConnectionStateColor();
            }
            // Every per-pult loss flag is cleared, because the whole line is back.
            for (int i = 0; i < objectSys.ErConnPultStates.Count; i++)
                objectSys.ErConnPultStates[i] = true;
            objectSys.label2.BackColor = defColor;
            objectSys.UpdateAlarm();
        }

        /// <summary>
        /// Compares with the text last passed to SetNoUSOConnection.
        /// </summary>
        public void SetOkUSOConnection()
        {
            SetOkUSOorUSDConnection(this, PSI_STATE_NOUSO2);
            SetOkUSOorUSDConnection(ParentObject, PSI_STATE_NOUSO2);
        }

        public void SetOkUSDConnection()
        {
            SetOkUSOorUSDConnection(this, PSI_STATE_NOUSD2);
            SetOkUSOorUSDConnection(ParentObject, PSI_STATE_NOUSD2);
        }

        public void SetNoUSOConnection(string str1)
        {
            PSI_STATE_NOUSO2 = str1;
            SetNoUSOorUSDConnection(this, str1);
            SetNoUSOorUSDConnection(ParentObject, str1);
        }

        /// <summary>
        /// numPsiInObj is a position in ListObjectPults; a negative value does nothing, and a value
        /// past the end throws.
        /// </summary>
        private void SetNoPSIConnection(ObjectSystem objectSet, string str1, int numPsiInObj)
        {
            if (objectSet == null) return;

            if (numPsiInObj < 0) return;
            objectSet.ListObjectPults[numPsiInObj].SetConnectionState(PultConnectionStates.NoConnection);
            objectSet.ListObjectPults[numPsiInObj].SetConnectionStateString(str1);
            // The flag is written only when the flag list reaches that index.
            if (numPsiInObj < objectSet.ErConnPultStates.Count)
            {
                objectSet.ErConnPultStates[numPsiInObj] = false;
            }
            // Lists every flagged pult by address; for example, flags [true, false, false] for
            // addresses 3, 7 and 9 give ': [7];[9];'.
            if (objectSet.ErConnPultStates.Contains(false))
            {
                objectSet.TextErPults = ": ";
                for (int i = 0; i < objectSet.ErConnPultStates.Count; i++)
                {
                    if (objectSet.ErConnPultStates[i] == false)
                    {
                        objectSet.TextErPults = objectSet.TextErPults
                            + "[" + (objectSet.ListObjectPults[i]).GetAdress().ToString() + "];";
                    }
                }
            }
            // The label shows str1 followed by the address list and takes the colour of the lost
            // pult.
            objectSet.label2.Text = str1 + TextErPults;
            objectSet.label2.BackColor = ListObjectPults[numPsiInObj].GetConnectionStateColor();
            objectSet.UpdateAlarm();
        }

        /// <summary> Устанавливает состояние потери связи с ПСИ</summary>
        public void SetNoPSIConnection(string str1, int numPsiInObj)
        {
            PSI_STATE_NOPSI2 = str1;
            SetNoPSIConnection(this, str1, numPsiInObj);
            SetNoPSIConnection(this.ParentObject, str1, numPsiInObj);
        }

        private void SetOKPSIConnection(ObjectSystem objectSys, int numPsiInObj)
        {
            if (objectSys == null) return;

            // Same index rules as SetNoPSIConnection.
            if (numPsiInObj < 0) return;
            var item = objectSys.ListObjectPults[numPsiInObj];
            item.SetConnectionState(PultConnectionStates.ConnectionGood);
            // Only a green pult gets the normal text back; pults of other colours keep their text.
            if (item.GetConnectionStateColor() == Color.Green)
            {
                item.SetConnectionStateString(PSI_STATE_NORMAL);
            }
            if (numPsiInObj < objectSys.ErConnPultStates.Count)
            {
                objectSys.ErConnPultStates[numPsiInObj] = true;
            }
            // The object colour changes only when no pult is still flagged lost: it takes this
            // pult's colour, or Yellow if any pult shows Yellow, so pult colours [Green, Yellow,
            // Green] give Yellow.
            if (!objectSys.ErConnPultStates.Contains(false))
            {
                Color defColor = ListObjectPults[numPsiInObj].GetConnectionStateColor();
                foreach (IPult pult in ListObjectPults)
                {
                    if (pult.GetConnectionStateColor() == Color.Yellow)
                    {
                        defColor = pult.GetConnectionStateColor();
                    }
                }
                objectSys.label2.BackColor = defColor;
            }
            objectSys.UpdateAlarm();
            objectSys.UpdateSensorStates();
            // The text is reset to normal only when the resulting object colour is Green.
            if (objectSys.GetConnectionStateColor() == Color.Green)
            {
                objectSys.SetConnectionStateString(PSI_STATE_NORMAL);
            }
        }

        /// <summary> Устанавливает нормальное состояние связи с ПСИ</summary>
        public void SetOKPSIConnection(int numPsiInObj)
        {
            SetOKPSIConnection(this, numPsiInObj);
            SetOKPSIConnection(this.ParentObject, numPsiInObj);
        }

        /// <summary>
        /// label2's back colour holds the connection state, and these getters read the label
        /// directly.
        /// </summary>
        public Color GetConnectionStateColor()
        {
            return label2.BackColor;
        }

        public string GetObjConnStateString()
        {
            return label2.Text;
        }

        public string GetConnectionStateString()
        {
            return label2.Text;
        }

        /// <summary> Очищает состояние пультов
        /// В глобальном пульте тоже </summary>
        public void ClearPults()
        {
            // The parent is reset first, then this window, with the same steps for both. Every
            // console gets "Норма", and consoles in ConnectionGood have their loss flag cleared
            // and SetOKPSIConnection rerun.
            if (ParentObject != null)
                foreach (IPult item in ParentObject.ListObjectPults)
                {
                    item.ClearState();
                    item.SetConnectionStateString(PSI_STATE_NORMAL1);
                    if (item.GetConnectionState() == PultConnectionStates.ConnectionGood)
                    {
                        // IndexOf relies on ListObjectPults and ErConnPultStates staying aligned,
                        // as AddPult keeps them.
                        ParentObject.ErConnPultStates[ParentObject.ListObjectPults.IndexOf(item)] = true;
                        ParentObject.SetOKPSIConnection(ParentObject.ListObjectPults.IndexOf(item));
                    }
                }

            foreach (IPult item in ListObjectPults)
            {
                item.ClearState();
                item.SetConnectionStateString(PSI_STATE_NORMAL1);
                if (item.GetConnectionState() == PultConnectionStates.ConnectionGood)
                {
                    ErConnPultStates[ListObjectPults.IndexOf(item)] = true;
                    SetOKPSIConnection(ListObjectPults.IndexOf(item));
                }
            }
            UpdateSensorStates();

            // A yellow or yellow-green object is shown as normal after the reset: yellow-green
            // here and green in the parent.
            if (label2.BackColor == Color.Yellow || label2.BackColor == Color.YellowGreen)
            {
                if (ParentObject != null)
                {
                    ParentObject.label2.Text = PSI_STATE_NORMAL1;
                    ParentObject.label2.BackColor = Color.Green;
                }
                label2.Text = PSI_STATE_NORMAL1;
                label2.BackColor = Color.YellowGreen;
            }
            // Index 0 is selected, then the handler is called directly, so the sensor reload runs
            // whether or not setting the index raised the event.
            if (ListObjectPults.Count > 0)
            {
                ComboListPults.SelectedIndex = 0;
                if (ParentObject != null)
                    ComboListPults.SelectedIndex = 0;
            }
            ComboListPults_SelectedIndexChanged(this.ComboListPults, null);
        }

        /// <summary>Обновить состояния управляемых датчиков(подсветка красным)</summary>
        public void UpdateControlSensors()
        {
            // Walks the pult's sensors in step with ListOfSensors: numOfSensors skips indices the
            // pult hides from the object window, and the walk ends past GetNumsOfSensors; it
            // expects ComboListPults.SelectedIndex to be a valid pult index.
            int numOfSensors = -1;
            int numOfSensorOnPult = ListObjectPults[ComboListPults.SelectedIndex].GetNumsOfSensors();
            int i = 0;

            while (i < ListOfSensors.Count)
            {
                while (++numOfSensors <= numOfSensorOnPult && !ListObjectPults[ComboListPults.SelectedIndex].GetIsSensorVisibleOnObjectPult(numOfSensors)) ;
                if (numOfSensors > numOfSensorOnPult) return;

                DiscreteControl discreteControl = ListOfSensors[i].SensorObject as DiscreteControl;
                DiscreteControl pultDiscreteControl = ListObjectPults[ComboListPults.SelectedIndex].GetSensor(numOfSensors) as DiscreteControl;

                AnalogControl analogControl = ListOfSensors[i].SensorObject as AnalogControl;
                AnalogControl pultAnalogControl = ListObjectPults[ComboListPults.SelectedIndex].GetSensor(numOfSensors) as AnalogControl;

                // Copies only when both sides are the same control kind; mismatched pairs are left
                // as they are.
                if (discreteControl != null && pultDiscreteControl != null)
                {
                    discreteControl.MarkedWait.Visible = pultDiscreteControl.MarkedWait.Visible;
                    discreteControl.MarkedWait.BackColor = pultDiscreteControl.MarkedWait.BackColor;
                    discreteControl.isNeedConfirmation = pultDiscreteControl.isNeedConfirmation;
                }

                if (analogControl != null && pultAnalogControl != null)
                {
                    analogControl.MarkedWait.Visible = pultAnalogControl.MarkedWait.Visible;
                    analogControl.MarkedWait.BackColor = pultAnalogControl.MarkedWait.BackColor;
                    analogControl.isNeedConfirmation = pultAnalogControl.isNeedConfirmation;
                }
                i++;
            }
        }

        /// <summary>
        /// Обновляет состояния датчиков на соответствующем пульте
        /// </summary>
        public void UpdateSensorStates()
        {
            this.SuspendLayout();
            int numOfSensors = -1;

            // With no pult selected or an index out of range, layout is resumed before returning
            // so each suspend has its resume.
            if (ComboListPults.SelectedIndex < 0 || ComboListPults.SelectedIndex >= ListObjectPults.Count)
            {
                this.ResumeLayout();
                return;
            }

            int numOfSensorOnPult = ListObjectPults[ComboListPults.SelectedIndex].GetNumsOfSensors();
            int i = 0;

            // Indices 0 through the value from GetNumsOfSensors are probed, inclusive; with
            // visibility [yes, no, yes, yes] on indices 0 to 3, ListOfSensors 0, 1 and 2 are
            // paired with pult sensors 0, 2 and 3.
            while (i < ListOfSensors.Count)
            {
                while (++numOfSensors <= numOfSensorOnPult && !ListObjectPults[ComboListPults.SelectedIndex].GetIsSensorVisibleOnObjectPult(numOfSensors)) ;
                if (numOfSensors > numOfSensorOnPult) break;

                ListOfSensors[i].SensorObject.SetSensorData(ListObjectPults[this.ComboListPults.SelectedIndex].GetSensorData(numOfSensors));

                // The parent gets the same data only while it is visible and when its pult sensor
                // at position i has the same ToString as this window's sensor i.
                if (ParentObject != null && ParentObject.Visible && ParentObject.ListObjectPults[this.ComboListPults.SelectedIndex].GetSensor(i).ToString() == ListOfSensors[i].SensorObject.ToString())
                {
                    ParentObject.SuspendLayout();
                    ((ISensor)ParentObject.ListObjectPults[this.ComboListPults.SelectedIndex].GetSensor(i)).SetSensorData(ListObjectPults[this.ComboListPults.SelectedIndex].GetSensorData(numOfSensors));
                    ParentObject.ResumeLayout();
                }
                i++;
            }
            this.ResumeLayout();
        }

        #region Формирования посылок и анализ данных

        /// <summary>
        /// Возвращает лист с посылками для чтения отдельного ПСИ
        /// </summary>
        /// <param name="pultNumber">Номер ПСИ в листе</param>
        public List<byte[]> GetReadPackForPultInObject(int pultNumber)
        {
            // A fresh list on each call, so a list returned earlier is not changed by later calls.
            this.PacksForReadObject = new List<byte[]>();

            this.FormPacksForReadPultUsingF04(pultNumber);
            if (this.PacksForReadOnePult.Count > 0)
            {
                foreach (byte[] pack in this.PacksForReadOnePult)
                {
                    this.PacksForReadObject.Add(pack);
                }
            }
            // Emptied after copying, so it holds nothing between calls.
            this.PacksForReadOnePult.Clear();

            return this.PacksForReadObject;
        }

        /// <summary>
        /// Возвращает лист с посылками для чтения
        /// </summary>
        public List<byte[]> GetReadPackForObject()
        {
            this.PacksForReadObject = new List<byte[]>();

            // Frames for all pults are joined in pult order.
            for (int i = 0; i < this.ListObjectPults.Count; i++)
            {
                this.FormPacksForReadPultUsingF04(i);
                if (this.PacksForReadOnePult.Count > 0)
                {
                    foreach (byte[] pack in this.PacksForReadOnePult)
                    {
                        this.PacksForReadObject.Add(pack);
                    }
                }
                this.PacksForReadOnePult.Clear();
            }

            return this.PacksForReadObject;
        }

        /// <summary>
        /// Возвращает лист с посылками для записи
        /// </summary>
        public List<byte[]> GetWritePackForObject()
        {
            // A fresh list on each call; it collects write frames for all pults in pult order.
            this.PacksForWriteObject = new List<byte[]>();

            for (int i = 0; i < this.ListObjectPults.Count; i++)
            {
                this.FormPacksForWritePultUsingF06(i);
                if (this.PacksForWriteOnePult.Count > 0)
                {
                    foreach (byte[] pack in this.PacksForWriteOnePult)
                    {
                        this.PacksForWriteObject.Add(pack);
                    }
                }
                this.PacksForWriteOnePult.Clear();
            }

            return this.PacksForWriteObject;
        }

        /// <summary>
        /// Проверяет ипользуемую на пульте карту адресов
        /// </summary>
        /// <param name="Num">Номер пульта в объекте</param>
        /// <returns>Карта линейная</returns>
        public bool VerifyPultAdrMapIsLinery(int Num)
        {
            // Decides whether one block read can cover the pult: every function in the map must
            // match and the addresses, once sorted, must step by exactly one; [5, 3, 4] sorts to
            // [3, 4, 5] and passes, while [3, 5] fails.
            bool isRet = true;
            List<ReadingFunction> listFunctionMap = ListObjectPults[Num].GetFunctionMap();

            if (listFunctionMap == null)
            {
                throw new InvalidOperationException("Карта функций пульта не задана");
            }

            if (listFunctionMap.Count == 0)
            {
                throw new InvalidOperationException("Карта функций пульта пуста");
            }

            // With a single function, the method returns true without checking the address map.
            if (listFunctionMap.Count == 1)
            {
                return true;
            }

            ReadingFunction firstFunction = listFunctionMap[0];
            for (int i = 1; i < listFunctionMap.Count; i++)
            {
                if (listFunctionMap[i] != firstFunction)
                {
                    return false;
                }
            }

            List<int> listAdrMap = this.ListObjectPults[Num].GetAdrMap();
            // Sorts the list that GetAdrMap returns before the step check.
            listAdrMap.Sort();

            if (listAdrMap.Count == 1)
            {
                return isRet;
            }

            for (int i = 0; i < listAdrMap.Count - 1; i++)
            {
                if ((listAdrMap[i + 1] - listAdrMap[i]) != 1)
                {
                    isRet = false;
                }
            }

            return isRet;
        }

        /// <summary>
        /// Формирует лист с посылками для чтения состояния одного пульта
        /// </summary>
        /// <param name="NumPult">Номер ПСИ</param>
        public void FormPacksForReadPultUsingF04(int NumPult)
        {
            byte[] buf;
            byte bHiAdr = 0;
            byte bLoAdr = 0;
            int tempInt;

            // A linear map becomes one Modbus RTU request that reads every register from the first
            // address; otherwise one request is built for each address with a quantity of 1.
            if (VerifyPultAdrMapIsLinery(NumPult))
            {
                // Sized for a Modbus RTU read request: slave address, function code, start
                // register high and low byte, quantity high and low byte, and a two-byte CRC.
                buf = new byte[8];
                buf[0] = Convert.ToByte(ListObjectPults[NumPult].GetAdress());

                // F04 becomes function code 4, which reads input registers; any other function is
                // sent as 3, which reads holding registers.
                if (ListObjectPults[NumPult].GetFunctionMap()[0] == ReadingFunction.F04)
                {
                    buf[1] = 0x04;
                }
                else
                {
                    buf[1] = 0x03;
                }
                try
                {
                    // Splits the first address into high and low bytes: 4660 (0x1234) gives 0x12
                    // and 0x34; above 65535 Convert.ToByte throws, the error box shows, and both
                    // bytes stay 0.
                    tempInt = ListObjectPults[NumPult].GetAdrMap()[0];
                    tempInt >>= 8;
                    bHiAdr = Convert.ToByte(tempInt);
                    tempInt = ListObjectPults[NumPult].GetAdrMap()[0];
                    tempInt &= 0x000000FF;
                    bLoAdr = Convert.ToByte(tempInt);
                }
                catch
                {
                    MessageBox.Show("Ошибка опреобразования номера регистра. \n Число должно быть в диапазоне 0-65535", "Ошибка!");
                }
                buf[2] = bHiAdr;
                buf[3] = bLoAdr;
                // The quantity high byte is always 0, so at most 255 registers fit one request; a
                // longer map makes Convert.ToByte throw, shows the error and leaves the quantity
                // at 0.
                buf[4] = 0;
                try
                {
                    buf[5] = Convert.ToByte(ListObjectPults[NumPult].GetAdrMap().Count);
                }
                catch
                {
                    MessageBox.Show("Ошибка формирования посылки для объекта с адресом: " + this.GetAdress().ToString(), "Ошибка!");
                }
                // Only the six header bytes are passed in; GenerateSendPack returns the frame that
                // replaces buf.
                ModbusRTUPacket crcPacket = new ModbusRTUPacket();
                crcPacket.AddToPacket(buf, 0, 6);
                buf = crcPacket.GenerateSendPack(true);
                this.PacksForReadOnePult = new List<byte[]>();
                this.PacksForReadOnePult.Add(buf);
            }
            else
            {
                // Function codes are read per address, so the function map must be at least as
                // long as the address map.
                this.PacksForReadOnePult = new List<byte[]>();
                for (int i = 0; i < this.ListObjectPults[NumPult].GetAdrMap().Count; i++)
                {
                    buf = new byte[8];
                    buf[0] = Convert.ToByte(ListObjectPults[NumPult].GetAdress());

                    if (ListObjectPults[NumPult].GetFunctionMap()[i] == ReadingFunction.F04)
                    {
                        buf[1] = 0x04;
                    }
                    else
                    {
                        buf[1] = 0x03;
                    }
                    try
                    {
                        // Here a failed conversion leaves the bytes from the previous address in
                        // the frame, because they are declared outside the loop.
                        tempInt = ListObjectPults[NumPult].GetAdrMap()[i];
                        tempInt >>= 8;
                        bHiAdr = Convert.ToByte(tempInt);
                        tempInt = ListObjectPults[NumPult].GetAdrMap()[i];
                        tempInt &= 0x000000FF;
                        bLoAdr = Convert.ToByte(tempInt);
                    }
                    catch
                    {
                        MessageBox.Show("Ошибка опреобразования номера регистра. \n Число должно быть в диапазоне 0-65535", "Ошибка!");
                    }
                    buf[2] = bHiAdr;
                    buf[3] = bLoAdr;
                    buf[4] = 0;
                    // Quantity 1: each request reads one register.
                    buf[5] = 1;
                    ModbusRTUPacket crcPacket = new ModbusRTUPacket();
                    crcPacket.AddToPacket(buf, 0, 6);
                    buf = crcPacket.GenerateSendPack(true);
                    this.PacksForReadOnePult.Add(buf);
                }
            }
        }

        /// <summary>
        /// Формирует лист с посылками для записи состояния одного пульта
        /// </summary>
        /// <param name="NumPult">Номер ПСИ</param>
        public void FormPacksForWritePultUsingF06(int NumPult)
        {
            // Cleared on each call, so a pult with nothing to send yields an empty list.
            PacksForWriteOnePult = new List<byte[]>();
            if (ListObjectPults[NumPult].GetIsHasDataToSend())
            {
                Dictionary<int, ValueWriteReg> regsForSend = new Dictionary<int, ValueWriteReg>();
                List<int> listAdrsToWrite = new List<int>();
                listAdrsToWrite = ListObjectPults[NumPult].GetListAdrsToWrite(); //Список адресов для записи
                regsForSend = ListObjectPults[NumPult].GetRegsWhichNeedChange();
                if (regsForSend.Count > 0)
                {
                    // Counts the dictionary but looks entries up through listAdrsToWrite, so both
                    // must hold the same addresses, with the list fixing the order.
                    for (int i = 0; i < regsForSend.Count; i++)
                    {
                        // FunctionNum 10 goes through GeneratePackF10 with the value split into
                        // high and low byte and a register count of 1; any other number goes
                        // through GeneratePackF06 with the value as it is.
                        if (regsForSend[listAdrsToWrite[i]].FunctionNum == 10)
                        {
                            PacksForWriteOnePult.Add(ModbusRTU
                                .GeneratePackF10(Convert.ToByte(ListObjectPults[NumPult].GetAdress()),
                                listAdrsToWrite[i],
                                new byte[]
                                    {
                                        ModbusRTU.RetHiLowInt16(regsForSend[listAdrsToWrite[i]].Value, true),
                                        ModbusRTU.RetHiLowInt16(regsForSend[listAdrsToWrite[i]].Value,false)
                                    },
                                    1));
                        }
                        else
                        {
                            PacksForWriteOnePult.Add(ModbusRTU
                            .GeneratePackF06(Convert.ToByte(ListObjectPults[NumPult].GetAdress()),
                            listAdrsToWrite[i], regsForSend[listAdrsToWrite[i]].Value));
                        }
                    }
                }
            }
        }



        #endregion

        /// <summary>
        /// Обновляет отображаемый пульт в точности до пульта, в который пришли данные
        /// </summary>
        /// <param name="adr">Адрес пульта</param>
        /// <returns>Тру - пульт есть, иначе - нет</returns>
        public bool UpdateSelected(int adr)
        {
            if (ListAdress.Contains(adr))
            {
                if (ComboListPults.SelectedIndex != ListAdress.IndexOf(adr))
                {
                    // The flag is raised before the change, so the selection handler treats it as
                    // a change from code and leaves ListUpdates alone.
                    UpdateComboFromProg = true;
                    ComboListPults.SelectedIndex = ListAdress.IndexOf(adr);
                    // The pult's index is added to ListUpdates only once.
                    if (!ListUpdates.Contains(ListAdress.IndexOf(adr)))
                    {
                        ListUpdates.Add(ListAdress.IndexOf(adr));
                    }
                    old_selected = ComboListPults.SelectedIndex;
                }
                // Returns true for any known address, whether the selection changed or not.
                return true;
            }
            return false;
        }

        private bool prIsOpenFlip = false;

        public void SetIsOpenFlip(bool NewState)
        {
            // Only a real change runs the button handler, so repeated calls with the same value do
            // not toggle the notes panel back.
            if (this.prIsOpenFlip != NewState)
            {
                this.buttonOnOFFZametki_Click(this, new EventArgs());
                this.prIsOpenFlip = NewState;
            }
        }

        public bool GetIsOpenFlip()
        {
            return this.prIsOpenFlip;
        }

        public string[] GetZametki()
        {
            // Reads through the properties, so the values come from the rich text boxes.
            string[] Spisok = new string[] { this.textZametki1, this.textZametki2, this.textZametki3 };
            return Spisok;
        }

        public void SetZametki(string[] SpisokZametki)
        {
            // Shorter arrays leave the remaining notes unchanged, and extra entries are ignored.
            if (SpisokZametki.Length > 0)
            {
                this.textZametki1 = SpisokZametki[0];
            }
            if (SpisokZametki.Length > 1)
            {
                this.textZametki2 = SpisokZametki[1];
            }
            if (SpisokZametki.Length > 2)
            {
                this.textZametki3 = SpisokZametki[2];
            }
        }

        public void SetConnectionState(MapaObjectConnectionStates ConnState)
        {

        }

        /// <summary>
        /// Link state is read back from the label colour. Gray means Unknown, Red means Error,
        /// Yellow means MemEr and YellowGreen means Good. Any other colour, Green included,
        /// gives Unknown.
        /// </summary>
        public MapaObjectConnectionStates GetConnectionState()
        {
            MapaObjectConnectionStates tempState = MapaObjectConnectionStates.Unknown;
            if (label2.BackColor == Color.Gray)
            {
                tempState = MapaObjectConnectionStates.Unknown;
            }
            if (label2.BackColor == Color.Red)
            {
                tempState = MapaObjectConnectionStates.Error;
            }
            if (label2.BackColor == Color.Yellow)
            {
                tempState = MapaObjectConnectionStates.MemEr;
            }
            if (label2.BackColor == Color.YellowGreen)
            {
                tempState = MapaObjectConnectionStates.Good;
            }
            return tempState;
        }

        public void SetAdress(int Adr)
        {
            this.UsoAdr = Adr;
            if (this.IsMapPult)
            {
                this.AddText = "На карте: ";
            }
            else this.AddText = "";
            // With name N and address 12 the title is 'N [12]', or 'На карте: N [12]' in a map
            // window; -1 gives the unset text instead of a number.
            if (Adr == -1)
            {
                this.Text = this.AddText + this.NameObject + " [не задан УСО]";
            }
            else
            {
                this.Text = this.AddText + this.NameObject + " [" + UsoAdr.ToString() + "]";
            }
        }

        public int GetAdress()
        {
            return UsoAdr;
        }

        public void SetUSD1Adr(int newAdr)
        {
            UsdAdr1 = newAdr;
        }

        public int GetUSD1Adr()
        {
            return UsdAdr1;
        }

        public void SetUSD2Adr(int newAdr)
        {
            UsdAdr2 = newAdr;
        }

        public int GetUSD2Adr()
        {
            return UsdAdr2;
        }

        /// <summary>
        /// Only allows closing; IsEditable is left unchanged.
        /// </summary>
        public void StartEditableMode()
        {
            this.CanClose = true;
        }

        /// <summary>
        /// Shares UsdAdr1 with SetUSD1Adr and GetUSD1Adr.
        /// </summary>
        public void SetUSDAdr(int newAdr)
        {
            UsdAdr1 = newAdr;
        }

        public int GetUSDAdr()
        {
            return UsdAdr1;
        }

        public void SetIsFastMapPult(bool isf) // установка ф-и, что это пульт на карте
        {
            this.IsMapPult = isf;
            if (this.IsMapPult)
            {
                this.AddText = "На карте: ";
            }
            else this.AddText = "";
            // Unlike SetAdress, this method and SetObjectName always put the address number in the
            // title, so -1 shows as [-1].
            this.Text = this.AddText + this.NameObject + " [" + UsoAdr.ToString() + "]";
        }

        public void SetMapPultNumObj(int newNum)
        {
            prMapPultNumObj = newNum;
        }

        public int GetMapPultNumObj()
        {
            return prMapPultNumObj;
        }

        public string GetObjectName()
        {
            return this.NameObject;
        }

        public void SetObjectName(string SetN)
        {
            this.NameObject = SetN;
            if (this.IsMapPult)
            {
                this.AddText = "На карте: ";
            }
            else this.AddText = "";
            this.Text = this.AddText + this.NameObject + " [" + UsoAdr.ToString() + "]";
        }

        public bool AddPult(IPult NewPult)
        {
            bool isAdded;
            try
            {
                this.ListObjectPults.Add(NewPult);
                // Wired so that sent data, forced requests, clears and update requests from the
                // pult redraw this window's sensors.
                this.ListObjectPults[this.ListObjectPults.Count - 1].SendDataEvent += new EventHandler(ObjectSystem_SendDataEvent);
                this.ListObjectPults[this.ListObjectPults.Count - 1].ForceRequest += new EventHandler(ObjectSystem_ForceRequest);
                this.ListObjectPults[this.ListObjectPults.Count - 1].ClearStates += new EventHandler(ObjectSystem_ClearStates);
                this.ListObjectPults[this.ListObjectPults.Count - 1].NeedUpdateP += new EventHandler(ObjectSystem_NeedUpdateP);
                // Address, combo text and loss flag are appended in the pult's order, keeping the
                // four lists aligned by index.
                this.ListAdress.Add(this.ListObjectPults[this.ListObjectPults.Count - 1].GetAdress());
                this.ComboListPults.Items.Add(this.ListObjectPults[this.ListObjectPults.Count - 1].GetPultName() + " [" + this.ListObjectPults[this.ListObjectPults.Count - 1].GetAdress().ToString() + "]");
                this.ComboListPults.ForeColor = Color.Black;
                // The new pult is selected as a change from code, and the selection handler runs
                // here, before the loss flag below is added.
                UpdateComboFromProg = true;
                ComboListPults.SelectedIndex = this.ComboListPults.Items.Count - 1;
                ErConnPultStates.Add(true);
                isAdded = true;
            }
            catch
            {
                // Any exception returns false; entries added before the throw stay in place.
                isAdded = false;
            }
            return isAdded;
        }

        public void RemoveAllPults()
        {
            ListObjectPults.Clear();
            ComboListPults.Items.Clear();
            this.ListAdress.Clear();
            // The selection handler ignores index -1 and does not lower the flag, so the next
            // selection change also counts as a change from code.
            UpdateComboFromProg = true;
            ErConnPultStates.Clear();
        }

        #endregion

        #region Обработка событий

        private void ObjectSystem_NeedUpdateP(object sender, EventArgs e)
        {
            this.UpdateSensorStates();
        }

        private void ObjectSystem_ClearStates(object sender, EventArgs e)
        //Останов на пульте - перерисовывает датчики
        {
            this.UpdateSensorStates();
        }

        private void ObjectSystem_ForceRequest(object sender, EventArgs e)
        //Передает об обновлении состояния датчика - перерисовывает датчики
        {
            // sender is the SendDataStruct, not the pult, and its cthis must be an ISensor.
            SendDataStruct tempLocalData = (SendDataStruct)sender;
            for (int i = 0; i < this.ListOfSensors.Count; i++)
            {
                try
                {
                    bool findRegNumCur = this.ListOfSensors[i].SensorObject.GetRegNumCur() == ((ISensor)tempLocalData.cthis).GetRegNumCur();
                    bool findRegNumMem = this.ListOfSensors[i].SensorObject.GetRegNumMem() == ((ISensor)tempLocalData.cthis).GetRegNumMem();
                    bool findNumCur = this.ListOfSensors[i].SensorObject.GetNumCur() == ((ISensor)tempLocalData.cthis).GetNumCur();
                    bool findNumMem = this.ListOfSensors[i].SensorObject.GetNumMem() == ((ISensor)tempLocalData.cthis).GetNumMem();
                    bool findType = this.ListOfSensors[i].SensorObject.GetType() == ((ISensor)tempLocalData.cthis).GetType();
                    // A sensor gets cState only when its current and memory register numbers, its
                    // current and memory numbers and its runtime type all equal those of cthis; a
                    // failure on one sensor is swallowed and the loop goes on.
                    if (findRegNumCur)
                    {
                        if (findRegNumMem)
                        {
                            if (findNumCur)
                            {
                                if (findNumMem)
                                {
                                    if (findType)
                                    {
                                        this.ListOfSensors[i].SensorObject.SetSensorData(tempLocalData.cState);
                                        this.UpdateControlSensors();
                                    }
                                }
                            }
                        }
                    }
                }
                catch { };
            }
            // After the matching, control markers and all sensor states are refreshed from the
            // selected pult.
            this.UpdateControlSensors();
            this.UpdateSensorStates();
        }

        private bool AddDataToValues(int numPult, int adr, int newvalue)
        {
            // Stores the value for adr in the pult's pair list and reports any change: with [[10,
            // 5]], (10, 5) returns false, (10, 7) updates the pair and returns true, and (11, 3)
            // appends [11, 3] and returns true; numPult must be 0 to 9.
            List<int[]> tempList = ArrayValuesAllObjects[numPult];
            bool IsAdrUpdated = false;
            bool haveNew = false;

            if (tempList.Count > 0)
            {
                for (int i = 0; i < tempList.Count; i++)
                {
                    if (tempList[i][0] == adr)
                    {
                        IsAdrUpdated = true;
                        int[] tmp = new int[2];
                        // tmp ends up as the array already in the list, so the pair changes in
                        // place.
                        tmp = tempList[i];
                        if (tmp[1] != newvalue)
                        {
                            tmp[1] = newvalue;
                            haveNew = true;
                            tempList[i] = tmp;
                        }
                    }
                }
            }
            if (!IsAdrUpdated)
            {
                int[] tmp = new int[2];
                tmp[0] = adr;
                tmp[1] = newvalue;
                haveNew = true;
                tempList.Add(tmp);
            }
            if (haveNew)
                ArrayValuesAllObjects[numPult] = tempList;
            return haveNew;
        }

        public List<int[]>[] GetAllDataArray()
        {
            // Returns the live array, not a copy.
            return ArrayValuesAllObjects;
        }

        public void SetAllDataArray(List<int[]>[] NewV)
        {
            ArrayValuesAllObjects = NewV;
        }

        public AllDataObjConnState GetAllConnState()
        {
            AllDataObjConnState objState = new AllDataObjConnState();
            objState.ConnState = GetConnectionState();
            objState.LineState = label2.Text;
            return objState;
        }

        public void SetDataObjConnState(AllDataObjConnState n)
        {
            SetConnectionState(n.ConnState);
            // The label text is written directly, bypassing the Gray check in
            // SetConnectionStateString; the colour is not restored.
            label2.Text = n.LineState;
            if (ParentObject != null)
            {
                ParentObject.SetConnectionState(n.ConnState);
                ParentObject.label2.Text = n.LineState;
            }
        }

        public void UpdateAtAdr(int SAdr)
        {
            // SAdr must be in ListAdress, and its position picks the value list; each stored pair
            // j is sent as address and value to every sensor whose address list holds
            // MapAdrList[j], so the pairs and MapAdrList match by position.
            for (int j = 0; j < ArrayValuesAllObjects[ListAdress.IndexOf(SAdr)].Count; j++)
            {
                for (int i = 0; i < ListOfSensors.Count; i++)
                {
                    if (ListOfSensors[i].SensorObject is ISensor)
                    {
                        if (ListOfSensors[i].SensorObject.IsAdrInAdrList(MapAdrList[j]))
                        {
                            ListOfSensors[i].SensorObject.SendData(
                                ArrayValuesAllObjects[
                                    ListAdress.IndexOf(SAdr)][j][0],
                                ArrayValuesAllObjects[ListAdress.IndexOf(SAdr)][j][1]
                                );
                        }
                    }
                }
            }
        }

        #endregion

        private void ObjectSystem_SendDataEvent(object sender, EventArgs e)
        {
            this.UpdateSensorStates();
        }

        private void SetIsEditable(bool newstate)
        {
            IsEditable = newstate;
        }

        #region Работа с параметрами панелей

        public void AddSensor(object NewSensor, Type TypeOfSensor)
        {
            // Sensors not visible on the object are dropped; each other sensor is placed at x 2,
            // and with startSensorLocation 2 and 30-pixel sensors the rows sit at 2, 33 and 64.
            if (((ISensor)NewSensor).GetIsSensorVisibleOnObject())
            {
                ListElementSensor TempSensor;
                TempSensor = new ListElementSensor();
                ((Control)NewSensor).BackColor = Color.Transparent;
                TempSensor.TypeSensor = TypeOfSensor;
                TempSensor.SensorObject = (ISensor)NewSensor;
                TempSensor.SensorObject.SetLocation(new Point(2, SensorLocation));
                ListOfSensors.Add(TempSensor);
                // iSensorsCount indexes the entry just added, so it must equal the list count
                // before the Add.
                ListOfSensors[iSensorsCount].SensorObject.ChangeState += new EventHandler(ObjectSystem_ChangeState);
                ListOfSensors[iSensorsCount].SensorObject.UpdateValue += new EventHandler(ObjectSystem_UpdateValue);
                ListOfSensors[iSensorsCount].SensorObject.SendRequest += new EventHandler(ObjectSystem_SendRequest);
                ListOfSensors[iSensorsCount].SensorObject.NeedUpdate += new EventHandler(ObjectSystem_NeedUpdate);
                iSensorsCount++;
                panelSensors.Controls.Add((Control)ListOfSensors[iSensorsCount - 1].SensorObject);
                ((ISensor)NewSensor).SetSensorOnPult();
                SensorLocation += ((Control)ListOfSensors[iSensorsCount - 1].SensorObject).Height + 1;
            }
        }

        private void ObjectSystem_NeedUpdate(object sender, EventArgs e)
        {
        }

        public void RemoveSensor(int Num)
        {
            ListElementSensor TempSensor = ListOfSensors[Num];
            panelSensors.Controls.Remove((Control)TempSensor.SensorObject);
            ListOfSensors.Remove(TempSensor);
            // iSensorsCount goes down to stay equal to the list count; each later sensor moves up
            // by 2 plus its own height.
            iSensorsCount--;
            for (int i = Num; i < iSensorsCount; i++)
            {
                Point Templ;
                Point TemplO = ListOfSensors[i].SensorObject.GetLocation();
                Templ = new Point(TemplO.X, ListOfSensors[i].SensorObject.GetLocation().Y - (2 + ListOfSensors[i].SensorObject.GetSize().Height));
                ListOfSensors[i].SensorObject.SetLocation(Templ);
            }
        }

        private void ObjectSystem_SendRequest(object sender, EventArgs e)
        {
            // The sensor's request goes to the selected pult, then the panel is redrawn from that
            // pult.
            this.ListObjectPults[ComboListPults.SelectedIndex].On_SendRequest(sender, e);
            this.UpdateSensorStates();
        }

        private void ObjectSystem_UpdateValue(object sender, EventArgs e)
        {
        }

        private void ObjectSystem_ChangeState(object sender, EventArgs e)
        {
        }

        public void SetPultStruct(PultDataStruct NewPultStruct)
        {
            bool wasVisible = false;

            int TempHeigth = this.Height;
            // If the form was visible it stays hidden during the rebuild and is shown again at the
            // end.
            if (this.Visible == true)
            {
                this.Visible = false;
                wasVisible = true;
            }
            PultDataStruct TempStruct = new PultDataStruct();
            TempStruct = NewPultStruct;
            // The count is taken once up front, and removing index 0 repeatedly empties the list.
            for (int i = ListOfSensors.Count, j = 0; j < i; j++)
            {
                RemoveSensor(0);
            }
            this.Height = StartHeight;
            panelSensors.Height = psHeight;
            this.iSensorsCount = 0;
            ListOfSensors = new List<ListElementSensor>();
            this.SensorLocation = startSensorLocation;
            for (int i = 0; i < TempStruct.ListOfSensors.Count; i++)
            {
                ListElementSensor TempSensor = new ListElementSensor();
                // An unmatched type name keeps this default AlarmSensor and leaves TypeSensor
                // unset.
                ISensor tempISsensor = new AlarmSensor();
                if (TempStruct.ListOfSensors[i].TypeSensor == typeof(AlarmSensor).ToString())
                {
                    tempISsensor = new AlarmSensor();
                    TempSensor.TypeSensor = typeof(AlarmSensor);
                }
                else if (TempStruct.ListOfSensors[i].TypeSensor == typeof(AnalogSensor).ToString())
                {
                    tempISsensor = new AnalogSensor();
                    TempSensor.TypeSensor = typeof(AnalogSensor);
                }
                else if (TempStruct.ListOfSensors[i].TypeSensor == typeof(DiscreteControl).ToString())
                {
                    tempISsensor = new DiscreteControl();
                    TempSensor.TypeSensor = typeof(DiscreteControl);
                }
                else if (TempStruct.ListOfSensors[i].TypeSensor == typeof(AnalogControl).ToString())
                {
                    tempISsensor = new AnalogControl();
                    TempSensor.TypeSensor = typeof(AnalogControl);
                }
                else if (TempStruct.ListOfSensors[i].TypeSensor == typeof(OnOffSensor).ToString())
                {
                    tempISsensor = new OnOffSensor();
                    TempSensor.TypeSensor = typeof(OnOffSensor);
                }
                else if (TempStruct.ListOfSensors[i].TypeSensor == typeof(DiscreteControlMBY8).ToString())
                {
                    tempISsensor = new DiscreteControlMBY8();
                    TempSensor.TypeSensor = typeof(DiscreteControlMBY8);
                }
                // Data is loaded before AddSensor, so its visibility check runs on the loaded
                // sensor.
                tempISsensor.SetAllData(TempStruct.ListOfSensors[i].SensorData);
                TempSensor.SensorObject = tempISsensor;
                this.AddSensor(TempSensor.SensorObject, TempSensor.TypeSensor);
            }
            MapAdrList = new List<int>();
            // MapAdrList takes the structure's own list, and MapValueList gets one zero per
            // address.
            MapAdrList = TempStruct.MapAdrList;
            MapValueList = new List<int>();
            for (int i = 0; i < MapAdrList.Count; i++)
            {
                MapValueList.Add(0);
            }
            if (wasVisible)
            {
                this.Visible = true;
            }
            // The form keeps its earlier height if that was larger; the sensor panel then fills
            // what the other panels leave, minus 40, so height 600 with top 40, notes 100 and
            // bottom 30 gives 390.
            if (TempHeigth > this.Height) this.Height = TempHeigth;
            panelSensors.Height = this.Height - panelTopList.Height - panelZametki.Height - panelBottom.Height - 40;
            ComboListPults.Width = panelTopList.Width - 23;
        }

        #endregion

        /// <summary>
        /// Sets only the form name, between suspending and resuming layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBottom.SuspendLayout();
            this.panelTopList.SuspendLayout();
            this.SuspendLayout();
            // 
            // ObjectSystem
            // 
            this.Name = "ObjectSystem";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelTopList.ResumeLayout(false);
            this.panelTopList.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Also stamps the poll time label. It rebuilds ErConn from every console's link state and
        /// picks the highest alarm level: Error, then Mem, then Good, then Unknown.
        /// </summary>
        public void UpdateAlarm()
        {
            labelOpros.Text = String.Format("Опрос: {0}", DateTime.Now.ToString("dd-MM HH:mm"));

            List<MapaObjectStates> TempLOS = new List<MapaObjectStates>();
            PultConnectionStates tempC;
            //Анализируем связь
            foreach (var pult in this.ListObjectPults)
            {
                TempLOS.Add(pult.GetMapaAlarmState());
                tempC = pult.GetConnectionState();
                // ErrorConnection and NoConnection add the console address to ErConn. ConnectionGood
                // removes it. Any other state leaves ErConn as it was.
                if (tempC == PultConnectionStates.ErrorConnection ||
                        tempC == PultConnectionStates.NoConnection)
                {
                    if (!ErConn.Contains(pult.GetAdress()))
                        ErConn.Add(pult.GetAdress());
                }
                else
                    if (tempC == PultConnectionStates.ConnectionGood)
                    {
                        if (ErConn.Contains(pult.GetAdress()))
                            ErConn.Remove(pult.GetAdress());
                    }
            }

            if (TempLOS.Contains(MapaObjectStates.Error))
            {
                AlarmState = MapaObjectStates.Error;
                // The red flag shows only when two or more consoles are in Error. For example
                // states [Error, Good, Error] show it, while a single Error clears the image.
                if (TempLOS.IndexOf(MapaObjectStates.Error) != TempLOS.LastIndexOf(MapaObjectStates.Error))
                {
                    pictureBox1.Image = Properties.Resources.flag_red;
                    if (ParentObject != null)
                        ParentObject.pictureBox1.Image = Properties.Resources.flag_red;
                }
                else
                {
                    pictureBox1.Image = null;
                    if (ParentObject != null)
                        ParentObject.pictureBox1.Image = null;
                }
            }
            else if (TempLOS.Contains(MapaObjectStates.Mem))
            {
                AlarmState = MapaObjectStates.Mem;
                // Same rule for Mem: at least two consoles are needed for the yellow flag.
                if (TempLOS.IndexOf(MapaObjectStates.Mem) != TempLOS.LastIndexOf(MapaObjectStates.Mem))
                {
                    pictureBox1.Image = Properties.Resources.flag_yellow1;
                    if (ParentObject != null)
                        ParentObject.pictureBox1.Image = Properties.Resources.flag_yellow1;
                }
                else
                {
                    pictureBox1.Image = null;
                    if (ParentObject != null)
                        ParentObject.pictureBox1.Image = null;
                }
            }
            else if (TempLOS.Contains(MapaObjectStates.Good))
            {
                // Good and Unknown leave pictureBox1 as it is, so a flag from an earlier pass
                // stays until an Error or Mem pass with a single match clears it.
                AlarmState = MapaObjectStates.Good;
            }
            else
            {
                AlarmState = MapaObjectStates.Unknown;
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            // Windows tagged "Z" skip the base handling of activation and deactivation.
            if (this.Tag != null && this.Tag.ToString() == "Z")
            {
                return;
            }
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (this.Tag != null && this.Tag.ToString() == "Z")
            {
                return;
            }
            base.OnDeactivate(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Polls the referenced object every 500 ms; in a window without one, each tick returns
            // at once.
            this.UpdateReferencedObjectTimer.Interval = 500;
            this.UpdateReferencedObjectTimer.Tick += new EventHandler(UpdateReferencedObjectTimer_Tick);
            this.UpdateReferencedObjectTimer.Start();
        }

        private void ObjectSystem_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void ObjectSystem_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without edit mode or CanClose, the close becomes a hide that keeps the window and
            // its state; a real close stops the timer.
            if (!this.IsEditable && !this.CanClose)
            {
                this.Hide();
                e.Cancel = true;
            }
            else
            {
                this.UpdateReferencedObjectTimer.Stop();
            }
        }

        private void ComboListPults_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Runs on every selection change, by the user or from code; index -1, an empty or
            // cleared combo, does nothing.
            if (ComboListPults.SelectedIndex > -1)
            {
                // Setting the parent's index runs the parent's own handler as well.
                if (ParentObject != null)
                    ParentObject.ComboListPults.SelectedIndex = ComboListPults.SelectedIndex;
                if (!UpdateComboFromProg)
                {
                    // A pick by the user removes both the previous programmatic index and the
                    // newly chosen one from ListUpdates.
                    if (ListUpdates.Contains(old_selected))
                        ListUpdates.Remove(old_selected);
                    if (ListUpdates.Contains(ComboListPults.SelectedIndex))
                    {
                        ListUpdates.Remove(ComboListPults.SelectedIndex);
                    }
                }
                else
                {
                    UpdateComboFromProg = false;
                }
                // SetPultStruct must run first, because it recreates ListOfSensors, which the
                // following calls index into.
                this.SetPultStruct(ListObjectPults[ComboListPults.SelectedIndex].GetPultStruct());
                this.UpdateSensorSettings();
                this.UpdateSensorStates();
                SelectedAdr = ListObjectPults[ComboListPults.SelectedIndex].GetAdress();
                this.UpdateAtAdr(SelectedAdr);
                this.UpdateControlSensors();

                // ОПРОС
                if (ListObjectPults[ComboListPults.SelectedIndex] is SimplePult)
                {
                    labelOpros.Text = ((SimplePult)ListObjectPults[ComboListPults.SelectedIndex]).OprosLabel.Text;
                }
                else if (ListObjectPults[ComboListPults.SelectedIndex] is ComplexPult)
                {
                    labelOpros.Text = ((ComplexPult)ListObjectPults[ComboListPults.SelectedIndex]).toolStripStatusLabel5.Text;
                }
            }
        }

        /// <summary>
        /// Обновляет начальные значения для всех датчиков
        /// </summary>
        private void UpdateSensorSettings()
        {
            // Init data is applied by position, and entries beyond ListOfSensors are skipped; the
            // parent's list is indexed with the same position, so it is expected to hold at least
            // as many sensors.
            CurSensorInitData = ListObjectPults[ComboListPults.SelectedIndex].GetSensorsInitData();
            for (int i = 0; i < CurSensorInitData.Count; i++) //Для всех датчиков из списка CurSensorInitData
            {
                if (i < ListOfSensors.Count) //Проверяет присутствует ли датчик в соответ ListOfSensors
                {
                    //Ставит имя датчика
                    ListOfSensors[i].SensorObject.SetSensorName(CurSensorInitData[i].SensorName);
                    ListOfSensors[i].SensorObject.SensorActionDescription = CurSensorInitData[i].SensorActionDescription;
                    if (ParentObject != null)
                        ParentObject.ListOfSensors[i].SensorObject.SetSensorName(
                            CurSensorInitData[i].SensorName
                            );
                    //Ставит максимальное значение датчика
                    ListOfSensors[i].SensorObject.SetTopValue(CurSensorInitData[i].TopValue);
                    if (ParentObject != null)
                        ParentObject.ListOfSensors[i].SensorObject.SetTopValue(
                            CurSensorInitData[i].TopValue
                            );
                    //Ставит минимальное значение датчика
                    ListOfSensors[i].SensorObject.SetBotValue(CurSensorInitData[i].BotValue);
                    if (ParentObject != null)
                        ParentObject.ListOfSensors[i].SensorObject.SetBotValue(
                            CurSensorInitData[i].BotValue
                            );
                    if (ParentObject != null)
                        ParentObject.ListOfSensors[i].SensorObject.SensorActionDescription = CurSensorInitData[i].SensorActionDescription;
                }
            }
        }
    }
}
