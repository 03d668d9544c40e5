/*
 * A WinForms user control that shows a two-state sensor as a lamp image next to a name label, and
 * lets the operator switch it by double-clicking the lamp. A double-click saves the current state
 * and flips SensorState. The setter raises ChangeState and swaps the lamp image. The handler then
 * raises SendRequest once or twice, writing register bits taken from the on/off combinations. A
 * yellow marker stays visible until ConfirmChanges accepts the change, or restores the old state
 * and turns the marker red. IsNowEdit and firstly_init_value gate all events, and
 * GetAllData/SetAllData round-trip the settings through AllOnOffControlInitData.
 */
using System.ComponentModel;
using System;
using System.Windows.Forms;
using System.Drawing;
using TypesAndInterfaces;

namespace SensorControls
{
    public partial class DiscreteControl : UserControl, ISensor, IControlledSensor
    {
        /// <summary>
        /// Returns a fixed green whatever colours the control currently uses.
        /// </summary>
        public Color GetLabel2BackColor()
        {
            return Color.Green;
        }

        /// <summary>
        /// Backing fields for the two visibility properties below, both set to true by AddIn during
        /// construction.
        /// </summary>
        private bool prIsSensorVisibleOnObject = false;
        private bool prIsSensorNameVisible = false;

        public void SetTopValue(double newVal)
        {
            //Stub
        }
        public void SetBotValue(double newVal)
        {
            //Stub
        }
        public double GetTopValue()
        {
            return 0;
        }
        public double GetBotValue()
        {
            return 0;
        }
        public bool GetIsSensorVisibleOnObject()
        {
            return IsSensorVisibleOnObject;
        }
        public bool GetIsSensorNameVisible()
        {
            return IsSensorNameVisible;
        }
        /// <summary>
        /// Only stored and saved by GetAllData; nothing drawn by this control reads it.
        /// </summary>
        [Description("Если true, то датчик виден при отображении в списке датчиков пульта на объекте"), Category("Свойства датчика"), DisplayName("Видимость на объекте")]
        public bool IsSensorVisibleOnObject
        {
            get { return prIsSensorVisibleOnObject; }
            set { prIsSensorVisibleOnObject = value; }
        }

        [Category("Свойства датчика")]
        [Description("Описание необходимых действий при сработке датчика.")]
        public string SensorActionDescription { get; set; }

        /// <summary>
        /// The setter shows or hides the name label. SetSensorOnPult can show the label again
        /// without touching this flag, so the flag and the label's visibility can disagree.
        /// </summary>
        [DisplayName("Отображать имя")]
        [Category("Свойства датчика")]
        [Description("Если false, то название датчика не отображается на пульте, но отображается в списке датчиков пульта на объекте")]
        public bool IsSensorNameVisible
        {
            get { return prIsSensorNameVisible; }
            set
            {
                if (value) { label1.Visible = true; }
                else { label1.Visible = false; }
                prIsSensorNameVisible = value;
            }
        }

        /// <summary>
        /// Forces the name label visible and leaves IsSensorNameVisible unchanged.
        /// </summary>
        public void SetSensorOnPult()
        {
            label1.Visible = true;
        }

        /// <summary>
        /// Raised by the SensorState setter with a SensorChangeData object as the sender, not the
        /// control.
        /// </summary>
        public event EventHandler ChangeState;

        /// <summary>
        /// Raised by GetSendData and by the lamp double-click, once per register bit written, with
        /// a SendDataStruct as the sender.
        /// </summary>
        public virtual event EventHandler SendRequest;

        public event EventHandler UpdateValue;

        public event EventHandler NeedUpdate;
        /// <summary>
        /// True between SetSensorSelected and ClearSensorSelected. While true, lamp double-clicks
        /// are ignored, ChangeState is not raised, and BackGroundSensorColor works on the saved
        /// colours.
        /// </summary>
        [DefaultValue(false)]
        public bool IsNowEdit { get; set; }

        private bool prFlagChangeState;
        /// <summary>
        /// Stays true until the first lamp double-click, and SetAllData sets it back to true. While
        /// it is true, neither ChangeState nor SendRequest is raised, so loading or setting state
        /// in code does not count as an operator action.
        /// </summary>
        public bool firstly_init_value = true;
        /// <summary>
        /// Set by a lamp double-click and cleared by ConfirmChanges. While it is true, OnPaint
        /// keeps the yellow marker visible.
        /// </summary>
        public bool isNeedConfirmation;

        /// <summary>
        /// A value of -1 means the register is not configured: the write paths stop before building
        /// a write for a negative register number.
        /// </summary>
        private int prRegNumCur = -1;
        private int prRegNumMem = -1;


