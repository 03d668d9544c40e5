using System;

namespace TypesAndInterfaces
{
    /// <summary>
    /// Структура задачки для рассылки
    /// </summary>
    public struct SensorChangeData
    {
        /// <summary>
        /// Both values are boxed objects so that bit, byte and word sensors can share one message
        /// type; comparing them needs Equals, not ==, because == on object compares references.
        /// </summary>
        public object oldValue;
        public object newValue;
        /// <summary>
        /// Numeric form of the reading, kept separately from newValue so that limit checks and
        /// formatting do not have to unbox.
        /// </summary>
        public double infValue;
        public string NameSensor;
        /// <summary>
        /// Untyped, so whoever reads this must know which reaction type the sender put here.
        /// </summary>
        public object Reaction;
        public string TypeSensor;
        public string TextDescription;
        /// <summary>
        /// Format string applied to infValue when building operator text; an invalid format will
        /// throw at the point of formatting, not here.
        /// </summary>
        public string TextOutInfDataFormat;
    };  // Структура задачки для рассылки

    /// <summary>
    /// Структура задачки для рассылки в энное устройство
    /// </summary>
    public struct PultSensorChangeData
    {     
        public object oldValue;
        public object newValue;
        public double infValue;
        public string NameSensor;
        public object Reaction;
        public string TypeSensor;
        public string TextDescription;
        /// <summary>
        /// The same fields as SensorChangeData plus the target panel, so one change is copied once
        /// for each panel that should receive it.
        /// </summary>
        public int PultID;
        /// <summary>
        /// Kept apart from PultID; a panel is addressed on the line by this value, while PultID
        /// identifies it within the program.
        /// </summary>
        public int PultAdress;
        public string PultName;
        public string TextOutInfDataFormat;
    }; // Структура задачки для рассылки в энное устройство

    /// <summary>
    /// Способы чтения информации из объекта
    /// </summary>
    public enum ReadingFunction
    {
        /// <summary>
        /// Order matters if the value is stored or sent as a number: F03 is 0 and F04 is 1, so
        /// inserting a member before them shifts saved settings.
        /// </summary>
        F03,
        F04,
    };

    /// <summary>
    /// Тип описания структур входной информации объекта : 
    /// или в спокойном состоянии - энергонезависимые битовые регистры, 
    /// или состоящие с импульсных состояний - двухбайтовая слова,
    /// или информационные байты ответов на массовые опросы байтовых регистров 
    /// .
    /// Type of description of structures of input information of object: 
    /// or in a status of repose - the nonvolatile bit registers, 
    /// or consisting with pulse conditions - two byte words and information bytes the answers to mass polls of byte registers.
    /// </summary>
    public enum TypeOfSensorDataIn
    {
        /// <summary>
        /// Default value of the enum (0), so an uninitialized field reads as Bit.
        /// </summary>
        Bit,                     // битовый тип данных  
        Byte,                    // байтовый тип данных от опроса слов из объекта
        TwoByte                  // двух байтовый тип от опроса и битов и байтов
    }; // Тип описания структур входной информации объекта : 

    /// <summary>
    /// Структура, описывающая данные для сенсоров, входящих в состав пульта
    /// </summary>
    public struct InitSensorData
    {
        public string SensorName;               // String containing name of sensor
        /// <summary>
        /// Together with BotValue this forms the control band; nothing here enforces TopValue &gt;=
        /// BotValue, so consumers must handle a reversed or equal pair.
        /// </summary>
        public double TopValue;                 // Upper control limit value
        public double BotValue;                 // Lower control limit value
        public string SensorActionDescription;  // Description of action for critical value
    }

    /// <summary>
    /// Структура, описывающая данные для сенсоров в объекте
    /// </summary>
    public struct ListElementSensor
    {
        /// <summary>
        /// Holds a runtime Type rather than a name, so this entry cannot be round-tripped through
        /// XmlSerializer; ListElementSensorData is the serializable counterpart with a string type
        /// name.
        /// </summary>
        public Type TypeSensor;   //  Тип сенсора
        public ISensor SensorObject;  // Объект-сенсор
    }

