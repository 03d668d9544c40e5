using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using TypesAndInterfaces;
using SensorControls;
using System.Linq;
using System.ComponentModel;
namespace Pults
{
	/// <summary>
	/// Класс пульта
	/// </summary>
	public class SimplePult : FormPatternSimplePult, IPult, IManualCloseable, IControllableClearState
	{
		#region Section for Property
		/// <summary>
		/// Метод вызывается в случаи подтверждения операции записи для датчиков, которые требуют подтверждения операции
		/// со сброса голых признаков "Неподтвержденная запись" или дизейбла своих сенсоров
		/// </summary>
		/// <param name="resultConfirmation">Сообщение от верхнего уровня об операции</param>
		public void ConfirmChanges(bool resultConfirmation)
		{
			// Every control-type sensor receives the confirmation result, whatever its register.
			ListOfSensors.Where(item => item.SensorObject is IControlledSensor).ToList().
				               ForEach(item =>(item.SensorObject as IControlledSensor).ConfirmChanges(resultConfirmation));
		}
		/// <summary>
		/// Метод вызывается в случаи подтверждения операции записи для датчиков, которые требуют подтверждения операции
		/// со сброса голых признаков "Неподтвержденная запись" или дизейбла своих сенсоров
		/// </summary>
		/// <param name="resultConfirmation">Сообщение от верхнего уровня об операции</param>
		/// <param name="AdrReg">Номер регистра</param>
		public void ConfirmChanges(bool resultConfirmation, int AdrReg)
		{
			// A sensor is confirmed when either its memory register or its current register equals
			// AdrReg.
			ListOfSensors.Where(item => item.SensorObject is IControlledSensor).ToList().
				Select(item => item.SensorObject).OfType<IControlledSensor>().ToList(). //преобразование к списку интерфейсов датчиков
				Where(item => (item as ISensor).GetRegNumMem() == AdrReg || (item as ISensor).GetRegNumCur() == AdrReg).
				ToList().
				ForEach(item => item.ConfirmChanges(resultConfirmation));
		}
		/// <summary>
		/// Метод удаления пульта
		/// </summary>
		public void ManualClose()
		{
			Close();
		}
		/// <summary>
		/// Метод чтения карты адресов и функций чтения
		/// </summary>
		/// <returns></returns>
		public List<ReadingFunction> GetFunctionMap()
		{
		    return FunctionsAdrList;
		}
		/// <summary>
		/// Метод, выозвращающий список найденных ошибок конфигурирования (до запуска)
		/// </summary>
		/// <returns></returns>
		public List<string> ValidateErrors()
		{
			var result = new List<string>();
			return result;
		}
		/// <summary>
		/// Метод, выозвращающий список найденных предупреждений конфигурирования (до запуска)
		/// </summary>
		/// <returns></returns>
		public List<string> ValidateWarnings()
		{
			var result = new List<string>();
			return result;
		}
		/// <summary>
		/// Переменная недкущего уровня требуемого ключа (пульт, автоматически генерирующий его в зависимости от содержимого)
		/// </summary>
		private int prKeyLevel;
		/// <summary>
		/// Уровень требуемого ключа
		/// </summary>
		[Description("Уровень требуемого ключа (генерируется автматом). 0 - минимальный (дискретные аварийный и информационный датчики), 1 - стандартный (+ цифровые информационный датчики), 2 - максимальный (+управление)")]
		[Category("Свойства пульта")]
		public int KeyLevel { get { return prKeyLevel; } set { prKeyLevel = value; }}
		/// <summary>
		/// Получить рекомендуемый уровень ключа
		/// </summary>
		/// <returns></returns>
		public int GetKeyLevel()
		{
			// The level is always recomputed before it is returned, so a value loaded from file or
			// set through the property is replaced here.
			GenerateKeyLevel();
			return KeyLevel;
		}
		/// <summary>
		/// Сгенерировать уровень ключа
		/// </summary>
		public void GenerateKeyLevel()
		{
			// The level is rebuilt from scratch each time: 0 with no control or analog sensors, 1
			// with at least one analog sensor, and 2 once any control sensor is present.
			KeyLevel = 0;
			for (var i = 0; i < ListOfSensors.Count; i++)
			{
				if ((ListOfSensors[i].TypeSensor == typeof(AnalogControl)) ||
				      (ListOfSensors[i].TypeSensor == typeof(DiscreteControl)) ||
				      (ListOfSensors[i].TypeSensor == typeof(DiscreteControlMBY8)))
				{
					KeyLevel = 2;
				}
				// prKeyLevel is the backing field of KeyLevel, so once a control has set 2, a
				// later analog sensor cannot lower it. For example, the order AnalogSensor,
				// DiscreteControl, AnalogSensor gives 1, then 2, and stays at 2.
				if ((ListOfSensors[i].TypeSensor == typeof(AnalogSensor)) && (prKeyLevel < 2))
				{
					KeyLevel = 1;
				}
			}
		}
		/// <summary>
		/// Метод генерации карты адресов пульта
		/// </summary>
		private void GenerateMapAdrList()
		{
			// The two lists are parallel. FunctionsAdrList[i] is the reading function for
			// MapAdrList[i], so both are cleared and extended together.
			MapAdrList.Clear();
			FunctionsAdrList.Clear();
			for (var i = 0; i < ListOfSensors.Count; i++)
			{
				var curDataFunctionMap = ListOfSensors[i].SensorObject as IDifferenceReadingFunctions;
				if (curDataFunctionMap != null)
				{
					var cFunction = curDataFunctionMap.GetReadingFunction();
					// Each address appears only once. A sensor adds its current register and its
					// memory register separately, and one reading function may therefore appear
					// twice. For example, registers 10 and 11 give two entries with the same
					// function; a later sensor also on register 10 adds only its other register.
					if (!MapAdrList.Contains(((ISensor)curDataFunctionMap).GetRegNumCur()))
					{
						MapAdrList.Add(((ISensor)curDataFunctionMap).GetRegNumCur());
						FunctionsAdrList.Add(cFunction);
					}
					if (!MapAdrList.Contains(((ISensor)curDataFunctionMap).GetRegNumMem()))
					{
						MapAdrList.Add(((ISensor)curDataFunctionMap).GetRegNumMem());
						FunctionsAdrList.Add(cFunction);
					}
				}
			}
		}
		/// <summary>
		/// Метод, возвращающий зв кодированное представления цвета состояния связи
		/// </summary>
		/// <returns></returns>
		public System.Drawing.Color GetConnectionStateColor()
		{
            return label2.BackColor;
		}
		/// <summary>
		/// Метод, возвращающий текстовое представление состояния связи
		/// </summary>
		/// <returns></returns>
		public string GetConnectionStateString()
		{
            return label2.Text;
		}
		/// <summary>
		/// Установить текстовое представление состояния связи
		/// </summary>
		/// <param name="newStr">Новый текст состояния связи</param>
		public void SetConnectionStateString(string newStr)
		{
            // Gray is the Unknown colour set by CurConnectionState, so text is written only once
            // a real link state is known.
            if (label2.BackColor != System.Drawing.Color.Gray)
			{
				label2.Text = newStr;
			}
		}
		#endregion
		#region Section; Sensor
		/// <summary>
		/// Метод, возвращающий список данных для инициализации всех датчиков
		/// </summary>
		/// <returns></returns>
		public List<InitSensorData> GetSensorsInitData()
		{
			// The data is built once from the sensors and then reused. UpdateSensorsInitData
			// replaces it and marks it as already built.
			if (!WasSensInited)
			{
				CurSensorInitData.Clear();
				for (var i = 0; i < ListOfSensors.Count; i++)
				{
					var curStruct = new InitSensorData
					{
					BotValue = ListOfSensors[i].SensorObject.GetBotValue(),
					TopValue = ListOfSensors[i].SensorObject.GetTopValue(),
					SensorName = ListOfSensors[i].SensorObject.GetSensorName(),
					SensorActionDescription = ListOfSensors[i].SensorObject.SensorActionDescription
					};
					CurSensorInitData.Add(curStruct);
				}
				WasSensInited = true;
			}
			return CurSensorInitData;
		}
		/// <summary>
		/// Метод для обновления данных для инициализации датчиков
		/// </summary>
		/// <param name="InSensData"></param>
		public void UpdateSensorsInitData(List<InitSensorData> InSensData)
		{
			for (var i = 0; i < InSensData.Count; i++)
			{
				// Entries beyond the number of sensors are kept in the stored list but applied to
				// no sensor.
				if (i < ListOfSensors.Count)
				{
					ListOfSensors[i].SensorObject.SetSensorName(InSensData[i].SensorName);
					ListOfSensors[i].SensorObject.SetTopValue(InSensData[i].TopValue);
					ListOfSensors[i].SensorObject.SetBotValue(InSensData[i].BotValue);
					ListOfSensors[i].SensorObject.SensorActionDescription = InSensData[i].SensorActionDescription;
				}
			}
			CurSensorInitData = InSensData;
			WasSensInited = true;
		}
		/// <summary>
		/// Метод, возвращающий признак того, что датчик отображается в списке датчиков пульта, передаваемом клиенту
		/// </summary>
		/// <param name="num"></param>
		/// <returns></returns>
		public bool GetIsSensorVisibleOnObjectPult(int num) {return num < ListOfSensors.Count && ListOfSensors[num].SensorObject.GetIsSensorVisibleOnObject();}
		#endregion
		#region Section;Event
		public event EventHandler NeedUpdateP;
		#endregion
		#region Section; MODBUS Server
		/// <summary>
		/// Метод, определяет необходимо ли отправить данные на ПТК
		/// </summary>
		/// <returns></returns>
		public bool GetIsHasDataToSend() { return bHasDataToSend; }
		/// <summary>
		/// Метод, возвращающий регистры, которые нуждаются в записи
		/// </summary>
		/// <returns></returns>
		public List<int> GetListAdrsToWrite() { return AdrsToWrite; }
		/// <summary>
		/// Метод для получения списка регистров которые нужно отправить
		/// </summary>
		/// <returns></returns>
		public Dictionary<int, ValueWriteReg> GetRegsWhichNeedChange()
		{
			// The pending writes are handed over and replaced with new empty collections. Each
			// queued register is therefore returned once, and the next request starts a fresh
			// batch.
			bHasDataToSend = false;
			var result = new Dictionary<int, ValueWriteReg>();
			result = RegsToSend;
			RegsToSend = new Dictionary<int, ValueWriteReg>();
			AdrsToWrite = new List<int>();
			return result;
		}
		/// <summary>
		/// Обновление пульта
		/// </summary>
		public void UpdateSendedData()
		{
			foreach (var t in ListOfSensors)
			{
				// A sensor is asked for its send data only when both its current and memory
				// registers are already queued.
				if ((RegsToSend.ContainsKey(t.SensorObject.GetRegNumCur()))
					  && (RegsToSend.ContainsKey(t.SensorObject.GetRegNumMem())))
				{
					t.SensorObject.GetSendData();
				}
			}
		}
		#endregion
		/// <summary>
		/// Метод, задающий признак того, что пульт задействован в объекте
		/// </summary>
		bool prIsUsedInObject;
		public bool GetIsUsedInObject(){return prIsUsedInObject;}
		public void SetIsUsedInObject(bool newIsUsed) { prIsUsedInObject = newIsUsed; }
		#region Section; Map
		/// <summary>
		/// Метод, возвращающий тип заданного датчика
		/// </summary>
		/// <param name="NumS">Номер датчика</param>
		/// <returns></returns>
		public Type GetSensorType(int NumS)
		{
			// An index past the end gives typeof(object) rather than throwing.
			if (NumS < ListOfSensors.Count)
			{
				return ListOfSensors[NumS].SensorObject.GetType();
			}
            return typeof(object);
		}
		/// <summary>
		/// Метод, возвращающий данные датчика, заданного номером
		/// </summary>
		/// <param name="NumS">Номер датчика</param>
		/// <returns></returns>
		public object GetSensorData(int NumS)
		{
			if (NumS < ListOfSensors.Count)
			{
				return ListOfSensors[NumS].SensorObject.GetSensorData();
			}
			return null;
		}
		/// <summary>
		/// Метод, устанавливающий данные датчику, заданного номером
		/// </summary>
		/// <param name="NumS">Номер датчика</param>
		/// <param name="Dat">Данные</param>
		public void SetSensorData(int NumS, object Dat)
		{
			if (NumS < ListOfSensors.Count)
			{
				ListOfSensors[NumS].SensorObject.SetSensorData(Dat);
			}
		}
		/// <summary>
		/// Метод, задающий признак того, что пульт обладает переворотом
		/// </summary>
		/// <param name="NewState">Новый признак</param>
		public void SetIsOpenFlip(bool NewState){}
		/// <summary>
		/// Метод, возвращающий признак того, что пульт обладает переворотом
		/// </summary>
		/// <returns></returns>
		public bool GetIsOpenFlip() { return prIsOpenFlip; }
		/// <summary>
		/// Метка объекта для сортировки на карте
		/// </summary>
		private string prMetka = "";
		/// <summary>
		/// Метод, задающий метку объекта на карте
		/// </summary>
		/// <param name="NewMetka"></param>
		public void SetMetka(string NewMetka){prMetka = NewMetka;}
		/// <summary>
		/// Метод, возвращающий метку объекта
		/// </summary>
		/// <returns></returns>
		public string GetMetka() { return prMetka; }
        /// <summary>
        /// Переменная признака отображения пульта на карте
        /// </summary>
        bool prIsOnMap;
        /// <summary>
		/// Метод, возвращающий признак отображения пульта на карте
		/// </summary>
		/// <returns></returns>
		public bool GetIsOnMap(){return prIsOnMap;}
		/// <summary>
		/// Метод, задающий признак отображения пульта на карте
		/// </summary>
		/// <param name="IsOnMap"></param>
		public void SetIsOnMap(bool IsOnMap) { prIsOnMap = IsOnMap; }
		/// <summary>
		///  Метод для получения состояния на карте
		/// </summary>
		/// <returns></returns>
		public MapaObjectStates GetMapaAlarmState()
		{
			// The three passes below set precedence. Error beats Mem,
			// because each later pass may overwrite the result of the earlier ones.
			var retState = MapaObjectStates.Good; //возвращаемый результат(0-готов, 1-внимание, 2-тревога, 3-ошибка)
			//WARNING Section
			foreach (var curselem in ListOfSensors)
			{
				if (curselem.SensorObject.GetSensorType() == typeof(AlarmSensor))
				{
					if (((AlarmSensor)curselem.SensorObject).SensorState == AlarmSensorStates.memAlarm)
					{
						// A remembered alarm whose label is yellow counts as Error for the map icon,
						// not Mem.
						if (curselem.SensorObject.GetLabel2BackColor() == System.Drawing.Color.Yellow)
						{
							retState = MapaObjectStates.Error;
						}
						else if (retState != MapaObjectStates.Error)
						{
							retState = MapaObjectStates.Mem;
						}
					}
				}
				else if (curselem.SensorObject.GetSensorType() == typeof(AnalogSensor))
				{
					if (((AnalogSensor)curselem.SensorObject).SensorState == AnalogSensorStates.Warning)
					{
						if (curselem.SensorObject.GetLabel2BackColor() == System.Drawing.Color.Yellow)
						{
							retState = MapaObjectStates.Error;
						}
						else if (retState != MapaObjectStates.Error)
						{
							retState = MapaObjectStates.Mem;
						}
					}
				}
				else if (curselem.SensorObject.GetSensorType() == typeof(OnOffSensor))
				{
					// An on/off sensor that is On, or Unknown, raises at most
					// Mem.
					if ((((OnOffSensor)curselem.SensorObject).SensorState == InfoSensorStates.On) ||
					    (((OnOffSensor)curselem.SensorObject).SensorState == InfoSensorStates.Unknown))
					{
						if (retState != MapaObjectStates.Error)
						{
							retState = MapaObjectStates.Mem;
						}
					}
				}
			}
			//ALARM Section
			foreach (var curselem in ListOfSensors)
			{
				if (curselem.SensorObject.GetSensorType() == typeof(AlarmSensor))
				{
					if (((AlarmSensor)curselem.SensorObject).SensorState == AlarmSensorStates.Alarm)
					{
						retState = MapaObjectStates.Error;
					}
				}
			}
			//ERROR Section
			foreach (var curelem in ListOfSensors)
			{
				if (curelem.SensorObject.GetSensorType() == typeof(AlarmSensor))
				{
					if (((AlarmSensor)curelem.SensorObject).SensorState == AlarmSensorStates.Alarm)
					{
						retState = MapaObjectStates.Error;
					}
				}
				else if (curelem.SensorObject.GetSensorType() == typeof(AnalogSensor))
				{
					// An analog sensor below its range is reported the same way as an analog
					// error.
					if ((((AnalogSensor)curelem.SensorObject).SensorState == AnalogSensorStates.ToUp)||(((AnalogSensor)curelem.SensorObject).SensorState == AnalogSensorStates.ToLittle))
					{
						retState = MapaObjectStates.Error;
					}
				}
			}
			return retState;
		}
		/// <summary>
		/// Метод, возвращающий состояние связи для пиктограммы на карте
		/// </summary>
		/// <returns></returns>
		public MapaObjectConnectionStates GetMapaConnectionState()
		{
			// MemErConnection maps to Error, ErrorConnection and NoConnection map to MemEr. Every
			// other state, including ConnectionGood, shows as Good on the map.
			if (CurConnectionState == PultConnectionStates.MemErConnection) return MapaObjectConnectionStates.Error;
			if (CurConnectionState == PultConnectionStates.Unknown) return MapaObjectConnectionStates.Unknown;
			if ((CurConnectionState == PultConnectionStates.ErrorConnection) || (CurConnectionState == PultConnectionStates.NoConnection)) return MapaObjectConnectionStates.MemEr;
			return MapaObjectConnectionStates.Good;
		}
		/// <summary>
		/// Метод, возвращающий, нужно ли отображать заметки в мнемосхеме
		/// </summary>
		/// <returns></returns>
		public bool GetIsZametkiShow()
		{
			return false;
		}
		/// <summary>
		/// Метод, устанавливающий, нужно ли отображать заметки в мнемосхеме
		/// </summary>
		/// <param name="IsNeedShow"></param>
		public void SetIsZametkiShow(bool IsNeedShow){}
		#endregion
		/// <summary>
		/// Метод, устанавливающий дополнительную информацию о пульте
		/// </summary>
		/// <param name="newDescription">Новая строка</param>
		public void SetPultDescription(string newDescription) { PultDescription = newDescription; }
		/// <summary>
		/// Метод, возвращающий дополнительную информацию о пульте
		/// </summary>
		/// <returns></returns>
		public string GetPultDescription() { return PultDescription; }
		/// <summary>
		/// Краткое описание пульта
		/// </summary>
		private string prDescription;
		/// <summary>
		/// Краткое описание пульта
		/// </summary>
		[Category("Свойства пульта")]
		[Description("Краткое описание пульта")]
		public string PultDescription { get { return prDescription; } set { prDescription = value; } }
		#region Section of Clear State
		/// <summary>
		/// Событие для возможности перехвата сброса состояний
		/// </summary>
		public event EventHandler ClearStates;
		/// <summary>
		/// Сброс состояния пульта
		/// </summary>
		public void ClearState()
		{
			// The reset is all or nothing: if any single sensor refuses to clear, no sensor is
			// cleared and ClearStates is not raised.
			var CanClear = true;
			foreach (var t in ListOfSensors)
			{
				if (!t.SensorObject.IsCanClear())
				{
					CanClear = false;
				}
			}
			if (CanClear)
			{
				foreach (var t in ListOfSensors)
				{
					t.SensorObject.ClearSensorState();
				}
				// ВАЖНО
				if (CurConnectionState == PultConnectionStates.MemErConnection)
				{
					// The backing field is set first because the setter ignores ConnectionGood while
					// the state is MemErConnection. The second assignment then runs the setter so the
					// label is recoloured.
					prCurConnectionState = PultConnectionStates.ConnectionGood;
					CurConnectionState = PultConnectionStates.ConnectionGood;
				}
				// КОНЕЦ ВАЖНО
				if (ClearStates != null)
					ClearStates(this, null);
			}
		}
		/// <summary>
		/// Метод для сброса состояния пульта с данным адресом
		/// </summary>
		/// <param name="adress">Адрес для сброса (возможно отсутствует)</param>
		public void ClearState(int adress)
		{
			// The same all-or-nothing check covers every sensor, not only those at the given
			// address. One sensor that cannot clear blocks the reset for every address.
			var CanClear = true;
			foreach (var curAlarmSensor in ListOfSensors)
			{
				if (!curAlarmSensor.SensorObject.IsCanClear())
				{
					CanClear = false;
				}
			}
			if (CanClear)
			{
				foreach (var curAlarmSensor in ListOfSensors)
				{
					// Only sensors whose fast address equals the argument are cleared. If no
					// sensor has that address, nothing changes.
					if (curAlarmSensor.SensorObject.GetFastAdr() == adress)
					{
						curAlarmSensor.SensorObject.ClearSensorState();
					}
				}
			}
		}
		#endregion
		#region Section of working with zametki
		public string[] GetZametki()
		{
			var outZametki = new string[] { textZametki1, textZametki2, textZametki3 };
			return outZametki;
		}
		/// <summary>
		/// принимает строки заметок на вкладках, и заносит их в соответствующие подсказки
		/// </summary>
		/// <param name="SpisokZametki"></param>
		public void SetZametki(string[] SpisokZametki)
		{
			// A shorter array leaves the remaining notes unchanged.
			if (SpisokZametki.Length > 0) textZametki1 = SpisokZametki[0];
			if (SpisokZametki.Length > 1) textZametki2 = SpisokZametki[1];
			if (SpisokZametki.Length > 2) textZametki3 = SpisokZametki[2];
		}
		/// <summary>
		/// Поле для ввода заметок на этой вкладке
		/// </summary>
		private string prtextZametki1;
		/// <summary>
		/// Поле для ввода заметок на этой вкладке
		/// </summary>
		public string textZametki1 { get { return prtextZametki1; } set { prtextZametki1 = value; } }
		/// <summary>
		/// Поле для ввода заметок на этой вкладке
		/// </summary>
		private string prtextZametki2;
		/// <summary>
		/// Поле для ввода заметок на этой вкладке
		/// </summary>
		[Description("Заметки на вкладке №2")]
		[Category("Свойства пульта")]
		public string textZametki2 { get { return prtextZametki2; } set { prtextZametki2 = value; } }
		/// <summary>
		/// Поле для ввода заметок на этой вкладке
		/// </summary>
		private string prtextZametki3;
		/// <summary>
		/// Поле для ввода заметок на этой вкладке
		/// </summary>
		[Category("Свойства пульта")]
		[Description("Заметки на вкладке №3")]
		public string textZametki3 { get { return prtextZametki3; } set { prtextZametki3 = value; } }
		#endregion Section of working with zametki