        private BuzikState prAlarmBuzikType;


        public BuzikState AlarmBuzikType
        {
            get { return prAlarmBuzikType; }
            // Only accidentLong makes the name bold.
            set
            {
                // new Font(font, style) replaces the whole style. For example, a bold italic font
                // set through ChangeSensorTextFont becomes plain Regular whenever the type is not
                // accidentLong.
                if (value == BuzikState.accidentLong) { label1.Font = new Font(label1.Font, FontStyle.Bold); }
                else { label1.Font = new Font(label1.Font, FontStyle.Regular); }
                prAlarmBuzikType = value;
            }
        }

        public Color GetBackGroundSensorColor()
        {
            return BackGroundSensorColor;
        }

        public Color GetForeGroundSensorColor()
        {
            return ForeGroundSensorColor;
        }

        public void SetBackGroundSensorColor(Color cset)
        {
            BackGroundSensorColor = cset;
        }

        public void SetForeGroundSensorColor(Color cset)
        {
            ForeGroundSensorColor = cset;
        }

        /// <summary>
        /// Colours of the control, the label and the lamp captured by SetSensorSelected, so that
        /// ClearSensorSelected can put them back.
        /// </summary>
        Color savedBackColor, savedLabel1BackColor, savedPictureBackColor;

        /// <summary>
        /// The name is set after InitializeComponent because the SensorName setter sizes the
        /// control from the label's width.
        /// </summary>
        public DiscreteControl()
        {
            InitializeComponent();
            AutoSize = true;
            SensorName = "Неизвестный датчик";
            AlarmBuzikType = BuzikState.NoSound;
            Height = 16;
            // Only this constructor hides the marker explicitly. OnPaint shows it again while a
            // change is pending.
            MarkedWait.Visible = false;
            AddIn();
        }

        public DiscreteControl(string Name)
        {
            InitializeComponent();
            AutoSize = true;
            // Same sequence as the parameterless constructor, with the caller's name on the label.
            SensorName = Name;
            AlarmBuzikType = BuzikState.NoSound;
            Height = 16;
            AddIn();
        }

        public DiscreteControl(string Name, bool InitAutoSize, BuzikState InitAlarmBuzikType)
        {
            // Like the name-only constructor, but the caller also chooses AutoSize and the alarm
            // type, which decides whether the name is bold.
            InitializeComponent();
            AutoSize = InitAutoSize;
            SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
            Height = 16;
            AddIn();
        }


        /// <summary>
        /// FlagChangeState is assigned after AddIn because AddIn sets it to true; assigning it
        /// earlier would be overwritten.
        /// </summary>
        public DiscreteControl(string Name, bool InitAutoSize, BuzikState InitAlarmBuzikType, bool InitFlagChangeState)
        {
            InitializeComponent();
            AutoSize = InitAutoSize;
            SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
            Height = 16;
            AddIn();
            FlagChangeState = InitFlagChangeState;
        }


        /// <summary>
        /// Shared setup for all constructors: event wiring, lamp images, initial state and
        /// defaults. It is virtual, so a derived type that overrides it replaces this whole
        /// sequence.
        /// </summary>
        protected virtual void AddIn()
        {
            // Mouse events from the label and the lamp are passed to the control's own On...
            // methods, so handlers attached to the control also see activity over its children.
            // The coordinates stay relative to the child that received the event.
            label1.MouseDown += new System.Windows.Forms.MouseEventHandler(label1_MouseDown);
            label1.MouseUp += new System.Windows.Forms.MouseEventHandler(label1_MouseUp);
            label1.MouseMove += new System.Windows.Forms.MouseEventHandler(label1_MouseMove);
            // A change in the label's size raises the control's own Resize event.
            label1.Resize += new System.EventHandler(label1_Resize);
            pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(label1_MouseDown);
            pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(label1_MouseUp);
            pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(label1_MouseMove);
            label1.BackColor = Color.Transparent;
            BackColor = Color.Transparent;
            FlagChangeState = true;
            picGreenBallPath = SensorControls.Properties.Resources.pin_green2;
            picGrayBallPath = SensorControls.Properties.Resources.pin_grey2;
            // Sets prSensState to Off and shows the grey lamp. No ChangeState is raised, because
            // firstly_init_value is still true at this point.
            SensorState = InfoSensorStates.Off;
            // Only the lamp toggles the state on double-click. A double-click on the label is
            // handled separately below.
            this.pictureBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDoubleClick);
            IsSensorNameVisible = true;
            IsSensorVisibleOnObject = true;
            WriteFunction = WriteFunctionSelector.F0x06;