    /// <summary>
    /// Обобщённый тип сенсора
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(AllAnalogSensorInitData))]
    [System.Xml.Serialization.XmlInclude(typeof(AllOnOffSensorInitData))]

    [System.Xml.Serialization.XmlInclude(typeof(AllOnOffControlInitData))]
    [System.Xml.Serialization.XmlInclude(typeof(AllAnalogControlSensorInitData))]
    [System.Xml.Serialization.XmlInclude(typeof(AllAlarmSensorInitData))]
    public struct ListElementSensorData
    {
        /// <summary>
        /// Kept as a string so the entry survives XML serialization; it is not checked against the
        /// actual runtime type of SensorData, so the two can disagree.
        /// </summary>
        public String TypeSensor;   //  Тип сенсора
        /// <summary>
        /// Declared as object, so XmlSerializer can only write or read it if its runtime type is
        /// one of the XmlInclude types listed on this struct; any other sensor data type throws at
        /// serialization time.
        /// </summary>
        public Object SensorData;  // Объект-сенсор
    }

    /// <summary>
    /// Структура задачки для подачи информации в объект
    /// </summary>
    public struct SendDataStruct
    {
        /// <summary>
        /// Адрес регистра
        /// </summary>
        public int RegNum;

        /// <summary>
        /// Тип данных при записи
        /// </summary>
        public ChangeDataType ChangeDataType;

        /// <summary>
        /// Номер бита в байте
        /// </summary>
        public int bitNum;

        /// <summary>
        /// Битовое новое значение
        /// </summary>
        public int newBitValue;

        /// <summary>
        /// Байт с новым значением регистра
        /// </summary>
        public int newRegValue;

        /// <summary>
        /// Информация о новом состоянии датчика
        /// </summary>
        public InfoSensorStates cState;

        /// <summary>
        /// Указатель на тот самый сенсор
        /// </summary>
        public Object cthis;

        /// <summary>
        /// Номер функции для записи
        /// </summary>
        public int FunctionNum;

    }; // Структура задачки для подачи информации в объект

    // Далее для внутреннего использования
    #region INTERNAL USE 

    /// <summary>
    /// Тип выбора функции записи WriteFunctionSelector - выбор функции
    /// </summary>
    public enum WriteFunctionSelector
    {
        /// <summary>
        /// Zero is the default for a new struct or field, so a request built without choosing a
        /// function stays Unknown instead of silently picking one.
        /// </summary>
        Unknown = 0,   // Неизвесно
        /// <summary>
        /// The explicit numbers are part of the contract; renumbering breaks any stored or
        /// transmitted selector.
        /// </summary>
        F0x10 = 1,     // 16 модбас функция = multiple holding
        F0x06 = 2      // 6 модбас функция = single holding
    };  // Тип выбора функции записи WriteFunctionSelector - выбор функции

    /// <summary>
    /// Статусы состояния объектов на карте пультов
    /// </summary>
    public enum MapaObjectStates
    {
        /// <summary>
        /// Неизвестно
        /// </summary>
        Unknown,
        /// <summary>
        /// Хорошо
        /// </summary>
        Good,
        /// <summary>
        /// Подтверждено
        /// </summary>
        Mem,
        /// <summary>
        /// Ошабка
        /// </summary>
        Error
    };  // Возможные статусы состояния объектов на карте пультов

    /// <summary>
    /// Статусы состояния соединения объектов на карте пультов
    /// </summary>
    public enum MapaObjectConnectionStates
    {

        /// <summary>
        /// Неизвестно
        /// </summary>
        Unknown,
        /// <summary>
        /// Хорошо
        /// </summary>
        Good,
        /// <summary>
        /// Ошабка
        /// </summary>
        Error,
        /// <summary>
        /// Требует подтверждения
        /// </summary>
        MemEr
    }; // Возможные статусы состояния соединения объектов на карте пультов

    /// <summary>
    /// Информация о состоянии сенсора - включён или выключен
    /// </summary>
    public enum InfoSensorStates
    {
        /// <summary>
        /// Неизвестно
        /// </summary>
        Unknown,

        /// <summary>
        /// Включён
        /// </summary>
        On,

        /// <summary>
        /// Выключен
        /// </summary>
        Off
    }; // Информация о состоянии сенсора - включён или выключен

    /// <summary>
    /// Состояние соединения с пультом(объектом)
    /// </summary>
    public enum PultConnectionStates
    {
        /// <summary>
        /// Неизвестно
        /// </summary>
        Unknown,

        /// <summary>
        /// Нет соединения
        /// </summary>
        NoConnection,

        /// <summary>
        /// Ошибка соединения
        /// </summary>
        ErrorConnection,

        /// <summary>
        /// Соединение хорошо
        /// </summary>
        ConnectionGood,

        /// <summary>
        /// Ошибка, требующая подтверждения
        /// </summary>
        MemErConnection
    }; // Состояние соединения с пультом(объектом)

    /// <summary>
    /// Интерфейс для работы с пультом из объекта
    /// </summary>
    public interface ISystemObject
    {
        /// <summary>
        /// Установка текущего состояния в виде строки
        /// </summary>
        /// <param name="newStr"></param>
        void SetConnectionStateString(string newStr);

        /// <summary>
        /// Установка цвета, связанного с текущим состоянием
        /// </summary>
        /// <param name="newStr"></param>
        void SetConnectionStateColor(System.Drawing.Color newStr);

        /// <summary>
        /// Добавление пульт в объект
        /// </summary>
        /// <param name="NewPult"></param>
        /// <returns></returns>
        bool AddPult(IPult NewPult);

        /// <summary>
        /// Строка состояния соединения пульта с объектом
        /// </summary>
        /// <returns></returns>
        string GetObjConnStateString();

        /// <summary>
        /// Не могу доcтучаться - строка состояния соединения пульта с объектом
        /// </summary>
        /// <param name="str1"></param>
        void SetNoUSDConnection(string str1);

        /// <summary>
        /// Не могу связаться с устройством - строка состояния соединения пульта с объектом
        /// </summary>
        /// <param name="str1"></param>
        void SetNoUSOConnection(string str1);

        /// <summary>
        /// Выдать ошибку по PSI ? - строка состояния соединения пульта с объектом
        /// </summary>
        /// <param name="str1">Название</param>
        /// <param name="numPsiInObj">Номер PSI</param>
        void SetNoPSIConnection(string str1, int numPsiInObj);

        /// <summary>
        /// Выдать, что работа по PSI нормальная
        /// </summary>
        /// <param name="numPsiInObj">Номер PSI</param>
        void SetOKPSIConnection(int numPsiInObj);

        /// <summary>
        /// Получить номер на карте
        /// </summary>
        /// <returns></returns>
        string GetMapMetka();

        /// <summary>
        /// Назначить номер на карте
        /// </summary>
        /// <param name="NewMetka"></param>
        void SetMapMetka(string NewMetka);

        /// <summary>
        /// Находится ли объект на карте
        /// </summary>
        /// <returns></returns>
        bool GetIsOnMap();

        /// <summary>
        /// Задать - он на карте?
        /// </summary>
        /// <param name="IsOnMap"></param>
        void SetIsOnMap(bool IsOnMap);

        /// <summary>
        /// Установка первого значения адреса УСД
        /// </summary>
        /// <param name="newAdr"></param>
        void SetUSD1Adr(int newAdr);

        /// <summary>
        /// Получение первого значения адреса УСД
        /// </summary>
        /// <returns></returns>
        int GetUSD1Adr();

        /// <summary>
        /// Установка второго значения адреса УСД
        /// </summary>
        /// <param name="newAdr"></param>
        void SetUSD2Adr(int newAdr);

        /// <summary>
        /// Получение второго значения адреса УСД
        /// </summary>
        /// <returns></returns>
        int GetUSD2Adr();

        /// <summary>
        /// Возвращает состояние соединения
        /// </summary>
        /// <returns></returns>
        MapaObjectConnectionStates GetConnectionState();

        /// <summary>
        /// Получить цвет текущего состояния соединения
        /// </summary>
        /// <returns></returns>
        System.Drawing.Color GetConnectionStateColor();

        /// <summary>
        /// Получить строку состояния соединения
        /// </summary>
        /// <returns></returns>
        string GetConnectionStateString();

        /// <summary>
        /// Установка адреса объекта
        /// </summary>
        /// <param name="Adr"></param>
        void SetAdress(int Adr);

        /// <summary>
        /// Чтение адреса
        /// </summary>
        /// <returns></returns>
        int GetAdress();

        /// <summary>
        /// Запустить режим вмешательства
        /// </summary>
        void StartEditableMode();

        /// <summary>
        /// Установка адреса УСД
        /// </summary>
        /// <param name="Adr"></param>
        void SetUSDAdr(int Adr);

        /// <summary>
        /// Получение адреса УСД
        /// </summary>
        /// <returns></returns>
        int GetUSDAdr();

        /// <summary>
        /// Возвращает имя объекта
        /// </summary>
        /// <returns></returns>
        string GetObjectName();

        /// <summary>
        /// Задаёт имя объекта
        /// </summary>
        /// <param name="SetN">Новое имя</param>
        void SetObjectName(string SetN);
    }; // Интерфейс для работы с пультом из объекта
    #endregion

}; // namespace TypesAndInterfaces
