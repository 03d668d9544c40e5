/*
 * Shows one on/off alarm input as a 14-pixel coloured ball beside a caption and tracks it through
 * four states: Normal, Alarm, memAlarm and NotActive. SendData extracts one bit from a register
 * value, either the live register or the trigger-memory register. It then writes SensorState,
 * whose setter applies the transition rules, raises ChangeState with a SensorChangeData payload
 * and picks the ball image for the resulting state. GlassType loads the four images and must run
 * before the first state write, which is why every constructor sets it first. GetAllData and
 * SetAllData snapshot and restore the configuration, but not the state. While IsNowEdit is set by
 * SetSensorSelected, background-colour writes are held back until ClearSensorSelected restores
 * them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TypesAndInterfaces;

namespace SensorControls
{
    public partial class AlarmSensor : UserControl, ISensor, IDifferenceReadingFunctions
    {
        /// <summary>
        /// While true, the SensorState setter changes state without raising ChangeState. The
        /// two-argument SendData clears it on a matching register, and SetAllData sets it again, so
        /// loading a configuration does not fire events until real data arrives.
        /// </summary>
        public bool firstly_init_value = true;
        private ReadingFunction prCurReadingFunction;
        private bool prIsSensorVisibleOnObject;
        private bool prIsSensorNameVisible;
        #region Реализация ISensor.Инициализация
        /// <summary>
        /// Always returns green, whatever the state.
        /// </summary>
        public Color GetLabel2BackColor()
        {
            return Color.Green;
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
        /// An on/off sensor has no thresholds, so both values read 0.0 and both setters ignore
        /// their argument.
        /// </summary>
        public double GetTopValue()
        {
            return 0.0;
        }
        public double GetBotValue()
        {
            return 0.0;
        }
        public void SetTopValue(double newVal) { }
        public void SetBotValue(double newVal) { }
        /// <summary>
        /// Returns the same field that CurReadingFunction exposes.
        /// </summary>
        public ReadingFunction GetReadingFunction()
        {
            return prCurReadingFunction;
        }
        #endregion

        #region Описание внешнего вида, эталонных картинок
        [Category("Свойства датчика"), Description("Определяет функцию, которой будет произаодиться чтение данных")]
        public ReadingFunction CurReadingFunction
        {
            get
            {
                return prCurReadingFunction;
            }
            set
            {
                prCurReadingFunction = value;
            }
        }

        [Category("Свойства датчика"), Description("Описание необходимых действий при сработке датчика.")]
        public string SensorActionDescription { get; set; }

        [Description("Если true, то датчик виден при отображении в списке датчиков пульта на объекте"),
         Category("Свойства датчика")]
        public bool IsSensorVisibleOnObject
        {
            get
            {
                return prIsSensorVisibleOnObject;
            }
            set
            {
                prIsSensorVisibleOnObject = value;
            }
        }

        [Category("Свойства датчика"), Description("Если false, то название датчика не отображается на пульте, но отображается в списке датчиков пульта на объекте")]
        public bool IsSensorNameVisible
        {
            get
            {
                return prIsSensorNameVisible;
            }
            set
            {
                prIsSensorNameVisible = value;
                // Only the caption is hidden; the ball stays visible, and the stored flag is what
                // GetAllData saves.
                if (value)
                    label1.Visible = true;
                else
                    label1.Visible = false;
            }
        }
        /// <summary>
        /// Makes the caption visible without changing the stored IsSensorNameVisible flag, so a
        /// later GetAllData still saves the old flag.
        /// </summary>
        public void SetSensorOnPult()
        {
            label1.Visible = true;
        }

        public void GetSendData()
        {

        }
        /// <summary>
        /// The argument must be a boxed AlarmSensorStates, or the cast throws. It goes through the
        /// SensorState setter, so the same transitions, events and image choice apply.
        /// </summary>
        public void SetSensorData(object NewDat)
        {
            SensorState = (AlarmSensorStates)NewDat;
        }
        /// <summary>
        /// Returns the state boxed as AlarmSensorStates, the same shape SetSensorData expects.
        /// </summary>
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
        /// <summary>
        /// This sensor always reports that it can be cleared; ClearSensorState decides what
        /// actually changes.
        /// </summary>
        public bool IsCanClear()
        {
            return true;
        }
        public void ClearSensorState()
        {
            // Only Normal and memAlarm are reset. A live Alarm or a NotActive sensor is left as it
            // is, so an active input cannot be cleared from here. Going from memAlarm to Normal
            // through the setter raises ChangeState once firstly_init_value is false.
            if ((prSensState != AlarmSensorStates.Alarm) && (prSensState != AlarmSensorStates.NotActive))
            {
                SensorState = AlarmSensorStates.Normal;
                switch (prSensState)
                {
                    case AlarmSensorStates.Normal:
                        pictureBox1.Image = picGreenBallPath;
                        break;
                    case AlarmSensorStates.NotActive:
                        pictureBox1.Image = picGrayBallPath;
                        break;
                    case AlarmSensorStates.Alarm:
                        pictureBox1.Image = picRedBallPath;
                        break;
                    case AlarmSensorStates.memAlarm:
                        pictureBox1.Image = picYellowBallPath;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Raised only from the SensorState setter, with a SensorChangeData as the sender argument
        /// rather than this control.
        /// </summary>
        public event EventHandler ChangeState;
        public event EventHandler SendRequest;
        public event EventHandler UpdateValue;

        public event EventHandler NeedUpdate;
        #endregion



        #region Описание внешнего вида
        [Category("Свойства датчика"), Description("Если true, то при изменении состояния с Normal на Alarm или Alarm на Normal генерирует событие ChangeState, что приводит к генерации пультом события ChangeSensorState")]
        public bool FlagChangeState
        {
            get
            {
                return prFlagChangeState;
            }
            set
            {
                prFlagChangeState = value;
            }
        }

        [Category("Свойства датчика"), Description("Определяет цвет фона отображения для датчика")]
        public Color BackGroundSensorColor
        {
            // While the sensor is selected the control shows the highlight colour, so the getter
            // returns savedBackColor instead of BackColor.
            get
            {
                if (IsNowEdit)
                    return savedBackColor;
                else
                    return this.BackColor;
            }
            set
            {
                // Outside edit mode the colour goes to the control and both children at once, so
                // the ball and caption share the same background.
                if (!IsNowEdit)
                {
                    BackColor = value;
                    label1.BackColor = value;
                    pictureBox1.BackColor = value;
                }
                else
                {
                    // In edit mode the highlight must stay on screen, so the new colour is stored
                    // in the saved fields that ClearSensorSelected restores.
                    savedBackColor = value;
                    savedLabel1BackColor = value;
                    savedPictureBackColor = value;
                }
            }
        }

        [Category("Свойства датчика"), Description("Определяет цвет текста отображения для датчика")]
        public Color ForeGroundSensorColor
        {
            get
            {
                // The text colour lives only on the caption, which is why it is read from and
                // written to label1.
                return label1.ForeColor;
            }
            set
            {
                label1.ForeColor = value;
            }
        }


        [Description("Если true то при изменении состояния с Alarm на Normal датчик автоматически переходит в состояние memAlarm"), Category("Свойства датчика")]
        public bool FlagAutoMemAlrControl
        {
            get
            {
                return prFlagAutoMemAlrControl;
            }
            set
            {
                prFlagAutoMemAlrControl = value;
            }
        }

        [Category("Свойства датчика"), Description("Определяет глянцевость отображения датчика")]
        public bool GlassType
        {
            get
            {
                return IsGlassType;
            }
            set
            {
                // Picks one of two image sets, glossy or flat, each with a green, gray, red and
                // yellow ball. Every other method reads the images through the four fields filled
                // here.
                if (value == true)
                {
                    picGreenBallPath = Properties.Resources.SensorGreenGlass;
                    picGrayBallPath = Properties.Resources.SensorGrayGlass;
                    picRedBallPath = Properties.Resources.SensorRedGlass;
                    picYellowBallPath = Properties.Resources.SensorYellowGlass;

                    IsGlassType = true;
                }
                else
                {
                    picGreenBallPath = Properties.Resources.SensorGreen;
                    picGrayBallPath = Properties.Resources.SensorGray;
                    picRedBallPath = Properties.Resources.SensorRed;
                    picYellowBallPath = Properties.Resources.SensorYellow;

                    IsGlassType = false;
                }
                // Repaints immediately for the current state, so switching styles takes effect
                // without waiting for a state change.
                switch (prSensState)
                {
                    case AlarmSensorStates.Normal:
                        pictureBox1.Image = picGreenBallPath;
                        break;
                    case AlarmSensorStates.NotActive:
                        pictureBox1.Image = picGrayBallPath;
                        break;
                    case AlarmSensorStates.Alarm:
                        pictureBox1.Image = picRedBallPath;
                        break;
                    case AlarmSensorStates.memAlarm:
                        pictureBox1.Image = picYellowBallPath;
                        break;
                    default:
                        break;
                }
            }
        }

        [Description("Реакция датчика на аварию (вызов постоянного//прерывистого пищания бузика)"), Category("Свойства датчика")]
        public BuzikState AlarmBuzikType
        {
            get
            {
                return prAlarmBuzikType;
            }
            set
            {

                // Only accidentLong makes the caption bold.
                if (value == BuzikState.accidentLong)
                    label1.Font = new Font(label1.Font, FontStyle.Bold);
                else
                    label1.Font = new Font(label1.Font, FontStyle.Regular);
                // The value is stored after the caption font is rebuilt; SensorState later copies
                // it into ChangeData.Reaction when an alarm is raised.
                prAlarmBuzikType = value;
            }
        }

        [Category("Свойства датчика"), Description("Отображаемое название датчика")]
        public string SensorName
        {
            get
            {
                return label1.Text;
            }
            set
            {
                // The caption auto-sizes, and the control width is the caption's width plus 18,
                // the label's left offset in the designer layout. For example, a 35-pixel caption
                // gives 18 + 35 = 53, the designer's width.
                label1.Text = value;
                SensorWidth = 18 + label1.Width;
            }
        }

        [Description("Расположение датчика в окне. Координата Х."), Category("Свойства датчика")]
        public int SensorPositionX
        {
            get
            {
                return this.Location.X;
            }
            set
            {
                this.Location = new Point(value, this.Location.Y);
            }
        }

        [Description("Расположение датчика в окне. Координата Y."), Category("Свойства датчика")]
        public int SensorPositionY
        {
            get
            {
                return Location.Y;
            }
            set
            {
                Location = new Point(Location.X, value);
            }
        }

        [Description("Размер датчика: Ширина"), Category("Свойства датчика")]
        public int SensorWidth
        {
            get
            {
                return this.Size.Width;
            }
            set
            {
                // Only the width changes; the height is kept. SensorName's setter goes through
                // here.
                this.Size = new Size(value, this.Size.Height);
            }
        }

        [Category("Свойства датчика"), Description("Размер датчика: Высота")]
        public int SensorHeight
        {
            get
            {
                return Size.Height;
            }
            set
            {
                Size = new Size(Size.Width, value);
            }
        }

        [Description("Шрифт текста датчика. Не изменяется. Приведен для информации"), Category("Свойства датчика")]
        public Font SensorFont
        {
            get
            {
                // Returns the control's own font, not label1.Font, so a caption font set with
                // ChangeSensorTextFont does not show up here.
                return this.Font;
            }
        }
        #endregion
        #region Отображение данных
        [Category("Свойства датчика"), Description("Текущее состояние датчика")]
        public AlarmSensorStates SensorState
        {
            get
            {
                return prSensState;
            }
            set
            {
                // The payload is filled before any transition is applied, so oldValue always holds
                // the state before this write, numbered by ConvertAlarmSensorStateToValue.
                SensorChangeData ChangeData = new SensorChangeData();
                ChangeData.TextOutInfDataFormat = "";
                ChangeData.oldValue = ConvertAlarmSensorStateToValue(prSensState);
                // newValue encodes the requested state, not the stored one. When Alarm is asked to
                // become Normal, the state becomes memAlarm, but the payload still reports 1 going
                // to 0.
                ChangeData.newValue = ConvertAlarmSensorStateToValue(value);
                ChangeData.NameSensor = SensorName;
                ChangeData.TypeSensor = GetComponentName();
                ChangeData.TextDescription = "46";
                ChangeData.infValue = 0;
                switch (value)
                {
                    case AlarmSensorStates.Normal:

                        // A return to Normal always carries the every8sec reaction, whatever
                        // AlarmBuzikType is set to.
                        ChangeData.Reaction = BuzikState.every8sec;

                        // A sensor leaving Alarm keeps a memory of it. For example, with the state
                        // at Alarm, writing Normal stores memAlarm and shows the yellow ball. This
                        // happens whether or not FlagAutoMemAlrControl is set.
                        if (prSensState == AlarmSensorStates.Alarm)
                        {
                            prSensState = AlarmSensorStates.memAlarm;
                            if (!firstly_init_value)
                                ChangeState(ChangeData, e);
                        }
                        else
                            if (prSensState != AlarmSensorStates.Normal)
                            {
                                // From NotActive or memAlarm the sensor really returns to Normal
                                // and raises ChangeState. When it is already Normal, nothing
                                // happens and no event fires.
                                prSensState = value;
                                if (!firstly_init_value)
                                    ChangeState(ChangeData, e);
                            }

                        if (FlagAutoMemAlrControl && prSensState == AlarmSensorStates.Alarm)
                            prSensState = AlarmSensorStates.memAlarm;
                        else if(prSensState==AlarmSensorStates.NotActive)
                                prSensState= AlarmSensorStates.Normal;
                        break;
                    case AlarmSensorStates.Alarm:
                        // Only a real entry into Alarm reports the configured AlarmBuzikType as
                        // the reaction.
                        ChangeData.Reaction = AlarmBuzikType;

                        // Writing Alarm while already in Alarm neither re-raises ChangeState nor
                        // changes anything else except the image refresh below.
                        if (prSensState != AlarmSensorStates.Alarm)
                            if (prSensState != AlarmSensorStates.Alarm)
                            {
                                prSensState = value;
                                if (!firstly_init_value)
                                    ChangeState(ChangeData, e);
                            }
                        break;
                    // NotActive and memAlarm are stored directly, with no transition check and no
                    // ChangeState event.
                    case AlarmSensorStates.NotActive:
                        prSensState = value;
                        break;
                    case AlarmSensorStates.memAlarm:
                        prSensState = value;
                        break;
                    default: break;
                }

                // The image follows the resulting state, not the requested value, so the memAlarm
                // substitution above shows yellow.
                switch (prSensState)
                {
                    case AlarmSensorStates.Normal:
                        pictureBox1.Image = picGreenBallPath;
                        break;
                    case AlarmSensorStates.NotActive:
                        pictureBox1.Image = picGrayBallPath;
                        break;
                    case AlarmSensorStates.Alarm:
                        pictureBox1.Image = picRedBallPath;
                        break;
                    case AlarmSensorStates.memAlarm:
                        pictureBox1.Image = picYellowBallPath;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// The values are boxed with mixed types: Normal, Alarm and NotActive box as int (0, 1,
        /// -2), memAlarm boxes as double 0.5, and any other value gives null. Code that reads
        /// oldValue or newValue must allow for both numeric types.
        /// </summary>
        private static object ConvertAlarmSensorStateToValue(AlarmSensorStates alarmValue)
        {
            switch (alarmValue)
            {
                case AlarmSensorStates.Normal:
                    return 0;
                case AlarmSensorStates.memAlarm:
                    return 0.5;
                case AlarmSensorStates.Alarm:
                    return 1;
                case AlarmSensorStates.NotActive:
                    return -2;
                default:
                    return null;
            }
        }
        #endregion
        #region Описание работы с данными
        /// <summary>
        /// The live register address. SendData and IsAdrInAdrList compare the incoming address with
        /// this value.
        /// </summary>
        [Category("Свойства датчика"), Description("Номер регистра хранящий текущее значение датчика")]
        public int RegNumCur
        {
            get
            {
                return prRegNumCur;
            }
            set
            {
                prRegNumCur = value;
            }
        }

        /// <summary>
        /// NumCur selects the bit inside the RegNumCur value, as 1 &lt;&lt; NumCur.
        /// </summary>
        [Category("Свойства датчика"), Description("Номер бита в регистре текущего значения датчика")]
        public byte NumCur
        {
            get
            {
                return prNumCur;
            }
            set
            {
                prNumCur = value;
            }
        }
        [Category("Свойства датчика"), Description("Номер регистра хранящий память сработок датчика")]
        public int RegNumMem
        {
            get
            {
                return prRegNumMem;
            }
            set
            {
                prRegNumMem = value;
            }
        }

        /// <summary>
        /// NumMem selects the bit inside the RegNumMem value, in the same way NumCur does for the
        /// live register.
        /// </summary>
        [Category("Свойства датчика"), Description("Номер бита в регистре памяти сработок датчика")]
        public byte NumMem
        {
            get
            {
                return prNumMem;
            }
            set
            {
                prNumMem = value;
            }
        }

        /// <summary>
        /// Set and cleared by SetSensorSelected and ClearSensorSelected. Changing it directly,
        /// without the colour save, only changes where BackGroundSensorColor reads and writes.
        /// </summary>
        [DefaultValue(false)]
        public bool IsNowEdit { get; set; }


        public void RefreshCurrentValue()
        {

        }

        #endregion
        #region Реализация ISensor
        public Type GetSensorType()
        {
            return typeof(AlarmSensor);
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
        /// True when the address matches either the live register or the memory register.
        /// </summary>
        public bool IsAdrInAdrList(int Adr)
        {
            if ((Adr == RegNumCur) || (Adr == RegNumMem)) return true;
            else return false;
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
        /// The sensor declares byte-format input, although SendData takes an int and masks it.
        /// </summary>
        public TypeOfSensorDataIn GetFormatDataIn()
        {
            return TypeOfSensorDataIn.Byte;
        }
        public void SendData(int Adr, int newValue)
        {
            // msc becomes the single-bit mask. For example, NumCur = 3 gives 1 << 3 = 8, and
            // newValue 0x0C & 8 = 8, which counts as the bit being set. The shift count of an int
            // is taken modulo 32 in C#, so bit numbers are expected to lie between 0 and 31.
            int msc = 1;

            // FlagAutoMemAlrControl is switched off on every call, even when the address matches
            // neither register.
            FlagAutoMemAlrControl = false;
            // The live register is tested first. If RegNumCur and RegNumMem are the same address,
            // only the live bit is evaluated.
            if (Adr == RegNumCur)
            {
                firstly_init_value = false;
                msc = msc << NumCur;
                if (GetIsNewValueAlarm(newValue & msc))
                {
                    SensorState = AlarmSensorStates.Alarm;
                }
                else
                {
                    // An inactive live bit does not wipe a memAlarm. Within this method only a
                    // live Alarm can replace it, so the memory stays shown until ClearSensorState
                    // or another direct write resets it.
                    if (SensorState != AlarmSensorStates.memAlarm)
                        SensorState = AlarmSensorStates.Normal;
                }
            }
            else
                if (Adr == RegNumMem)
                {
                    firstly_init_value = false;
                    msc = msc << NumMem;
                    if (GetIsNewMemValueAlarm(newValue & msc))
                    {
                        // A set memory bit never downgrades a live Alarm to memAlarm.
                        if (SensorState != AlarmSensorStates.Alarm)
                            SensorState = AlarmSensorStates.memAlarm;
                    }
                }
        }
        
        [Description("Низкий уровень сигнала является для датчика ативным (true) или неактивным (false)."), Category("Свойства датчика")]
        public bool IsLowLevelActive
        {
            // With IsLowLevelActive true, a cleared bit means alarm and a set bit means normal.
            get { return isLowLevelActive;}
            set { isLowLevelActive = value; }
        }

        [Category("Свойства датчика"), Description("Низкий уровень сигнала является для памяти сработок ативным (true) или неактивным (false).")]
        public bool IsMemLowLevelActive
        {
            get { return isMemLowLevelActive; }
            set { isMemLowLevelActive = value; }
        }

        /// <summary>
        /// mask is the already-masked value. For example, mask 8 gives b = true, which means alarm
        /// with high-level logic and no alarm when IsLowLevelActive inverts it.
        /// </summary>
        private bool GetIsNewValueAlarm(int mask)
        {
            bool b = mask>0;
            return (IsLowLevelActive)?!b:b;
        }

        private bool GetIsNewMemValueAlarm(int mask)
        {
            // Applies the same rule to the memory bit, using IsMemLowLevelActive as the polarity.
            return (IsMemLowLevelActive) ? (mask <= 0) : (mask > 0);
        }

        public void SendData(int Adr, int newValue, int fadr)
        {
            int msc = 1;
            // This overload acts only when the sensor is marked fast and fadr equals its fast
            // address; otherwise the call is ignored. Unlike the two-argument overload, it leaves
            // firstly_init_value untouched, so ChangeState fires from here only after that flag
            // has been cleared elsewhere.
            if (GetIsFastSensor() && GetFastAdr() == fadr)
            {
                FlagAutoMemAlrControl = false;
                if (Adr == RegNumCur)
                {
                    msc = msc << NumCur;
                    if (GetIsNewValueAlarm(newValue & msc))
                        SensorState = AlarmSensorStates.Alarm;
                    else
                    {
                        if (SensorState != AlarmSensorStates.memAlarm)
                            SensorState = AlarmSensorStates.Normal;
                    }
                }
                else if (Adr == RegNumMem)
                {
                    msc = msc << NumMem;
                    if (GetIsNewMemValueAlarm(newValue & msc))
                    {
                        if (SensorState != AlarmSensorStates.Alarm)
                            SensorState = AlarmSensorStates.memAlarm;
                    }
                }
            }
        }
        public object GetAllData()
        {
            // Builds a snapshot of the configuration for SetAllData. The current state is not
            // included. Because BackGroundSensorColor returns the saved colour during editing, the
            // selection highlight is never captured.
            AllAlarmSensorInitData ret = new AllAlarmSensorInitData();
            ret.cInitAlarmBuzikType = AlarmBuzikType;
            ret.cInitAutoSize = AutoSize;
            ret.cInitFlagChangeState = FlagChangeState;
            ret.cInitGlass = GlassType;
            ret.cName = SensorName;
            ret.cPositionX = Location.X;
            ret.cPositionY = Location.Y;
            ret.cSizeX = Size.Width;
            ret.cSizeY = Size.Height;
            // Colours are stored as four bytes in A, R, G, B order, the same argument order that
            // SetAllData passes to Color.FromArgb.
            ret.cBackGroundSensorColor = new byte[4] { BackGroundSensorColor.A, BackGroundSensorColor.R, BackGroundSensorColor.G, BackGroundSensorColor.B };
            ret.cForeGroundSensorColor = new byte[4] { ForeGroundSensorColor.A, ForeGroundSensorColor.R, ForeGroundSensorColor.G, ForeGroundSensorColor.B };
            ret.cRegNumCur = RegNumCur;
            ret.cRegNumMem = RegNumMem;
            ret.cNumCur = NumCur;
            ret.cNumMem = NumMem;
            ret.cFastAdr = GetFastAdr();
            ret.cIsFastSensor = GetIsFastSensor();
            ret.cIsSensorVisibleOnObject = IsSensorVisibleOnObject;
            ret.cIsSensorNameVisible = IsSensorNameVisible;
            ret.cReadingFunction = CurReadingFunction;
            ret.cIsLowLevelActive = IsLowLevelActive;
            ret.cIsMemLowLevelActive = IsMemLowLevelActive;
            return ret;
        }
        public void SetAllData(object InSetData)
        {
            AllAlarmSensorInitData InSetDataLocal = new AllAlarmSensorInitData();
            InSetDataLocal.cIsFastSensor = false;
            InSetDataLocal.cFastAdr = 0;
            // The fast-sensor settings are reset before the cast. If the argument is null or not
            // an AllAlarmSensorInitData, the method throws after this reset but before any other
            // property is applied.
            SetIsFastSensor(false);
            SetFastAdr(0);
            InSetDataLocal = (AllAlarmSensorInitData)InSetData;
            AlarmBuzikType = InSetDataLocal.cInitAlarmBuzikType;
            AutoSize = InSetDataLocal.cInitAutoSize;
            FlagChangeState = InSetDataLocal.cInitFlagChangeState;
            // GlassType reloads the images and repaints the ball for the current state, which
            // SetAllData leaves as it was.
            GlassType = InSetDataLocal.cInitGlass;
            SensorName = InSetDataLocal.cName;
            Location = new Point(InSetDataLocal.cPositionX, InSetDataLocal.cPositionY);
            // Size is applied after SensorName, so the stored width replaces the width the
            // SensorName setter derives from the caption.
            Size = new Size(InSetDataLocal.cSizeX, InSetDataLocal.cSizeY);
            ForeGroundSensorColor = Color.FromArgb(InSetDataLocal.cForeGroundSensorColor[0], InSetDataLocal.cForeGroundSensorColor[1], InSetDataLocal.cForeGroundSensorColor[2], InSetDataLocal.cForeGroundSensorColor[3]);
            // The background setter respects IsNowEdit, so restoring during a selection updates
            // the saved colours instead of removing the highlight.
            BackGroundSensorColor = Color.FromArgb(InSetDataLocal.cBackGroundSensorColor[0], InSetDataLocal.cBackGroundSensorColor[1], InSetDataLocal.cBackGroundSensorColor[2], InSetDataLocal.cBackGroundSensorColor[3]);
            NumMem = InSetDataLocal.cNumMem;
            NumCur = InSetDataLocal.cNumCur;
            RegNumMem = InSetDataLocal.cRegNumMem;
            RegNumCur = InSetDataLocal.cRegNumCur;
            CurReadingFunction = InSetDataLocal.cReadingFunction;
            IsSensorVisibleOnObject = InSetDataLocal.cIsSensorVisibleOnObject;
            IsSensorNameVisible = InSetDataLocal.cIsSensorNameVisible;
            IsLowLevelActive = InSetDataLocal.cIsLowLevelActive;
            IsMemLowLevelActive = InSetDataLocal.cIsMemLowLevelActive;
            SetIsFastSensor(InSetDataLocal.cIsFastSensor);
            SetFastAdr(InSetDataLocal.cFastAdr);
            // After a restore, state writes stay silent until the next two-argument SendData on a
            // matching register.
            firstly_init_value = true;
        }

        public static string GetComponentName()
        {
            // This fixed type name is copied into SensorChangeData.TypeSensor by the SensorState
            // setter.
            return "Аварийный дискретный";
        }

        /// <summary>
        /// The icon that represents this sensor type, from the project resources.
        /// </summary>
        public Image GetControllPictogramm()
        {
            return Properties.Resources.AlrSensorPict;
        }
        #endregion
        #region Внутренние вычисляемые переменные для AlarmSensorControl

        private TypesAndInterfaces.AlarmSensorStates prSensState;

        private int prRegNumCur;
        private byte prNumCur;
        private int prRegNumMem;
        private byte prNumMem;

        private int prFastAdr;
        private bool prIsFastAdr;
        private bool isLowLevelActive;
        private bool isMemLowLevelActive;

        private Image picRedBallPath;
        private Image picYellowBallPath;
        private Image picGreenBallPath;
        private Image picGrayBallPath;
        private bool IsGlassType;
        private EventArgs e;
        private BuzikState prAlarmBuzikType;
        private bool prFlagChangeState;
        private Color savedBackColor, savedLabel1BackColor, savedPictureBackColor;
        private bool prFlagAutoMemAlrControl;
        private Form actionsForm;


        #endregion
        #region Создание и Деинсталяция компонента
        /// <summary>
        /// The defaults are a glossy gray ball (NotActive), an every4sec alarm reaction, automatic
        /// memory control on and FlagChangeState off.
        /// </summary>
        public AlarmSensor()
        {
            InitializeComponent();
            // GlassType must run before the first SensorState write, because the image fields stay
            // null until it loads them.
            GlassType = true;
            FlagAutoMemAlrControl = true;
            FlagChangeState = false;
            // Entering NotActive raises no event, so constructing a sensor never fires
            // ChangeState.
            SensorState = AlarmSensorStates.NotActive;
            this.AutoSize = true;
            this.SensorName = "Неизвестный датчик";
            AlarmBuzikType = BuzikState.every4sec;
            // The 16-pixel height matches the designer layout: a 14-pixel ball with a 1-pixel
            // margin on each side.
            this.Height = 16;
            AddIn();
        }
        /// <summary>
        /// The same defaults as the parameterless constructor, except that the caption comes from
        /// the argument.
        /// </summary>
        public AlarmSensor(string Name)
        {
            InitializeComponent();
            GlassType = true;
            FlagAutoMemAlrControl = true;
            FlagChangeState = false;
            SensorState = AlarmSensorStates.NotActive;
            this.AutoSize = true;
            this.SensorName = Name;
            AlarmBuzikType = BuzikState.every4sec;
            this.Height = 16;

            AddIn();
        }

        /// <summary>
        /// Lets the caller choose the image style, auto-sizing and alarm reaction; memory control
        /// stays on and FlagChangeState off.
        /// </summary>
        public AlarmSensor(string Name, bool InitGlass, bool InitAutoSize, BuzikState InitAlarmBuzikType)
        {
            InitializeComponent();
            GlassType = InitGlass;
            FlagAutoMemAlrControl = true;
            FlagChangeState = false;
            SensorState = AlarmSensorStates.NotActive;
            this.AutoSize = InitAutoSize;
            this.SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
            this.Height = 16;
            AddIn();
        }
        /// <summary>
        /// The full form: the two flags also come from the caller. The state still starts as
        /// NotActive.
        /// </summary>
        public AlarmSensor(string Name, bool InitGlass, bool InitAutoSize, BuzikState InitAlarmBuzikType, bool InitFlagAutoMemAlrControl, bool InitFlagChangeState)
        {
            InitializeComponent();
            GlassType = InitGlass;
            FlagAutoMemAlrControl = InitFlagAutoMemAlrControl;
            FlagChangeState = InitFlagChangeState;
            SensorState = AlarmSensorStates.NotActive;
            this.AutoSize = InitAutoSize;
            this.SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
            this.Height = 16;
            AddIn();
        }
        /// <summary>
        /// Shared wiring for every constructor. It must run after InitializeComponent because it
        /// attaches handlers to the designer-created children.
        /// </summary>
        private void AddIn()
        {
            // Mouse events from the caption and the ball are passed to the control's own On*
            // methods, so handlers on the sensor itself see clicks on either child. The event
            // arguments are passed unchanged, so the coordinates are relative to the child that
            // was hit.
            label1.MouseDown += new MouseEventHandler(label1_MouseDown);
            label1.MouseUp += new MouseEventHandler(label1_MouseUp);
            label1.MouseMove += new MouseEventHandler(label1_MouseMove);
            label1.Resize += new EventHandler(label1_Resize);

            pictureBox1.MouseDown += new MouseEventHandler(label1_MouseDown);
            pictureBox1.MouseUp += new MouseEventHandler(label1_MouseUp);
            pictureBox1.MouseMove += new MouseEventHandler(label1_MouseMove);
            label1.BackColor = Color.Transparent;
            this.BackColor = Color.Transparent;
            // Every new sensor starts with its caption shown and listed on the object, whatever
            // the caller passed before.
            IsSensorNameVisible = true;
            IsSensorVisibleOnObject = true;


            // A right-button double-click on the caption opens the action description form, but
            // only when SensorActionDescription is not empty. An existing form is reused unless it
            // is disposing or already disposed.
            label1.MouseDoubleClick += (o, e) =>
            {
                if (e.Button == MouseButtons.Right && !string.IsNullOrEmpty(SensorActionDescription))
                {
                    // Передаем в конструктор текст с описанием действий при сработке
                    // датчика в случае, если это первое открытие формы или предыдущая форма была уничтожена

                    actionsForm = actionsForm == null || actionsForm.Disposing || actionsForm.IsDisposed ?
                        new ActionsForSensorAlarmForm(SensorActionDescription, SensorName) : actionsForm;
                    actionsForm.Show();

                    // После закрытия формы она удаляется
                    actionsForm.Closed += (o1, e1) =>
                    {
                        // Disposing on close makes the check above create a fresh form on the next
                        // double-click.
                        if (actionsForm != null) actionsForm.Dispose();
                    };
                }
            };
        }


        /// <summary>
        /// A caption resize is reported as a resize of the whole control, so its layout reacts to
        /// text or font changes.
        /// </summary>
        private void label1_Resize(object sender, EventArgs e)
        {
            base.OnResize(e);
        }

        private void label1_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        private void label1_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        private void label1_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }


        /// <summary>
        /// Changes only the caption font; SensorFont still reports the control's own font.
        /// </summary>
        public void ChangeSensorTextFont(Font f)
        {
            label1.Font = f;
        }
        public Font GetSensorTextFont()
        {
            return label1.Font;
        }


        public Point GetLocation()
        {
            return Location;
        }
        public Size GetSize()
        {
            return Size;
        }
        /// <summary>
        /// Copies the coordinates into a new Point before assigning Location.
        /// </summary>
        public void SetLocation(Point NewLocation)
        {
            Location = new Point(NewLocation.X, NewLocation.Y);
        }


        /// <summary>
        /// Expects the sensor not to be selected already, because it saves the current colours as
        /// the ones ClearSensorSelected will restore. The highlight is RGB (192, 255, 192) on the
        /// control and both children.
        /// </summary>
        public void SetSensorSelected()
        {
            savedBackColor = this.BackColor;
            savedLabel1BackColor = label1.BackColor;
            savedPictureBackColor = pictureBox1.BackColor;
            pictureBox1.BackColor = Color.FromArgb((192), (255), (192));
            this.BackColor = Color.FromArgb((192), (255), (192));
            label1.BackColor = Color.FromArgb((192), (255), (192));
            IsNowEdit = true;
        }
        /// <summary>
        /// Restores the three colours saved by SetSensorSelected, or replaced through
        /// BackGroundSensorColor during editing, then leaves edit mode.
        /// </summary>
        public void ClearSensorSelected()
        {
            this.BackColor = savedBackColor;
            label1.BackColor = savedLabel1BackColor;
            pictureBox1.BackColor = savedPictureBackColor;
            IsNowEdit = false;
        }
        #endregion
    }
}