            label1.MouseDoubleClick += (o, e) => 
            {
                // A right-button double-click on the name opens the action description. It does
                // nothing when no description is set.
                if (e.Button == MouseButtons.Right && !String.IsNullOrEmpty(SensorActionDescription))
                {
                    // Reuses the open form unless it has been disposed or is being disposed.
                    // Otherwise it builds a new one from the current description and name.
                    actionsForm = (actionsForm == null || actionsForm.Disposing || actionsForm.IsDisposed) ? new ActionsForSensorAlarmForm(SensorActionDescription, SensorName) : actionsForm;
                    actionsForm.Show();
                    // When the form closes it is disposed, so the next right double-click creates
                    // a fresh form.
                    actionsForm.Closed += (o1, e1) => { if (actionsForm != null) actionsForm.Dispose(); };
                }
            };
        }

        /// <summary>
        /// Raises the control's Resize event when the label resizes, for example after its text
        /// changes under AutoSize.
        /// </summary>
        private void label1_Resize(object sender, EventArgs e)
        {
            base.OnResize(e);
        }

        private void label1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        private void label1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        private void label1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The alarm-type setter later builds its bold or regular font from whatever font is set
        /// here.
        /// </summary>
        public void ChangeSensorTextFont(Font f)
        {
            label1.Font = f;
        }

        public Font GetSensorTextFont()
        {
            return label1.Font;
        }

        public void RefreshCurrentValue()
        {
        }


        public Point GetLocation()
        {
            return Location;
        }

        public Size GetSize()
        {
            return Size; ;
        }

        public void SetLocation(Point NewLocation)
        {
            Location = new Point(NewLocation.X, NewLocation.Y);
        }

        /// <summary>
        /// Captures the current colours and paints all three parts light green. It must be paired
        /// with ClearSensorSelected: a second call before clearing would capture the highlight as
        /// the colours to restore.
        /// </summary>
        public void SetSensorSelected()
        {
            savedBackColor = this.BackColor;
            savedLabel1BackColor = label1.BackColor;
            savedPictureBackColor = pictureBox1.BackColor;
            pictureBox1.BackColor = Color.FromArgb(192, 255, 192);
            this.BackColor = Color.FromArgb(192, 255, 192);
            label1.BackColor = Color.FromArgb(192, 255, 192);
            IsNowEdit = true;
        }

        /// <summary>
        /// Restores the colours captured by SetSensorSelected and leaves edit mode, which allows
        /// toggling and ChangeState again.
        /// </summary>
        public void ClearSensorSelected()
        {
            this.BackColor = savedBackColor;
            label1.BackColor = savedLabel1BackColor;
            pictureBox1.BackColor = savedPictureBackColor;
            IsNowEdit = false;
        }

        /// <summary>
        /// Goes through the SensorState setter, so the lamp updates and ChangeState may fire. A
        /// null argument throws NullReferenceException, and a boxed value of an incompatible type
        /// throws InvalidCastException.
        /// </summary>
        public void SetSensorData(object NewDat)
        {
            SensorState = (InfoSensorStates)NewDat;
        }

        public object GetSensorData()
        {
            return SensorState;
        }

        public void SetFastAdr(int fadr)
        {
            prFastAdr = fadr;
        }

        public int GetFastAdr()
        {
            return prFastAdr;
        }
        public bool GetIsFastSensor()
        {
            return prIsFastAdr;
        }

        public void SetIsFastSensor(bool c)
        {
            prIsFastAdr = c;
        }
        public bool IsCanClear()
        {
            return true;
        }

        public void ClearSensorState()
        {
        }

        /// <summary>
        /// Returns the runtime type, so a derived control reports its own type.
        /// </summary>
        public Type GetSensorType()
        {
            return GetType();
        }

        public string GetSensorName()
        {
            return SensorName;
        }

        public void SetSensorName(string NewName)
        {
            SensorName = NewName;
        }


        public void SetRegNumCur(int newRegNumCur)
        {
            RegNumCur = newRegNumCur;
        }
        public void SetNumCur(byte newNumCur)
        {
            NumCur = newNumCur;
        }
        public void SetRegNumMem(int newRegNumMem)
        {
            RegNumMem = newRegNumMem;
        }
        public void SetNumMem(byte newNumMem)
        {
            NumMem = newNumMem;
        }


        public int GetRegNumCur()
        {
            return RegNumCur;
        }
        public byte GetNumCur()
        {
            return NumCur;
        }
        public int GetRegNumMem()
        {
            return RegNumMem;
        }
        public byte GetNumMem()
        {
            return NumMem;
        }

