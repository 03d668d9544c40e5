/*
 * Shows one analog reading as a name label beside a coloured value box, and turns raw register
 * words into a scaled value with a state. Register words arrive through SendData, which builds a
 * 16- or 32-bit raw number, multiplies it by Koef, adds Differencial and hands the result to the
 * CurrentValue setter. That setter redraws the text, checks the value against TopValue and
 * BotValue, and assigns SensorState, whose setter recolours the box and may raise ChangeState;
 * NeedUpdate follows each accepted value. GetAllData and SetAllData carry the configuration out
 * and back in, while SetSensorSelected and ClearSensorSelected bracket an editing mode in which
 * colours are swapped and CurrentValue reads as 0.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using TypesAndInterfaces;
using SensorControls.Properties;
namespace SensorControls
{
    public partial class AnalogSensor : UserControl, ISensor, IDifferenceReadingFunctions
    {
        #region public fields
        /// <summary>
        /// True until a reading has been taken after construction or SetAllData. While it is true,
        /// the CurrentValue setter accepts even an unchanged value, forces Normal when the value is
        /// in range and holds back NeedUpdate.
        /// </summary>
        public bool FirstlyInitValue = true;

        /// <summary>
        /// Raised by the SensorState setter on a real change to a state other than NONE, only
        /// outside editing and only while FlagChangeState is true; the sender is a
        /// SensorChangeData.
        /// </summary>
        public event EventHandler ChangeState;

        public event EventHandler SendRequest;

        public event EventHandler UpdateValue;

        /// <summary>
        /// Raised by the CurrentValue setter after it accepts a value and FirstlyInitValue is
        /// false, with this control as sender and the null field e as arguments.
        /// </summary>
        public event EventHandler NeedUpdate;

        /// <summary>
        /// Read back by GetReadingFunction and carried through GetAllData and SetAllData; the
        /// decoding here does not depend on it.
        /// </summary>
        private ReadingFunction prCurReadingFunction;

        /// <summary>
        /// Minimum distance from prSravnitelnoeValue that makes SendData set needChangeState; it
        /// starts at 1.
        /// </summary>
        double prDeltaVal = 1;

        /// <summary>
        /// Upper limit used by the CurrentValue setter; a value strictly greater than it gives
        /// ToUp.
        /// </summary>
        double prTopValue = 3999999999;

        double prKoef = 1;

        /// <summary>
        /// Starts at double.MaxValue so the CurrentValue setter can tell that no reading has been
        /// stored yet; the first in-range value then always gives Normal.
        /// </summary>
        double prValue = double.MaxValue;

        bool prIsSensorVisibleOnObject = false;

        bool prIsSensorNameVisible = false;

        /// <summary>
        /// These three colours are saved by SetSensorSelected and written back by
        /// ClearSensorSelected. While IsNowEdit is true, the BackGroundSensorColor setter writes
        /// here instead of onto the controls.
        /// </summary>
        System.Drawing.Color savedBackColor = new System.Drawing.Color();

        System.Drawing.Color savedLabel1BackColor = new System.Drawing.Color();

        System.Drawing.Color savedLabel2BackColor = new System.Drawing.Color();


        /// <summary>
        /// Marks this sensor as fast; together with prFastAdr it gates the three-argument SendData.
        /// </summary>
        bool prIsFastAdr = false;

        int prFastAdr = 0;

        string prFormatOut;

        /// <summary>
        /// Reading at the last real state change, set by the SensorState setter; SendData measures
        /// each new reading's distance from it against DeltaVal.
        /// </summary>
        double prSravnitelnoeValue = 0;
        /// <summary>
        /// Lower limit; a value strictly below it gives ToLittle. It starts at 0, so any negative
        /// reading is ToLittle until BotValue is set.
        /// </summary>
        double prBotValue = 0;
        double prDifferencial = 0;
        /// <summary>
        /// High and low 16-bit words last received for RegNumMem and RegNumCur.
        /// </summary>
        int prValueH = 0;
        int prValueL = 0;
        byte prNumCur = 0;             
        int prRegNumMem = 0;
        byte prNumMem = 0;        
        /// <summary>
        /// Each flag is set once its word has arrived and is never cleared. After the first pair,
        /// every later word is therefore combined with the last value of the other word.
        /// </summary>
        bool prValueHSet = false;
        bool prValueLSet = false;
        /// <summary>
        /// Set by SendData when a reading has moved at least DeltaVal. It lets the CurrentValue
        /// setter reassert Normal, and is cleared there or on a real state change.
        /// </summary>
        bool needChangeState = false;
        AnalogSensorStates prSensState;

        /// <summary>
        /// Never assigned, so every event raised by this control passes null as its EventArgs.
        /// </summary>
        System.EventArgs e = null;

        BuzikState prAlarmBuzikType;

        bool prFlagChangeState = false;

        /// <summary>
        /// When true, the top bit of the most significant word is read as a sign, giving a
        /// two's-complement raw value.
        /// </summary>
        bool useOldBitToSetPlusMinus = false;

        int prRegNumCur = 0;

        #endregion

        /// <summary>
        /// Stored and carried with the configuration; the decoding in SendData does not read it.
        /// </summary>
        public byte NumMem
        {
            get { return prNumMem; }
            set { prNumMem = value; }
        }

        /// <summary>
        /// Cached actions window, reused by the right double-click handler until it is disposed.
        /// </summary>
        System.Windows.Forms.Form actionsForm;

        /// <summary>
        /// true - будет означать, что элемент в состоянии создания
        /// </summary>
        [DefaultValue(false)]
        public bool IsNowEdit { get; set; }

        /// <summary>
        /// Components must be created first, because AddIn hooks label events and the property
        /// setters below write to label1 and label2. Defaults: change events off, auto size on, a
        /// fixed placeholder name and a buzzer reaction of every4sec.
        /// </summary>
        public AnalogSensor()
        {
            InitializeComponent();
            AddIn();
            FlagChangeState = false;
            AutoSize = true;
            SensorName = "Неизвестный датчик";
            AlarmBuzikType = BuzikState.every4sec;
        }

        /// <summary>
        /// Same as the parameterless constructor, but label1 shows the given name.
        /// </summary>
        public AnalogSensor(string Name)
        {
            InitializeComponent();
            AddIn();
            FlagChangeState = false;
            AutoSize = true;
            SensorName = Name;
            AlarmBuzikType = BuzikState.every4sec;
        }

        /// <summary>
        /// Takes the name, auto size and buzzer reaction from the caller; FlagChangeState still
        /// starts false.
        /// </summary>
        public AnalogSensor(string Name, bool InitGlass, bool InitAutoSize, BuzikState InitAlarmBuzikType)
        {
            InitializeComponent();
            AddIn();
            FlagChangeState = false;
            AutoSize = InitAutoSize;
            SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
        }

        /// <summary>
        /// Like the previous constructor, but FlagChangeState also comes from the caller.
        /// </summary>
        public AnalogSensor(string Name, bool InitGlass, bool InitAutoSize, BuzikState InitAlarmBuzikType,
                                                                    bool InitFlagAutoMemAlrControl, bool InitFlagChangeState)
        {
            InitializeComponent();
            AddIn();
            FlagChangeState = InitFlagChangeState;            
            AutoSize = InitAutoSize;
            SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
        }

        /// <summary>
        /// Wires child-label events to the control and sets the starting display: transparent
        /// background, state NONE, format "0.00" and both visibility flags on. Setting FormatOut
        /// here already writes text, formatting the double.MaxValue start value until the first
        /// reading replaces it.
        /// </summary>
        private void AddIn()
        {
            // Mouse events from both labels are forwarded to the control's own OnMouse handlers,
            // so handlers attached to the control also see presses, releases and moves over its
            // labels; the event arguments keep the label's own coordinates.
            label1.MouseDown += new MouseEventHandler(label1_MouseDown);
            label1.MouseUp += new MouseEventHandler(label1_MouseUp);
            label1.MouseMove += new MouseEventHandler(label1_MouseMove);
            label1.Resize += new EventHandler(label1_Resize);

            label2.MouseDown += new MouseEventHandler(label1_MouseDown);
            label2.MouseUp += new MouseEventHandler(label1_MouseUp);
            label2.MouseMove += new MouseEventHandler(label1_MouseMove);

            label1.BackColor = Color.Transparent;
            BackColor = Color.Transparent;
            // Whenever the value box changes width, label1 moves to stay one pixel to its right.
            label2.Resize += new EventHandler(label2_Resize);            
            SensorState = AnalogSensorStates.NONE;
            FormatOut = "0.00";
            IsSensorNameVisible = true;
            IsSensorVisibleOnObject = true;
            // A right double-click on the name opens the actions window with
            // SensorActionDescription and the name, but only when the description is neither null
            // nor empty. An existing window is reused unless it is being disposed or already has
            // been.
            label1.MouseDoubleClick += (object o, MouseEventArgs e) =>
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        if (SensorActionDescription != null && SensorActionDescription != "")
                        {
                            actionsForm = (actionsForm == null || actionsForm.Disposing || actionsForm.IsDisposed ?
                                        new ActionsForSensorAlarmForm(SensorActionDescription, SensorName) : actionsForm);
                            actionsForm.Show();
                            // The window is disposed when it closes, so the IsDisposed check above
                            // makes the next right double-click build a new one.
                            actionsForm.Closed += (object o1, EventArgs e1) =>
                            {
                                if (actionsForm != null)
                                    actionsForm.Dispose();
                            };
                        }
                    }
                };
        }

        /// <summary>
        /// Example: label2 grows to 80 pixels wide, so label1 moves to (81, 1).
        /// </summary>
        void label2_Resize(object sender, EventArgs e)
        {
            label1.Location = new Point(label2.Width + 1, 1);
        }

        /// <summary>
        /// Also repositions label1 after its own size changes, then raises the control's own
        /// Resize.
        /// </summary>
        void label1_Resize(object sender, EventArgs e)
        {
            label1.Location = new Point(label2.Width + 1, 1);
            base.OnResize(e);
        }

        void label1_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        void label1_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        void label1_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Returns the value box colour, which carries the state colour set by SensorState or
        /// SetSensorData.
        /// </summary>
        public Color GetLabel2BackColor()
        {
            return label2.BackColor;
        }
        public double GetTopValue()
        { return TopValue; }
        public double GetBotValue()
        { return BotValue; }
        public void SetTopValue(double newVal)
        { TopValue = newVal; }
        public void SetBotValue(double newVal)
        { BotValue = newVal; }
        /// <summary>
        /// Text shown in the actions window; null or empty turns off the right double-click window.
        /// </summary>
        [Category("Свойства датчика")]
        [Description("Описание необходимых действий при сработке датчика.")]        
        public string SensorActionDescription { get; set; }

        public void GetSendData()
        {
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
        /// Applies a state snapshot, and NewDat must be an AnalogSenData. The box first takes the
        /// snapshot's colour. For a non-NONE state that differs from the current one, the box is
        /// recoloured by the same rules as the SensorState setter, and the value then goes through
        /// the CurrentValue setter, which decides the stored state itself. A NONE snapshot only
        /// shows "---" and stores NONE.
        /// </summary>
        public void SetSensorData(object NewDat)
        {
            AnalogSenData enDat = new AnalogSenData();
            enDat = (AnalogSenData)NewDat;
            label2.BackColor = enDat.l2Color;
            if (enDat.StateS != AnalogSensorStates.NONE)
            {
                if (enDat.StateS != SensorState)
                    if (enDat.StateS != AnalogSensorStates.NONE)
                        if (enDat.StateS == AnalogSensorStates.Normal)
                        {
                            if (SensorState == AnalogSensorStates.ToLittle || SensorState == AnalogSensorStates.ToUp)
                            {
                                label2.BackColor = Color.Yellow;
                                panel1.BackColor = Color.Yellow;
                            }
                            else
                            {
                                label2.BackColor = Color.LightGreen;
                                panel1.BackColor = Color.LightGreen;
                            }
                        }
                        else
                        {
                            label2.BackColor = Color.OrangeRed;
                            panel1.BackColor = Color.OrangeRed;
                        }

                // If this equals the stored value and FirstlyInitValue is false, the setter does
                // nothing, so only the colours change.
                CurrentValue = (double)enDat.Value;
            }
            else { label2.Text = "---"; SensorState = AnalogSensorStates.NONE; }
        }

        /// <summary>
        /// Snapshot of value, state and box colour in the shape SetSensorData reads; while editing,
        /// the value taken here is 0.
        /// </summary>
        public object GetSensorData()
        {
            AnalogSenData MyDatSen = new AnalogSenData();

            MyDatSen.Value = CurrentValue;
            MyDatSen.StateS = SensorState;
            MyDatSen.l2Color = label2.BackColor;

            return MyDatSen;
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

        /// <summary>
        /// Turns a yellow back-to-normal box green again; in any state other than Normal nothing
        /// changes.
        /// </summary>
        public void ClearSensorState()
        {
            if (SensorState == AnalogSensorStates.Normal)
            {
                label2.BackColor = Color.LightGreen;
                panel1.BackColor = Color.LightGreen;
            }
        }

        /// <summary>
        /// Shows the name label no matter what IsSensorNameVisible holds; that stored flag is left
        /// as it was.
        /// </summary>
        public void SetSensorOnPult()
        {
            label1.Visible = true;
        }

        public Type GetSensorType()
        {
            return typeof(AnalogSensor);
        }

        public string GetSensorName()
        {
            return this.SensorName;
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
        { return RegNumCur; }
        public byte GetNumCur()
        { return NumCur; }

        public int GetRegNumMem()
        { return RegNumMem; }
        public byte GetNumMem()
        { return NumMem; }

        /// <summary>
        /// True when Adr is either the low-word or the high-word register; with both still at their
        /// default 0, address 0 matches.
        /// </summary>
        public bool IsAdrInAdrList(int Adr)
        {
            if (Adr == RegNumCur || Adr == RegNumMem)
                return true;
            else
                return false;
        }

        public Color GetBackGroundSensorColor()
        {
            return BackGroundSensorColor;
        }

        public Color GetForeGroundSensorColor()
        {
            return ForeGroundSensorColor;
        }

        public void SetBackGroundSensorColor(System.Drawing.Color cset)
        {
            BackGroundSensorColor = cset;
        }

        public void SetForeGroundSensorColor(System.Drawing.Color cset)
        {
            ForeGroundSensorColor = cset;
        }

        /// <summary>
        /// Always reports TwoByte input, matching the 16-bit words SendData combines.
        /// </summary>
        public TypeOfSensorDataIn GetFormatDataIn()
        {
            return TypeOfSensorDataIn.TwoByte;
        }

        /// <summary>
        /// Stores one register word and decodes a reading once enough words are present. Adr equal
        /// to RegNumCur gives the low word and RegNumMem the high word; if both registers share one
        /// address, only the low word is set. NumCur picks the width: 2 waits for both words, 1
        /// uses the low word alone, and any other count only stores the word.
        /// </summary>
        public void SendData(int Adr, int newValue)
        {
            if (Adr == RegNumCur)
            {
                prValueL = newValue;
                prValueLSet = true;
            }
            else if (Adr == RegNumMem)
            {
                prValueH = newValue;
                prValueHSet = true;
            }

            if (NumCur == 2)
            {
                if (prValueHSet && prValueLSet)
                {
                    // Example: high word 1 and low word 2 give 1 * 65536 + 2 = 65538. With Koef
                    // 0.1 and Differencial 5, the reading is 6558.8.
                    UInt64 NewVal= (UInt64)prValueH * 65536 + (UInt64)prValueL;
                    double distance = 0;                    
                    double newReading = Convert.ToDouble(NewVal) * Koef + Differencial;
                    // With the sign option, a high word above 32767 means the value is negative.
                    // High 65535 and low 65535 give 4294967295, and subtracting 4294967296 leaves
                    // -1, so the reading is -Koef + Differencial.
                    if (useOldBitToSetPlusMinus && prValueH > 32767)
                    {
                        newReading = (Convert.ToDouble(NewVal) - 4294967296) * Koef + Differencial;
                        // The distance from the value at the last reported state change is
                        // compared with DeltaVal. Once it reaches DeltaVal, needChangeState lets
                        // CurrentValue report Normal again even if the state itself did not
                        // change.
                        if (newReading > prSravnitelnoeValue)
                            distance = newReading - prSravnitelnoeValue;
                        else
                            distance = prSravnitelnoeValue - newReading;
                        if (distance >= DeltaVal)
                            needChangeState = true;
                    }
                    else
                    {
                        // Unsigned path; the distance test against DeltaVal is the same as in the
                        // signed branch.
                        newReading = Convert.ToDouble(NewVal) * Koef + Differencial;
                        if (newReading > prSravnitelnoeValue)
                            distance = newReading - prSravnitelnoeValue;
                        else
                            distance = prSravnitelnoeValue - newReading;
                        if (distance >= DeltaVal)
                            needChangeState = true;
                    }

                    // The CurrentValue setter redraws the text, picks the state by TopValue and
                    // BotValue, and raises NeedUpdate. The order matters: needChangeState must
                    // already be set above for the setter to see it.
                    CurrentValue = newReading;

                     // Cleared after the setter because an out-of-range first reading leaves
                     // FirstlyInitValue true inside it, which is what holds back that first
                     // NeedUpdate.
                     FirstlyInitValue = false;
                }
            }
            else if (NumCur == 1 && prValueLSet)
            {
                // A single 16-bit register forms the whole raw value.
                long NewVal = prValueL;
                double distance = 0;
                
                double newReading;
                // Example: low word 40000 with the sign option gives 40000 - 65536 = -25536 before
                // scaling; without the option it stays 40000.
                if (useOldBitToSetPlusMinus && prValueL > 32767)
                {
                    newReading = Convert.ToDouble(NewVal - 65536) * Koef + Differencial;
                    if (newReading > prSravnitelnoeValue)
                        distance = newReading - prSravnitelnoeValue;
                    else
                        distance = prSravnitelnoeValue - newReading;

                    if (distance >= DeltaVal)
                        needChangeState = true;
                }
                else
                {

                    newReading = Convert.ToDouble(NewVal) * Koef + Differencial;
                    // Example: DeltaVal 1 and prSravnitelnoeValue 10. A reading of 10.4 gives
                    // distance 0.4 and sets no flag, while 11.5 gives distance 1.5 and sets
                    // needChangeState.
                    if (newReading > prSravnitelnoeValue) distance = newReading - prSravnitelnoeValue; else distance = prSravnitelnoeValue - newReading;

                    if (distance >= DeltaVal)
                        needChangeState = true;
                }

                // Same setter call as in the two-word path; FirstlyInitValue is cleared afterwards
                // for the same reason.
                CurrentValue = newReading;

                FirstlyInitValue = false;
            }
        }

        /// <summary>
        /// This is the fast-polling variant. It does the same work as SendData(int, int), but only
        /// when this sensor is marked fast and fadr matches its fast address; otherwise the call is
        /// ignored.
        /// </summary>
        public void SendData(int Adr, int newValue, int fadr)
        {
            // Calls with another fast address, or to a sensor not marked fast, change nothing, not
            // even the stored words.
            if (GetIsFastSensor() && GetFastAdr() == fadr)
            {
                if (Adr == RegNumCur)
                {
                    prValueL = newValue;
                    prValueLSet = true;
                }
                else if (Adr == RegNumMem)
                {
                    prValueH = newValue;
                    prValueHSet = true;
                }

                // The decoding below matches the two-argument SendData step for step, so a change
                // to one needs the same change in the other.
                if (NumCur == 2)
                {
                    if (prValueHSet && prValueLSet)
                    {
                        UInt64 NewVal = (UInt64)prValueH * 65536 + (UInt64)prValueL;
                        double distance = 0;

                        double newReading = Convert.ToDouble(NewVal) * Koef + Differencial;

                        if (useOldBitToSetPlusMinus && prValueH > 32767)
                        {
                            newReading = (Convert.ToDouble(NewVal) - 4294967296) * Koef + Differencial;
                            if (newReading > prSravnitelnoeValue)
                                distance = newReading - prSravnitelnoeValue;
                            else
                                distance = prSravnitelnoeValue - newReading;

                            if (distance >= DeltaVal)
                                needChangeState = true;
                        }
                        else
                        {
                            newReading = Convert.ToDouble(NewVal) * Koef + Differencial;
                            if (newReading > prSravnitelnoeValue)
                                distance = newReading - prSravnitelnoeValue;
                            else
                                distance = prSravnitelnoeValue - newReading;

                            if (distance >= DeltaVal)
                                needChangeState = true;
                        }

                        CurrentValue = newReading;

                         FirstlyInitValue = false;
                    }
                }
                else if (NumCur == 1 && prValueLSet)
                {
                    long NewVal = prValueL;
                    double distance = 0;

                    double newReading;
                    if (useOldBitToSetPlusMinus && prValueL > 32767)
                    {
                        newReading = Convert.ToDouble(NewVal - 65536) * Koef + Differencial;
                        if (newReading > prSravnitelnoeValue)
                            distance = newReading - prSravnitelnoeValue;
                        else
                            distance = prSravnitelnoeValue - newReading;

                        if (distance >= DeltaVal)
                            needChangeState = true;
                    }
                    else
                    {
                        newReading = Convert.ToDouble(NewVal) * Koef + Differencial;
                        if (newReading > prSravnitelnoeValue)
                            distance = newReading - prSravnitelnoeValue;
                        else
                            distance = prSravnitelnoeValue - newReading;

                        if (distance >= DeltaVal)
                            needChangeState = true;
                    }

                    CurrentValue = newReading;

                     FirstlyInitValue = false;
                }
            }
        }

        /// <summary>
        /// Collects the configuration into an AllAnalogSensorInitData for SetAllData to restore;
        /// the live value and state are not included.
        /// </summary>
        public object GetAllData()
        {
            AllAnalogSensorInitData MyDat = new AllAnalogSensorInitData();

            MyDat.cInitAlarmBuzikType = AlarmBuzikType;
            MyDat.cInitAutoSize = AutoSize;
            MyDat.cInitFlagChangeState = FlagChangeState;
            MyDat.cFormat = FormatOut;
            MyDat.cName = SensorName;
            MyDat.cPositionX = Location.X;
            MyDat.cPositionY = Location.Y;
            MyDat.cSizeX = Size.Width;
            MyDat.cSizeY = Size.Height;
            // Colours are stored as four bytes in A, R, G, B order, the same order in which
            // SetAllData passes them to Color.FromArgb.
            byte[] tem = new byte[4];
            tem[0] = BackGroundSensorColor.A;
            tem[1] = BackGroundSensorColor.R;
            tem[2] = BackGroundSensorColor.G;
            tem[3] = BackGroundSensorColor.B;
            MyDat.cBackGroundSensorColor = tem;
            byte[] temf = new byte[4];
            temf[0] = ForeGroundSensorColor.A;
            temf[1] = ForeGroundSensorColor.R;
            temf[2] = ForeGroundSensorColor.G;
            temf[3] = ForeGroundSensorColor.B;
            MyDat.cForeGroundSensorColor = temf;
            MyDat.cRegNumCur = RegNumCur;
            MyDat.cRegNumMem = RegNumMem;
            MyDat.cNumCur = NumCur;
            MyDat.cNumMem = NumMem;            
            MyDat.cTopValue = TopValue;
            MyDat.cBotValue = BotValue;
            MyDat.cKoef = Koef;
            MyDat.cDifferncial = Differencial;
            MyDat.cFastAdr = GetFastAdr();
            MyDat.cIsFastSensor = GetIsFastSensor();
            MyDat.cDeltaVal = DeltaVal;
            MyDat.cIsSensorVisibleOnObject = IsSensorVisibleOnObject;
            MyDat.cIsSensorNameVisible = IsSensorNameVisible;
            MyDat.cReadingFunction = CurReadingFunction;
            MyDat.cUseOldBitToSetPlusMinus = UseOldBitToSetPlusMinus;
            return MyDat;
        }

        /// <summary>
        /// Restores a configuration produced by GetAllData; InSetData must be an
        /// AllAnalogSensorInitData. Afterwards the display is reset to "---" with state NONE, and
        /// it waits for a fresh reading.
        /// </summary>
        public void SetAllData(object InSetData)
        {
            AllAnalogSensorInitData MyDat = new AllAnalogSensorInitData();
            MyDat.cIsFastSensor = false;
            MyDat.cFastAdr = 0;
            // Fast mode is switched off before the cast, so if the cast throws, the sensor is left
            // not fast at address 0.
            SetIsFastSensor(false); SetFastAdr(0);
            MyDat = (AllAnalogSensorInitData)InSetData;
            AlarmBuzikType = MyDat.cInitAlarmBuzikType;
            AutoSize = MyDat.cInitAutoSize;
            FlagChangeState = MyDat.cInitFlagChangeState;
            FormatOut = MyDat.cFormat;
            SensorName = MyDat.cName;
            Location = new System.Drawing.Point(MyDat.cPositionX, MyDat.cPositionY);
            Size = new System.Drawing.Size(MyDat.cSizeX, MyDat.cSizeY);
            // Each colour array must hold at least four bytes, in A, R, G, B order.
            ForeGroundSensorColor = Color.FromArgb(MyDat.cForeGroundSensorColor[0], MyDat.cForeGroundSensorColor[1], MyDat.cForeGroundSensorColor[2], MyDat.cForeGroundSensorColor[3]);
            // This goes through the BackGroundSensorColor setter, so in edit mode it lands in the
            // saved colours instead of on the controls.
            BackGroundSensorColor = Color.FromArgb(MyDat.cBackGroundSensorColor[0], MyDat.cBackGroundSensorColor[1], MyDat.cBackGroundSensorColor[2], MyDat.cBackGroundSensorColor[3]);
            NumMem = MyDat.cNumMem;
            NumCur = MyDat.cNumCur;
            RegNumMem = MyDat.cRegNumMem;
            RegNumCur = MyDat.cRegNumCur;
            TopValue = MyDat.cTopValue;
            BotValue = MyDat.cBotValue; ;
            SetIsFastSensor(MyDat.cIsFastSensor);
            SetFastAdr(MyDat.cFastAdr);
            Koef = MyDat.cKoef;
            Differencial = MyDat.cDifferncial;
            DeltaVal = MyDat.cDeltaVal;            
            UseOldBitToSetPlusMinus = MyDat.cUseOldBitToSetPlusMinus;
            CurReadingFunction = MyDat.cReadingFunction;
            // Assigning NONE stores the state without repainting or raising ChangeState. The next
            // in-range reading then shows light green rather than yellow, because NONE was the
            // previous state.
            SensorState = AnalogSensorStates.NONE;
            label2.Text = ("---");
            IsSensorVisibleOnObject = MyDat.cIsSensorVisibleOnObject;
            IsSensorNameVisible = MyDat.cIsSensorNameVisible;
            // Ensures the first reading after loading is accepted even if it equals the old stored
            // value.
            FirstlyInitValue = true;
        }     

        /// <summary>
        /// Name of the component type; the SensorState setter also puts it into
        /// SensorChangeData.TypeSensor.
        /// </summary>
        public static string GetComponentName()
        {
            return ("Аварийный информационный");
        }

        public Image GetControllPictogramm()
        {
            return global::SensorControls.Properties.Resources.product;
        }

        /// <summary>
        /// Only the name label's font changes; the value box keeps its own font.
        /// </summary>
        public void ChangeSensorTextFont(Font f)
        {
            label1.Font = f;
        }

        public System.Drawing.Font GetSensorTextFont()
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

        public void SetLocation(Point NewLocation)
        {
            Location = new Point(NewLocation.X, NewLocation.Y);
        }

        /// <summary>
        /// This saves the current colours before painting the selection colour.
        /// ClearSensorSelected restores them, so calls must come in pairs.
        /// </summary>
        public void SetSensorSelected()
        {
            // The three colours are saved before the selection colour overwrites them.
            savedBackColor = this.BackColor;
            savedLabel1BackColor = this.label1.BackColor;
            savedLabel2BackColor = this.label2.BackColor;
            // The same light green on all four surfaces marks the control as selected.
            this.label2.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.panel1.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.label1.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            // From here on CurrentValue reads 0 and the SensorState setter holds back ChangeState.
            IsNowEdit = true;
        }

        public void ClearSensorSelected()
        {
            this.BackColor = savedBackColor;
            this.label1.BackColor = savedLabel1BackColor;
            this.label2.BackColor = savedLabel2BackColor;
            // The panel has no saved colour of its own and takes the value box's colour.
            this.panel1.BackColor = savedLabel2BackColor;
            IsNowEdit = false;
        }

        public ReadingFunction GetReadingFunction()
        {
            return prCurReadingFunction;
        }

        [Description("Определяет функцию, которой будет произаодиться чтение данных")]
        [Category("Свойства датчика")]
        public ReadingFunction CurReadingFunction
        {
            get { return prCurReadingFunction; }
            set
            {
                prCurReadingFunction = value;
            }
        }

        [Category("Свойства датчика")]
        [Description("Если true, то датчик виден при отображении в списке датчиков пульта на объекте")]
        public bool IsSensorVisibleOnObject
        {
            get { return prIsSensorVisibleOnObject; }
            set
            {
                prIsSensorVisibleOnObject = value;
            }
        }

        [Category("Свойства датчика")]
        [Description("Если false, то название датчика не отображается на пульте, но отображается в списке датчиков пульта на объекте")]        
        public bool IsSensorNameVisible
        {
            get { return prIsSensorNameVisible; }
            set
            {
                // The name label's visibility follows the flag directly.
                if (value) label1.Visible = true;
                else label1.Visible = false;

                prIsSensorNameVisible = value;
            }
        }

        [Description("Если true, то при изменении состояния с Normal на Alarm или Alarm на Normal генерирует событие ChangeState, что приводит к генерации пультом события ChangeSensorState")]
        [Category("Свойства датчика")]
        public bool FlagChangeState
        {
            get { return prFlagChangeState; }
            set
            {
                prFlagChangeState = value;
            }
        }
        [Category("Свойства датчика")]
        [Description("Изменение значения, приводящее к вызову события ChangeState")]
        public double DeltaVal
        {
            get { return prDeltaVal; }
            set
            {
                prDeltaVal = value;
            }
        }

        [Category("Свойства датчика")]
        [Description("Определяет цвет фона отображения для датчика")]
        public System.Drawing.Color BackGroundSensorColor
        {
            get
            {
                // While the control is selected for editing, the displayed colour is the selection
                // colour, so savedBackColor is returned instead.
                if (IsNowEdit) return savedBackColor; else return this.BackColor;
            }

            set
            {
                //Нарисовать по новому
                if (!IsNowEdit)
                {
                    // Outside edit mode the new colour goes onto every surface, the value box
                    // included, and replaces any state colour until the next state change repaints
                    // it.
                    this.BackColor = value;
                    this.label1.BackColor = value;
                    this.label2.BackColor = value;
                    this.panel1.BackColor = value;
                }
                else
                {
                    // In edit mode only the saved colours change, so ClearSensorSelected applies
                    // the new colour later.
                    savedBackColor = savedLabel1BackColor = savedLabel2BackColor = value;
                }

            }
        }

        [Description("Определяет цвет текста отображения для датчика")]
        [Category("Свойства датчика")]
        public System.Drawing.Color ForeGroundSensorColor
        {
            get
            {
                return this.label1.ForeColor;
            }

            set
            {
                // Only the name label's text colour is kept here; the value box text colour is
                // left untouched.
                this.label1.ForeColor = value;
            }
        }

        [Description("Реакция датчика на аварию (вызов постоянного//прерывистого пищания бузика)")]
        [Category("Свойства датчика")]
        public BuzikState AlarmBuzikType
        {
            get { return prAlarmBuzikType; }
            set
            {
                // Only accidentLong makes the name bold.
                if (value == BuzikState.accidentLong)
                    label1.Font = new Font(label1.Font, System.Drawing.FontStyle.Bold);
                else
                    label1.Font = new Font(label1.Font, System.Drawing.FontStyle.Regular);
                // Besides the font, this value becomes the Reaction in the change record whenever
                // a limit state is entered.
                prAlarmBuzikType = value;
            }
        }

        [Category("Свойства датчика")]
        [Description("Форматирование отображения(см. Справку).")]
        public string FormatOut
        {
            get { return prFormatOut; }
            set
            {
                prFormatOut = value;
                // The text is redrawn at once with the current value, without the padding spaces
                // that the CurrentValue setter adds.
                label2.Text = CurrentValue.ToString(FormatOut);
            }
        }

        [Category("Свойства датчика")]
        [Description("Отображаемое название датчика")]
        public string SensorName
        {
            // The name is label1's text itself, with no separate field behind it.
            get { return label1.Text; }
            set
            {
                label1.Text = value;
            }
        }

        [Category("Свойства датчика")]
        [Description("Расположение датчика в окне. Координата Х.")]
        public int SensorPositionX
        {
            get { return this.Location.X; }
            set
            {
                this.Location = new Point(value, this.Location.Y);
            }
        }

        [Category("Свойства датчика")]
        [Description("Расположение датчика в окне. Координата Y.")]
        public int SensorPositionY
        {
            get { return this.Location.Y; }
            set
            {
                this.Location = new Point(this.Location.X, value);
            }
        }

        [Category("Свойства датчика")]
        [Description("Размер датчика: Ширина")]
        public int SensorWidth
        {
            get { return this.Size.Width; }
            set
            {
                this.Size = new Size(value, this.Size.Height);
            }
        }

        [Category("Свойства датчика")]
        [Description("Размер датчика: Высота")]
        public int SensorHeight
        {
            get { return this.Size.Height; }
            set
            {
                this.Size = new Size(this.Size.Width, value);
            }
        }

        [Category("Свойства датчика")]
        [Description("Шрифт текста датчика. Не изменяется. Приведен для информации")]
        public System.Drawing.Font SensorFont
        {
            get { return this.Font; }
        }

 
        [Description("Текущее состояние датчика")]
        [Category("Свойства датчика")]
        public AnalogSensorStates SensorState
        {
            get { return prSensState; }
            set
            {
                SensorChangeData Ch_dat = new SensorChangeData();
                // Old and new states are coded for the change record as Normal 0, ToLittle -1,
                // ToUp 1 and NONE -2.
                if (prSensState == AnalogSensorStates.Normal) Ch_dat.oldValue = 0; else
                    if (prSensState == AnalogSensorStates.ToLittle) Ch_dat.oldValue = -1; else
                        if (prSensState == AnalogSensorStates.ToUp) Ch_dat.oldValue = 1;
                        else if (prSensState == AnalogSensorStates.NONE) Ch_dat.oldValue = -2;
                if (value == AnalogSensorStates.Normal) Ch_dat.newValue = 0; else
                    if (value == AnalogSensorStates.ToLittle) Ch_dat.newValue = -1; else
                        if (value == AnalogSensorStates.ToUp) Ch_dat.newValue = 1;
                        else if (value == AnalogSensorStates.NONE) Ch_dat.newValue = -2;
                // The record also carries the name, type, value and format. infValue reads
                // CurrentValue, which the CurrentValue setter has already updated before it
                // assigns the state.
                Ch_dat.NameSensor = SensorName;
                Ch_dat.TypeSensor = GetComponentName();
                Ch_dat.TextDescription = "46";
                Ch_dat.infValue = CurrentValue;
                Ch_dat.TextOutInfDataFormat = FormatOut;
                
                
                // Only a real change of state repaints and notifies; NONE is stored but never
                // reported here.
                // Normal after ToLittle or ToUp shows yellow, meaning back to normal. Normal from
                // any other state shows light green. Either limit state shows orange-red, and its
                // buzzer reaction is AlarmBuzikType.
                if (value != prSensState)
                {
                    
                    

                    if (value != AnalogSensorStates.NONE)
                    {
                        if (value == AnalogSensorStates.Normal)
                        {
                            if (prSensState == AnalogSensorStates.ToLittle || prSensState == AnalogSensorStates.ToUp)
                            {
                                label2.BackColor = Color.Yellow;
                                panel1.BackColor = Color.Yellow;
                            }
                            else

                            {
                                label2.BackColor = Color.LightGreen;
                                panel1.BackColor = Color.LightGreen;
                            }
                            
                            Ch_dat.Reaction = BuzikState.NoSound;                            
                        }
                        else
                        {
                            Ch_dat.Reaction = AlarmBuzikType;
                            label2.BackColor = Color.OrangeRed;
                            panel1.BackColor = Color.OrangeRed;
                        }

                        // prSensState is updated before ChangeState is raised, so a handler that
                        // reads SensorState sees the new state.
                        prSensState = value;
                        
                        // ChangeState is invoked without a null check whenever the state changes
                        // outside editing and FlagChangeState is set. The sender passed is the
                        // SensorChangeData, not the control.
                        if (!IsNowEdit && FlagChangeState)
                            ChangeState( Ch_dat, e);

                        // The value at this change becomes the reference SendData measures against
                        // DeltaVal. needChangeState is cleared because the state has just been
                        // reported.
                        prSravnitelnoeValue = prValue;
                        prSensState = value;
                        needChangeState = false;
                    }
                    else
                        prSensState = value;
                }
            }
        }

        /// <summary>
        /// Added after scaling: reading = raw * Koef + Differencial.
        /// </summary>
        [Category("Свойства датчика")]
        [Description("Смещение датчика ")]
        public double Differencial
        {
            get { return prDifferencial; }
            set
            {
                prDifferencial = value;
            }
        }


        [Category("Свойства датчика")]
        [Description("Если устанолен в true, то старший бит старшего регистра используется для указания знака результата. ")]
        public bool UseOldBitToSetPlusMinus
        {
            get { return useOldBitToSetPlusMinus; }
            set
            {
                useOldBitToSetPlusMinus = value;
            }
        }




        /// <summary>
        /// Multiplies the raw register value before Differencial is added; it starts at 1, so by
        /// default the reading is the raw value.
        /// </summary>
        [Category("Свойства датчика")]
        [Description("Коеффициент множителя датчика ")]
        public double Koef
        {
            get { return prKoef; }
            set
            {
                prKoef = value;
            }
        }



        [Description("Значение верхнего предела датчика ")]
        [Category("Свойства датчика")]
        public double TopValue
        {
            get { return prTopValue; }
            set
            {
                prTopValue = value;
            }
        }

        /// <summary>
        /// Redraws the value text with padding without changing the value or the state; while
        /// editing it shows 0.
        /// </summary>
        public void RefreshCurrentValue()
        {
            label2.Text = String.Format(" {0} ", CurrentValue.ToString(FormatOut));
        }

        [Category("Свойства датчика")]
        [Description("Текущее значение датчика ")]
        public double CurrentValue
        {
            get
            {
                // While editing, the value reads as 0, so the redraw in the setter below also
                // shows 0.
                if (IsNowEdit) return 0;
                else return prValue;
            }
            set
            {
                // Setting the same value again does nothing: no redraw, no state check and no
                // NeedUpdate. A repeated reading therefore cannot re-raise a state. The first
                // reading after a load is always taken.
                if (prValue != value || FirstlyInitValue)
                {

                    // Kept to detect the very first reading, while the old value is still the
                    // double.MaxValue start value.
                    double OldValue = prValue;

                    prValue = value;

                    label2.Text = (" " + CurrentValue.ToString(FormatOut) + " ");

                    // The limits are strict: with TopValue 100, a value of 100 is in range and
                    // 100.01 is ToUp; with BotValue 0, -0.01 is ToLittle.
                    if (prValue > prTopValue)                    
                        SensorState = AnalogSensorStates.ToUp;                    
                    else if (prValue < prBotValue)                   
                        SensorState = AnalogSensorStates.ToLittle;                    
                    else if (needChangeState || FirstlyInitValue|| OldValue==Double.MaxValue)
                    {
                        // An in-range value gets Normal only on the first reading or after a move
                        // of at least DeltaVal. Example: the state is ToUp at 120, TopValue is 100
                        // and prSravnitelnoeValue is 120, and the reading falls to 99. With
                        // DeltaVal 1 the distance of 21 sets Normal and the box turns yellow; with
                        // DeltaVal 50 the state stays ToUp.
                        SensorState = AnalogSensorStates.Normal;                        
                        needChangeState = false;
                        FirstlyInitValue = false;
                    }

                    // NeedUpdate is held back only while FirstlyInitValue is still true, which
                    // happens when the first reading is out of range.
                    if (!FirstlyInitValue)
                        
                        NeedUpdate(this, e);
                }
            }

        }


        [Description("Значение нижнего предела датчика ")]
        [Category("Свойства датчика")]
        public double BotValue
        {
            get { return prBotValue; }
            set
            {
                prBotValue = value;
            }
        }

        /// <summary>
        /// Address whose words SendData takes as the low word, and the only word used when NumCur
        /// is 1.
        /// </summary>
        [Description("Первый регистр текущего значения")]
        [Category("Свойства датчика")]
        public int RegNumCur
        {
            get { return prRegNumCur; }
            set
            {
                prRegNumCur = value;
            }
        }



        /// <summary>
        /// Selects the decoding in SendData: 1 for a single 16-bit word, 2 for a 32-bit high and
        /// low pair.
        /// </summary>
        [Category("Свойства датчика")]
        [Description("Количество регистров текущего значения датчика")]
        public byte NumCur
        {
            get { return prNumCur; }
            set
            {
                prNumCur = value;
            }
        }


        /// <summary>
        /// Address whose words SendData takes as the high word when NumCur is 2.
        /// </summary>
        [Category("Свойства датчика")]
        [Description("Второй регистр текущего значения")]
        public int RegNumMem
        {
            get { return prRegNumMem; }
            set
            {
                prRegNumMem = value;
            }
        }
    }
}
