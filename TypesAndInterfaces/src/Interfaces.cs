/*
 * Declares the contracts that sensors, controlled sensors, pults and closable windows must meet;
 * there is no code here, so all behaviour comes from the implementers. A sensor raises
 * SendRequest, and a pult's On_SendRequest has the EventHandler shape needed to receive it. The
 * outcome of a write is carried by IPult.ConfirmChanges at pult level and by
 * IControlledSensor.ConfirmChanges at sensor level. Sensor data and settings pass as object, so
 * each implementer decides which concrete record types it accepts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TypesAndInterfaces
{
    /// <summary>
    /// Датчик на пульте: каждый датчик является элементом управления (Control)
    /// </summary>
    public interface ISensor
    {
        event EventHandler ChangeState;
        event EventHandler UpdateValue;
        event EventHandler SendRequest;
        event EventHandler NeedUpdate;
        /// <summary>
        /// These have the same names and delegate type as Control's mouse events, so a Control
        /// subclass that implements ISensor satisfies them with its inherited events.
        /// </summary>
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseUp;
        event MouseEventHandler MouseMove;

        bool IsNowEdit { get; set; }
        string SensorActionDescription { get; set; }

        void ClearSensorSelected();
        void ClearSensorState();
        void GetSendData();
        void RefreshCurrentValue();
        void SetSensorOnPult();
        void SetSensorSelected();
        /// <summary>
        /// AnalogControl returns an AllAnalogControlSensorInitData here and expects the same type
        /// back in SetAllData; any other type makes its cast throw.
        /// </summary>
        object GetAllData();
        void SetAllData(object InSetData);
        object GetSensorData();
        /// <summary>
        /// AnalogControl takes a double as the new value and passes anything else on to its base
        /// class.
        /// </summary>
        void SetSensorData(object NewDat);
        double GetTopValue();
        void SetTopValue(double newVal);
        double GetBotValue();
        void SetBotValue(double newVal);
        int GetFastAdr();
        int GetRegNumCur();
        int GetRegNumMem();
        byte GetNumCur();
        byte GetNumMem();
        void SetRegNumCur(int newRegNumCur);
        void SetRegNumMem(int newRegNumMem);
        void SetNumCur(byte newNumCur);
        void SetNumMem(byte newNumMem);
        bool GetIsFastSensor();
        bool GetIsSensorVisibleOnObject();
        bool IsAdrInAdrList(int Adr);
        bool IsCanClear();
        Color GetLabel2BackColor();
        Point GetLocation();
        void SetLocation(Point NewLocation);
        Size GetSize();
        string GetSensorName();
        void SetSensorName(string NewName);
        /// <summary>
        /// AnalogControl answers with typeof(AnalogControl), not its base type.
        /// </summary>
        Type GetSensorType();
        void SendData(int Adr, int newValue);
        void SendData(int Adr, int newValue, int fadr);
    }

    /// <summary>
    /// Датчик, читающий свои регистры заданной функцией
    /// </summary>
    public interface IDifferenceReadingFunctions
    {
        ReadingFunction GetReadingFunction();
    }

    /// <summary>
    /// Управляющий датчик, ждущий подтверждения записи
    /// </summary>
    public interface IControlledSensor
    {
        /// <summary>
        /// AnalogControl ignores this call unless a write is pending; false restores the value it
        /// showed before the write.
        /// </summary>
        void ConfirmChanges(bool isResultOk);
    }

    /// <summary>
    /// Окно, закрываемое программой
    /// </summary>
    public interface IManualCloseable
    {
        void ManualClose();
    }

    /// <summary>
    /// Пульт, сбрасывающий состояния датчиков по адресу
    /// </summary>
    public interface IControllableClearState
    {
        void ClearState(int adress);
    }

    /// <summary>
    /// Интерфейс пульта
    /// </summary>
    public interface IPult
    {
        event EventHandler ClearStates;
        event EventHandler ForceRequest;
        event EventHandler NeedUpdateP;
        event EventHandler SendDataEvent;
        event EventHandler SelectNewComponent;

        void AddSensor(ISensor NewSensor, Type TypeOfSensor);
        void ChangeSensorInList(int Num, object Sensor, Type SensorType);
        void RemoveSensor(int Num);
        object GetSensor(int Num);
        object GetSensorData(int NumS);
        int GetNumsOfSensors();
        bool GetIsSensorVisibleOnObjectPult(int num);
        List<InitSensorData> GetSensorsInitData();
        int GetSelectedElementNum();
        void AddRegToMapAdr(int NumReg, bool verify);
        void ClearMapAdr();
        List<int> GetAdrMap();
        List<ReadingFunction> GetFunctionMap();
        bool GetIsHasDataToSend();
        List<int> GetListAdrsToWrite();
        Dictionary<int, ValueWriteReg> GetRegsWhichNeedChange();
        /// <summary>
        /// Has the EventHandler signature, so it can be attached directly to a sensor's SendRequest
        /// event.
        /// </summary>
        void On_SendRequest(object sender, EventArgs e);
        void ClearState();
        void ConfirmChanges(bool resultConfirmation);
        void ConfirmChanges(bool resultConfirmation, int AdrReg);
        int GetAdress();
        string GetPultName();
        string GetPultTypeName();
        PultConnectionStates GetConnectionState();
        void SetConnectionState(PultConnectionStates ConnState);
        Color GetConnectionStateColor();
        void SetConnectionStateString(string newStr);
        MapaObjectStates GetMapaAlarmState();
        PultDataStruct GetPultStruct();
        void LoadPult(string FileNameP);
        int SavePult(string FileNameP);
        void SetIsElementsMoveable(bool setIsMoveable);
        void StartEditableMode();
        List<string> ValidateErrors();
        List<string> ValidateWarnings();
    }
}