        /// <summary>
        /// Matches either configured register. For example, with RegNumCur 5 and RegNumMem 7,
        /// addresses 5 and 7 return true and 6 returns false; while both are still -1, an address
        /// of -1 matches.
        /// </summary>
        public bool IsAdrInAdrList(int Adr)
        {
            if (Adr == RegNumCur) { return true; }
            else {
            if (Adr == RegNumMem) { return true; }
            else { return false; }
            }
        }

        public virtual TypeOfSensorDataIn GetFormatDataIn()
        {
            return TypeOfSensorDataIn.Bit;
        }

        public void SendData(int Adr, int newValue)
        {
        }

        public void SendData(int Adr, int newValue, int fadr)
        {
            if (GetIsFastSensor()) { fadr = GetFastAdr(); }
        }

        /// <summary>
        /// Packs the settings into an AllOnOffControlInitData that SetAllData reads back. Colours
        /// become four-byte arrays, and the write function becomes the number 10 or 6.
        /// </summary>
        public virtual object GetAllData()
        {
            AllOnOffControlInitData f = new AllOnOffControlInitData();
            f.cInitAlarmBuzikType = AlarmBuzikType;
            f.cInitAutoSize = AutoSize;
            f.cInitFlagChangeState = FlagChangeState;
            f.cInitGlass = true;
            f.cName = SensorName;
            f.cPositionX = this.Location.X;
            f.cPositionY = this.Location.Y;
            f.cSizeX = this.Size.Width;
            f.cSizeY = this.Size.Height;
            // Colour bytes are stored in A, R, G, B order, the argument order that SetAllData
            // passes to Color.FromArgb.
            byte[] c = new byte[4];
            c[0] = BackGroundSensorColor.A;
            c[1] = BackGroundSensorColor.R;
            c[2] = BackGroundSensorColor.G;
            c[3] = BackGroundSensorColor.B;
            f.cBackGroundSensorColor = c;
            byte[] savedBackColor = new byte[4];
            savedBackColor[0] = ForeGroundSensorColor.A;
            savedBackColor[1] = ForeGroundSensorColor.R;
            savedBackColor[2] = ForeGroundSensorColor.G;
            savedBackColor[3] = ForeGroundSensorColor.B;
            f.cForeGroundSensorColor = savedBackColor;
            f.cRegNumCur = RegNumCur;
            f.cRegNumMem = RegNumMem;
            f.cNumCur = NumCur;
            f.cNumMem = NumMem;
            f.cOnCombination = SensorOnComb;
            f.cOffCombination = SensorOffComb;
            f.cFastAdr = GetFastAdr();
            f.cIsFastSensor = GetIsFastSensor();
            f.cIsSensorVisibleOnObject = IsSensorVisibleOnObject;
            f.cIsSensorNameVisible = IsSensorNameVisible;
            f.WriteFunction = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
            return f;
        }

        /// <summary>
        /// Applies an object produced by GetAllData. The argument must be an
        /// AllOnOffControlInitData, otherwise the cast throws.
        /// </summary>
        public virtual void SetAllData(object InSetData)
        {
            AllOnOffControlInitData f = new AllOnOffControlInitData();
            f.cIsFastSensor = false;
            f.cFastAdr = 0;
            SetIsFastSensor(false);
            SetFastAdr(0);

            f = (AllOnOffControlInitData)InSetData;
            AlarmBuzikType = f.cInitAlarmBuzikType;
            AutoSize = f.cInitAutoSize;
            FlagChangeState = f.cInitFlagChangeState;
            WriteFunction = (f.WriteFunction == 10) ? WriteFunctionSelector.F0x10 : WriteFunctionSelector.F0x06;
            // Setting the name recalculates the width from the label, and the stored size applied
            // next then replaces it.
            SensorName = f.cName;
            this.Location = new Point(f.cPositionX, f.cPositionY);
            this.Size = new Size(f.cSizeX, f.cSizeY);
            // Each colour array must hold at least four bytes in A, R, G, B order, otherwise
            // indexing throws.
            ForeGroundSensorColor = Color.FromArgb(f.cForeGroundSensorColor[0], f.cForeGroundSensorColor[1], f.cForeGroundSensorColor[2], f.cForeGroundSensorColor[3]);
            BackGroundSensorColor = Color.FromArgb(f.cBackGroundSensorColor[0], f.cBackGroundSensorColor[1], f.cBackGroundSensorColor[2], f.cBackGroundSensorColor[3]);
            NumMem = f.cNumMem;
            NumCur = f.cNumCur;
            RegNumMem = f.cRegNumMem;
            RegNumCur = f.cRegNumCur;
            // The combinations go through their validating setters. An invalid string shows a
            // message box and keeps the previous combination.
            SensorOnComb = f.cOnCombination;
            SensorOffComb = f.cOffCombination;
            IsSensorVisibleOnObject = f.cIsSensorVisibleOnObject;
            IsSensorNameVisible = f.cIsSensorNameVisible;
            SetIsFastSensor(f.cIsFastSensor);
            SetFastAdr(f.cFastAdr);
            // Re-arms the start-up suppression, so applying the data and any later state set from
            // code raise no ChangeState or SendRequest until the operator double-clicks the lamp.
            firstly_init_value = true;
        }