		#region Заглушки для привязки к общему интерфейсу
		/// <summary>
		/// Возвращает лист с адресами из карты адресов пульта.
		/// </summary>
		/// <returns></returns>
		public List<int> GetAdrMap()
		{
			return MapAdrList;
		}
		/// <summary>
		/// Метод очистки списка адресов
		/// </summary>
		public void ClearMapAdr()
		{
			MapAdrList.Clear();
			FunctionsAdrList.Clear();
		}

		/// <summary>
		/// Функция возвращает датчик по его номеру
		/// </summary>
		/// <param name="Num"></param>
		/// <returns></returns>
		public object GetSensor(int Num)
		{
			return ListOfSensors[Num].SensorObject;
		}
		/// <summary>
		/// Метод получения количества датчиков в пульте
		/// </summary>
		/// <returns></returns>
		public int GetNumsOfSensors()
		{
			return ListOfSensors.Count;
		}
		/// <summary>
		/// Метод проверяет наличие данного дачтика в списке установленных датчиков
		/// </summary>
		/// <param name="Sensor"></param>
		/// <param name="SensorType"></param>
		/// <returns></returns>
		public bool IsSensorInList(object Sensor, Type SensorType)
		{
			var result = false;
			if (ListOfSensors.Count > 0)
			{
				for (var i = 0; i < ListOfSensors.Count; i++)
				{
					if (ListOfSensors[i].TypeSensor == SensorType)
					{
						if (ListOfSensors[i].SensorObject == Sensor)
						{
							result = true;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Метод изменения сенсора в списке сенсоров
		/// </summary>
		/// <param name="Num">Номер сенсора</param>
		/// <param name="Sensor">Сам сенсор</param>
		/// <param name="SensorType">Тип сенсора </param>
		public void ChangeSensorInList(int Num, object Sensor, Type SensorType)
		{
			if (Num < ListOfSensors.Count)
			{
				ListElementSensor Curelem = new ListElementSensor(); //Элемент списка датчиков
				Curelem.SensorObject = (ISensor)Sensor;
				Curelem.TypeSensor = SensorType;
				ListOfSensors[Num] = Curelem;
			}
			else
			{
				MessageBox.Show(
				   "Попытка изменить параметры несуществующего датчика пульта",
				   "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		#endregion
		/// <summary>
		/// Метод добавления номера регистра в карту адреса пульта
		/// </summary>
		/// <param name="NumReg">Номер регистра</param>
		/// <param name="verify">Нужно ли проверять признак наличия</param>
		public void AddRegToMapAdr(int NumReg, bool verify)
		{
			var IsFind = false;
			if (MapAdrList.Count > 0)
			{
				for (var i = 0; i < MapAdrList.Count; i++)
				{
					if (MapAdrList[i] == NumReg)
					{
						IsFind = true;
					}
				}
			}
			if (!IsFind)
			{
				MapAdrList.Add(NumReg);
				// MapValueList grows in step with MapAdrList, with 0 as the starting value, so
				// index i keeps matching.
				MapValueList.Add(0);
			}
			else if (verify)
			{
				MessageBox.Show(
				   "Невозможно добавить в адресное пространство пульта уже существующий адрес!",
				   "Ошибка добавления адреса!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Метод удаления номера регистра из карты адреса пульта
		/// </summary>
		/// <param name="NumReg">Номер регистра</param>
		public void RemoveRegFromMapAdr(int NumReg)
		{
			var IsRemoved = false;
			var index = MapAdrList.IndexOf(NumReg);
			IsRemoved = MapAdrList.Remove(NumReg);
			if (IsRemoved)
			{
				MapValueList.RemoveAt(index);
				MessageBox.Show(
				   "Адрес " + NumReg + " удален из адресного пространства пульта",
				   "Изменение адресного пространства пульта", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show(
				   "Ошибка удаления адреса " + NumReg + " из адресного пространства пульта. Возможно адрес отсутствовал в списке.",
				   "Изменение адресного пространства пульта", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Метод отправки данных на пульт (для одного или нескольких сенсоров)
		/// </summary>
		/// <param name="Adr">Заданный адрес</param>
		/// <param name="NewValue">Новые данные</param>
		public void SendDataToPult(int Adr, int NewValue)
		{
			// The event payload is a list in the order console address, register, value. Handlers
			// read it by position.
			var TempList = new List<int>();
			TempList.Add(GetAdress());
			TempList.Add(Adr);
			TempList.Add(NewValue);
			//Добавление Адреса Пульта, адреса и значения регистра для передачи другим формам
			if (!RegistryValues.Keys.Contains(Adr)) 
            {
                RegistryValues.Add(Adr, NewValue);
            }
			else
			{
				RegistryValues[Adr] = NewValue;
			}
			// IndexOf gives -1 for an address that is not in the map, and the exception is
			// swallowed. Such an address reaches only RegistryValues and SendDataEvent, not the
			// sensors.
			try
			{
				MapValueList[MapAdrList.IndexOf(Adr)] = NewValue;
				UpdatePultData(Adr);
			}
			catch { }
			if (SendDataEvent != null)
			{
				SendDataEvent(TempList, new EventArgs()); //передача данных на изменение по заданному адресу
			}
		}
		/// <summary>
		/// Данные по регистрам (карта данных)
		/// </summary>
		private Dictionary<Int32, Int32> RegistryValues = new Dictionary<Int32, Int32>();
        /// <summary>
        /// Метод отправки данных на пульт (для одного или нескольких сенсоров) Передача данных на доп.оборудование (например, УСД)
        /// </summary>
        /// <param name="Adr">Заданный адрес</param>
        /// <param name="NewValue">Новые данные</param>
        /// <param name="fadr">Адрес (например, УСД)</param>
        public void SendDataToPult(int Adr, int NewValue, int fadr)
		{
			// Each sensor decides whether the address concerns it. A sensor that throws stops the
			// loop for the sensors after it.
			try
			{
				for (var i = 0; i < ListOfSensors.Count; i++)
				{
					if (ListOfSensors[i].SensorObject is ISensor)
					{
						ListOfSensors[i].SensorObject.SendData(Adr, NewValue, fadr);
					}
				}
			}
			catch { }
        }
		/// <summary>
		/// Метод для получения данных указанного адреса
		/// </summary>
		/// <param name="Adr">Заданный адрес</param>
		/// <returns></returns>
		public int GetDataFromPult(int Adr)
		{
			// This relies on MapValueList being parallel to MapAdrList. An address missing from
			// the map gives index -1 and throws.
			return MapValueList[MapAdrList.IndexOf(Adr)];
		}
		/// <summary>
		/// Метод обновления значений сенсоров, использующих адрес
		/// </summary>
		/// <param name="adrNeed"></param>
		protected void UpdatePultData(int adrNeed)
		{
			// Only sensors that list the address, and only for the address equal to adrNeed,
			// receive the new value. Other map addresses are passed over.
			for (var curAdr = 0; curAdr < MapAdrList.Count; curAdr++)
			{
				// Обновление для каждого сенсора его полей данных при получении новых данных с датчика
				for (var i = 0; i < ListOfSensors.Count; i++)
				{
					if (ListOfSensors[i].SensorObject is ISensor)
					{
						if (ListOfSensors[i].SensorObject.IsAdrInAdrList(MapAdrList[curAdr])) // если адрес есть
						{
							if (MapAdrList[curAdr] == adrNeed)// если передача по данному адресу
							{
								ListOfSensors[i].SensorObject.SendData(MapAdrList[curAdr],
								   MapValueList[MapAdrList.IndexOf(MapAdrList[curAdr])]);
							}
						}
					}
				}
			}
		}
		#region Силовой сектор
		/// <summary>
		/// Имя пульта
		/// </summary>
		private string prNazvPulta;
		/// <summary>
		/// Имя пульта
		/// </summary>
		[Category("Свойства пульта")]
		[Description("Название пульта (Заголовок)")]
		public string NazvPulta
		{
			get
			{
				return prNazvPulta;
			}
			set
			{
				prNazvPulta = value;
				// The title is the bare name for ID 0 and the name plus the address in brackets
				// otherwise. ID -1 marks a map console, and its title shows the name and address
				// only when the address is positive.
				if (PultID == 0)
				{
					Text = value;
				}
				else
				{
					Text = value + " [" + GetAdress() + "]";
				}
				if (PultID == -1)
				{
					Text = "Карта: ";
					if (GetAdress() > 0)
					{
						Text += value + " [" + GetAdress() + "]";
					}
				}
			}
		}
		/// <summary>
		/// Признак возможности перемещения элементов в режиме редактирования
		/// </summary>
		private bool prIsEditMoveAble;
		/// <summary>
		/// Признак возможности перемещения элементов в режиме редактирования
		/// </summary>
		[Category("Свойства пульта")]
		[Description("Задает возможность перемещения элементов (датчиков/подписей/картинок) в процессе редактирования пульта")]
		public bool IsEditMoveAble { get { return prIsEditMoveAble; } set { prIsEditMoveAble = value; } }
		private int prPultAdress;
		/// <summary>
		/// Адрес пульта
		/// </summary>
		[Description("Определяет адрес пульта")]
		[Category("Свойства пульта")]
		public int PultAdress
		{
			get { return prPultAdress; }
			set
			{
				// The title is rebuilt from the name before the new address is stored. SetAdress
				// reassigns NazvPulta afterwards so the title also follows the ID rules.
				Text = GetPultName() + " [" + value + "]";
				prPultAdress = value;
			}
		}
		/// <summary>
		/// Состояние связи
		/// </summary>
		private PultConnectionStates prCurConnectionState;
		/// <summary>
		/// Состояние связи
		/// </summary>
		[Description("Определяет состояние связи пульта")]
		[Category("Свойства пульта")]
		public PultConnectionStates CurConnectionState
		{
			get { return prCurConnectionState; }
			set
			{
				// ConnectionGood never overrides MemErConnection, so a lost link stays shown until
				// ClearState moves the backing field to ConnectionGood first.
				if ((value == PultConnectionStates.ConnectionGood) && (prCurConnectionState == PultConnectionStates.MemErConnection)) return;
				// A console with both PultID 0 and address 0 is shown as special. Its stored state
				// and the label's special marking are left unchanged.
				if ((PultID == 0) && (PultAdress == 0))// если пульт помечен как нулевой, то он особый
				{
					label2.ForeColor = System.Drawing.Color.Black;
					label2.BackColor = System.Drawing.Color.LightBlue;
					label2.Text = " Особый";
					return;
				}
				else
				{


					// After a port error, an incoming ConnectionGood is turned into MemErConnection. Polling
					// resuming after a port failure therefore shows as a lost link rather than a
					// good one.
					if (prCurConnectionState == PultConnectionStates.ErrorConnection || prCurConnectionState == PultConnectionStates.NoConnection)
					{
						if (value == PultConnectionStates.ConnectionGood)
						{
							prCurConnectionState = PultConnectionStates.MemErConnection;
						}
						else
						{
							prCurConnectionState = value;
						}
					}
					else
					{
						prCurConnectionState = value;
					}
				}

				// Only the label colour and text follow from the stored state. Any state not
				// listed here, such as a normal link, leaves the label as it was.
				switch (prCurConnectionState)
				{
					case (PultConnectionStates.Unknown):
						label2.ForeColor = System.Drawing.Color.Black;
						label2.BackColor = System.Drawing.Color.Gray;
						// Gray with empty text marks Unknown. SetConnectionStateString relies on
						// Gray to refuse new text while the state is unknown.
						label2.Text = "";
						break;
					case (PultConnectionStates.NoConnection):
						label2.ForeColor = System.Drawing.Color.Black;
						label2.BackColor = System.Drawing.Color.Red;
						break;
					case (PultConnectionStates.ConnectionGood):
						label2.ForeColor = System.Drawing.Color.Black;
						label2.BackColor = System.Drawing.Color.YellowGreen;
						break;
					case (PultConnectionStates.MemErConnection):
						label2.ForeColor = System.Drawing.Color.Black;
						label2.BackColor = System.Drawing.Color.Yellow;
						break;
                    case (PultConnectionStates.ErrorConnection):
						label2.ForeColor = System.Drawing.Color.Black;
						label2.BackColor = System.Drawing.Color.Red;
						break;
				}
			}
		}
		/// <summary>
		/// Это пульт ОС или УСО
		/// </summary>
		private bool prIsLocal;
		/// <summary>
		/// Это пульт ОС или УСО
		/// </summary>
		public bool IsLocal { get { return prIsLocal; } set { prIsLocal = value; } }
		/// <summary>
		/// Адрес устройства которому принадлежит пульт
		/// </summary>
		private int prUSDAdr;
		/// <summary>
		/// Адрес устройства которому принадлежит пульт
		/// </summary>
		public int USDAdr { get { return prUSDAdr; } set { prUSDAdr = value; } }
		/// <summary>
		/// Признак возможности редактировать пульт (перемещать, менять размеры и т.д.)
		/// </summary>
		private bool prIsEditable;
		/// <summary>
		/// Признак возможности редактировать пульт (перемещать, менять размеры и т.д.)
		/// </summary>
		[Description("Определяет является ли пульт редактируемым")]
		[Category("Свойства пульта")]
		public bool IsEditable { get { return prIsEditable; } set { prIsEditable = value; } }
		/// <summary>
		/// Идентификатор пульта
		/// </summary>
		private int prPultID;
		/// <summary>
		/// Идентификатор пульта
		/// </summary>
		[Category("Свойства пульта")]
		[Description("Определяет идентфикатор пульта")]
		public int PultID { get { return prPultID; } set { prPultID = value; } }
		/// <summary>
		/// Метод установки компонентов, в зависимости от режима редактирования
		/// </summary>
		/// <param name="setIsMoveable"></param>
		public void SetIsElementsMoveable(bool setIsMoveable)
		{
			IsEditMoveAble = setIsMoveable;
		}
		/// <summary>
		/// Метод добавляет датчик в панель
		/// </summary>
		/// <param name="NewSensor">Датчик </param>
		/// <param name="TypeOfSensor">Тип датчика</param>
		public void AddSensor(ISensor NewSensor, Type TypeOfSensor)
		{
			var Curelem = new ListElementSensor();//Элемент списка датчиков
			// A fast sensor gets " [address]" appended to its name only once. Reloading or
			// re-adding it does not stack the suffix.
			string addTextToSensorName = string.Format(" [{0}]", NewSensor.GetFastAdr());
			if(NewSensor.GetIsFastSensor() && !NewSensor.GetSensorName().Contains(addTextToSensorName))
				NewSensor.SetSensorName(NewSensor.GetSensorName() + addTextToSensorName);
			((Control)NewSensor).BackColor = System.Drawing.Color.Transparent;
			//Заполнение структуры элемента списка
			Curelem.TypeSensor = TypeOfSensor; //Задание типа датчика
			Curelem.SensorObject = NewSensor; //Задание объекта датчика
			// Корректировка параметров пульта
			var tempSize = Curelem.SensorObject.GetSize();
			// The window is widened to fit the sensor plus a 24-pixel margin. The label and the
			// panel are narrowed by different amounts depending on the border style.
			if (tempSize.Width + 24 > Width)
			{
				Width = Curelem.SensorObject.GetSize().Width + 24;
				if (FormBorderStyle == FormBorderStyle.SizableToolWindow)
				{
					label2.Width = Width - 80;
					panel1.Width = Width - 75;
				}
				else
				{
					label2.Width = Width - 75;
					panel1.Width = Width - 70;
				}
			}
			//Корректировка данных датчика
			Curelem.SensorObject.SetLocation(
				new System.Drawing.Point(2, CalculateNextSensorVerticalPosition() + 2)); //Задание положения датчика
			//Добавление элемента в список элементов
			ListOfSensors.Add(Curelem);
			//Установка событий
            ListOfSensors[iSensorsCount].SensorObject.ChangeState += SimplePult_ChangeState; // установка события изменения состояния датчика
			ListOfSensors[iSensorsCount].SensorObject.UpdateValue += SimplePult_UpdateValue; // установка события обновления состояния датчика (обновление принятых значений)
			ListOfSensors[iSensorsCount].SensorObject.SendRequest += On_SendRequest; // установка события запроса записи пульта
            ListOfSensors[iSensorsCount].SensorObject.NeedUpdate += SimplePult_NeedUpdate; // событие запроса обновления пульта
			iSensorsCount++;
			panelSensors.Controls.Add((Control)ListOfSensors[iSensorsCount - 1].SensorObject);

			//Установка обработчиков события для датчика
			if (IsEditable)
			{
				((Control)Curelem.SensorObject).MouseDown += SimplePult_MouseDown;
			}
			if (IsEditable)
			{
				((Control)Curelem.SensorObject).MouseUp += SimplePult_MouseUp;
			}
			if (IsEditable)
			{
				((Control)Curelem.SensorObject).MouseMove += SimplePult_MouseMove;
			}
			if (IsEditable)
			{
				((Control)Curelem.SensorObject).Resize += SimplePult_Resize;
			}
			// The key level is kept current as sensors are added.
			GenerateKeyLevel();

			//Увеличение размера пульта по высоте, если его не хватает 
			if (CalculateNextSensorVerticalPosition() + 15 > panelSensors.Height)
			{
				this.Height = this.Height + (Curelem.SensorObject.GetSize().Height + 2);
				if (Curelem.SensorObject.GetType() == typeof(AnalogSensor) && (!IsEditable))
				{
					this.Height += 6;
				}
			}
		}
		/// <summary>
		/// Метод позволяет определить позицию следующего датчика в панели
		/// </summary>
		/// <returns></returns>
		private int CalculateNextSensorVerticalPosition()
		{
			int result = 0;
			// Each sensor takes its height plus one pixel of spacing.
			ListOfSensors.ForEach(item => result += item.SensorObject.GetSize().Height + 1);
			return result;
		}
		/// <summary>
		/// Срабатывает в момент того, когда надо сообщить о необходимости обновить внешний вид панели
		/// </summary>
		/// <param name="sender">Датчик</param>
		/// <param name="e">Параметры</param>
		void SimplePult_NeedUpdate(object sender, EventArgs e)
		{
			if (NeedUpdateP != null)
			{
				NeedUpdateP(this, null);
			}
		}
		/// <summary>
		/// Признак того, что данные для инициализации датчиков уже сформированы
		/// </summary>
		private bool WasSensInited = false;
		/// <summary>
		/// Лист с данными для инициализации датчиков
		/// </summary>
		private List<InitSensorData> CurSensorInitData = new List<InitSensorData>();
		/// <summary>
		/// Метод возникновения события запроса записи в регистр пульта через БФ сенсоров
		/// </summary>
		/// <param name="sender">Объект,вызвавший событие</param>
		/// <param name="e">Аргументы для работы</param>
		public void On_SendRequest(object sender, EventArgs e)
		{
			// The flag stays set until GetRegsWhichNeedChange collects the batch.
			bHasDataToSend = true;
			var NewSendData = (SendDataStruct)sender;
			for (var i = 0; i < ListOfSensors.Count; i++)
			{ 
				// A sensor that fails any of these reads or casts is skipped, and the remaining
				// sensors are still checked.
				try
				{
					// Every sensor with the same registers, numbers and type as the requesting one
					// is updated below. Twin controls on one register stay in step, and the
					// requesting sensor is matched by itself as well.
					var findRegNumCur = ListOfSensors[i].SensorObject.GetRegNumCur() == ((ISensor)NewSendData.cthis).GetRegNumCur();
					var findRegNumMem = ListOfSensors[i].SensorObject.GetRegNumMem() == ((ISensor)NewSendData.cthis).GetRegNumMem();
					var findNumCur = ListOfSensors[i].SensorObject.GetNumCur() == ((ISensor)NewSendData.cthis).GetNumCur();
					var findNumMem = ListOfSensors[i].SensorObject.GetNumMem() == ((ISensor)NewSendData.cthis).GetNumMem();
					var findType = ListOfSensors[i].SensorObject.GetType() == NewSendData.cthis.GetType();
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
										// DiscreteControl and DiscreteControlMBY8 copy the same
										// fields, the state plus the wait mark and the
										// confirmation flag. An AnalogControl copies its current
										// value instead.
										if (ListOfSensors[i].SensorObject.GetType() == typeof(DiscreteControl))
										{
											ListOfSensors[i].SensorObject.SetSensorData(NewSendData.cState);
											((DiscreteControl)ListOfSensors[i].SensorObject).MarkedWait.Visible = (NewSendData.cthis as DiscreteControl).MarkedWait.Visible;
											((DiscreteControl)ListOfSensors[i].SensorObject).MarkedWait.BackColor = (NewSendData.cthis as DiscreteControl).MarkedWait.BackColor;
											((DiscreteControl) ListOfSensors[i].SensorObject).isNeedConfirmation =
											   (NewSendData.cthis as DiscreteControl).isNeedConfirmation;
										}
										else if (ListOfSensors[i].SensorObject.GetType() == typeof(DiscreteControlMBY8))
										{
											ListOfSensors[i].SensorObject.SetSensorData(NewSendData.cState);
											((DiscreteControl)ListOfSensors[i].SensorObject).MarkedWait.Visible = (NewSendData.cthis as DiscreteControl).MarkedWait.Visible;
											((DiscreteControl)ListOfSensors[i].SensorObject).MarkedWait.BackColor = (NewSendData.cthis as DiscreteControl).MarkedWait.BackColor;
											((DiscreteControl) ListOfSensors[i].SensorObject).isNeedConfirmation =
											   (NewSendData.cthis as DiscreteControl).isNeedConfirmation;
										}
										else if (ListOfSensors[i].SensorObject.GetType() == typeof(AnalogControl))
										{
											ListOfSensors[i].SensorObject.SetSensorData(((AnalogControl) NewSendData.cthis).CurrentValue);
											((AnalogControl)ListOfSensors[i].SensorObject).MarkedWait.Visible = (NewSendData.cthis as AnalogControl).MarkedWait.Visible;
											((AnalogControl) ListOfSensors[i].SensorObject).MarkedWait.BackColor =
											   (NewSendData.cthis as AnalogControl).MarkedWait.BackColor;
											((AnalogControl) ListOfSensors[i].SensorObject).isNeedConfirmation =
											   (NewSendData.cthis as AnalogControl).isNeedConfirmation;
										}
									}
								}
							}
						}
					}
				}
				catch {
				}

			}
			// Если данные с датчика получены от датчика, находящегося на пульте или не от пульта
			if (!RegsToSend.ContainsKey(NewSendData.RegNum))
			{
				RegsToSend.Add(NewSendData.RegNum,
							  new ValueWriteReg(GetValueFromReg(NewSendData.RegNum), NewSendData.FunctionNum));
				AdrsToWrite.Add(NewSendData.RegNum);
				UpdateSendedData();
			}
			// A bit request changes one bit of the queued value and keeps its other bits. A
			// register request replaces the whole word.
			if (NewSendData.ChangeDataType == ChangeDataType.Discrete)
			{
				RegsToSend[NewSendData.RegNum].Value = SetBitValue(RegsToSend[NewSendData.RegNum].Value, NewSendData.bitNum, NewSendData.newBitValue);
			}
			else
			{
				RegsToSend[NewSendData.RegNum].Value = NewSendData.newRegValue;
			}
			// ForceRequest is raised for every request, including a register that was already
			// queued.
			if (ForceRequest != null) ForceRequest(sender, null); // генерация события ВО ВСЕХ пультах (в том числе и в тектущем)
		}
		/// <summary>
		/// Метод, возвращающий значение регистра по его адресу
		/// </summary>
		/// <param name="NumElem">Адрес регистра</param>
		/// <returns></returns>
		private int GetValueFromReg(int NumElem)
		{
			// The result is 0 for a register that has never been written through SendDataToPult.
			return RegistryValues.Keys.Contains(NumElem) ? RegistryValues[NumElem] : 0;
		}
		/// <summary>
		/// Метод записи в заданный бит значения 0 или 1
		/// </summary>
		/// <param name="DataIn">Входные данные, которые нужно изменить</param>
		/// <param name="NumBit">Номер бита</param>
		/// <param name="newBitValue">Новое значение бита (0 или 1)</param>
		/// <returns></returns>
		private int SetBitValue(int DataIn, int NumBit, int newBitValue)
		{
			// For example, DataIn 5 (binary 101) with NumBit 1 and value 1 gives 7, while NumBit 2
			// and value 0 gives 1. Any newBitValue other than 1 clears the bit.
			var bit = 1;
			var res = DataIn;
			bit <<= NumBit;
			if (newBitValue == 1)
			{
				res |= bit;
			}
			else
			{
				res &= ~bit;
			}
			return res;
		}
		/// <summary>
		/// Метод вызывающий события для обновления внешнего вида пульта
		/// </summary>
		/// <param name="sender">Объект, вызвавший событие</param>
		/// <param name="e">Параметры</param>
		void SimplePult_UpdateValue(object sender, EventArgs e)
		{
			UpdateState(sender, e);
		}
		/// <summary>
		/// Обработчик события изменения размера
		/// </summary>
		/// <param name="sender">Объект, вызвавший событие</param>
		/// <param name="e">Параметры</param>
		void SimplePult_Resize(object sender, System.EventArgs e)
		{
			var CurControlSize = ((ISensor)sender).GetSize();
			if (CurControlSize.Width + 20 > Width)
			{
				Width = ((ISensor)sender).GetSize().Width + 20;
				label2.Width = Width - 80;
				panel1.Width = Width - 75;
			}
		}
		/// <summary>
		/// Метод, возвращающий адрес пульта
		/// </summary>
		/// <returns></returns>
		public int GetAdress() { return PultAdress; }
		/// <summary>
		/// Метод, возвращающий состояние связи пульта
		/// </summary>
		/// <returns></returns>
		public PultConnectionStates GetConnectionState()
		{
			return CurConnectionState;
		}
		/// <summary>
		/// Метод, возвращающий байты данных для последующей отправки по сети
		/// </summary>
		/// <returns></returns>
		public byte[] GetDataFromPult()
		{
			return OutData;
		}
		/// <summary>
		/// Метод, возвращающий признак того, является ли пульт ОС или УСО
		/// </summary>
		/// <returns></returns>
		public bool GetIsLocal()
		{
			return IsLocal;
		}
		/// <summary>
		/// Метод, возвращающий имя пульта
		/// </summary>
		/// <returns></returns>
		public string GetPultName()
		{
			return NazvPulta;
		}
		/// <summary>
		/// Метод, возвращающий уникальный номер пульта
		/// </summary>
		/// <returns></returns>
		public int GetPultID()
		{
			return PultID;
		}
		/// <summary>
		/// Метод, возвращающий тип пульта
		/// </summary>
		/// <returns></returns>
		public string GetPultTypeName()
		{
			return "Simple";
		}
		/// <summary>
		/// Метод, возвращающий номер выбранного датчика
		/// </summary>
		/// <returns></returns>
		public int GetSelectedElementNum()
		{
			return sel_num;
		}
		/// <summary>
		/// Метод, возвращающий адрес УСО
		/// </summary>
		/// <returns></returns>
		public int GetUSDAdr()
		{
			return USDAdr;
		}
		/// <summary>
		/// Метод, загружающий данные пульта из XML-файла
		/// </summary>
		/// <param name="FileNameP">Имя файла</param>
		public void LoadPult(string FileNameP)
		{
			var curPultData = new PultDataStruct();
			var mySerializer = new XmlSerializer(typeof(PultDataStruct));
			var myUPultDataStructFileStream = new FileInfo(FileNameP);
			object curobj;
			using (var readStream = myUPultDataStructFileStream.OpenRead())
			{
				curobj = mySerializer.Deserialize(readStream);
			}
			curPultData = (PultDataStruct)curobj;
			myUPultDataStructFileStream = null;
			//Заполнение датчиков
			iSensorsCount = 0;
			// Sensors are rebuilt through AddSensor, which also sets their positions, handlers and
			// key level.
			ListOfSensors = new List<ListElementSensor>();
			for (var i = 0; i < curPultData.ListOfSensors.Count; i++)
			{
				var CurSensor = new ListElementSensor();
				// A type name that matches none of the branches keeps this default, so it is
				// loaded as an AlarmSensor.
				ISensor TempIn = new AlarmSensor();
				if (curPultData.ListOfSensors[i].TypeSensor == typeof(AlarmSensor).ToString())
				{
					TempIn = new AlarmSensor();
					CurSensor.TypeSensor = typeof(AlarmSensor);
				}
				else
				  if (curPultData.ListOfSensors[i].TypeSensor == typeof(AnalogSensor).ToString())
				{
					TempIn = new AnalogSensor();
					CurSensor.TypeSensor = typeof(AnalogSensor);
					// Each analog sensor makes the panel 2 pixels taller.
					panelSensors.Height += 2;
				}
				else
					 if (curPultData.ListOfSensors[i].TypeSensor == typeof(DiscreteControl).ToString())
				{
					TempIn = new DiscreteControl();
					CurSensor.TypeSensor = typeof(DiscreteControl);
				}
				else
					 if (curPultData.ListOfSensors[i].TypeSensor == typeof(DiscreteControlMBY8).ToString())
				{
					TempIn = new DiscreteControlMBY8();
					CurSensor.TypeSensor = typeof(DiscreteControlMBY8);
				}
				else
					 if (curPultData.ListOfSensors[i].TypeSensor == typeof(AnalogControl).ToString())
				{
					TempIn = new AnalogControl();
					CurSensor.TypeSensor = typeof(AnalogControl);
				}
                	else if (curPultData.ListOfSensors[i].TypeSensor == typeof (OnOffSensor).ToString())
			    {
			        TempIn = new OnOffSensor();
			        CurSensor.TypeSensor = typeof(OnOffSensor);
			    }
				TempIn.SetAllData(curPultData.ListOfSensors[i].SensorData);
				CurSensor.SensorObject = TempIn;
				AddSensor(CurSensor.SensorObject as ISensor, CurSensor.TypeSensor);
			}
			PultDescription = curPultData.PultDescription;
			//Заполнение других данных пульта
			NazvPulta = curPultData.NamePult;
			textZametki1 = curPultData.Zametki1;
			textZametki2 = curPultData.Zametki2;
			textZametki3 = curPultData.Zametki3;
			PultID = curPultData.PultID;
			// The stored key level is applied after the sensors are added, so it replaces the
			// value AddSensor generated.
			KeyLevel = curPultData.KeyLevel;
			// Consoles with an ID of 0 or below cannot flip, start in ConnectionGood and collapse the sensor
			// panel to 4 pixels.
			if (PultID <= 0)
			{
				SetIsOpenFlip(false);
				CanFlip = false;
				SetConnectionState(PultConnectionStates.ConnectionGood);
				panelSensors.Size = new System.Drawing.Size(panelSensors.Size.Width, 4);
			}
			// Формирование списка адресов для данного пульта
			MapAdrList = new List<int>();
			// The address list comes from the file, and MapValueList is refilled with zeros so the
			// two lists stay parallel by index.
			MapAdrList = curPultData.MapAdrList;
			// Добавление нулей в лист со значениями (соотв адрес <=> по индексу)
			MapValueList = new List<int>();
			for (var i = 0; i < MapAdrList.Count; i++)
			{
				MapValueList.Add(0);
			}
			FunctionsAdrList = curPultData.FunctionAdrList;
		}
		/// <summary>
		/// Метод удаляет сенсор с заданным номером
		/// </summary>
		/// <param name="Num">Номер датчика</param>
		public void RemoveSensor(int Num)
		{
			// Later sensors move up, and the window shrinks, by the removed sensor's height plus 2. The selection is reset because indices have shifted.
			var TempForRemove = ListOfSensors[Num]; // Временный элемент для последующего удаления
			panelSensors.Controls.Remove((Control)TempForRemove.SensorObject);
			ListOfSensors.Remove(TempForRemove);
			iSensorsCount--; //Уменьшение количества датчиков в списке на 1
			for (var i = Num; i < iSensorsCount; i++)
			{
				System.Drawing.Point NewLocation;
				NewLocation = new System.Drawing.Point(ListOfSensors[i].SensorObject.GetLocation().X,
						 ListOfSensors[i].SensorObject.GetLocation().Y - (2 + TempForRemove.SensorObject.GetSize().Height));
				ListOfSensors[i].SensorObject.SetLocation(NewLocation);
			}
			Height = Height - (TempForRemove.SensorObject.GetSize().Height + 2);
			sel_num = -1;
		}
		/// <summary>
		/// Метод, возвращающий данные о пульте (для сохранения)
		/// </summary>
		/// <returns></returns>
		public PultDataStruct GetPultStruct()
		{
			var curPultData = new PultDataStruct();
			var curSensorData = new ListElementSensorData();
			// данные о пульте
			curPultData.NamePult = NazvPulta;
			curPultData.PultType = "Simple";
			curPultData.PultSize = Size;
			// данные о датчиках пульта
			curPultData.ListOfSensors = new List<ListElementSensorData>();
			// данные о изображениях на пульте (их пути)
			curPultData.FilePathPics = new List<string> { "" };
			// данные о пульте
			curPultData.PultID = PultID;
			curPultData.Adress = PultAdress;
			// сохранение датчиков
			for (var i = 0; i < iSensorsCount; i++)
			{
				curSensorData.SensorData = ListOfSensors[i].SensorObject.GetAllData();
				curSensorData.TypeSensor = ListOfSensors[i].TypeSensor.ToString();
				curPultData.ListOfSensors.Add(curSensorData);
			}
			// сохранение адресного пространства (доп.адреса)
			curPultData.MapAdrList = new List<int>();
			curPultData.MapAdrList = MapAdrList;
			//не используется
			curPultData.Zametki1 = "";
			curPultData.Zametki2 = "";
			curPultData.Zametki3 = "";
			curPultData.PultDescription = PultDescription;
			return curPultData;
		}
		/// <summary>
		/// Метод, устанавливающий данные о пульте (перенос из объекта в пульт)
		/// </summary>
		/// <param name="NewPultStruct"></param>
		public void SetPultStruct(PultDataStruct NewPultStruct)
		{
			var curPultData = new PultDataStruct();
			curPultData = NewPultStruct;
			// Удаление всех элементов из списка датчиков пульта
			while (ListOfSensors.Count > 0)
			{
				RemoveSensor(0);
			}
			//Заполнение датчиков
			iSensorsCount = 0;
			ListOfSensors = new List<ListElementSensor>();
			for (var i = 0; i < curPultData.ListOfSensors.Count; i++)
			{
				var CurSensor = new ListElementSensor();
				// Unknown type names fall back to AlarmSensor, as in LoadPult.
				ISensor TempIn = new AlarmSensor();
				if (curPultData.ListOfSensors[i].TypeSensor == typeof(AlarmSensor).ToString())
				{
					TempIn = new AlarmSensor();
					CurSensor.TypeSensor = typeof(AlarmSensor);
				}
				else
					if (curPultData.ListOfSensors[i].TypeSensor == typeof(AnalogSensor).ToString())
					{
						TempIn = new AnalogSensor();
						CurSensor.TypeSensor = typeof(AnalogSensor);
						panelSensors.Height += 2;
					}
					else
						if (curPultData.ListOfSensors[i].TypeSensor == typeof(DiscreteControl).ToString())
						{
							TempIn = new DiscreteControl();
							CurSensor.TypeSensor = typeof(DiscreteControl);
						}
						else
						if (curPultData.ListOfSensors[i].TypeSensor == typeof(DiscreteControlMBY8).ToString())
						{
							TempIn = new DiscreteControlMBY8();
							CurSensor.TypeSensor = typeof(DiscreteControlMBY8);
						}
						else
							if (curPultData.ListOfSensors[i].TypeSensor == typeof(AnalogControl).ToString())
							{
								TempIn = new AnalogControl();
								CurSensor.TypeSensor = typeof(AnalogControl);
							}
                        else if (curPultData.ListOfSensors[i].TypeSensor == typeof(OnOffSensor).ToString())
			            {
			                TempIn = new OnOffSensor();
			                CurSensor.TypeSensor = typeof(OnOffSensor);
			            }
				TempIn.SetAllData(curPultData.ListOfSensors[i].SensorData);
				CurSensor.SensorObject = TempIn;
				AddSensor(CurSensor.SensorObject as ISensor, CurSensor.TypeSensor);
			}
			PultDescription = curPultData.PultDescription;
			//Заполнение других данных пульта
			NazvPulta = curPultData.NamePult;
			textZametki1 = curPultData.Zametki1;
			textZametki2 = curPultData.Zametki2;
			textZametki3 = curPultData.Zametki3;
			//не запрещено
			if (PultID > -1)
			{
				PultID = curPultData.PultID;
			}
			// The address is applied after the name so that the title gets both.
			SetAdress(curPultData.Adress);
			if (PultID <= 0)
			{
				SetIsOpenFlip(false);
				CanFlip = false;
				SetConnectionState(PultConnectionStates.ConnectionGood);
			}
			// Формирование списка адресов для данного пульта
			MapAdrList = new List<int>();
			MapAdrList = curPultData.MapAdrList;
			// Добавление нулей в лист со значениями (соотв адрес <=> по индексу)
			MapValueList = new List<int>();
			for (var i = 0; i < MapAdrList.Count; i++)
			{
				MapValueList.Add(0);
			}
		}
		/// <summary>
		/// Метод, сохранджющий пульт в XML-файл
		/// </summary>
		/// <param name="FileNameP">Имя файла</param>
		/// <returns>0 - при удачном сохранении, 1-при неудачном</returns>
		public int SavePult(string FileNameP)
		{
			var curPultData = new PultDataStruct();
			var curSensorData = new ListElementSensorData();
			// данные о пульте
			curPultData.NamePult = NazvPulta;
			curPultData.PultType = "Simple";
			curPultData.PultSize = Size;
			// данные о датчиках пульта
			curPultData.ListOfSensors = new List<ListElementSensorData>();
			// данные о изображениях на пульте (их пути)
			curPultData.FilePathPics = new List<string> { "" };
			// данные о пульте
			curPultData.PultID = PultID;
			curPultData.Adress = GetAdress();
			// сохранение датчиков
			for (var i = 0; i < iSensorsCount; i++)
			{
				curSensorData.SensorData = ListOfSensors[i].SensorObject.GetAllData();
				curSensorData.TypeSensor = ListOfSensors[i].TypeSensor.ToString();
				curPultData.ListOfSensors.Add(curSensorData);
			}
			// сохранение адресного пространства (доп.адреса (по карте формируемые)
			curPultData.MapAdrList = new List<int>();
			// The address map and its reading functions are rebuilt from the sensors before
			// saving, so the file holds the derived map rather than one edited by hand. The values
			// restart as zeros, one per address.
			GenerateMapAdrList();
			MapValueList = new List<int>(new int[MapAdrList.Count]);
			curPultData.MapAdrList = MapAdrList;
			curPultData.FunctionAdrList = FunctionsAdrList;
			// The key level is recomputed from the sensors at save time.
			curPultData.KeyLevel = GetKeyLevel();
			//не используется
			curPultData.Zametki1 = "";
			curPultData.Zametki2 = "";
			curPultData.Zametki3 = "";
			curPultData.PultDescription = PultDescription;
			//запись всех данных
            var myUPultDataStructFileStream = new FileInfo(FileNameP);
			if (myUPultDataStructFileStream.Exists)
			{
				try
				{
					// OpenWrite does not truncate an existing file, so the old content is emptied
					// first. Otherwise a shorter XML document would leave trailing bytes of the
					// previous one.
					File.WriteAllText(FileNameP, "");
				}
				catch (Exception eFail)
				{
					MessageBox.Show(eFail.Message);
				}
			}
		    var mySerializer = new XmlSerializer(curPultData.GetType());
		    // The return value is 1 after a failure, which has already been shown to the user, and
		    // 0 on success.
		    try
			{
				using (var writeStream = myUPultDataStructFileStream.OpenWrite())
				{
					mySerializer.Serialize(writeStream, curPultData);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(
					"Не удалось сохранить!! \n" + e.Message);
				myUPultDataStructFileStream = null;
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// Задает адрес пульта
		/// </summary>
		/// <param name="Adr"></param>
		public void SetAdress(int Adr)
		{
			PultAdress = Adr;
			// The self-assignment reruns the NazvPulta setter so the title reflects the new
			// address.
			NazvPulta = NazvPulta;
		}
		/// <summary>
		/// Метод, задающий состояние связи пульта
		/// </summary>
		/// <param name="ConnState">Новое состояние связи</param>
		public void SetConnectionState(PultConnectionStates ConnState)
		{
			CurConnectionState = ConnState;
			if (ConnState != PultConnectionStates.Unknown)
			{
				// Every state except Unknown stamps the poll time shown on the console.
				OprosLabel.Text = string.Format("Опрос: {0}",DateTime.Now.ToString("dd-MM HH:mm"));
			}
		}
		/// <summary>
		/// Метод, задающий признак локальности пульта (ОПУ или УСО)
		/// </summary>
		/// <param name="IsLoc">Признак локальности</param>
		public void SetIsLocal(bool IsLoc)
		{
			IsLocal = IsLoc;
		}
		/// <summary>
		/// Метод, задающий имя пульта в заголовке
		/// </summary>
		/// <param name="SetN">Новое имя</param>
		public void SetPultName(string SetN)
		{
			NazvPulta = SetN;
		}
		/// <summary>
		/// Метод, задающий адрес УСО
		/// </summary>
		/// <param name="Adr"></param>
		public void SetUSDAdr(int Adr)
		{
			USDAdr = Adr;
		}
		/// <summary>
		/// Метод, задающий состояние режима редактирования пульта
		/// </summary>
		public void StartEditableMode()
		{
			IsEditable = true;
		}
		/// <summary>
		/// Метод, снимающий состояние режима редактирования пульта
		/// </summary>
		public void StopEditableMode()
		{
			IsEditable = false;
		}
		#endregion
		#region Описание событий
		/// <summary>
		/// Результаты работы с датчиками (ИМЕННО ЗДЕСЬ КЛЮЧЕВОЕ)
		/// </summary>
		private Dictionary<int, ValueWriteReg> RegsToSend = new Dictionary<int, ValueWriteReg>();
		private bool bHasDataToSend;
		/// <summary>
		/// Список регистров который нужно отправить
		/// </summary>
		public List<int> AdrsToWrite = new List<int>();

		/// <summary>
		/// Событие, возникающее при изменении состояния сенсора(датчика)
		/// </summary>
		public event EventHandler SelectNewComponent;
		/// <summary>
		/// Событие, возникающее при изменении состояния сенсора(датчика)
		/// </summary>
		public event EventHandler ChangeState;
		/// <summary>
		/// Событие, возникающее при обновлении состояния датчика для наполнения при ином параметре
		/// </summary>
		public event EventHandler UpdateState;
		/// <summary>
		/// Событие, возникающее при получении запроса на перерисовку
		/// </summary>
		public event EventHandler ForceRequest;
		/// <summary>
		/// Событие, возникающее при методе обновления информации датчиков, ассоциированных с данным адресом
		/// </summary>
		public event EventHandler SendDataEvent;
		#endregion
		#region Описание внутренних переменных класса
		/// <summary>
		/// Панель для размещения сенсоров(датчиков)
		/// </summary>
		public List<ListElementSensor> ListOfSensors = new List<ListElementSensor>();
		/// <summary>
		/// Список адресов пульта
		/// </summary>
		public List<int> MapAdrList = new List<int>();
		/// <summary>
		/// Список типов с функциями чтения
		/// </summary>
		public List<ReadingFunction> FunctionsAdrList = new List<ReadingFunction>();
		/// <summary>
		/// Список значений пульта (соответствует MapAdrList)
		/// </summary>
		public List<int> MapValueList = new List<int>();
		/// <summary>
		/// Байты данных для отправки по сети
		/// </summary>
		private byte[] OutData;
		/// <summary>
		/// Признак расположения пульта поверх других окон
		/// </summary>
		public bool tempTopMost = true;
		/// <summary>
		/// Флаг того, нажата клавиша или нет
		/// </summary>
		bool IsPressDown;
		/// <summary>
		/// Количество датчиков
		/// </summary>
		public int iSensorsCount;
		/// <summary>
		/// Номер выбранного датчика
		/// </summary>
		private int sel_num = -1;
		/// <summary>
		/// Координата Х нажатия кнопки (мыши)
		/// </summary>
		private int xold;
		/// <summary>
		/// Координата У нажатия кнопки (мыши)
		/// </summary>
		private int yold;
		#endregion
		#region Общее для всех видимых окон и не только
		/// <summary>
		/// Конструктор простого пульта
		/// </summary>
		public SimplePult()
		{
			IsLocal = true;
			USDAdr = 0;
			PultAdress = 0;
			IsEditable = false;
			OutData = null;
			iSensorsCount = 0;
			Text = "Pult1";
			ListOfSensors = new List<ListElementSensor>(); //Создать пустой список, без него не поставить датчики.
			iSensorsCount = 0;
			//Установка значений переменных
            ShowIcon = false;
			ShowInTaskbar = false;
			PultID = 0;

			//Подключение необходимых событий
			MouseDown += SimplePult_MouseDown;
			MouseUp += SimplePult_MouseUp;
			MouseMove += SimplePult_MouseMove;
			Activated += SimplePult_Activated;
			GotFocus += SimplePult_GotFocus;
			//Корректировка размеров панели
			Height += 5;
			panelSensors.MouseDown += panelSensors_MouseDown;
			panelBottom.MouseDown += panelSensors_MouseDown;
			FormClosing += SimplePult_FormClosing;
			CurConnectionState = PultConnectionStates.Unknown;
		}
		/// <summary>
		/// Если не в режиме редактирования - на крестик - спрятать, иначе - закрыть.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SimplePult_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Outside edit mode the close button only hides the window. This includes ManualClose,
			// which therefore disposes the form only while editing.
			if (!IsEditable)
			{
				Hide();
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Обработчик события перемещения мыши (для изменения положения сенсора)
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы для передачи (положение курсора на панели)</param>
		void SimplePult_MouseMove(object sender, MouseEventArgs e)
		{
			// Dragging needs both a pressed button and move permission. A sensor can be selected
			// without being movable.
			if (IsPressDown && IsEditMoveAble)
			{
				if (sel_num > -1)
				{
					ListOfSensors[sel_num].SensorObject.SetLocation(new System.Drawing.Point(ListOfSensors[sel_num].SensorObject.GetLocation().X + e.X - xold,
																 ListOfSensors[sel_num].SensorObject.GetLocation().Y + e.Y - yold));
				}
			}
		}
		/// <summary>
		/// Конструктор обычного пульта
		/// </summary>
		/// <param name="NamePult">Имя пульта</param>
		/// <param name="NewListSensors">Список датчиков</param>
		/// <param name="InitPultID">Идентификатор пульта</param>
		public SimplePult(string NamePult, List<ListElementSensor> NewListSensors, int InitPultID)
		{
			IsLocal = true;
			USDAdr = 0;
			PultAdress = 0;
			ControlBox = false;
			IsEditable = false;
			OutData = null;
			iSensorsCount = 0;
			Text = NamePult;
			// The caller's list is used as it is, not copied.
			ListOfSensors = NewListSensors;
			for (var i = 0; i < ListOfSensors.Count; i++)
			{
				ListOfSensors[i].SensorObject.ChangeState += SimplePult_ChangeState;
				//Корректировка размеров пульта
				var TempSize = ListOfSensors[i].SensorObject.GetSize();
				// The width check uses a margin of 30, but the new width uses 20.
				if (TempSize.Width + 30 > Width)
				{
					Width = ListOfSensors[i].SensorObject.GetSize().Width + 20;
					label2.Width = Width - 80;
					panel1.Width = Width - 75;
				}
				//Корректировка данных датчика
				ListOfSensors[i].SensorObject.SetLocation(new System.Drawing.Point(2, panelSensors.Height)); //Задание положения датчика
				Height = Height + (ListOfSensors[i].SensorObject.GetSize().Height + 2);

				//Добавление элемента управления
				panelSensors.Controls.Add((Control)ListOfSensors[i].SensorObject);
				iSensorsCount++;
				//Установка обработчиков события для датчика
				((Control)ListOfSensors[i].SensorObject).MouseDown += SimplePult_MouseDown;
				((Control)ListOfSensors[i].SensorObject).MouseUp += SimplePult_MouseUp;
			}
			//Описание общих событий для формы простого пульта
			ShowIcon = false;
			ShowInTaskbar = false;
			//Установка обработчиков события для формы
			MouseDown += SimplePult_MouseDown;
			MouseUp += SimplePult_MouseUp;
			PultID = 0;
			IsEditable = false;
			MouseMove += SimplePult_MouseMove;
			Activated += SimplePult_Activated;
			GotFocus += SimplePult_GotFocus;
			//Корректировка размеров панели
			Height += 5;
			panelSensors.MouseDown += panelSensors_MouseDown;
			panelBottom.MouseDown += panelSensors_MouseDown;
			Height += 5;
			// Fewer initialised sensors than supplied ones closes the window.
			if (iSensorsCount < NewListSensors.Count)
			{
				MessageBox.Show("Ошибка инициализации пульта! \n Несоответствие количества датчиков в списке количеству инициализированных датчиков", "Ошибка! Приложение будет закрыто");
				Close();
			}
			// The window cannot grow beyond the size reached after placing the sensors.
			MaximumSize = new System.Drawing.Size(Width, Height + 2);
			ClientSizeChanged += SimplePult_ClientSizeChanged;
			CurConnectionState = PultConnectionStates.Unknown;
		}
		/// <summary>
		/// Метод добавлениия рамки выделения при выборе пульта
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы</param>
		void SimplePult_GotFocus(object sender, EventArgs e)
		{
			if (IsEditable)
			{
				if ((sel_num > -1) && (sel_num < ListOfSensors.Count))
				{
					ListOfSensors[sel_num].SensorObject.ClearSensorSelected();
				}
				SelectNewComponent(sender, e);
			}
		}
		/// <summary>
		/// Метод для события выделения пульта
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы события</param>
		void SimplePult_Activated(object sender, EventArgs e)
		{
			if (IsEditable)
			{
				if ((sel_num > -1) && (sel_num < ListOfSensors.Count))
				{
					ListOfSensors[sel_num].SensorObject.ClearSensorSelected();
				}
				SelectNewComponent(sender, e);
			}
		}
		/// <summary>
		/// Обработчик события отжатия кнопки мыши
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы</param>
		void SimplePult_MouseUp(object sender, MouseEventArgs e)
		{
			if (IsEditable)
			{
				if (IsPressDown == true)
				{
					IsPressDown = false;
					SelectNewComponent(sender, e);
				}
			}
		}
		/// <summary>
		/// Обработчик события нажатия кнопки мыши
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы</param>
		void SimplePult_MouseDown(object sender, MouseEventArgs e)
		{
			if (IsEditable)
			{
				// The press point is stored so MouseMove can drag the selected sensor by the
				// cursor's offset.
				IsPressDown = true;
				xold = e.X;
				yold = e.Y;
				SelectNewComponent(sender, e);
				// The previous selection is cleared before the sender is looked up. Clicking the
				// form rather than a sensor leaves sel_num at its old value.
				if ((sel_num > -1) && (sel_num < ListOfSensors.Count))
				{
					ListOfSensors[sel_num].SensorObject.ClearSensorSelected();
				}
				if (sender is ISensor)
				{
					for (var i = 0; i < ListOfSensors.Count; i++)
					{
						if (sender == ListOfSensors[i].SensorObject)
						{
							sel_num = i;
						}
					}
					((ISensor)sender).SetSensorSelected();
				}
			}
		}
		void SimplePult_ChangeState(object sender, EventArgs e)
		{
			var newData = new PultSensorChangeData()
			  {
			  oldValue = ((SensorChangeData)sender).oldValue,
			  newValue = ((SensorChangeData)sender).newValue,
			  NameSensor = ((SensorChangeData)sender).NameSensor,
			  Reaction = ((SensorChangeData)sender).Reaction,
			  TypeSensor = ((SensorChangeData)sender).TypeSensor,
			  infValue = ((SensorChangeData)sender).infValue,
			  TextDescription = ((SensorChangeData)sender).TextDescription,
			  PultID = GetPultID(),
			  PultAdress = GetAdress(),
			  PultName = GetPultName(),
			  TextOutInfDataFormat = ((SensorChangeData)sender).TextOutInfDataFormat
			  };
			if (ChangeState != null) ChangeState(newData, e);
		}
		/// <summary>
		/// Обработчик события изменения размера обьекта (пульта)
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы</param>
		void SimplePult_ClientSizeChanged(object sender, EventArgs e)
		{
			// The console cannot stay maximised. Maximising snaps it back to normal.
			if (WindowState == FormWindowState.Maximized)
			{
				WindowState = FormWindowState.Normal;
			}
		}
		/// <summary>
		/// Обработчик события двойного щелчка мыши
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы</param>
		void SimplePult_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}
		/// <summary>
		/// Обработчик события нажатия кнопки мыши
		/// </summary>
		/// <param name="sender">Объект вызова</param>
		/// <param name="e">Аргументы</param>
		void panelSensors_MouseDown(object sender, MouseEventArgs e)
		{
			if (IsEditable)
			{
				if ((sel_num > -1) && (sel_num < ListOfSensors.Count))
				{
					ListOfSensors[sel_num].SensorObject.ClearSensorSelected();
				}
				SelectNewComponent(this, e);
			}
		}
		private void InitializeComponent()
		{
			panelBottom.SuspendLayout();
			this.SuspendLayout();
			panelSensors.Size = new System.Drawing.Size(150, 114);
			panelBottom.Location = new System.Drawing.Point(0, 114);
			label2.Size = new System.Drawing.Size(81, 16);
			panel1.Size = new System.Drawing.Size(86, 21);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(150, 166);
			this.MinimumSize = new System.Drawing.Size(150, 192);
			this.Name = "SimplePult";
			panelBottom.ResumeLayout(false);
			panelBottom.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
