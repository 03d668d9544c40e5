/*
 * Runs a sensor pult as a Windows Forms tool window: sensor controls sit on a panel over a
 * background picture, next to a register map used for polling. Values received through
 * SendDataToPult are stored in MapValueList and RegistryValues and then routed to the sensors that
 * list that address. Sensor events come back out as pult events that carry the pult's ID, address
 * and name. Write requests from sensors are merged per register, seeded from the last received
 * value, and handed out once by GetRegsWhichNeedChange. The layout is saved and loaded as XML
 * through PultDataStruct, and in editable mode mouse handlers select and drag sensors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using SensorControls;
using TypesAndInterfaces;

namespace Pults
{
	/// <summary>
	/// ListOfSensors and iSensorsCount must stay the same length, because AddSensor subscribes
	/// through ListOfSensors[iSensorsCount]. MapAdrList and MapValueList are kept index-aligned, so
	/// MapValueList[i] is the last value received for address MapAdrList[i].
	/// </summary>
	public class ComplexPult : Pults.FormPatternComplexPult, IPult, IManualCloseable
	{
        /// <summary>
        /// Backing field for KeyLevel. GenerateKeyLevel also reads it directly, to see the level
        /// already reached in the current pass.
        /// </summary>
        int prKeyLevel;
        [Description("Уровень требуемого ключа (генерируется автматом). 0 - минимальный (дискретные аварийный и информационный датчики), 1 - стандартный (+ цифровые информационный датчики), 2 - максимальный (+управление)")]        
        [Category("Свойства пульта")]
        public int KeyLevel
        {
            get
            {
                return prKeyLevel;
            }
            set
            {
                prKeyLevel = value;
            }
        }

        /// <summary>
        /// Recomputes the level from the current sensors before returning it, so a level loaded
        /// from a file is replaced here. SavePult writes this result.
        /// </summary>
        public int GetKeyLevel()
        {            
            GenerateKeyLevel();
            return KeyLevel;
        }
        /// <summary>
        /// Walks the sensor list by its TypeSensor entries, not the objects' runtime types. Any
        /// AnalogControl, DiscreteControl or DiscreteControlMBY8 gives 2, an AnalogSensor gives at
        /// least 1, and anything else leaves 0. An empty list gives 0. Example: [AnalogSensor,
        /// AnalogControl] goes 1 then 2, and [AnalogControl, AnalogSensor] stays at 2.
        /// </summary>
        public void GenerateKeyLevel()
        {
            KeyLevel = 0; // по умолчанию самый мелкий 0 уровень (дискретные аварийный и информационный датчики)

            for (int iSensor = 0; iSensor < ListOfSensors.Count; iSensor++)
            {
                if ((ListOfSensors[iSensor].TypeSensor == typeof(AnalogControl)) || (ListOfSensors[iSensor].TypeSensor == typeof(DiscreteControl)) || (ListOfSensors[iSensor].TypeSensor == typeof(DiscreteControlMBY8))) // 2 уровень (+управление)
                {
                    KeyLevel = 2;
                }
                // The prKeyLevel < 2 guard stops a later AnalogSensor from lowering a level of 2
                // that an earlier control sensor already set.
                if ((ListOfSensors[iSensor].TypeSensor == typeof(AnalogSensor)) && (prKeyLevel < 2)) // 1 уровень (+ цифровые информационный датчики)
                {
                    KeyLevel = 1;
                }                	
            }
            
        }

        #region IPult_Z63
        /// <summary>
        /// Holds one reading function per entry of MapAdrList, at the same index, when filled by
        /// GenerateMapAdrList or loaded from a file.
        /// </summary>
        public System.Collections.Generic.List<TypesAndInterfaces.ReadingFunction> FunctionsAdrList = new System.Collections.Generic.List<TypesAndInterfaces.ReadingFunction>();

        /// <summary>
        /// Rebuilds the read map from sensors that implement IDifferenceReadingFunctions, adding
        /// each sensor's current register and then its memory register, without duplicates. Each
        /// added address is paired with that sensor's reading function. Example: sensor A with cur
        /// 10 and mem 11, then sensor B with cur 11 and mem 12, gives addresses [10, 11, 12] and
        /// functions [fA, fA, fB]. MapValueList is not touched here.
        /// </summary>
        private void GenerateMapAdrList()
        {
            MapAdrList.Clear();
            FunctionsAdrList.Clear();
            for (int iSensor = 0; iSensor < ListOfSensors.Count; iSensor++)
            {
                // Sensors that do not implement the interface add no addresses.
                IDifferenceReadingFunctions differenceReadingFunctions = ListOfSensors[iSensor].SensorObject as IDifferenceReadingFunctions;
                if (differenceReadingFunctions != null)
                {
                    ReadingFunction readingFunction = differenceReadingFunctions.GetReadingFunction();
                    // If a sensor's current and memory registers are equal, the second check finds
                    // the address and it is added only once.
                    if (!MapAdrList.Contains(((ISensor)(differenceReadingFunctions)).GetRegNumCur()))
                    {
                        MapAdrList.Add(((ISensor)(differenceReadingFunctions)).GetRegNumCur());
                        FunctionsAdrList.Add(readingFunction);
                    }
                    if (!MapAdrList.Contains(((ISensor)(differenceReadingFunctions)).GetRegNumMem()))
                    {
                        MapAdrList.Add(((ISensor)(differenceReadingFunctions)).GetRegNumMem());
                        FunctionsAdrList.Add(readingFunction);
                    }
                }
            }
        }
        #endregion
        #region IPult_ZD6

        /// <summary>
        /// Reports the color that the CurConnectionState setter painted on label2.
        /// </summary>
        public Color GetConnectionStateColor()
        {
            return label2.BackColor;
        }

        public string GetConnectionStateString()
        {
            return label2.Text;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Gray is what the Unknown case of the CurConnectionState setter paints, so text sent
        /// while the state is Unknown is ignored. Otherwise the label keeps the text that the
        /// setter blanked.
        /// </summary>
        public void SetConnectionStateString(string newStr)
        {
            if (label2.BackColor!= Color.Gray)
                label2.Text = newStr;
        }
        /// <summary>
        /// Set on the first GetSensorsInitData call or by UpdateSensorsInitData. Nothing here
        /// resets it, so the cached list is not rebuilt afterwards.
        /// </summary>
        bool WasSensInited;
        System.Collections.Generic.List<TypesAndInterfaces.InitSensorData> CurSensorInitData = new System.Collections.Generic.List<TypesAndInterfaces.InitSensorData>();
        /// <summary>
        /// Builds the list once from each sensor's bottom and top values, name and action
        /// description. Later calls return the same cached list, even if the sensors have changed
        /// since.
        /// </summary>
        public System.Collections.Generic.List<TypesAndInterfaces.InitSensorData> GetSensorsInitData()
        {
            if (!WasSensInited)
            {
                CurSensorInitData.Clear();
                for (int i = 0; i < ListOfSensors.Count; i++)
                {
                    TypesAndInterfaces.InitSensorData newInitData = new InitSensorData();
                    newInitData.BotValue = ListOfSensors[i].SensorObject.GetBotValue();
                    newInitData.TopValue = ListOfSensors[i].SensorObject.GetTopValue();
                    newInitData.SensorName = ListOfSensors[i].SensorObject.GetSensorName();
                    newInitData.SensorActionDescription = ListOfSensors[i].SensorObject.SensorActionDescription;
                    CurSensorInitData.Add(newInitData);
                }
                WasSensInited = true;
            }
            return CurSensorInitData;
        }

        /// <summary>
        /// Applies entries by index. Entries past the sensor count are skipped for the sensors but
        /// stay in the cache.
        /// </summary>
        public void UpdateSensorsInitData(System.Collections.Generic.List<TypesAndInterfaces.InitSensorData> InSensData)
        {
            for (int i = 0; i < InSensData.Count; i++)
            {
                if (i<ListOfSensors.Count)
                {
                    ListOfSensors[i].SensorObject.SetSensorName(InSensData[i].SensorName);
                    ListOfSensors[i].SensorObject.SetTopValue(InSensData[i].TopValue);
                    ListOfSensors[i].SensorObject.SetBotValue(InSensData[i].BotValue);
                    ListOfSensors[i].SensorObject.SensorActionDescription = InSensData[i].SensorActionDescription;
                }
            }
            // The caller's list itself becomes the cache, so GetSensorsInitData will return that
            // same instance afterwards.
            CurSensorInitData = InSensData;
            WasSensInited = true;
        }

        /// <summary>
        /// An index at or past the sensor count reports not visible instead of throwing.
        /// </summary>
        public bool GetIsSensorVisibleOnObjectPult(int num)
        {
            if (num < ListOfSensors.Count)
                return ListOfSensors[num].SensorObject.GetIsSensorVisibleOnObject();
            else
                return false;
        }
        #endregion
        #region PultInterface_ZD6
        public event EventHandler ClearStates;
        public event EventHandler NeedUpdateP;
        /// <summary>
        /// Passes the confirmation result to every sensor that implements IControlledSensor.
        /// Display-only sensors are skipped.
        /// </summary>
        public void ConfirmChanges(bool resultConfirmation)
        {
                                                                         //Только управляемые
            ListOfSensors.Where(item => item.SensorObject is IControlledSensor).
            ToList().ForEach(item => (item.SensorObject as IControlledSensor).ConfirmChanges(resultConfirmation));
        }
        /// <summary>
        /// Confirms only the controlled sensors whose current or memory register equals AdrReg, the
        /// register the answered request wrote.
        /// </summary>
        public void ConfirmChanges(bool resultConfirmation, int AdrReg)
        {
                                                                         //Только управляемые
            ListOfSensors.Where(item => item.SensorObject is IControlledSensor).
            Select(item => item.SensorObject).
            OfType<IControlledSensor>().
            ToList().
            Where (item => (item as ISensor).GetRegNumMem() == AdrReg ||  //Регистры, которые
                            (item as ISensor).GetRegNumCur() == AdrReg).  //затрагивает запрос
            ToList().ForEach(item => item.ConfirmChanges(resultConfirmation));
        }
        /// <summary>
        /// The FormClosing handler cancels any close while the pult is not editable and hides the
        /// window instead. So this only really closes the form in edit mode.
        /// </summary>
        public void ManualClose()
        {
            this.Close();
        }
        /// <summary>
        /// Returns a new empty list on each call. Nothing is reported for this pult type.
        /// </summary>
        public List<string> ValidateErrors()
        {
            List<string> errors = new List<string>();
            return errors;
        }
        public List<string> ValidateWarnings()
        {
            List<string> warnings = new List<string>();
            return warnings;
        }
        /// <summary>
        /// Set by On_SendRequest and cleared by GetRegsWhichNeedChange. Check it before collecting
        /// writes.
        /// </summary>
        public bool GetIsHasDataToSend() { return bHasDataToSend; }
        /// <summary>
        /// Returns the live list of pending write addresses, in the order they were first
        /// requested. Read it before GetRegsWhichNeedChange, which replaces it with an empty list.
        /// </summary>
        public List<int> GetListAdrsToWrite() { return AdrsToWrite; }
        /// <summary>
        /// Hands the pending writes to the caller and starts a fresh empty dictionary and address
        /// list. Each merged register value is therefore returned once, and requests made after
        /// this call build a new batch.
        /// </summary>
        public Dictionary <int, ValueWriteReg> GetRegsWhichNeedChange() 
        {
            bHasDataToSend = false;
            Dictionary <int, TypesAndInterfaces.ValueWriteReg> retRegsToSend = new Dictionary <int, TypesAndInterfaces.ValueWriteReg>();
            retRegsToSend = RegsToSend;
            RegsToSend = new Dictionary <int, TypesAndInterfaces.ValueWriteReg>();
            AdrsToWrite = new List<int>();
            return retRegsToSend;
        }
        /// <summary>
        /// For each sensor whose current and memory registers are both pending in RegsToSend, calls
        /// GetSendData. Its result is not used here.
        /// </summary>
        public void UpdateSendedData()
        {
            foreach(var item in ListOfSensors)
            {
                if(RegsToSend.ContainsKey(item.SensorObject.GetRegNumCur()) && RegsToSend.ContainsKey(item.SensorObject.GetRegNumMem()))
                {
                    item.SensorObject.GetSendData();
                }
            }
        }
        /// <summary>
        /// True from the first sensor write request until GetRegsWhichNeedChange hands the batch
        /// out.
        /// </summary>
        bool bHasDataToSend = false;
        bool prIsUsedInObject = false;
        public bool GetIsUsedInObject() { return prIsUsedInObject; }
        public void SetIsUsedInObject(bool newIsUsed) { prIsUsedInObject = newIsUsed; }
        /// <summary>
        /// Gives the sensor object's runtime type, or typeof(object) for an index past the end.
        /// </summary>
        public System.Type GetSensorType(int NumS)
        {
            if (NumS < ListOfSensors.Count)
                return ListOfSensors[NumS].SensorObject.GetType();
            else
                return typeof(System.Object);
        }
        /// <summary>
        /// Returns null for an index past the end. Otherwise the sensor's own data object is
        /// returned.
        /// </summary>
        public object GetSensorData(int NumS)
        {
            if (NumS < ListOfSensors.Count)
                return ListOfSensors[NumS].SensorObject.GetSensorData();
            else
                return null;
        }
        /// <summary>
        /// Indexes past the end are ignored silently.
        /// </summary>
        public void SetSensorData(int NumS, object Dat)
        {
            if (NumS < ListOfSensors.Count)
                ListOfSensors[NumS].SensorObject.SetSensorData(Dat);
        }
        bool prIsOpenFlip = true;
        public void SetIsOpenFlip(bool NewState)
        {
            prIsOpenFlip = NewState;
        }
        public bool GetIsOpenFlip()
        {
            return prIsOpenFlip;
        }
        string prMetka = "";
        public void SetMetka(string NewMetka)
        {
            prMetka = NewMetka;
        }
        public string GetMetka()
        {
            return prMetka;
        }
        bool prIsOnMap = false;
        public bool GetIsOnMap()
        {
            return prIsOnMap;
        }
        /// <summary>
        /// Paints the status-bar marker green while the pult is placed on the map and silver
        /// otherwise.
        /// </summary>
        public void SetIsOnMap(bool IsOnMap)
        {
            prIsOnMap = IsOnMap;
            if (prIsOnMap)
                toolStripStatusLabel3.BackColor = Color.Green;
            else
                toolStripStatusLabel3.BackColor = Color.Silver;
        }
        /// <summary>
        /// The state is computed in three passes so the result does not depend on sensor order.
        /// Mem (a remembered alarm, an analog Warning or an on/off sensor that is On) is the lowest,
        /// and Error (an alarm or an analog value out of range) overrides it. Example: an alarm
        /// listed before an On on/off sensor still yields Error.
        /// </summary>
        public TypesAndInterfaces.MapaObjectStates GetMapaAlarmState()
        {
            TypesAndInterfaces.MapaObjectStates retStateAlarm = TypesAndInterfaces.MapaObjectStates.Good;
            // First pass: any remembered alarm, analog Warning or On on/off sensor sets Mem.
            // Nothing in this pass sets Good, so a later sensor cannot undo it.
            foreach(ListElementSensor item in ListOfSensors)
            {
                if(item.SensorObject.GetSensorType() == typeof(AlarmSensor))
                {
                    if(((AlarmSensor)item.SensorObject).SensorState == AlarmSensorStates.memAlarm)
                        retStateAlarm = TypesAndInterfaces.MapaObjectStates.Mem;
                }
                else
                {
                    if(item.SensorObject.GetSensorType() == typeof(AnalogSensor))
                    {
                        if(((AnalogSensor)item.SensorObject).SensorState == AnalogSensorStates.Warning)
                            retStateAlarm = TypesAndInterfaces.MapaObjectStates.Mem;
                    }
                    else
                    {
                        if(item.SensorObject.GetSensorType() == typeof(OnOffSensor))
                        {
                            if(((OnOffSensor)item.SensorObject).SensorState == InfoSensorStates.On)
                                retStateAlarm = TypesAndInterfaces.MapaObjectStates.Mem;
                        }
                    }
                }
            }
            // An alarm sensor in Alarm gives Mem here; the pass below raises it to Error.
            foreach(ListElementSensor item in ListOfSensors)
            {
                if(item.SensorObject.GetSensorType() == typeof(AlarmSensor))
                {
                    if(((AlarmSensor)item.SensorObject).SensorState == AlarmSensorStates.Alarm)
                        retStateAlarm = TypesAndInterfaces.MapaObjectStates.Mem;
                }
            }
            // Only an AlarmSensor in Alarm, or an AnalogSensor in ToUp or ToLittle, reaches Error.
            // The checks use each object's GetSensorType(), not the TypeSensor entry that
            // GenerateKeyLevel reads.
            foreach(ListElementSensor item in ListOfSensors)
            {
                if(item.SensorObject.GetSensorType() == typeof(AlarmSensor))
                {
                    if(((AlarmSensor)item.SensorObject).SensorState == AlarmSensorStates.Alarm)
                        retStateAlarm = TypesAndInterfaces.MapaObjectStates.Error;
                }
                else
                {
                    if(item.SensorObject.GetSensorType() == typeof(AnalogSensor))
                    {
                        if((((AnalogSensor)item.SensorObject).SensorState == AnalogSensorStates.ToUp)|| (((AnalogSensor)item.SensorObject).SensorState == AnalogSensorStates.ToLittle))
                            retStateAlarm = TypesAndInterfaces.MapaObjectStates.Error;
                    }
                }
            }
            return retStateAlarm;
        }
        /// <summary>
        /// Maps MemErConnection to MemEr, Unknown to Unknown, and ErrorConnection or NoConnection
        /// to Error. Every other state, ConnectionGood included, maps to Good.
        /// </summary>
        public TypesAndInterfaces.MapaObjectConnectionStates GetMapaConnectionState()
        {
            if (CurConnectionState == TypesAndInterfaces.PultConnectionStates.MemErConnection)
                return TypesAndInterfaces.MapaObjectConnectionStates.MemEr;
            else
            {
                if (CurConnectionState == TypesAndInterfaces.PultConnectionStates.Unknown)
                    return TypesAndInterfaces.MapaObjectConnectionStates.Unknown;
                if ((CurConnectionState == TypesAndInterfaces.PultConnectionStates.ErrorConnection) || (CurConnectionState == TypesAndInterfaces.PultConnectionStates.NoConnection))
                    return TypesAndInterfaces.MapaObjectConnectionStates.Error;
                return TypesAndInterfaces.MapaObjectConnectionStates.Good;
            }
        }
        /// <summary>
        /// Reports notes as always shown. The matching setter ignores its argument.
        /// </summary>
        public bool GetIsZametkiShow()
        {
            return true;
        }
        public void SetIsZametkiShow(bool IsNeedShow)
        {
        }
        public void SetPultDescription(string newDescription)
        {
            PultDescription = newDescription;
        }
        public string GetPultDescription()
        {
            return PultDescription;
        }
        string prDescription;
        [Description("Краткое описание пульта"), Category("Свойства пульта")]
        public string PultDescription
        {
            get
            {
                return prDescription;
            }
            set
            {
                prDescription = value;
            }
        }
        /// <summary>
        /// Clears nothing unless every sensor's IsCanClear is true. One sensor refusing leaves all
        /// sensor states, the connection state and the ClearStates event untouched. With no sensors
        /// at all, the check passes.
        /// </summary>
        public void ClearState() 
        {
            bool bTrue = true;
            foreach(var item in ListOfSensors)
            {
                if(!item.SensorObject.IsCanClear())
                {
                    bTrue = false;
                }
            }
            if(bTrue)
            {
                foreach(var item in ListOfSensors)
                {
                    item.SensorObject.ClearSensorState();
                }
                // The backing field is set first because the property setter ignores ConnectionGood
                // while MemErConnection. The setter call then only recolors the label.
                if(CurConnectionState == TypesAndInterfaces.PultConnectionStates.MemErConnection)
                {
                    prCurConnectionState = TypesAndInterfaces.PultConnectionStates.ConnectionGood;
                    CurConnectionState = TypesAndInterfaces.PultConnectionStates.ConnectionGood;
                }
                // Raised with null event arguments, and only when the clear went ahead.
                if (ClearStates != null)
                    ClearStates(this, null);
            }
        }                        
        /// <summary>
        /// Always returns null. SetZametki below stores nothing.
        /// </summary>
        public string[] GetZametki()
        {
            string[] TempStrA = null;
            return TempStrA;
        }
        public void SetZametki(string[] SpisokZametki)
        {
        }
        #endregion


        #region FormPultInt_V2
        /// <summary>
        /// Addresses this pult polls. Filled by AddRegToMapAdr, by GenerateMapAdrList or from a
        /// loaded file, and searched with IndexOf, so the first occurrence wins.
        /// </summary>
        public List<int> MapAdrList = new List<int>();
        /// <summary>
        /// Last value received for each address in MapAdrList, at the same index. Every path that
        /// adds or removes an address also adds or removes a value here.
        /// </summary>
        public List<int> MapValueList = new List<int>();
        public List<TypesAndInterfaces.ListElementSensor> ListOfSensors = new List<TypesAndInterfaces.ListElementSensor>();
        public List<int> GetAdrMap() { return MapAdrList; }
        public List<TypesAndInterfaces.ReadingFunction> GetFunctionMap() { return FunctionsAdrList; }
        /// <summary>
        /// Empties the address and function lists. MapValueList is left as it is.
        /// </summary>
        public void ClearMapAdr()
        {
            MapAdrList.Clear();

            FunctionsAdrList.Clear();
        }


        /// <summary>
        /// No bounds check: an index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public object GetSensor(int Num)
        {
            return ListOfSensors[Num].SensorObject;
        }
        public int GetNumsOfSensors()
        {
            return ListOfSensors.Count;
        }
        /// <summary>
        /// True only if an entry holds this exact object reference and also has the same recorded
        /// type. Another sensor with equal settings does not count.
        /// </summary>
        public bool IsSensorInList(object Sensor, System.Type SensorType)
        {
            bool Progress = false;
            if (ListOfSensors.Count > 0)
            {
                for (int i = 0; i < ListOfSensors.Count; i++)
                {
                    if ((ListOfSensors[i].TypeSensor == SensorType) && (ListOfSensors[i].SensorObject == Sensor))
                    {
                        Progress = true;
                    }
                }
            }
            return Progress;
        }
        /// <summary>
        /// Replaces the entry at Num with the given object and type. The new object is not added to
        /// panel1 and gets none of the event subscriptions that AddSensor makes. An object that is
        /// not an ISensor throws InvalidCastException, which shows the error message box instead.
        /// </summary>
        public void ChangeSensorInList(int Num, object Sensor, System.Type SensorType)
        {
            if (Num < ListOfSensors.Count)
            {
                ListElementSensor TempStruct = new ListElementSensor();
                try
                {
                    TempStruct.SensorObject = (ISensor)Sensor;
                    TempStruct.TypeSensor = SensorType;
                    ListOfSensors[Num] = TempStruct;
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка при попытке изменить параметры датчика пульта", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Попытка изменить параметры несуществующего датчика пульта", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Appends the address with a zero value to keep the two lists aligned. A duplicate is
        /// rejected, and the message box appears only when verify is true, so callers can re-add
        /// addresses quietly.
        /// </summary>
        public void AddRegToMapAdr(int NumReg, bool verify)
        {
            bool Progress = false;
            if (MapAdrList.Count > 0)
            {
                for (int i = 0; i < MapAdrList.Count; i++)
                {
                    if (MapAdrList[i] == NumReg)
                    {
                        Progress = true;
                    }
                }
            }
            if (!Progress)
            {
                MapAdrList.Add(NumReg);
                MapValueList.Add(0);
            }
            else
            {
                if (verify)
                    System.Windows.Forms.MessageBox.Show("Невозможно добавить в адресное пространство пульта уже существующий адрес!", "Ошибка добавления адреса!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Removes the value at the address's old index, which keeps MapValueList aligned. A
        /// message box is shown in both outcomes.
        /// </summary>
        public void RemoveRegFromMapAdr(int NumReg)
        {
            bool Progress = false;

            // AddRegToMapAdr rejects duplicates, so the first match is the only copy.
            int index = MapAdrList.IndexOf(NumReg);
            Progress = MapAdrList.Remove(NumReg);
            if (Progress)
            {
                MapValueList.RemoveAt(index);
                System.Windows.Forms.MessageBox.Show("Адрес " + NumReg.ToString() + " удален из адресного пространства пульта", "Изменение адресного пространства пульта", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Ошибка удаления адреса " + NumReg.ToString() + " из адресного пространства пульта. Возможно адрес отсутствовал в списке.", "Изменение адресного пространства пульта", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// The sender is a List&lt;int&gt; holding the pult address, the register and the value,
        /// plus the function address for the three-argument overload. The event arguments are
        /// empty.
        /// </summary>
        public event EventHandler SendDataEvent;
        /// <summary>
        /// Records an incoming register value and passes it on. RegistryValues keeps the value even
        /// for addresses outside the map, because pending writes are seeded from it. Mapped
        /// addresses also update MapValueList and are routed to their sensors. SendDataEvent is
        /// raised in every case.
        /// </summary>
        public void SendDataToPult(int Adr, int NewValue)
        {
            List<int> TempList = new List<int>();
            TempList.Add(GetAdress());
            TempList.Add(Adr);
            TempList.Add(NewValue);

            if (!RegistryValues.Keys.Contains(Adr))
                RegistryValues.Add(Adr, NewValue);
            else
                RegistryValues[Adr] = NewValue;

            try
            {
                // For an address outside MapAdrList, IndexOf gives -1 and the indexer throws. The
                // empty catch then skips UpdatePultData as well, so no sensor sees that value.
                MapValueList[MapAdrList.IndexOf(Adr)] = NewValue;
                UpdatePultData(Adr);
            }
            catch
            {
            }
            if (SendDataEvent != null)
            {
                SendDataEvent(TempList, new EventArgs());
            }
        }
        /// <summary>
        /// Forwards the value with its function address. SendDataEvent is raised first, then every
        /// sensor gets the value, whatever its address list says. RegistryValues and MapValueList
        /// are not updated here, so later write requests are not seeded from this value.
        /// </summary>
        public void SendDataToPult(int Adr, int NewValue, int fadr)
        {
            List<int> TempList = new List<int>();
            TempList.Add(GetAdress());
            TempList.Add(Adr);
            TempList.Add(NewValue);
            TempList.Add(fadr);

            if (SendDataEvent != null)
            {
                SendDataEvent(TempList, new EventArgs());
            }
            try
            {
                for (int i = 0; i < ListOfSensors.Count; i++)
                {
                    if (ListOfSensors[i].SensorObject is ISensor)
                    {
                        ListOfSensors[i].SensorObject.SendData(Adr, NewValue, fadr);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException for an address that is not in MapAdrList, because
        /// IndexOf returns -1.
        /// </summary>
        public int GetDataFromPult(int Adr)
        {
            return MapValueList[MapAdrList.IndexOf(Adr)];
        }
        /// <summary>
        /// Sends the stored value of adrNeed to every sensor whose address list contains it. The
        /// outer loop over all addresses only reaches the send when it lands on adrNeed.
        /// </summary>
        protected void UpdatePultData(int adrNeed)
        {
            for (int i = 0; i < MapAdrList.Count; i++)
            {
                for (int j = 0; j < ListOfSensors.Count; j++)
                {
                    if (ListOfSensors[j].SensorObject is ISensor)
                    {
                        if (ListOfSensors[j].SensorObject.IsAdrInAdrList(MapAdrList[i]))
                        {
                            if (MapAdrList[i] == adrNeed)
                            {
                                ListOfSensors[j].SensorObject.SendData(MapAdrList[i], MapValueList[MapAdrList.IndexOf(MapAdrList[i])]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Last value received through SendDataToPult(int, int) for every register, mapped or not.
        /// GetValueFromReg reads it to start a write request from the current register contents.
        /// </summary>
        System.Collections.Generic.Dictionary<int, int> RegistryValues = new System.Collections.Generic.Dictionary<int, int>();
   
        /// <summary>
        /// Setting an image also caps the window at the image size plus 20 pixels of width and 60
        /// of height, and enables panel1's scrolling. Example: an 800x600 image gives a maximum
        /// size of 820x660.
        /// </summary>
        [Category("Свойства пульта"), Description("Название пульта (Заголовок)")]
        public Image ImageForFone
        {
            get
            {
                return this.pictureBoxFone.Image;
            }
            set
            {
                this.pictureBoxFone.Image = value;
                this.pictureBoxFone.SizeMode = PictureBoxSizeMode.Normal;
                this.MaximumSize = new Size(this.pictureBoxFone.Image.Size.Width + 20, this.pictureBoxFone.Image.Size.Height + 60);
                this.panel1.VerticalScroll.Enabled = true;
                this.panel1.HorizontalScroll.Enabled = true;
            }
        }

        /// <summary>
        /// The pult name is the window caption, which GetPultName and SetPultName also read and
        /// write.
        /// </summary>
        [Category("Свойства пульта"), Description("Название пульта (Заголовок)")]
        public string NazvPulta
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }
        /// <summary>
        /// Backing field for IsEditMoveAble. SimplePult_MouseMove reads the property and moves
        /// nothing while it is false.
        /// </summary>
        bool prIsEditMoveAble;
        [Category("Свойства пульта"), Description("Задает возможность перемещения элементов (датчиков/подписей/картинок) в процессе редактирования пульта")]
        public bool IsEditMoveAble
        {
            get
            {
                return prIsEditMoveAble;
            }
            set
            {
                prIsEditMoveAble = value;
            }
        }
        /// <summary>
        /// Setting the address also shows it in labelAdr. Together with PultID == 0, an address of
        /// 0 marks the special pult in the CurConnectionState setter.
        /// </summary>
        int prPultAdress;
        [Category("Свойства пульта"), Description("Определяет адрес пульта")]
        public int PultAdress
        {
            get
            {
                return prPultAdress;
            }
            set
            {
                this.labelAdr.Text = value.ToString();
                prPultAdress = value;
            }
        }
        /// <summary>
        /// Backing field. ClearState writes it directly to get past the setter's MemErConnection
        /// rule.
        /// </summary>
        TypesAndInterfaces.PultConnectionStates prCurConnectionState;
        [Category("Свойства пульта"), Description("Определяет состояние связи пульта")]
        public TypesAndInterfaces.PultConnectionStates CurConnectionState
        {
            get
            {
                return prCurConnectionState;
            }
            // ConnectionGood arriving while MemErConnection is dropped, so an acknowledgement cannot
            // pull the indicator back from MemErConnection.
            set
            {
                if((value == TypesAndInterfaces.PultConnectionStates.ConnectionGood)&&(prCurConnectionState == PultConnectionStates.MemErConnection))
                {
                    return;
                }
                // For the special pult the stored state is left unchanged. The switch below still
                // repaints label2 from the stored state, so it can overwrite this special look.
                if ((PultID == 0) && (PultAdress == 0)) //В случае особого пульта
                {
                    label2.ForeColor = Color.Black;
                    label2.BackColor = Color.LightBlue;
                    label2.Text = " Особый";
                }
                else
                {
                    // After ErrorConnection or NoConnection, ConnectionGood is stored as
                    // MemErConnection. Any other value is stored as given.
                    if ((prCurConnectionState == PultConnectionStates.ErrorConnection) || (prCurConnectionState == PultConnectionStates.NoConnection))
                    {
                        if (value == TypesAndInterfaces.PultConnectionStates.ConnectionGood)
                            prCurConnectionState = TypesAndInterfaces.PultConnectionStates.MemErConnection;
                        else
                            prCurConnectionState = value;
                    }
                    else//В случае обычного пульта
                        prCurConnectionState = value;
                }
                // Only Unknown blanks the label text. The other cases change only the colors and
                // keep the text last set through SetConnectionStateString.
                switch (prCurConnectionState)
                {
                    case TypesAndInterfaces.PultConnectionStates.Unknown:
                        label2.ForeColor = Color.Black;
                        label2.BackColor = Color.Gray;
                        label2.Text = "";
                        break;
                    case TypesAndInterfaces.PultConnectionStates.NoConnection:
                        label2.ForeColor = Color.Black;
                        label2.BackColor = Color.Red;
                        break;
                    case TypesAndInterfaces.PultConnectionStates.ConnectionGood:
                        label2.ForeColor = Color.Black;
                        label2.BackColor = Color.YellowGreen;
                        break;
                    case TypesAndInterfaces.PultConnectionStates.ErrorConnection:
                        label2.ForeColor = Color.Black;
                        label2.BackColor = Color.Red;
                        break;
                    case PultConnectionStates.MemErConnection:
                        label2.ForeColor = Color.Black;
                        label2.BackColor = Color.Yellow;
                        break;
                }
            }
        }
        /// <summary>
        /// LabelIsLocal is shared with IsEditable. This setter writes it even while editing,
        /// replacing the edit mark until IsEditable is set again.
        /// </summary>
        bool prIsLocal;
        public bool IsLocal
        {
            get
            {
                return prIsLocal;
            }
            set
            {
                prIsLocal = value;
                if (value)
                    LabelIsLocal.Text = "Лок.";
                else
                    LabelIsLocal.Text = "Удал.";
            }
        }
        /// <summary>
        /// Backing field for USDAdr. Kept only for GetUSDAdr and SetUSDAdr and not used elsewhere
        /// in this class.
        /// </summary>
        int prUSDAdr;
        public int USDAdr
        {
            get
            {
                return prUSDAdr;
            }
            set
            {
                prUSDAdr = value;
            }
        }
        /// <summary>
        /// Editing shows the edit mark in LabelIsLocal. Leaving edit mode restores the local or
        /// remote mark from IsLocal. It also decides whether closing hides the window and whether
        /// mouse handlers select and drag sensors.
        /// </summary>
        bool prIsEditable;
        [Category("Свойства пульта"), Description("Определяет является ли пульт редактируемым")]
        public bool IsEditable
        {
            get
            {
                return prIsEditable;
            }
            set
            {
                prIsEditable = value;
                if (value)
                {
                    LabelIsLocal.Text = "Ред.";
                }
                else
                {
                    if (IsLocal)
                        LabelIsLocal.Text = "Лок.";
                    else
                        LabelIsLocal.Text = "Удал.";
                }
            }
        }
        /// <summary>
        /// Setting the ID also shows it in labelID. SetPultStruct applies a stored ID only while
        /// this value is above -1.
        /// </summary>
        int prPultID;
        [Category("Свойства пульта"), Description("Определяет идентфикатор пульта")]
        public int PultID
        {
            get
            {
                return prPultID;
            }
            set
            {
                prPultID = value;
                this.labelID.Text = value.ToString();
            }
        }
        public void SetIsElementsMoveable(bool setIsMoveable)
        {
            IsEditMoveAble = setIsMoveable;
        }
        /// <summary>
        /// Appends the sensor, routes its ChangeState, UpdateValue, SendRequest and NeedUpdate
        /// events to this pult, puts the control on panel1 and recomputes the key level. The
        /// subscriptions go through ListOfSensors[iSensorsCount], so the counter must equal the
        /// list length before the call.
        /// </summary>
        public void AddSensor(TypesAndInterfaces.ISensor NewSensor, Type TypeOfSensor)
        {
            ListElementSensor newElement = new ListElementSensor();
            newElement.TypeSensor = TypeOfSensor;
            newElement.SensorObject = NewSensor;
            ListOfSensors.Add(newElement);
            ListOfSensors[iSensorsCount].SensorObject.ChangeState += new EventHandler(ComplexPult_ChangeState);
            ListOfSensors[iSensorsCount].SensorObject.UpdateValue += new EventHandler(ComplexPult_UpdateValue);
            ListOfSensors[iSensorsCount].SensorObject.SendRequest += new EventHandler(On_SendRequest);
            ListOfSensors[iSensorsCount].SensorObject.NeedUpdate += new EventHandler(ComplexPult_NeedUpdate);
            iSensorsCount++;
            this.panel1.Controls.Add((Control)ListOfSensors[iSensorsCount - 1].SensorObject);
            // The drag handlers are attached only if the pult is editable at this moment. Sensors
            // added while not editable get no mouse handlers of their own.
            if (IsEditable)
                newElement.SensorObject.MouseDown += new MouseEventHandler(SimplePult_MouseDown);
            if (IsEditable)
                newElement.SensorObject.MouseUp += new MouseEventHandler(SimplePult_MouseUp);
            if (IsEditable)
                newElement.SensorObject.MouseMove += new MouseEventHandler(SimplePult_MouseMove);
            // Keeps the background picture behind the newly added sensor control.
            this.pictureBoxFone.SendToBack();
            GenerateKeyLevel();
        }
        /// <summary>
        /// Re-raises a sensor's NeedUpdate as NeedUpdateP, with the pult as sender and null
        /// arguments.
        /// </summary>
        private void ComplexPult_NeedUpdate(object sender, EventArgs e)
        {
            if (NeedUpdateP != null)
                NeedUpdateP(this, null);
        }
        /// <summary>
        /// ChangeState carries a PultSensorChangeData as sender. UpdateState passes the sensor's
        /// sender through unchanged. ForceRequest is raised after each write request.
        /// </summary>
        public event EventHandler ChangeState;
        public event EventHandler UpdateState;
        public event EventHandler ForceRequest;
        /// <summary>
        /// Registers with a pending write, in the order first requested. Replaced by
        /// GetRegsWhichNeedChange.
        /// </summary>
        public List<int> AdrsToWrite = new List<int>();                
        /// <summary>
        /// Pending writes keyed by register number. Several requests for one register merge into a
        /// single entry until GetRegsWhichNeedChange takes the batch.
        /// </summary>
        Dictionary <int, TypesAndInterfaces.ValueWriteReg> RegsToSend = new Dictionary<int, TypesAndInterfaces.ValueWriteReg>(); 
        /// <summary>
        /// The sender must be a SendDataStruct, otherwise the cast throws before anything is
        /// queued. The request's state is first copied to matching sensors. It then joins the
        /// pending entry for its register, and ForceRequest is raised.
        /// </summary>
        public void On_SendRequest(object sender, EventArgs e)
        {
            bHasDataToSend = true;
            TypesAndInterfaces.SendDataStruct TempData = (TypesAndInterfaces.SendDataStruct)sender;
            for (int i = 0; i < ListOfSensors.Count; i++)
                {
                    try
                    {
                        bool IsJustOneCur     = ListOfSensors[i].SensorObject.GetRegNumCur()  == ((ISensor)(TempData.cthis)).GetRegNumCur();
                        bool IsJustOneMem     = ListOfSensors[i].SensorObject.GetRegNumMem()  == ((ISensor)(TempData.cthis)).GetRegNumMem();
                        bool IsJustOneNumCur  = ListOfSensors[i].SensorObject.GetNumCur() == ((ISensor)(TempData.cthis)).GetNumCur();
                        bool IsJustOneNumMem  = ListOfSensors[i].SensorObject.GetNumMem() == ((ISensor)(TempData.cthis)).GetNumMem();
                        bool IsJustSameSensor = ListOfSensors[i].SensorObject.GetType() == ((ISensor)(TempData.cthis)).GetType();
                        // A sensor counts as the same one as the requester only if both registers,
                        // both numbers and the runtime type all match. The requester itself
                        // matches too and gets the new state. An exception for one sensor is
                        // swallowed and the loop goes on.
                        if(IsJustOneCur && IsJustOneMem)
                         if(IsJustOneNumCur && IsJustOneNumMem)
                          if(IsJustSameSensor)
                        {
                            ListOfSensors[i].SensorObject.SetSensorData(TempData.cState);
                        }
                    }
                    catch
                    {
                    }
                }
            // A new pending entry starts from the last received register value, or 0 if none, so
            // bit writes keep the other bits. Example: register 40 last read as 5 (binary 0101),
            // then a request setting bit 1 gives 7.
            if(!RegsToSend.ContainsKey(TempData.RegNum))
            {
                RegsToSend.Add(TempData.RegNum, new ValueWriteReg(GetValueFromReg(TempData.RegNum), TempData.FunctionNum));
                AdrsToWrite.Add(TempData.RegNum);
                UpdateSendedData();
            }
            // Discrete requests change one bit of the pending value, and others replace the whole
            // value. Example: the pending 7 above, then a request clearing bit 2, gives 3.
            if(TempData.ChangeDataType == TypesAndInterfaces.ChangeDataType.Discrete)
            {
                RegsToSend[TempData.RegNum].Value = SetBitValue(RegsToSend[TempData.RegNum].Value, TempData.bitNum, TempData.newBitValue);
            }
            else
            {
                RegsToSend[TempData.RegNum].Value = TempData.newRegValue;
            }
            try
            {
                // Without any subscriber the call throws NullReferenceException, which the catch
                // ignores, so the write still stays queued.
                ForceRequest.Invoke(sender, e);
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Returns 0 for a register that has never been received.
        /// </summary>
        int GetValueFromReg(int p)
        {
            if(RegistryValues.Keys.Contains(p))          
                return RegistryValues[p];
            else
                return 0;
        }
        /// <summary>
        /// Sets bit NumBit when newBitValue is 1 and clears it for any other value. Example: DataIn
        /// 0x0F with NumBit 2 and newBitValue 0 gives 0x0B. C# uses only the low 5 bits of an int
        /// shift count, so NumBit 32 acts on bit 0.
        /// </summary>
        int SetBitValue(int DataIn, int NumBit, int newBitValue)
        {
            int TempBit = 1; //00000001
            int DataOut = DataIn; //Задание выходящего значения
            TempBit = TempBit << NumBit;//00100000, 5-й бит
            if(newBitValue == 1) //Учитывая задание битов
            {
                DataOut = DataOut | TempBit; //Значение устанавливается в 1
            }
            else
            {
                DataOut = DataOut & ~TempBit; //Значение устанавливается в 0
            }
            return DataOut;
        }


        /// <summary>
        /// Passes the sensor's sender and arguments to UpdateState without changing them.
        /// </summary>
        private void ComplexPult_UpdateValue(object sender, EventArgs e)
        {
            UpdateState(sender, e);
        }
        /// <summary>
        /// The sender must be a SensorChangeData. Its fields are copied into a
        /// PultSensorChangeData, the pult's ID, address and name are added, and that copy is raised
        /// as the sender of ChangeState.
        /// </summary>
        private void ComplexPult_ChangeState(object sender, EventArgs e)        
        {
            TypesAndInterfaces.PultSensorChangeData TempData = new TypesAndInterfaces.PultSensorChangeData();
            TypesAndInterfaces.SensorChangeData RecData = (TypesAndInterfaces.SensorChangeData)sender;
            TempData.oldValue = RecData.oldValue;
            TempData.newValue = RecData.newValue;
            TempData.NameSensor = RecData.NameSensor;
            TempData.Reaction = RecData.Reaction;
            TempData.TypeSensor = RecData.TypeSensor;
            TempData.infValue = RecData.infValue;
            TempData.TextDescription = RecData.TextDescription;
            TempData.PultID = GetPultID();
            TempData.PultAdress = GetAdress();
            TempData.PultName = GetPultName();
            TempData.TextOutInfDataFormat = RecData.TextOutInfDataFormat;

            if (ChangeState != null) this.ChangeState(TempData, e);
        }

        public int GetAdress()
        {
            return PultAdress;
        }
        public TypesAndInterfaces.PultConnectionStates GetConnectionState()
        {
            return CurConnectionState;
        }
        /// <summary>
        /// Both constructors set this to null and nothing here assigns it, so GetDataFromPult()
        /// returns null.
        /// </summary>
        byte[] OutData = null;
        public byte[] GetDataFromPult()
        {
            return OutData;
        }
        public bool GetIsLocal()
        {
            return IsLocal;
        }
        public string GetPultName()
        {
            return this.Text;
        }
        public int GetPultID()
        {
            return this.PultID;
        }
        /// <summary>
        /// Matches the PultType string that GetPultStruct and SavePult write.
        /// </summary>
        public string GetPultTypeName()
        {
            return "Complex";
        }
        public int GetSelectedElementNum()
        {
            return sel_num;
        }
        public int GetUSDAdr()
        {
            return USDAdr;
        }
        /// <summary>
        /// Reads a PultDataStruct from XML and rebuilds the sensors, name, description, size, ID,
        /// key level, background image and register maps. A missing file or a deserialization error
        /// propagates to the caller. The address is not read here, unlike in SetPultStruct.
        /// </summary>
        public void LoadPult(string FileNameP)
        {
            TypesAndInterfaces.PultDataStruct ReadedData = new TypesAndInterfaces.PultDataStruct();
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(TypesAndInterfaces.PultDataStruct));
            FileInfo myFileInfo = new FileInfo(FileNameP);
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // With DtdProcessing.Prohibit a file containing a DTD throws XmlException, and the
            // null resolver means no external resources are fetched while reading.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            object obj;
            using (FileStream readStream = myFileInfo.OpenRead())
            using (XmlReader xmlReader = XmlReader.Create(readStream, readerSettings))
            {
                obj = mySerializer.Deserialize(xmlReader);
            }
            ReadedData = (TypesAndInterfaces.PultDataStruct)obj;
            this.iSensorsCount = 0;
            ListOfSensors = new List<ListElementSensor>();
            for (int i = 0; i < ReadedData.ListOfSensors.Count; i++)
            {
                ListElementSensor tempStr = new ListElementSensor();
                // A type string matching none of the six names below still yields an AlarmSensor
                // object, while TypeSensor keeps whatever the new ListElementSensor holds.
                ISensor tempSensor = new AlarmSensor();
                if (ReadedData.ListOfSensors[i].TypeSensor == typeof(AlarmSensor).ToString())
                {
                    tempSensor = new AlarmSensor();
                    tempStr.TypeSensor = typeof(SensorControls.AlarmSensor);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(AnalogSensor).ToString())
                {
                    tempSensor = new AnalogSensor();
                    tempStr.TypeSensor = typeof(SensorControls.AnalogSensor);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(DiscreteControl).ToString())
                {
                    tempSensor = new DiscreteControl();
                    tempStr.TypeSensor = typeof(SensorControls.DiscreteControl);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(DiscreteControlMBY8).ToString())
                {
                    tempSensor = new DiscreteControlMBY8();
                    tempStr.TypeSensor = typeof(SensorControls.DiscreteControlMBY8);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(AnalogControl).ToString())
                {
                    tempSensor = new AnalogControl();
                    tempStr.TypeSensor = typeof(SensorControls.AnalogControl);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(OnOffSensor).ToString())
                {
                    tempSensor = new OnOffSensor();
                    tempStr.TypeSensor = typeof(SensorControls.OnOffSensor);
                }
                tempSensor.SetAllData(ReadedData.ListOfSensors[i].SensorData);
                tempStr.SensorObject = tempSensor;
                // AddSensor subscribes events and regenerates KeyLevel, and the assignment from
                // the file below then overrides that level.
                AddSensor(tempStr.SensorObject as ISensor, tempStr.TypeSensor);
            }
            NazvPulta = ReadedData.NamePult;
            PultDescription = ReadedData.PultDescription;
            this.Size = new Size(ReadedData.PultSize.Width, ReadedData.PultSize.Height);
            this.PultID = ReadedData.PultID;
            // Stays in force until the next GetKeyLevel call recomputes it.
            KeyLevel = ReadedData.KeyLevel;
            if (ReadedData.BackgroundImage != null)
            {
                System.ComponentModel.TypeConverter cnvt = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Image));
                this.pictureBoxFone.Image = (System.Drawing.Image)cnvt.ConvertFrom(ReadedData.BackgroundImage);
            }
            // MapAdrList becomes the deserialized list itself. MapValueList is zero-filled, one
            // entry per address, so the two lists stay aligned.
            MapAdrList = new System.Collections.Generic.List<int>();
            MapAdrList = ReadedData.MapAdrList;
            MapValueList = new List<int>();
            for (int i = 0; i < MapAdrList.Count; i++)
            {
                MapValueList.Add(0);
            }
            FunctionsAdrList = ReadedData.FunctionAdrList;
            myFileInfo = null;
        }
        /// <summary>
        /// Takes the control off the panel, drops the entry, keeps iSensorsCount in step and clears
        /// the selection. An index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveSensor(int Num)
        {
            TypesAndInterfaces.ListElementSensor TempStruct = ListOfSensors[Num];
            panel1.Controls.Remove((Control)TempStruct.SensorObject);
            ListOfSensors.Remove(TempStruct);
            iSensorsCount--;
            sel_num = -1;
        }

        /// <summary>
        /// Snapshots the layout without reading any file. Unlike SavePult, it leaves out the
        /// background image, the key level and the function list. Its MapAdrList is this pult's own
        /// list, not a copy.
        /// </summary>
        public TypesAndInterfaces.PultDataStruct GetPultStruct()
        {
            TypesAndInterfaces.PultDataStruct TempPDS = new TypesAndInterfaces.PultDataStruct();
            TempPDS.NamePult = NazvPulta;
            TempPDS.Adress = GetAdress();
            TempPDS.PultType = "Complex";
            TempPDS.PultSize = Size;
            TempPDS.ListOfSensors = new List<ListElementSensorData>();
            TempPDS.FilePathPics = new List<string>();
            // The picture list starts with an empty entry, and the background file name derived
            // from the pult name is appended at the end.
            TempPDS.FilePathPics.Add("");
            TempPDS.PultID = this.PultID;
            TypesAndInterfaces.ListElementSensorData temp = new ListElementSensorData();
            for (int i = 0; i < this.iSensorsCount; i++)
            {
                temp.SensorData = ListOfSensors[i].SensorObject.GetAllData();
                temp.TypeSensor = ListOfSensors[i].TypeSensor.ToString();
                TempPDS.ListOfSensors.Add(temp);
            }
            TempPDS.MapAdrList = new List<int>();
            TempPDS.MapAdrList = this.MapAdrList;
            TempPDS.PultDescription = PultDescription;
            TempPDS.FilePathPics.Add(NazvPulta + "fon.gif");
            return TempPDS;
        }
        /// <summary>
        /// Clears all current sensors through RemoveSensor, then rebuilds the layout from the
        /// structure as LoadPult does. It also applies the address, and the ID only while the
        /// current PultID is above -1. KeyLevel is recomputed by AddSensor, and FunctionsAdrList is
        /// left as it was.
        /// </summary>
        public void SetPultStruct(TypesAndInterfaces.PultDataStruct NewPultStruct)
        {
            TypesAndInterfaces.PultDataStruct ReadedData = new TypesAndInterfaces.PultDataStruct();
            ReadedData = NewPultStruct;            
            while (ListOfSensors.Count > 0)
                RemoveSensor(0);
            this.iSensorsCount = 0;
            ListOfSensors = new List<ListElementSensor>();
            for (int i = 0; i < ReadedData.ListOfSensors.Count; i++)
            {
                ListElementSensor tempStr = new ListElementSensor();
                ISensor tempSensor = new AlarmSensor();
                if (ReadedData.ListOfSensors[i].TypeSensor == typeof(AlarmSensor).ToString())
                {
                    tempSensor = new AlarmSensor();
                    tempStr.TypeSensor = typeof(SensorControls.AlarmSensor);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(AnalogSensor).ToString())
                {
                    tempSensor = new AnalogSensor();
                    tempStr.TypeSensor = typeof(SensorControls.AnalogSensor);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(DiscreteControl).ToString())
                {
                    tempSensor = new DiscreteControl();
                    tempStr.TypeSensor = typeof(SensorControls.DiscreteControl);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(DiscreteControlMBY8).ToString())
                {
                    tempSensor = new DiscreteControlMBY8();
                    tempStr.TypeSensor = typeof(SensorControls.DiscreteControlMBY8);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(AnalogControl).ToString())
                {
                    tempSensor = new AnalogControl();
                    tempStr.TypeSensor = typeof(SensorControls.AnalogControl);
                }
                else if (ReadedData.ListOfSensors[i].TypeSensor == typeof(OnOffSensor).ToString())
                {
                    tempSensor = new OnOffSensor();
                    tempStr.TypeSensor = typeof(SensorControls.OnOffSensor);
                }
                tempSensor.SetAllData(ReadedData.ListOfSensors[i].SensorData);
                tempSensor.SetAllData(ReadedData.ListOfSensors[i].SensorData);   
                tempStr.SensorObject = tempSensor;
                AddSensor(tempStr.SensorObject as ISensor, tempStr.TypeSensor);
            }
            NazvPulta = ReadedData.NamePult;
            PultDescription = ReadedData.PultDescription;
            this.Size = new Size(ReadedData.PultSize.Width, ReadedData.PultSize.Height);
            if (PultID > -1) this.PultID = ReadedData.PultID;
            SetAdress(ReadedData.Adress);
            if (ReadedData.BackgroundImage != null)
            {
                System.ComponentModel.TypeConverter cnvt = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Image));
                this.pictureBoxFone.Image = (System.Drawing.Image)cnvt.ConvertFrom(ReadedData.BackgroundImage);
            }
            // As in LoadPult, the map list is taken over by reference and the values restart at
            // zero, one per address.
            MapAdrList = new System.Collections.Generic.List<int>();
            MapAdrList = ReadedData.MapAdrList;
            MapValueList = new List<int>();
            for (int i = 0; i < MapAdrList.Count; i++)
            {
                MapValueList.Add(0);
            }
        }
        /// <summary>
        /// Returns 0 on success and 1 if serialization fails. Other errors, such as on the emptying
        /// write or in OpenWrite, propagate. The background image is stored as bytes, and LoadPult
        /// and SetPultStruct turn them back with the Image type converter.
        /// </summary>
        public int SavePult(string FileNameP)
        {
            TypesAndInterfaces.PultDataStruct TempStr = new TypesAndInterfaces.PultDataStruct();
            ListElementSensorData temp = new ListElementSensorData();
            // OpenWrite does not truncate an existing file, so the file is emptied first.
            // Otherwise a shorter XML would leave the old file's tail behind.
            if (System.IO.File.Exists(FileNameP))
            {
                System.IO.File.WriteAllText(FileNameP, "");
            }
            System.IO.FileInfo myFileInfo = new System.IO.FileInfo(FileNameP);
            TempStr.NamePult = this.Text;
            TempStr.PultType = "Complex";
            TempStr.PultSize = this.Size;
            TempStr.Adress = GetAdress();
            TempStr.FilePathPics = new List<string>();
            TempStr.ListOfSensors = new List<ListElementSensorData>();
            #region BackgroundImage
            TempStr.BackgroundImage = null;
            if (pictureBoxFone.Image != null)
            {
                // The converter is chosen from the image's runtime type and asked for a byte
                // array.
                System.ComponentModel.TypeConverter cnvt = System.ComponentModel.TypeDescriptor.GetConverter(pictureBoxFone.Image.GetType());
                TempStr.BackgroundImage = (byte[])cnvt.ConvertTo(pictureBoxFone.Image, typeof(byte[]));
            }
            #endregion
            TempStr.PultID = this.PultID;
            TempStr.PultDescription = PultDescription;
            for (int i = 0; i < this.iSensorsCount; i++)
            {
                temp.SensorData = ListOfSensors[i].SensorObject.GetAllData();
                temp.TypeSensor = ListOfSensors[i].TypeSensor.ToString();
                TempStr.ListOfSensors.Add(temp);
            }
            TempStr.MapAdrList = new List<int>();
            // The read map is regenerated from the current sensors before saving, so the file
            // matches the layout, and the values restart as zeros, one per address.
            GenerateMapAdrList();
            MapValueList = new List<int>(new int[MapAdrList.Count]);
            TempStr.MapAdrList = this.MapAdrList;
            TempStr.FunctionAdrList = this.FunctionsAdrList;
            TempStr.KeyLevel = this.GetKeyLevel();
            // Drops the last four characters of the file name, assumed to be the extension, and
            // appends "fon.gif". Example: "pult1.xml" gives "pult1fon.gif".
            TempStr.FilePathPics.Add(myFileInfo.Name.Substring(0, myFileInfo.Name.Length - 4) + "fon.gif");
            System.Xml.Serialization.XmlSerializer mySerializer = new XmlSerializer(TempStr.GetType());
            try
            {
                using (FileStream writeStream = myFileInfo.OpenWrite())
                {
                    mySerializer.Serialize(writeStream, TempStr);
                }
            }
            catch (Exception)
            {
                return 1;
            }
            myFileInfo = null;
            return 0;
        }
        public void SetAdress(int Adr)
        {
            PultAdress = Adr;
        }
        /// <summary>
        /// Goes through the CurConnectionState setter, so its remembered-error rules apply. Any
        /// state other than Unknown also stamps the poll time into the status bar as day-month
        /// hour:minute.
        /// </summary>
        public void SetConnectionState(TypesAndInterfaces.PultConnectionStates ConnState)
        {
            CurConnectionState = ConnState;
            if(ConnState != PultConnectionStates.Unknown)
                toolStripStatusLabel5.Text = string.Format("Опрос: {0}", DateTime.Now.ToString("dd-MM HH:mm"));
        }
        public void SetIsLocal(bool IsLoc)
        {
            IsLocal = IsLoc;
        }
        public void SetPultName(string SetN)
        {
            this.Text = SetN;
        }
        public void SetUSDAdr(int Adr)
        {
            USDAdr = Adr;
        }
        public void StartEditableMode()
        {
            IsEditable = true;
        }
        public void StopEditableMode()
        {
            IsEditable = false;
        }
        #endregion

        #region Patterns V2
        /// <summary>
        /// Index of the selected sensor in ListOfSensors, or -1 for none. Set by
        /// SimplePult_MouseDown and reset by RemoveSensor.
        /// </summary>
        int sel_num = -1;
        /// <summary>
        /// True between a mouse press and release in edit mode. SimplePult_MouseMove drags only
        /// while it is set.
        /// </summary>
        bool IsPressDown = false;
        /// <summary>
        /// Number of sensors added, kept equal to ListOfSensors.Count. GetPultStruct and SavePult
        /// loop up to it.
        /// </summary>
        public int iSensorsCount;
        public event EventHandler SelectNewComponent;
        #endregion
        public bool tempTopMost = true;
        #region *****

        /// <summary>
        /// Builds an empty, non-editable, local pult named "Pult1" with address 0 and ID 0. This is
        /// the special case in the connection setter. Only this constructor hooks FormClosing.
        /// </summary>
        public ComplexPult()
        {
            IsLocal = true;
            USDAdr = 0;
            PultAdress = 0;
            this.ControlBox = false;
            this.IsEditable = false;
            OutData = null;
            this.iSensorsCount = 0;
            this.Text = "Pult1";
            ListOfSensors = new List<ListElementSensor>();
            this.iSensorsCount = 0;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.PultID = 0;
            IsEditable = false;

            this.MouseDown += new MouseEventHandler(SimplePult_MouseDown);
            this.MouseUp += new MouseEventHandler(SimplePult_MouseUp);
            this.MouseMove += new MouseEventHandler(SimplePult_MouseMove);
            this.Activated += new EventHandler(SimplePult_Activated);
            this.GotFocus += new EventHandler(SimplePult_GotFocus);
            this.pictureBoxFone.MouseDown += new MouseEventHandler(pictureBoxFone_MouseDown);
            this.Height += 5;
            this.ControlBox = false;

            // Setting the state last paints label2 after the address and ID are in place.
            this.CurConnectionState = PultConnectionStates.Unknown;

            FormClosing += new FormClosingEventHandler(ComplexPult_FormClosing);
        }

        /// <summary>
        /// While the pult is not editable, a close request, including one from ManualClose, only
        /// hides the window and cancels the close.
        /// </summary>
        void ComplexPult_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsEditable)
            {
                this.Hide();
                e.Cancel = true;
            }
        }
        /// <summary>
        /// A click on the background in edit mode removes the highlight from the selected sensor
        /// and announces a new selection with the pult as sender. sel_num itself is not reset.
        /// </summary>
        void pictureBoxFone_MouseDown(object sender, MouseEventArgs e)
        {
            if (IsEditable)
            {
                if ((this.sel_num > -1) && (this.sel_num < this.ListOfSensors.Count))
                {
                    ((TypesAndInterfaces.ISensor)this.ListOfSensors[this.sel_num].SensorObject).ClearSensorSelected();
                }
                this.SelectNewComponent(this, e);
            }
        }

        /// <summary>
        /// Moves the selected sensor by the pointer's offset from the press point, both in the
        /// sensor's own coordinates. The grab point therefore stays under the cursor. Example:
        /// pressed at (5,5) in a sensor at (100,100), a move to (8,5) puts the sensor at (103,100).
        /// </summary>
        void SimplePult_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsPressDown)
            {
                if (this.IsEditMoveAble)
                {
                    if (this.sel_num > -1)
                    {
                        this.ListOfSensors[this.sel_num].SensorObject.SetLocation(new System.Drawing.Point(this.ListOfSensors[this.sel_num].SensorObject.GetLocation().X + e.X - this.xold, this.ListOfSensors[this.sel_num].SensorObject.GetLocation().Y + e.Y - this.yold));
                    }
                }
            }
        }
        int xold = 0, yold = 0;


        /// <summary>
        /// Builds a fixed-size pult from a ready sensor list by adding each sensor through
        /// AddSensor. The window's maximum size is then fixed at its current width and at its
        /// height plus 2.
        /// </summary>
        public ComplexPult(string NamePult, List<ListElementSensor> NewListSensors, int InitPultID)
        {
            IsLocal = true;
            USDAdr = 0;
            PultAdress = 0;
            this.ControlBox = false;
            this.IsEditable = false;
            OutData = null;
            this.iSensorsCount = 0;
            this.Text = NamePult;
            ListOfSensors = new List<ListElementSensor>();
            for (int i = 0; i < NewListSensors.Count; i++)
            {
                NewListSensors[i].SensorObject.ChangeState += new EventHandler(ComplexPult_ChangeState);
                this.AddSensor(NewListSensors[i].SensorObject as ISensor, NewListSensors[i].TypeSensor);
            }
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MouseDown += new MouseEventHandler(SimplePult_MouseDown);
            this.MouseUp += new MouseEventHandler(SimplePult_MouseUp);
            this.PultID = 0;
            IsEditable = false;
            this.MouseMove += new MouseEventHandler(SimplePult_MouseMove);
            this.Activated += new EventHandler(SimplePult_Activated);
            this.GotFocus += new EventHandler(SimplePult_GotFocus);
            this.Height += 5;
            this.pictureBoxFone.MouseDown += new MouseEventHandler(pictureBoxFone_MouseDown);
            this.Height += 5;            
            if (this.iSensorsCount < NewListSensors.Count)
            {
                System.Windows.Forms.MessageBox.Show("Ошибка инициализации пульта! \n Несоответствие количества датчиков в списке количеству инициализированных датчиков", "Ошибка! Приложение будет закрыто");
                this.Close();
            }
            // Together with the ClientSizeChanged handler, which undoes maximizing, this limits
            // how large the window can grow.
            this.MaximumSize = new System.Drawing.Size(this.Width, this.Height + 2);
            this.ClientSizeChanged += new EventHandler(SimplePult_ClientSizeChanged);
            this.CurConnectionState = PultConnectionStates.Unknown;
        }

        /// <summary>
        /// In edit mode, focus clears the current sensor's highlight and raises SelectNewComponent.
        /// SimplePult_Activated does the same when the window is activated.
        /// </summary>
        void SimplePult_GotFocus(object sender, EventArgs e)
        {
            if (this.IsEditable)
            {
                if ((this.sel_num > -1) && (this.sel_num < this.ListOfSensors.Count))
                {
                    ((TypesAndInterfaces.ISensor)this.ListOfSensors[this.sel_num].SensorObject).ClearSensorSelected();
                }
                this.SelectNewComponent(sender, e);
            }
        }

        void SimplePult_Activated(object sender, EventArgs e)
        {
            if (this.IsEditable)
            {
                if ((this.sel_num > -1) && (this.sel_num < this.ListOfSensors.Count))
                {
                    ((TypesAndInterfaces.ISensor)this.ListOfSensors[this.sel_num].SensorObject).ClearSensorSelected();
                }
                this.SelectNewComponent(sender, e);
            }
        }

        /// <summary>
        /// Ends a drag and announces the selection again, so listeners can pick up the sensor's new
        /// position.
        /// </summary>
        void SimplePult_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.IsEditable && IsPressDown)
            {
                this.IsPressDown = false;
                this.SelectNewComponent(sender, e);
            }
        }

        /// <summary>
        /// Starts a drag and records the press point for SimplePult_MouseMove. Listeners to
        /// SelectNewComponent run before sel_num is updated, so GetSelectedElementNum still gives
        /// the previous index during that event. When the sender is a sensor, it becomes the
        /// selection and is highlighted. A press on the form itself only removes the old highlight.
        /// </summary>
        void SimplePult_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.IsEditable)
            {
                this.IsPressDown = true;
                this.xold = e.X;
                this.yold = e.Y;
                this.SelectNewComponent(sender, e);

                if ((sel_num > -1) && (sel_num < this.ListOfSensors.Count))
                {
                    ((TypesAndInterfaces.ISensor)ListOfSensors[this.sel_num].SensorObject).ClearSensorSelected();
                }
                if (sender is TypesAndInterfaces.ISensor)
                {
                    for (int i = 0; i < ListOfSensors.Count; i++)
                    {
                        if (sender == this.ListOfSensors[i].SensorObject)
                        {
                            sel_num = i;
                        }
                    }
                    ((ISensor)sender).SetSensorSelected();
                }
            }
        }

        /// <summary>
        /// Undoes maximizing by returning the window to its normal state whenever its client size
        /// changes while maximized.
        /// </summary>
        void SimplePult_ClientSizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Minimizes the pult window on a double click.
        /// </summary>
        void SimplePult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }
        #endregion

    }
}
