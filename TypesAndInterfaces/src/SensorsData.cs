/*
 * Holds the plain data that sensors, pults and their files share: state and sound enums, a
 * register value paired with its write function number, the pult record, and the saved settings of
 * each sensor kind. The settings records form a class tree under AllSensorInitData. Because of
 * that tree, a derived record can be filled from a parent one field by field, as
 * AnalogControl.GetAllData does by reflection. Apart from ValueWriteReg's constructor, everything
 * here is public fields or auto-properties with no logic.
 */
using System.Collections.Generic;
using System.Drawing;

namespace TypesAndInterfaces
{
    /// <summary>
    /// Звуковая реакция датчика на аварию
    /// </summary>
    public enum BuzikState
    {
        /// <summary>
        /// NoSound is value 0, so a new settings record starts with no sound.
        /// </summary>
        NoSound,
        accidentLong,
        every4sec,
        every8sec
    };

    /// <summary>
    /// Состояния аварийного дискретного датчика
    /// </summary>
    public enum AlarmSensorStates
    {
        Normal,
        Alarm,
        memAlarm,
        NotActive
    };

    /// <summary>
    /// Состояния аналогового датчика
    /// </summary>
    public enum AnalogSensorStates
    {
        /// <summary>
        /// NONE is value 0, so a new AnalogSenData starts in this state.
        /// </summary>
        NONE,
        Normal,
        ToLittle,
        ToUp,
        Warning
    };

    /// <summary>
    /// Тип записываемых данных: один бит или весь регистр
    /// </summary>
    public enum ChangeDataType
    {
        /// <summary>
        /// AnalogControl always sends Register, which writes the whole register.
        /// </summary>
        Discrete,
        Register
    };

    /// <summary>
    /// Значение регистра для записи и номер функции записи
    /// </summary>
    public class ValueWriteReg
    {
        public ValueWriteReg(int value, int functionNum)
        {
            Value = value;
            FunctionNum = functionNum;
        }
        public int Value { get; set; }
        public int FunctionNum;
    }

    /// <summary>
    /// Данные пульта для сохранения в файл
    /// </summary>
    public struct PultDataStruct
    {
        public string NamePult;
        public string PultType;
        public string PultDescription;
        public string Zametki1;
        public string Zametki2;
        public string Zametki3;
        public int PultID;
        public int Adress;
        public int KeyLevel;
        public Size PultSize;
        /// <summary>
        /// In a default PultDataStruct, every list and the image array are null until they are
        /// filled.
        /// </summary>
        public List<ListElementSensorData> ListOfSensors;
        public List<string> FilePathPics;
        public List<int> MapAdrList;
        public List<ReadingFunction> FunctionAdrList;
        /// <summary>
        /// The example program reads this struct with XmlSerializer, which stores a byte array as
        /// base64 text.
        /// </summary>
        public byte[] BackgroundImage;
    }

    /// <summary>
    /// Состояние связи объекта
    /// </summary>
    public struct AllDataObjConnState
    {
        public MapaObjectConnectionStates ConnState;
        public string LineState;
    }

    /// <summary>
    /// Общие сохраняемые данные датчика
    /// </summary>
    public class AllSensorInitData
    {
        public BuzikState cInitAlarmBuzikType;
        public bool cInitAutoSize;
        public bool cInitFlagChangeState;
        public bool cIsFastSensor;
        public bool cIsSensorVisibleOnObject;
        public bool cIsSensorNameVisible;
        public string cName;
        public int cPositionX;
        public int cPositionY;
        public int cSizeX;
        public int cSizeY;
        public int cRegNumCur;
        public int cRegNumMem;
        public int cFastAdr;
        public byte cNumCur;
        public byte cNumMem;
        public byte[] cBackGroundSensorColor;
        public byte[] cForeGroundSensorColor;
    }

    public class AllAlarmSensorInitData : AllSensorInitData
    {
        public bool cInitGlass;
        public bool cIsLowLevelActive;
        public bool cIsMemLowLevelActive;
        public ReadingFunction cReadingFunction;
    }

    public class AllAnalogSensorInitData : AllSensorInitData
    {
        public string cFormat;
        public double cTopValue;
        public double cBotValue;
        public double cKoef;
        public double cDifferncial;
        public double cDeltaVal;
        public ReadingFunction cReadingFunction;
        public bool cUseOldBitToSetPlusMinus;
    }

    /// <summary>
    /// Derives from the analog record so that AnalogControl.GetAllData can copy every analog field
    /// into it before adding the write function.
    /// </summary>
    public class AllAnalogControlSensorInitData : AllAnalogSensorInitData
    {
        /// <summary>
        /// AnalogControl writes 10 for F0x10 and 6 otherwise, and reads any number other than 10
        /// back as F0x06.
        /// </summary>
        public int WriteFunction;
    }

    public class AllOnOffSensorInitData : AllSensorInitData
    {
        public bool cInitGlass;
        public ReadingFunction cReadingFunction;
    }

    /// <summary>
    /// Derives from AllSensorInitData directly, not from AllOnOffSensorInitData, so it has no
    /// cReadingFunction.
    /// </summary>
    public class AllOnOffControlInitData : AllSensorInitData
    {
        public bool cInitGlass;
        public string cOnCombination;
        public string cOffCombination;
        public int WriteFunction;
    }
}