        /// <summary>
        /// Also used as the TypeSensor text in every state-change notification.
        /// </summary>
        public static string GetComponentName()
        {
            return "Управляющий дискретный";
        }


        public System.Drawing.Image GetControllPictogramm()
        {
            return SensorControls.Properties.Resources.pin_green2;
        }

        /// <summary>
        /// ReadOnly only affects the property grid; code, including the constructors and
        /// SetAllData, still assigns it. When false, the SensorState setter never raises
        /// ChangeState.
        /// </summary>
        [Description("Если true, то при изменении состояния с OFF на ON или ON на OFF генерирует событие ChangeState, что приводит к генерации пультом события ChangeSensorState и записи действий оператора в журнал событий"), Category("Свойства датчика")]
        [DisplayName("Генерация события")]
        [ReadOnly(true)]
        public bool FlagChangeState
        {
            get { return prFlagChangeState; }
            set { prFlagChangeState = value; }
        }

        [DisplayName("Цвет фона")]
        [Description("Определяет цвет фона отображения для датчика")]
        [Category("Свойства датчика")]
        public Color BackGroundSensorColor
        {
            // While the control is selected, the real colours are held in the saved fields and the
            // visible colours are the highlight. Reading returns the saved colour, and writing updates the
            // saved copies so that ClearSensorSelected applies the new value.
            get { if (IsNowEdit) { return savedBackColor; } else return this.BackColor; }
            // Outside edit mode the colour goes straight to the control, the label and the lamp.
            // In edit mode it goes to the three saved copies.
            set
            {
                if (!IsNowEdit)
                {
                    this.BackColor = value;
                    label1.BackColor = value;
                    pictureBox1.BackColor = value;
                }
                else { savedBackColor = savedLabel1BackColor = savedPictureBackColor = value; }
            }
        }

        [DisplayName("Цвет текста"), Category("Свойства датчика"), Description("Определяет цвет текста отображения для датчика")]
        public Color ForeGroundSensorColor
        {
            // Only the label text colour. Selection does not touch it, so it reads the same in or
            // out of edit mode.
            get { return label1.ForeColor; }
            set { label1.ForeColor = value; }
        }

        [Category("Свойства датчика"), Description("Отображаемое название датчика")]
        [DisplayName("Название")]
        public string SensorName
        {
            get { return label1.Text; }
            set
            {
                label1.Text = value;
                // The width is the label width plus 18, leaving room for the 14-pixel lamp and the
                // label's x offset of 17. For example, a 35-pixel label gives a control width of
                // 53.
                SensorWidth = 18 + label1.Width;
            }
        }

        /// <summary>
        /// The combination is held as a decimal number whose two digits are the two bits, so "10"
        /// is stored as ten, not two.
        /// </summary>
        private byte prOnComb = 0;

        /// <summary>
        /// Свойство "Комбинация включения"
        /// </summary>
        [Category("Свойства датчика"), DisplayName("Комбинация на включение"), Description("Комбинация на включение (второй бит, затем первый)")]
        public virtual string SensorOnComb
        {
            // Formatted with two digits, so 1 reads back as "01". The write paths rely on exactly
            // two characters when they index positions 0 and 1.
            get { return prOnComb.ToString("00."); }
            set
            {
                // Only exact two-character strings are accepted. Something like "1" or " 01" shows
                // an error box and keeps the old value.
                if (value == "00") { prOnComb = 00; return; }
                if (value == "01") { prOnComb = 01; return; }
                if (value == "10") { prOnComb = 10; return; }
                if (value == "11") { prOnComb = 11; return; }
                MessageBox.Show("Ошибка! Допустимые значения 00, 01, 10, 11");
            }
        }

        /// <summary>
        /// Same encoding and validation as prOnComb, used when the state is Off.
        /// </summary>
        private byte prOffComb = 0;

