/*
 * Models a discrete control point that the user toggles by double-click, writing one of two
 * configured 16-bit values to a single control register. AddIn makes function 0x10 the default
 * write. The double-click handler flips SensorState, saves it, then builds a SendDataStruct and
 * raises SendRequest. GetSendData builds the same write from the current state without flipping
 * it. Both paths share SensorState, RegNumMem, the on/off values, WriteFunction and
 * firstly_init_value, and several inherited properties are re-declared only to change their
 * property-grid attributes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TypesAndInterfaces;

namespace SensorControls
{
    public class DiscreteControlMBY8 : DiscreteControl
    {

        public override event EventHandler SendRequest;
        protected override void AddIn()
        {
            base.AddIn();
            // Runs after base.AddIn, so this default replaces whatever the base set; the
            // ReadOnly(false) override below keeps it editable.
            WriteFunction = WriteFunctionSelector.F0x10;
        }
        public static string GetComponentName()
        {
            return "Дискретный управляющий (тип2)";
        }

        public override TypeOfSensorDataIn GetFormatDataIn()
        {
            // Two bytes matches the 0-65535 range that both on/off value setters enforce.
            return TypeOfSensorDataIn.TwoByte;
        }


        [Category("Свойства датчика"), Description("Описание необходимых действий при сработке датчика.")]
        public string SensorActionDescription { get; set; }


        /// <summary>
        /// These overrides only forward to the base; they exist to carry new Category attributes,
        /// which group these entries under "X" in the property grid, apart from the sensor
        /// settings.
        /// </summary>
        [Category("X")]
        public override byte NumCur
        {
            get
            {
                return base.NumCur;
            }
            set
            {
                base.NumCur = value;
            }
        }


        [Category("X")]
        public override byte NumMem
        {
            get
            {
                return base.NumMem;
            }
            set
            {
                base.NumMem = value;
            }
        }


        /// <summary>
        /// RegNumMem is the register both send paths write to; a negative value means no write is
        /// built or sent.
        /// </summary>
        [Category("Свойства датчика"), Description("Номер регистра управления"), DisplayName("№ регистра")]
        public override int RegNumMem
        {
            get
            {
                return base.RegNumMem;
            }
            set
            {
                base.RegNumMem = value;
            }
        }


        [Category("X")]
        public override int RegNumCur
        {
            get
            {
                return base.RegNumCur;
            }
            set
            {
                base.RegNumCur = value;
            }
        }


        /// <summary>
        /// Text view of the same field that SensorOnValue uses; the setter goes through
        /// Convert.ToInt32, so non-numeric text throws FormatException and the 0-65535 check in
        /// SensorOnValue is not applied.
        /// </summary>
        [Category("X")]
        public override string SensorOnComb
        {
            get { return sensorOnValue.ToString(); }
            set { sensorOnValue = Convert.ToInt32(value); }
        }

        [Category("X")]
        public override string SensorOffComb
        {
            get { return sensorOffValue.ToString(); }
            set { sensorOffValue = Convert.ToInt32(value); }
        }


        int sensorOffValue = 0;
        /// <summary>
        /// Out-of-range input shows a message box and returns, so the previous value stays and no
        /// exception reaches the caller; on a new control, setting 70000 leaves 0 in place.
        /// </summary>
        [DisplayName("Значение на ВЫКЛ"), Category("Свойства датчика"), Description("Значение на отключение (0-65535)")]
        public virtual int SensorOffValue
        {
            get { return sensorOffValue; }
            set
            {
                if (value < 0 || value > 65535)
                {
                    MessageBox.Show("Ошибка! Допустимые значения 0-65535");
                    return;
                }
                sensorOffValue = value;
            }
        }


        int sensorOnValue = 0;
        /// <summary>
        /// Same 0-65535 rule as SensorOffValue; GetSendData writes this value while the state is
        /// Off.
        /// </summary>
        [DisplayName("Значение на ВКЛ"), Category("Свойства датчика"), Description("Значение на включение (0-65535)")]
        public virtual int SensorOnValue
        {
            get { return sensorOnValue; }
            set
            {
                if (value < 0 || value > 65535)
                {
                    MessageBox.Show("Ошибка! Допустимые значения 0-65535");
                    return;
                }
                sensorOnValue = value;
            }
        }


        /// <summary>
        /// Builds the write for the current state without changing it. While firstly_init_value is
        /// set, or no control register is set, nothing is sent. Neither On nor Off sends nothing
        /// either.
        /// </summary>
        public override void GetSendData()
        {
            if (RegNumMem < 0)
            {
                return;
            }
            // The state selects the value of the opposite state: Off writes SensorOnValue and On
            // writes SensorOffValue. Unlike the double-click path, this path leaves cState unset.
            if (SensorState == InfoSensorStates.Off)
            {
                SendDataStruct x = new SendDataStruct();
                x.ChangeDataType = ChangeDataType.Register;
                x.RegNum = this.RegNumMem;
                x.newRegValue = SensorOnValue;
                x.cthis = this;
                // Same function choice as the double-click path: 10 for F0x10, 6
                // otherwise.
                x.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if (!firstly_init_value)
                {
                    SendRequest(x, null);
                }
                return;
            }
            if (SensorState == InfoSensorStates.On)
            {
                SendDataStruct x = new SendDataStruct();
                x.ChangeDataType = ChangeDataType.Register;
                x.RegNum = this.RegNumMem;
                x.newRegValue = SensorOffValue;
                x.cthis = this;
                x.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if (!firstly_init_value)
                {
                    SendRequest(x, null);
                }
                return;
            }
        }

        /// <summary>
        /// ReadOnly(false) lets the property grid edit the function choice that AddIn defaults.
        /// </summary>
        [ReadOnly(false)]
        public override WriteFunctionSelector WriteFunction
        {
            get;
            set;
        }


        public override void pictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // While the control is being edited, a double-click does nothing: no toggle, no wait
            // marker and no send.
            if (IsNowEdit)
            {
                return;
            }
            // The yellow wait marker and isNeedConfirmation are set before any send, and they stay
            // set even when the register check below returns early.
            MarkedWait.Visible = true;
            MarkedWait.BackColor = Color.Yellow;
            isNeedConfirmation = true;
            // Clearing firstly_init_value here lets the checks below raise SendRequest once the
            // user has toggled the control.
            firstly_init_value = false;
            // Any state other than Off, not only On, becomes Off.
            if (SensorState == InfoSensorStates.Off)
            {
                SensorState = InfoSensorStates.On;
            }
            else
            {
                SensorState = InfoSensorStates.Off;
            }
            // The state is saved before the register check, so with a negative RegNumMem the
            // toggle still persists but nothing is sent.
            SaveCurrentValue();
            // The new state picks the value with the same mapping as GetSendData: Off sends
            // SensorOnValue and On sends SensorOffValue. cState carries the state just set.
            if (SensorState == InfoSensorStates.Off)
            {
                if (RegNumMem < 0)
                {
                    return;
                }
                SendDataStruct x = new SendDataStruct();
                x.ChangeDataType = ChangeDataType.Register;
                x.RegNum = this.RegNumMem;
                x.newRegValue = SensorOnValue;
                x.cState = this.SensorState;
                x.cthis = this;
                // Function 10 for F0x10, otherwise 6; these are the Modbus
                // write-multiple and write-single register codes.
                x.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if (!firstly_init_value)
                {
                    SendRequest(x, null);
                }
                return;
            }
            if (SensorState == InfoSensorStates.On)
            {
                if (RegNumMem < 0)
                {
                    return;
                }
                SendDataStruct x = new SendDataStruct();
                x.ChangeDataType = ChangeDataType.Register;
                x.RegNum = this.RegNumMem;
                x.newRegValue = SensorOffValue;
                x.cState = this.SensorState;
                x.cthis = this;
                x.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                if (!firstly_init_value)
                {
                    SendRequest(x, null);
                }
                return;
            }
        }
    }
}
