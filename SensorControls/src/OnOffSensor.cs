/*
 * Shows a discrete sensor as a small picture plus a name label and tracks an On, Off or Unknown
 * state taken from one bit of a register value. Readings arrive through the SendData overloads,
 * which test bit NumCur when the address equals RegNumCur and assign SensorState. The SensorState
 * setter builds a SensorChangeData, raises UpdateValue when the state repeats or ChangeState on a
 * real transition, and then picks the green or gray picture. GetAllData and SetAllData copy the
 * settings to and from an AllOnOffSensorInitData. SetSensorSelected and ClearSensorSelected swap
 * in a highlight while IsNowEdit is true, and during that time the background color property reads
 * and writes saved copies instead of the live colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TypesAndInterfaces;

namespace SensorControls
{
    /// <summary>
    /// Тестовый датчик для редактора-конфигуратора
    /// </summary>
    public class OnOffSensor : UserControl, ISensor, IDifferenceReadingFunctions
    {

        /// <summary>
        /// Backing field for IsSensorVisibleOnObject. In this control it is only stored and
        /// round-tripped through GetAllData and SetAllData, with no effect on what is drawn.
        /// </summary>
        private bool prIsSensorVisibleOnObject;
        /// <summary>
        /// Backing field for IsSensorNameVisible. Its property setter also shows or hides label1.
        /// </summary>
        private bool prIsSensorNameVisible;
        /// <summary>
        /// Генерируется при изменении состояния
        /// </summary>
        public event EventHandler ChangeState;
        /// <summary>
        /// Генерируется при возникновении необходимости передачи данных наверх
        /// </summary>
        public event EventHandler SendRequest;
        /// <summary>
        /// Генерируется при запросе на Update текущего значения.
        /// </summary>
        public event EventHandler UpdateValue;
        /// <summary>
        /// Raised at the end of every SendData call with null event args, whether or not the
        /// address matched RegNumCur.
        /// </summary>
        public event EventHandler NeedUpdate;
        /// <summary>
        /// Used together with prFastAdr. The three-argument SendData processes a value only when
        /// this is true and prFastAdr equals the fadr it is given.
        /// </summary>
        private bool prIsFastAdr = false;
        private int prFastAdr = 0;
        /// <summary>
        /// Bit index inside the RegNumCur register value. SendData tests the bit 1 &lt;&lt;
        /// prNumCur, so 3 selects mask 8.
        /// </summary>
        private byte prNumCur = 0; /// <summary>
        /// Регистр Памяти хранит адрес, который привел к сработке датчика last
        /// Бит аварийного сообщения хранит наличие активного аварийного сообщения проходящего через данный датчик
        /// </summary>
        private int prRegNumMem = 0;
        /// <summary>
        /// Stored, saved and restored, but not read by either SendData overload.
        /// </summary>
        private byte prNumMem = 0; /// <summary>
        /// Регистр Памяти хранит адрес, который привел к сработке датчика last
        /// Бит аварийного сообщения хранит наличие активного аварийного сообщения проходящего через данный датчик
        /// </summary>
        public int RegNumMem { get { return prRegNumMem; } set { prRegNumMem = value; } }
        /// <summary>
        /// Регистр Памяти хранит адрес, который привел к сработке датчика last
        /// Бит аварийного сообщения хранит наличие активного аварийного сообщения проходящего через данный датчик
        /// </summary>
        public byte NumMem { get { return prNumMem; } set { prNumMem = value; } }
        /// <summary>
        /// Register address that carries the state bit. SendData and IsAdrInAdrList compare
        /// incoming addresses against it.
        /// </summary>
        private int prRegNumCur = 0;
        /// <summary>
        /// Starts at Unknown and is changed only inside the SensorState setter, which compares
        /// against it to tell a repeat from a transition.
        /// </summary>
        private InfoSensorStates prSensState = InfoSensorStates.Unknown;
        /// <summary>
        /// Both images are filled by the GlassType setter and read whenever the picture is redrawn.
        /// They stay null until GlassType has been set once.
        /// </summary>
        private Image picGreenBallPath = null;
        private Image picGrayBallPath = null;
        /// <summary>
        /// Holds the value returned by the GlassType getter.
        /// </summary>
        private bool IsGlassType = false;//true-glassical look, false classical look
        /// <summary>
        /// Passed as the event args to UpdateValue and ChangeState. It is never assigned in this
        /// class, so handlers receive null.
        /// </summary>
        EventArgs e;

        /// <summary>
        ///Событие, обновляющее значение отображааемое в датчике. Необходимо для датчика источника питания.
        /// </summary>
        public void RefreshCurrentValue()
        {
        }

        /// <summary>
        /// Backing field for AlarmBuzikType. The constructors set the property rather than this
        /// field, so the matching font style is applied at construction.
        /// </summary>
        private BuzikState prAlarmBuzikType = BuzikState.NoSound;
        /// <summary>
        /// Set by SetSensorSelected and cleared by ClearSensorSelected. While it is true, the
        /// SensorState setter raises no events and BackGroundSensorColor works on the saved colors.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IsNowEdit { get; set; }
        /// <summary>
        /// Backing field for FlagChangeState. AddIn sets it to true, and the six-argument
        /// constructor may override it afterwards.
        /// </summary>
        private bool prFlagChangeState = false;
        /// <summary>
        /// Cleared by every SendData call that gets past the fast-address check, and set by AddIn
        /// and the six-argument constructor. Nothing else in this class reads it.
        /// </summary>
        private bool prFlagAutoMemAlrControl = false;
        public bool FlagAutoMemAlrControl
        {
            get { return prFlagAutoMemAlrControl; }
            set { prFlagAutoMemAlrControl = value; }
        }
        /// <summary>
        /// Each assignment replaces label1's font with a new Font built from the current one, so
        /// family and size are kept and only the style changes.
        /// </summary>
        public BuzikState AlarmBuzikType
        {
            get { return prAlarmBuzikType; }
            set
            {
                if (value == BuzikState.accidentLong)
                {
                    // Only accidentLong switches the font to bold.
                    label1.Font = new Font(label1.Font,FontStyle.Bold);
                }
                else
                    label1.Font = new Font(label1.Font, FontStyle.Regular);
                prAlarmBuzikType = value;
            }
        }
        /// <summary>
        /// True after construction and after SetAllData. While it is true, the SensorState setter
        /// never raises ChangeState. The SendData paths clear it before they assign a state.
        /// </summary>
        public bool firstly_init_value = true;
        /// <summary>
        /// Read by GetReadingFunction and CurReadingFunction and saved by GetAllData. It stays at
        /// F04 unless it is set or restored.
        /// </summary>
        private ReadingFunction prCurReadingFunction = ReadingFunction.F04;  //default value
        /// <summary>
        /// Определяет тип функции, которой будет производиться чтение данных
        /// startadr в стандартном Modbus - адрес регистра для чтения (для входных/выходных дискретных сигналов);
        /// Выполняет считывание данных начиная с адреса startadr в кол-ве len регистров в шестнадцатиричном формате
        /// </summary>
        public ReadingFunction GetReadingFunction()
        {
            return prCurReadingFunction;
        }
        /// <summary>
        /// Экземпляры формы, показывающей действие при сработке датчика. Используется для "многоголового" исполнителя.
        /// </summary>
        private Form actionsForm;
        /// <summary>
        /// InitializeComponent has to run first because every property set below touches label1 or
        /// pictureBox1.
        /// </summary>
        public OnOffSensor()
        {
            InitializeComponent();
            // GlassType is set before SensorState so the ball images already exist when the state
            // setter picks a picture. Otherwise the picture box would get null.
            GlassType = true;
            this.SensorState = InfoSensorStates.Unknown;
            this.AutoSize = true;
            // The SensorName setter also widens the control to 18 plus the label width.
            this.SensorName = "Неизвестный датчик";
            AlarmBuzikType = BuzikState.NoSound;
            // The height is set after SensorName, so the width computed there is kept and only the
            // height becomes 16.
            this.Height = 16;
            // AddIn runs last and resets FlagChangeState to true, FlagAutoMemAlrControl to false
            // and both visibility flags to true.
            AddIn();
        }
        public OnOffSensor(string Name)
        {
            InitializeComponent();
            GlassType = true;
            this.SensorState = InfoSensorStates.Unknown;
            this.AutoSize = true;
            this.SensorName = Name;
            AlarmBuzikType = BuzikState.NoSound;
            this.Height = 16;
            AddIn();
        }
        /// <summary>
        /// Same sequence as the default constructor, with the look, auto-size and alarm type taken
        /// from the arguments.
        /// </summary>
        public OnOffSensor(string Name, bool InitGlass, bool InitAutoSize, BuzikState InitAlarmBuzikType)
        {
            InitializeComponent();
            GlassType = InitGlass;
            this.SensorState = InfoSensorStates.Unknown;
            this.AutoSize = InitAutoSize;
            this.SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
            this.Height = 16;
            AddIn();
        }
        /// <summary>
        /// The two flags are assigned after AddIn, because AddIn would otherwise overwrite them
        /// with its own defaults.
        /// </summary>
        public OnOffSensor(string Name, bool InitGlass, bool InitAutoSize, BuzikState InitAlarmBuzikType, bool InitFlagAutoMemAlrControl, bool InitFlagChangeState)
        {
            InitializeComponent();
            GlassType = InitGlass;
            this.SensorState = InfoSensorStates.Unknown;
            this.AutoSize = InitAutoSize;
            this.SensorName = Name;
            AlarmBuzikType = InitAlarmBuzikType;
            this.Height = 16;
            AddIn();
            FlagAutoMemAlrControl = InitFlagAutoMemAlrControl;
            FlagChangeState = InitFlagChangeState;
        }

        /// <summary>
        /// Forwards mouse events from both child controls to the control itself, so a host that
        /// handles this control's mouse events also gets clicks on the label or picture. It also
        /// makes the backgrounds transparent, sets the default flags, and wires a right double
        /// click on the label to show the action description.
        /// </summary>
        private void AddIn()
        {
            label1.MouseDown += new MouseEventHandler(label1_MouseDown);
            label1.MouseUp += new MouseEventHandler(label1_MouseUp);
            label1.MouseMove += new MouseEventHandler(label1_MouseMove);
            // Only the label forwards Resize. Changing the label's text changes its size, and that
            // raises this control's OnResize.
            label1.Resize += new EventHandler(label1_Resize);
            pictureBox1.MouseDown += new MouseEventHandler(label1_MouseDown);
            pictureBox1.MouseUp += new MouseEventHandler(label1_MouseUp);
            pictureBox1.MouseMove += new MouseEventHandler(label1_MouseMove);

            label1.BackColor = Color.Transparent;
            this.BackColor = Color.Transparent;

            FlagAutoMemAlrControl = false;
            FlagChangeState = true;
            IsSensorNameVisible = true;
            IsSensorVisibleOnObject = true;
            label1.MouseDoubleClick += (object o, MouseEventArgs e) =>
            {
                // Reacts only to the right button, and only when SensorActionDescription has text.
                // Otherwise a double click does nothing.
                if (e.Button == MouseButtons.Right
                && !String.IsNullOrEmpty(SensorActionDescription))
                {
                    // Builds a new ActionsForSensorAlarmForm when there is none or the previous
                    // one is disposed or disposing. Otherwise the existing form is shown again.
                    actionsForm = actionsForm == null || actionsForm.Disposing || actionsForm.IsDisposed ? new ActionsForSensorAlarmForm(SensorActionDescription, SensorName) : actionsForm;
                    actionsForm.Show();
                    // Closing the form disposes it, so the next double click sees IsDisposed and
                    // builds a fresh form.
                    actionsForm.Closed += (object o1, EventArgs e1) =>
                    {
                        if (actionsForm != null)
                        {
                            actionsForm.Dispose();
                        }
                    };
                }
            };
        }

        #region вручную прописанный обработчик события OnResize контрола
        /// <summary>
        /// Hands the label's resize on as a resize of the whole control.
        /// </summary>
        private void label1_Resize(object sender, EventArgs e)
        {
            this.OnResize(e);
        }
        #endregion
        #region вручную прописанный обработчик события MouseMove контрола
        /// <summary>
        /// Raises this control's MouseMove for a move over the label or the picture.
        /// </summary>
        private void label1_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }
        #endregion

        #region вручную прописанный обработчик события MouseUp контрола
        /// <summary>
        /// Raises this control's MouseUp for a release over the label or the picture.
        /// </summary>
        private void label1_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }
        #endregion
        #region вручную прописанный обработчик события MouseDown контрола
        /// <summary>
        /// Raises this control's MouseDown for a press over the label or the picture.
        /// </summary>
        private void label1_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }
        #endregion

        /// <summary>
        /// Replaces the label font outright. A later AlarmBuzikType assignment keeps this family
        /// and size and changes only the style.
        /// </summary>
        public void ChangeSensorTextFont(Font f)
        {
            this.label1.Font = f;
        }
        public Font GetSensorTextFont()
        {
            return this.label1.Font;
        }
        /// <summary>
        /// Returns green whatever the current state is.
        /// </summary>
        public Color GetLabel2BackColor()
        {
            return (Color.Green);
        }
        /// <summary>
        /// The setters for top and bottom values discard their argument, and the matching getters
        /// below always return 0.
        /// </summary>
        public void SetTopValue(double newVal)
        {
            return;
        }
        public void SetBotValue(double newVal)
        {
            return;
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
        /// Makes the label visible without changing IsSensorNameVisible, so the flag can read false
        /// while the name is shown.
        /// </summary>
        public void SetSensorOnPult()
        {
            label1.Visible = true;
        }
        /// <summary>
        /// Does nothing and returns nothing.
        /// </summary>
        public void GetSendData()
        {
            return;
        }
        public Point GetLocation()
        {
            return this.Location;
        }
        public System.Drawing.Size GetSize()
        {
            return this.Size;
        }
        /// <summary>
        /// Copies the coordinates into a new Point before assigning Location.
        /// </summary>
        public void SetLocation(System.Drawing.Point NewLocation)
        {
            this.Location = new Point(NewLocation.X, NewLocation.Y);
        }
        /// <summary>
        /// Real colors kept while the control is selected. SetSensorSelected fills them,
        /// ClearSensorSelected puts them back, and the BackGroundSensorColor setter updates them
        /// during editing.
        /// </summary>
        Color savedBackColor;
        Color savedLabel1BackColor;
        Color savedPictureBackColor;
        /// <summary>
        /// Saves the three current background colors, paints the control, label and picture with
        /// the light green FromArgb(192, 255, 192), and sets IsNowEdit.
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
        /// Restores the colors saved by SetSensorSelected, or the ones written into them by
        /// BackGroundSensorColor, and then ends edit mode.
        /// </summary>
        public void ClearSensorSelected()
        {
            this.BackColor = savedBackColor;
            label1.BackColor = savedLabel1BackColor;
            pictureBox1.BackColor = savedPictureBackColor;
            IsNowEdit = false;
        }
        /// <summary>
        /// Unboxing needs a value compatible with InfoSensorStates. A null argument throws
        /// NullReferenceException, and an incompatible boxed type throws InvalidCastException.
        /// </summary>
        public void SetSensorData(object NewDat)
        {
            this.SensorState = (InfoSensorStates)NewDat;
        }
        public object GetSensorData()
        {
            return this.SensorState;
        }

        /// <summary>
        /// Stores the fast address that the three-argument SendData compares against fadr.
        /// </summary>
        public void SetFastAdr(int fadr)
        {
            prFastAdr = fadr;
            return;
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
        /// Always reports that the sensor can be cleared. ClearSensorState below has no effect.
        /// </summary>
        public bool IsCanClear()
        {
            return true;
        }

        public void  ClearSensorState()
        {
            return;
        }
        /// <summary>
        /// Returns the concrete type so callers can tell sensor kinds apart.
        /// </summary>
        public System.Type GetSensorType()
        {
            return typeof(OnOffSensor);
        }
        public String GetSensorName()
        {
            return SensorName;
        }
        public void SetSensorName(String NewName)
        {
            SensorName = NewName;
        }
        /// <summary>
        /// The Set and Get methods below are plain wrappers over the RegNumCur, NumCur, RegNumMem
        /// and NumMem properties.
        /// </summary>
        public void SetRegNumCur(int newRegNumCur)
        {
            this.RegNumCur = newRegNumCur;
        }

        public void SetNumCur(byte newNumCur)
        {
            this.NumCur = newNumCur;
        }
        public void SetRegNumMem(int newRegNumMem)
        {
            this.RegNumMem = newRegNumMem;
        }
        public void SetNumMem(byte newNumMem)
        {
            this.NumMem = newNumMem;
        }
        public int GetRegNumCur()
        {
            return this.RegNumCur;
        }
        public byte GetNumCur()
        {
            return this.NumCur;
        }
        public int GetRegNumMem()
        {
            return this.RegNumMem;
        }
        public byte GetNumMem()
        {
            return this.NumMem;
        }

        /// <summary>
        /// Matches either register. For example, with RegNumCur 100 and RegNumMem 200, addresses
        /// 100 and 200 give true and 150 gives false. With both left at 0, address 0 matches.
        /// </summary>
        public bool IsAdrInAdrList(int Adr)
        {
            if ((Adr == RegNumCur) || (Adr == RegNumMem))
                return true;
            else
                return false;
        }
        public Color GetBackGroundSensorColor()
        {
            return this.BackGroundSensorColor;
        }
        public Color GetForeGroundSensorColor()
        {
            return this.ForeGroundSensorColor;
        }
        /// <summary>
        /// Goes through the BackGroundSensorColor setter, so during selection it changes the saved
        /// colors instead of the visible ones.
        /// </summary>
        public void SetBackGroundSensorColor(Color cset)
        {
            this.BackGroundSensorColor = cset;
        }
        public void SetForeGroundSensorColor(Color cset)
        {
            this.ForeGroundSensorColor = cset;
        }

        /// <summary>
        /// Always reports the two-byte input format.
        /// </summary>
        public TypeOfSensorDataIn GetFormatDataIn()
        {
            return (TypeOfSensorDataIn.TwoByte);
        }
        /// <summary>
        /// Only the register RegNumCur changes the state. For example, with NumCur 3 the mask is 8:
        /// newValue 12 gives 12 &amp; 8 = 8, which is On, and newValue 4 gives 0, which is Off. Any
        /// other address leaves the state alone but still raises NeedUpdate.
        /// </summary>
        public void SendData(int Adr, int newValue)
        {
            Int32 bv = 1;
            // Cleared on every call, even when the address does not match.
            this.FlagAutoMemAlrControl = false;
            if (Adr == RegNumCur)
            {
                // The flag is cleared before SensorState is assigned, so the very first reading
                // from RegNumCur can already raise ChangeState if it moves the state off Unknown.
                firstly_init_value = false;
                bv = bv << NumCur;
                if ((newValue & bv) > 0)
                {
                    this.SensorState = InfoSensorStates.On;
                }
                else
                {
                    this.SensorState = InfoSensorStates.Off;
                }
            }
            // Raised after any state change above, so listeners see the updated SensorState.
            NeedUpdate.Invoke(this, null);
        }
        /// <summary>
        /// Fast-path variant. The value is used only when fast mode is on and fadr equals the
        /// stored fast address. Once fadr matches, both flags are cleared even if Adr is not
        /// RegNumCur. NeedUpdate is raised in every case.
        /// </summary>
        public void SendData(int Adr, int newValue, int fadr)
        {
            if ((this.GetIsFastSensor()) && (this.GetFastAdr() == fadr))
            {
                Int32 bv = 1;
                firstly_init_value = false;
                this.FlagAutoMemAlrControl = false;
                if (Adr == RegNumCur)
                {
                    bv = bv << NumCur;
                    if ((newValue & bv) > 0)
                    {
                        this.SensorState = InfoSensorStates.On;
                    }
                    else
                    {
                        this.SensorState = InfoSensorStates.Off;
                    }
                }
            }
            NeedUpdate.Invoke(this, null);
        }
        /// <summary>
        /// Takes a snapshot of all settings. During selection the BackGroundSensorColor getter
        /// returns the saved color, so the snapshot never holds the highlight.
        /// </summary>
        public Object GetAllData()
        {
            AllOnOffSensorInitData initData;
            initData = new AllOnOffSensorInitData();
            initData.cInitAlarmBuzikType = this.AlarmBuzikType;
            initData.cInitAutoSize = this.AutoSize;
            initData.cInitFlagChangeState = this.FlagChangeState;
            initData.cInitGlass = this.GlassType;
            initData.cName = this.SensorName;
            initData.cPositionX = this.Location.X;
            initData.cPositionY = this.Location.Y;
            initData.cSizeX = this.Size.Width;
            initData.cSizeY = this.Size.Height;
            // Each color is stored as four bytes in A, R, G, B order, which is the order
            // SetAllData hands to Color.FromArgb.
            Byte[] B1 = new byte[4];
            B1[0] = BackGroundSensorColor.A; B1[1] = BackGroundSensorColor.R; B1[2] = BackGroundSensorColor.G; B1[3] = BackGroundSensorColor.B;
            initData.cBackGroundSensorColor = B1;
            Byte[] B2 = new byte[4];
            B2[0] = ForeGroundSensorColor.A; B2[1] = ForeGroundSensorColor.R; B2[2] = ForeGroundSensorColor.G; B2[3] = ForeGroundSensorColor.B;
            initData.cForeGroundSensorColor = B2;
            initData.cRegNumCur = this.RegNumCur;
            initData.cRegNumMem = this.RegNumMem;
            initData.cNumCur = this.NumCur;
            initData.cNumMem = this.NumMem;
            initData.cFastAdr = this.GetFastAdr();
            initData.cIsFastSensor = this.GetIsFastSensor();
            initData.cIsSensorVisibleOnObject = this.IsSensorVisibleOnObject;
            initData.cIsSensorNameVisible = this.IsSensorNameVisible;
            initData.cReadingFunction = this.CurReadingFunction;
            return initData;
        }

        /// <summary>
        /// The argument must be an AllOnOffSensorInitData, or the cast throws. The fast-sensor
        /// settings are reset to off and 0 first, and then replaced with the stored values near the
        /// end.
        /// </summary>
        public void SetAllData(Object InSetData)
        {
            AllOnOffSensorInitData initData;
            initData = new AllOnOffSensorInitData();
            SetIsFastSensor(false);
            SetFastAdr(0);
            initData.cIsFastSensor = false;
            initData.cFastAdr = 0;
            initData = (AllOnOffSensorInitData)InSetData;
            // Assigned first, which also resets the label font style to bold or regular.
            this.AlarmBuzikType = initData.cInitAlarmBuzikType;
            this.AutoSize = initData.cInitAutoSize;
            this.FlagChangeState = initData.cInitFlagChangeState;
            this.GlassType = initData.cInitGlass;
            // The name setter recomputes the width, and the Size assignment two lines down then
            // replaces it with the stored width and height.
            this.SensorName = initData.cName;
            this.Location = new Point(initData.cPositionX, initData.cPositionY);
            this.Size = new Size(initData.cSizeX, initData.cSizeY);
            // Each color array needs at least four elements, read as alpha, red, green, blue.
            this.ForeGroundSensorColor = Color.FromArgb(
                Convert.ToInt32(initData.cForeGroundSensorColor[0]), Convert.ToInt32(initData.cForeGroundSensorColor[1]), Convert.ToInt32(initData.cForeGroundSensorColor[2]), Convert.ToInt32(initData.cForeGroundSensorColor[3]));
            // Goes through the property, so a load during selection updates the saved colors
            // instead of the highlighted ones.
            this.BackGroundSensorColor = Color.FromArgb(
                Convert.ToInt32(initData.cBackGroundSensorColor[0]), Convert.ToInt32(initData.cBackGroundSensorColor[1]), Convert.ToInt32(initData.cBackGroundSensorColor[2]), Convert.ToInt32(initData.cBackGroundSensorColor[3]));
            this.NumMem = initData.cNumMem;
            this.NumCur = initData.cNumCur;
            this.RegNumMem = initData.cRegNumMem;
            this.RegNumCur = initData.cRegNumCur;
            this.CurReadingFunction = initData.cReadingFunction;
            this.IsSensorVisibleOnObject = initData.cIsSensorVisibleOnObject;
            this.IsSensorNameVisible = initData.cIsSensorNameVisible;
            this.SetIsFastSensor(initData.cIsFastSensor);
            this.SetFastAdr(initData.cFastAdr);
            // Set again so that the first state change after loading raises no ChangeState, unless
            // it comes through SendData, which clears the flag first.
            this.firstly_init_value = true;
        }
        /// <summary>
        /// Fixed type label, also written into SensorChangeData.TypeSensor by the SensorState
        /// setter.
        /// </summary>
        public static String GetComponentName()
        {
            return "Информационный дискретный";
        }
        /// <summary>
        /// Returns the green square bullet image used as the icon for this control type.
        /// </summary>
        public Image GetControllPictogramm()
        {
            return global::SensorControls.Properties.Resources.bullet_square_green;
        }

        #region
        /// <summary>
        /// Определяет функцию, которой будет произаодиться чтение данных
        /// startadr в стандартном Modbus - адрес регистра для чтения (для входных/выходных дискретных сигналов);
        /// Выполняет считывание данных начиная с адреса startadr в кол-ве len регистров в шестнадцатиричном формате
        /// </summary>
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Определяет функцию, которой будет произаодиться чтение данных")]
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
        /// <summary>
        /// True - отображать датчика на пульте, false - не отображать
        /// могут быть необходимы и скрытые датчики. Например, управляющие правила состоят из датчиков,
        /// которые необходимы для работы УП, но не для отображения пользователю
        /// </summary>
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Если true, то датчик виден при отображении в списке датчиков пульта на объекте")]
        public bool IsSensorVisibleOnObject
        {
            get { return prIsSensorVisibleOnObject; }
            set { prIsSensorVisibleOnObject = value; }
        }
        /// <summary>
        /// Если label1 == false, то надпись датчика не отображается, но видна в списке датчиков на пульте
        /// </summary>
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Если false, то название датчика не отображается на пульте, но отображается в списке датчиков пульта на объекте")]
        public bool IsSensorNameVisible
        {
            get { return prIsSensorNameVisible; }
            // The null check lets the flag be stored even if label1 does not exist yet. label1
            // visibility then follows the new value.
            set
            {
                prIsSensorNameVisible = value;
                if (label1 != null)
                {
                    if (value == true)
                    {
                        label1.Visible = true;
                    }
                    else
                    {
                        label1.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Генерируется при изменении состояния
        /// true - (реакция датчика на изменение состояния) на ON или с ON, false - не используем
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Если true, то при изменении состояния с OFF на ON или ON на OFF генерирует событие ChangeState, что приводит к генерации пультом события ChangeSensorState и записи сработки в журнал событий")]
        public bool FlagChangeState
        {
            // Read by the SensorState setter. When false, transitions still update the state and
            // picture but raise no ChangeState.
            get { return prFlagChangeState; }
            set { prFlagChangeState = value; }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Определяет цвет фона отображения для датчика")]
        public Color BackGroundSensorColor
        {
            get
            {
                // While the control is selected, its real background is held in savedBackColor, because
                // BackColor is showing the highlight.
                if (IsNowEdit) return savedBackColor;
                else return this.BackColor;
            }
            // While the control is selected, all three saved fields are written so that
            // ClearSensorSelected later applies the new color. Otherwise the control, label and
            // picture are painted at once.
            set
            {
                if (!IsNowEdit)
                {
                    this.BackColor = value;
                    label1.BackColor = value;
                    pictureBox1.BackColor = value;
                }
                else
                {
                    savedBackColor = value;
                    savedLabel1BackColor = value;
                    savedPictureBackColor = value;
                }
            }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Определяет цвет текста отображения для датчика")]
        public Color ForeGroundSensorColor
        {
            // Reads and writes label1.ForeColor directly. Selection changes only background
            // colors, so this value is never swapped out.
            get
            {
                return label1.ForeColor;
            }
            set
            {
                label1.ForeColor = value;
            }
        }
        /// <summary>
        /// Определяет глянцевость отображения датчика
        /// true - glass appearence, false - classical appearience
        /// </summary>
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Определяет глянцевость отображения датчика")]
        public bool GlassType
        {
            get { return IsGlassType; }
            // After the images are stored, the picture is redrawn from the current state so the
            // change shows at once: On gives green, and Off and Unknown give gray.
            set
            {
                if (value)
                {
                    picGreenBallPath = global::SensorControls.Properties.Resources.bullet_square_green;
                    picGrayBallPath = global::SensorControls.Properties.Resources.bullet_square_gray;
                    IsGlassType = true;
                }
                else
                {
                    picGreenBallPath = global::SensorControls.Properties.Resources.bullet_square_green;
                    picGrayBallPath = global::SensorControls.Properties.Resources.bullet_square_gray;
                    IsGlassType = true;
                    IsGlassType = false;
                }
                switch (this.prSensState)
                {
                    case (InfoSensorStates.On):
                        pictureBox1.Image = picGreenBallPath;
                        break;
                    case (InfoSensorStates.Off):
                        pictureBox1.Image = picGrayBallPath;
                        break;
                    case (InfoSensorStates.Unknown):
                        pictureBox1.Image = picGrayBallPath;
                        break;
                }
            }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Отображаемое название датчика")]
        public String SensorName
        {
            // The name lives only in label1.Text and has no separate field.
            get
            {
                return label1.Text;
            }
            set
            {
                this.label1.Text = value;
                // 18 matches label1's left offset set in InitializeComponent, so the width covers
                // the picture column plus the text. For example, a 35-pixel label gives a width of
                // 53.
                this.SensorWidth = 18 + label1.Width;
            }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Расположение датчика в окне. Координата Х.")]
        public Int32 SensorPositionX
        {
            // The four position and size properties below edit one coordinate of Location or Size
            // and keep the other.
            get { return Location.X; }
            set { Location = new Point(value, Location.Y); }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Расположение датчика в окне. Координата Y.")]
        public Int32 SensorPositionY
        {
            get { return Location.Y; }
            set { Location = new Point(Location.X, value); }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Размер датчика: Ширина")]
        public Int32 SensorWidth
        {
            get { return Size.Width; }
            set { Size = new Size(value, Size.Height); }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Размер датчика: Высота")]
        public Int32 SensorHeight
        {
            get { return Size.Height; }
            set { Size = new Size(Size.Width, value); }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Шрифт текста датчика. Не изменяется. Приведен для информации")]
        public Font SensorFont
        {
            // Returns the control's Font, not label1's, and has no setter.
            get { return Font; }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Текущее состояние датчика")]
        public InfoSensorStates SensorState
        {
            get { return prSensState; }
            // Both values use the same numeric encoding. A repeated state calls UpdateValue. A
            // different state is stored first and then may raise ChangeState, so handlers reading
            // SensorState already see the new value while scd.oldValue holds the previous one.
            set
            {
                SensorChangeData scd;
                scd = new SensorChangeData();

                scd.TextOutInfDataFormat = "";
                // Values are encoded as Off = 0, On = 1 and Unknown = -2 for both oldValue and
                // newValue. Switching Off to On therefore reports oldValue 0 and newValue 1.
                if (prSensState == InfoSensorStates.Off)
                {
                    scd.oldValue = 0;
                }
                else if (prSensState == InfoSensorStates.On)
                {
                    scd.oldValue = 1;
                }
                else if (prSensState == InfoSensorStates.Unknown)
                {
                    scd.oldValue = -2;
                }
                if (value == InfoSensorStates.Off)
                {
                    scd.newValue = 0;
                }
                else if (value == InfoSensorStates.On)
                {
                    scd.newValue = 1;
                }
                else if (value == InfoSensorStates.Unknown)
                {
                    scd.newValue = -2;
                }
                // The current name and the fixed component name identify the source of the change
                // to handlers.
                scd.NameSensor = this.SensorName;
                scd.TypeSensor = GetComponentName();

                // TextDescription, infValue and TextOutInfDataFormat get the same fixed values on
                // every state change.
                scd.TextDescription = "42";
                scd.infValue = 0;
                switch (value)
                {
                    //Смена состояния 

                    case InfoSensorStates.On:
                        // Reaction is always NoSound for On, independent of AlarmBuzikType.
                        scd.Reaction = BuzikState.NoSound;
                        if (this.prSensState == InfoSensorStates.On)
                        {
                            // The empty catch absorbs the NullReferenceException thrown when no
                            // UpdateValue handler is attached, as well as anything a handler
                            // throws.
                            try
                            {
                                if (!IsNowEdit) UpdateValue(scd, e);
                            }
                            catch { }
                        }
                        else if (prSensState != InfoSensorStates.On)
                        {
                            // The state is stored even when ChangeState is not raised, because
                            // FlagChangeState is false, editing is on, or the first-init flag is
                            // still set.
                            prSensState = value;
                            if (FlagChangeState)
                            {
                                try
                                {
                                    if (!IsNowEdit && !firstly_init_value) ChangeState(scd, e);
                                }
                                catch { }
                            }
                        }
                        break;
                    case InfoSensorStates.Off:
                        // Mirror of the On branch for Off: a repeat calls UpdateValue, and a
                        // transition stores the state and may raise ChangeState.
                        scd.Reaction = BuzikState.NoSound;
                        if (this.prSensState == InfoSensorStates.Off)
                        {
                            try
                            {
                                if (!IsNowEdit) UpdateValue(scd, e);
                            }
                            catch { }
                        }
                        else if (prSensState != InfoSensorStates.Off)
                        {
                            prSensState = value;
                            if (FlagChangeState)
                            {
                                try
                                {
                                    if (!IsNowEdit && !firstly_init_value) ChangeState(scd, e);
                                }
                                catch { }
                            }
                        }
                        break;
                    // Moving to Unknown raises no event. Because of this, the next On or Off counts as
                    // a transition and can raise ChangeState.
                    case InfoSensorStates.Unknown:
                        // Stored without building an event, so an Unknown assignment is silent
                        // even when it changes the state.
                        prSensState = value;
                        break;
                }
                // The picture is chosen from the stored state after the events, so On shows green
                // and both Off and Unknown show gray.
                switch (this.prSensState)
                {
                    case (InfoSensorStates.On):
                        pictureBox1.Image = picGreenBallPath;
                        break;
                    case (InfoSensorStates.Off):
                        pictureBox1.Image = picGrayBallPath;
                        break;
                    case (InfoSensorStates.Unknown):
                        pictureBox1.Image = picGrayBallPath;
                        break;
                }
            }
        }

        #endregion

        #region
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Номер регистра хранящий текущее значение датчика")]
        public int RegNumCur
        {
            // Plain storage for the register address. Changing it takes effect on the next
            // SendData.
            get { return this.prRegNumCur; }
            set { this.prRegNumCur = value; }
        }
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Номер бита в регистре текущего значения датчика")]
        public byte NumCur
        {
            // A byte, so the value range is 0 to 255.
            get { return this.prNumCur; }
            set { this.prNumCur = value; }
        }
        #endregion

        #region
        /// <summary>
        /// Описание действия, предпринимаемое при сработке датчика.
        /// Используется, например, для "многоголового" исполнителя.
        /// </summary>
        [System.ComponentModel.Category("Свойства датчика")]
        [System.ComponentModel.Description("Описание необходимых действий при сработке датчика.")]
        public String SensorActionDescription { get; set; }
        #endregion

        #region следующие части авто генериуемы кодом дизайнера, влияние на их ход отправкой сообщения нерекомендуемо
        #region Dispose
        /// <summary>
        /// Disposes the designer components container when it exists, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region var declarator
        /// <summary>
        /// Designer-owned fields. label1 and pictureBox1 are created in InitializeComponent, and
        /// nearly every member of this class depends on them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        #endregion
        #region Designer generated code
        /// <summary>
        /// Lays out a 14 by 14 picture box fixed at (1, 1) by equal minimum and maximum sizes, and
        /// an auto-sized label starting at x 18. The control grows and shrinks to fit them,
        /// starting at 53 by 16.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif",
                8.25F,
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(18, 1);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "label1";
            this.label1.UseMnemonic = false;
            //
            // pictureBox1
            //
            this.pictureBox1.Location = new System.Drawing.Point(1, 1);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2, 1, 1, 1);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(14, 14);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(14, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(14, 14);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            //
            // OnOffSensor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.Name = "OnOffSensor";
            this.Size = new System.Drawing.Size(53, 16);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion//следующие части авто генериуемы кодом дизайнера, влияние на их ход отправкой сообщения нерекомендуемо
    }
}