        /// <summary>
        /// Свойство "Комбинация выключения"
        /// </summary>
        [Category("Свойства датчика"), Description("Комбинация на отключение (второй бит, затем первый)"), DisplayName("Комбинация выкл.")]
        public virtual string SensorOffComb
        {
            get { return prOffComb.ToString("00."); }
            set
            {
                if (value == "00") { prOffComb = 00; return; }
                if (value == "01") { prOffComb = 01; return; }
                if (value == "10") { prOffComb = 10; return; }
                if (value == "11") { prOffComb = 11; return; }
                MessageBox.Show("Ошибка! Допустимые значения 00, 01, 10, 11");
            }
        }

        /// <summary>
        /// Property-grid wrappers over Location and Size; each setter changes one coordinate and
        /// keeps the other.
        /// </summary>
        [DisplayName("Позиция X"), Description("Расположение датчика в окне. Координата Х."), Category("Свойства датчика")]
        public int SensorPositionX
        {
            get
            {
                return this.Location.X;
            }
            set { this.Location = new Point(value, this.Location.Y); }
        }

        [DisplayName("Позиция Y"), Category("Свойства датчика"), Description("Расположение датчика в окне. Координата Y.")]
        public int SensorPositionY
        { 
            get { return this.Location.Y;}
            set { this.Location = new Point(this.Location.X, value); }
        }

        [DisplayName("Ширина"), Category("Свойства датчика"), Description("Размер датчика: Ширина")]
        public int SensorWidth
        {
            get { return this.Size.Width;}
            set { this.Size = new Size(value, this.Size.Height);}
        }

        [Description("Размер датчика: Высота"), DisplayName("Высота"), Category("Свойства датчика")]
        public int SensorHeight
        {
            get { return this.Size.Height; }
            set { this.Size = new Size(this.Size.Width, value); }
        }

        /// <summary>
        /// Returns the control's own Font, which can differ from the label's font after
        /// ChangeSensorTextFont or an alarm-type change.
        /// </summary>
        [DisplayName("Шрифт текста"), Category("Свойства датчика"), Description("Шрифт текста датчика. Не изменяется. Приведен для информации")]
        public Font SensorFont
        { get { return this.Font; } }

        [Category("Свойства датчика"), DisplayName("Состояние датчика"), Description("Текущее состояние датчика")]
        public InfoSensorStates SensorState
        {
            get
            {
                return prSensState;
            }
            // Every set redraws the lamp. ChangeState is raised only on a real change to On or to
            // Off, and only when FlagChangeState is true, the control is not in edit mode,
            // firstly_init_value is false and a handler is attached.
            set
            {
                // A new notification object is built on each set; TextOutInfDataFormat is empty
                // and infValue is 0.
                SensorChangeData outInfData = new SensorChangeData();
                outInfData.TextOutInfDataFormat = "";
                // oldValue stays null when the previous state was Unknown. The values passed are 0
                // for Off and 1 for On.
                if (prSensState == InfoSensorStates.Off)
                {
                    outInfData.oldValue = 0;
                }
                else if (prSensState == InfoSensorStates.On) { outInfData.oldValue = 1; }
                if (value == InfoSensorStates.Off) { outInfData.newValue = 0; }
                else if (value == InfoSensorStates.On) { outInfData.newValue = 1; }

                outInfData.NameSensor = SensorName;
                outInfData.TypeSensor = GetComponentName();
                outInfData.TextDescription = "Изменение состояния датчика";
                outInfData.infValue = 0;

                switch (value)
                {
                    case InfoSensorStates.On:
                        outInfData.Reaction = BuzikState.NoSound;
                        if ((prSensState != InfoSensorStates.On)&&(prSensState != InfoSensorStates.On))
                        {
                            prSensState = value;
                            // The stored event-args field is passed as the second argument. Any
                            // exception thrown by a handler is swallowed, so the new state is kept
                            // even if logging fails.
                            if (FlagChangeState) { try { if ((IsNowEdit == false)&&(firstly_init_value==false) && (this.ChangeState != null)) this.ChangeState(outInfData, e); } catch { } }
                        }
                    break;

                    case InfoSensorStates.Off:
                        outInfData.Reaction = BuzikState.NoSound;
                        if ((prSensState != InfoSensorStates.Off)&& (prSensState != InfoSensorStates.Off))
                        {
                            prSensState = value;
                            if (FlagChangeState) { try { if ((IsNowEdit== false) && (firstly_init_value == false) && (this.ChangeState != null)) this.ChangeState(outInfData, e); } catch { } }
                        }
                    break;

                    // Unknown is stored without raising ChangeState and is drawn with the grey lamp,
                    // the same as Off.
                    case InfoSensorStates.Unknown:
                        prSensState = value;
                    break;

                }

                // The image is chosen from the stored state, so setting the same value again still
                // refreshes the lamp.
                switch (prSensState)
                {
                    case InfoSensorStates.On:
                        pictureBox1.Image = picGreenBallPath;
                    break;
                    
                    case InfoSensorStates.Off:
                        pictureBox1.Image = picGrayBallPath;
                        break;

                    case InfoSensorStates.Unknown:
                        pictureBox1.Image = picGrayBallPath;
                        break;
                }
            }
        }

        private InfoSensorStates prSensState;

        private Image picGreenBallPath;

        private Image picGrayBallPath;

        private EventArgs e;

        /// <summary>
        /// Register holding the first bit. GetSendData writes character 0 of the active combination
        /// into bit NumCur of this register.
        /// </summary>
        [Category("Свойства датчика"), DisplayName("№ регистра 1-го бита"), Description("Номер регистра хранящий первый бит контроля состояния")]
        public virtual int RegNumCur
        {
            get { return prRegNumCur; }
            set { prRegNumCur = value; }
        }

        private byte prNumCur;

        [DisplayName("№ 1-го бита"), Category("Свойства датчика"), Description("Номер бита в регистре,  хранящем первый бит контроля состояния ")]
        public virtual byte NumCur
        {
            get { return prNumCur; }
            set { prNumCur = value; }
        }

        /// <summary>
        /// Register holding the second bit, which receives character 1 of the active combination. A
        /// negative value limits each write sequence to the first register.
        /// </summary>
        [Description("Номер регистра хранящий второй бит контроля состояния. Если не используется то должен совпадать с первым!"), Category("Свойства датчика"), DisplayName("№ регистра 2-го бита")]
        public virtual int RegNumMem
        {
            get { return prRegNumMem; }
            set { prRegNumMem = value; }
        }

        private byte prNumMem;

        [Category("Свойства датчика"), Description("Номер бита в регистре,  хранящем второй бит контроля состояния "), DisplayName("№ 2-го бита")]
        public virtual byte NumMem
        {
            get { return prNumMem; }
            set { prNumMem = value; }
        }


        /// <summary>
        /// ReadOnly only in the property grid. AddIn sets F0x06, and SetAllData maps the stored 10
        /// to F0x10 and any other number to F0x06.
        /// </summary>
        [DisplayName("Функция записи")]
        [Category("Свойства датчика")]
        [Description("Функция используемая для записи изменненых данных")]
        [ReadOnly(true)]
        public virtual WriteFunctionSelector WriteFunction { get; set; }

        /// <summary>
        /// Fast-sensor flag and address; this control only stores them, and GetAllData and
        /// SetAllData save and load them.
        /// </summary>
        private bool prIsFastAdr;

        private int prFastAdr;

        public bool GetIsWaitConfirmation()
        { return isNeedConfirmation; }

        /// <summary>
        /// While a change is pending, the marker is forced visible and yellow on each paint. A red
        /// marker left by a failed confirmation also stays visible.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (isNeedConfirmation)
            {
                MarkedWait.Visible = true;
                MarkedWait.BackColor = Color.Yellow;
            }
            if (MarkedWait.BackColor == Color.Red)
            {
                MarkedWait.Visible = true;
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Ignored unless a change is pending. Success hides the marker; failure puts back the
        /// state saved before the toggle and turns the marker red.
        /// </summary>
        public void ConfirmChanges(bool isResultOk)
        {
            if (!isNeedConfirmation)
                return;

            isNeedConfirmation = false;
            if (isResultOk)
            {
                MarkedWait.Visible = false;
            }
            else
            {
                // Goes through the SensorState setter. With firstly_init_value already false after
                // the double-click, this can raise ChangeState again for the reversal.
                RestorePreviousValue();
                MarkedWait.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// If no double-click has saved a value yet, this restores the enum's default value.
        /// </summary>
        private void RestorePreviousValue()
        {
            SensorState = previousValue;
        }

        /// <summary>
        /// Protected, so derived controls can record a state to revert to before starting their own
        /// pending change.
        /// </summary>
        protected void SaveCurrentValue()
        {
            previousValue = SensorState;
        }

        private InfoSensorStates previousValue;

        Form actionsForm;

        /// <summary>
        /// Raises SendRequest for the current state: the first bit goes to RegNumCur and the second
        /// to RegNumMem. For example, with state On and SensorOnComb "10", bit NumCur is written 1
        /// and bit NumMem is written 0. An Unknown state sends nothing.
        /// </summary>
        public virtual void GetSendData()
        {
            if (SensorState == InfoSensorStates.On)
            {
                // A negative first register stops all writes. A negative second register, checked
                // later, stops only the second write.
                if (RegNumCur < 0) { return; }
                SendDataStruct outData = new SendDataStruct();
                outData.ChangeDataType = ChangeDataType.Discrete;
                outData.RegNum = RegNumCur;
                outData.bitNum = NumCur;
                // Character 0 of the combination drives the first register and character 1 drives
                // the second; any character other than '1' writes 0.
                if (SensorOnComb[0] == '1') { outData.newBitValue = 1; }
                else { outData.newBitValue = 0; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());

                if (RegNumMem < 0) { return; }
                outData.RegNum = RegNumMem;
                outData.bitNum = NumMem;
                if (SensorOnComb[1] == '1') { outData.newBitValue = 1; }
                else { outData.newBitValue = 0; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());
            }

            else if (SensorState == InfoSensorStates.Off)
            {
                // The Off branch uses SensorOffComb with the same register order and early returns
                // as the On branch.
                if (RegNumCur < 0) { return; }
                SendDataStruct outData = new SendDataStruct();
                outData.ChangeDataType = ChangeDataType.Discrete;
                outData.RegNum = RegNumCur;
                outData.bitNum = NumCur;
                outData.newBitValue = 0;
                if (SensorOffComb[0] == '1') { outData.newBitValue = 1; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());

                if (RegNumMem < 0) { return; }
                outData.RegNum = RegNumMem;
                outData.bitNum = NumMem;
                outData.newBitValue = 0;
                if (SensorOffComb[1] == '1') { outData.newBitValue = 1; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());
            }
        }

        /// <summary>
        /// Toggles the lamp and sends the matching bit writes. In edit mode the control is being
        /// arranged, so the click is ignored.
        /// </summary>
        public virtual void pictureBox1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (IsNowEdit == true)
            { return; }
            MarkedWait.Visible = true;
            MarkedWait.BackColor = Color.Yellow;
            // Marks the change as pending before any event is raised; ConfirmChanges later clears
            // the flag and accepts or reverts the change.
            isNeedConfirmation = true;
            // Cleared before the state changes, so the setter below raises ChangeState and the
            // writes below raise SendRequest.
            firstly_init_value = false;
            // Saved before toggling, so a failed confirmation can restore it.
            SaveCurrentValue();

            // Any state other than On, including Unknown, becomes On.
            if (SensorState == InfoSensorStates.On)
            {
                SensorState = InfoSensorStates.Off;
            }
            else
            {
                SensorState = InfoSensorStates.On;
            }

            // These writes follow the same rules as GetSendData: the same registers, combination
            // characters, function number and early returns.
            if (SensorState == InfoSensorStates.On)
            {
                if (RegNumCur < 0) { return; }
                SendDataStruct outData = new SendDataStruct();
                outData.ChangeDataType = ChangeDataType.Discrete;
                outData.RegNum = RegNumCur;
                outData.bitNum = NumCur;
                outData.newBitValue = 0;
                if (SensorOnComb[0] == '1') { outData.newBitValue = 1; }
                outData.cState = SensorState;
                outData.cthis = this;
                // WriteFunction is encoded as 10 for F0x10 and as 6 for anything else. GetAllData,
                // SetAllData and GetSendData use the same mapping, so all of them must change
                // together.
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());

                if (RegNumMem < 0) { return; }
                outData.RegNum = RegNumMem;
                outData.bitNum = NumMem;
                outData.newBitValue = 0;
                if (SensorOnComb[1] == '1') { outData.newBitValue = 1; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());
            }

            else if (SensorState == InfoSensorStates.Off)
            {
                if (RegNumCur < 0) { return; }
                SendDataStruct outData = new SendDataStruct();
                outData.ChangeDataType = ChangeDataType.Discrete;
                outData.RegNum = RegNumCur;
                outData.bitNum = NumCur;
                if (SensorOffComb[0] == '1') { outData.newBitValue = 1; }
                else { outData.newBitValue = 0; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());

                if (RegNumMem < 0) { return; }
                outData.RegNum = RegNumMem;
                outData.bitNum = NumMem;
                if (SensorOffComb[1] == '1') { outData.newBitValue = 1; }
                else { outData.newBitValue = 0; }
                outData.cState = SensorState;
                outData.cthis = this;
                outData.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if ((firstly_init_value == false)&&(SendRequest != null)) SendRequest(outData, new EventArgs());
            }
        }

        /// <summary>
        /// Public small square marker at the control's top-left corner: yellow while a change waits
        /// for confirmation and red after a failed one.
        /// </summary>
        public System.Windows.Forms.PictureBox MarkedWait;
    }
}
