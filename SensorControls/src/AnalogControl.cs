/*
 * Turns the read-only analog display of AnalogSensor into a writable control. A left-button
 * release outside edit mode opens EnterValueForm, shows the accepted value at once, and raises
 * SendRequest with a register write scaled back to raw units. A small marker stays visible until
 * ConfirmChanges reports the result, which either hides the marker or restores the earlier value
 * and turns the marker red. The chosen write function is saved and loaded through GetAllData and
 * SetAllData as the number 10 or 6.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TypesAndInterfaces;

namespace SensorControls
{
    /// <summary>
    /// Аналоговый управляющий датчик: показывает значение регистра как AnalogSensor, а по щелчку
    /// вне режима редактирования записывает в регистр новое значение и ждёт подтверждения.
    /// </summary>
    public class AnalogControl : AnalogSensor, ISensor, IControlledSensor
    {
        /// <summary>
        /// Because the class lists ISensor again, callers through ISensor get this event, while a
        /// reference typed as AnalogSensor reaches the hidden base event instead.
        /// </summary>
        public new event EventHandler SendRequest;

        /// <summary>
        /// Set when a write is sent; only the first ConfirmChanges after that acts, and later calls
        /// are ignored until the next write.
        /// </summary>
        public bool isNeedConfirmation;

        public PictureBox MarkedWait;

        private double previousValue;

        public AnalogControl()
        {
            MarkedWait = new PictureBox();
            MarkedWait.BackColor = Color.Yellow;
            MarkedWait.Location = new Point(0, 0);
            MarkedWait.Name = "MarkedWait";
            MarkedWait.Size = new Size(6, 6);
            MarkedWait.Visible = false;
            Controls.Add(MarkedWait);
            MarkedWait.BringToFront();
            WriteFunction = WriteFunctionSelector.F0x10;
            MouseUp += AnalogControl_MouseUp;
        }

        [DisplayName("Функция записи"), Category("Свойства датчика"), Description("Функция используемая для записи изменненых данных")]
        public WriteFunctionSelector WriteFunction { get; set; }

        public static new string GetComponentName()
        {
            return "Аналоговый управляющий";
        }

        public new Type GetSensorType()
        {
            return typeof(AnalogControl);
        }

        /// <summary>
        /// Принимает данные датчика (AnalogSenData) или новое значение (double) от такого же датчика
        /// </summary>
        public new void SetSensorData(object NewDat)
        {
            if (NewDat is double)
                CurrentValue = (double)NewDat;
            else
                base.SetSensorData(NewDat);
        }

        public new object GetAllData()
        {
            AllAnalogControlSensorInitData MyDat = new AllAnalogControlSensorInitData();
            object sensorData = base.GetAllData();
            // Copies each public field of the analog record, including inherited ones, from the
            // base result into the derived record; GetValue throws if that result is not an
            // AllAnalogSensorInitData.
            foreach (var field in typeof(AllAnalogSensorInitData).GetFields())
                field.SetValue(MyDat, field.GetValue(sensorData));
            MyDat.WriteFunction = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
            return MyDat;
        }

        public new void SetAllData(object InSetData)
        {
            base.SetAllData(InSetData);
            // The cast throws for any other record type, but only after the base call has already
            // applied the analog fields; any number other than 10 reads back as F0x06.
            WriteFunction = ((AllAnalogControlSensorInitData)InSetData).WriteFunction == 10 ? WriteFunctionSelector.F0x10 : WriteFunctionSelector.F0x06;
        }

        /// <summary>
        /// Щелчок вне режима редактирования: ввод нового значения в пределах BotValue-TopValue
        /// </summary>
        public void AnalogControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (IsNowEdit || e.Button != MouseButtons.Left)
                return;
            using (EnterValueForm form = new EnterValueForm())
            {
                form.StartRange = BotValue;
                form.EndRange = TopValue;
                form.outputFormat = FormatOut;
                // When CurrentValue is double.MaxValue, the dialog starts at BotValue instead of
                // the current value.
                form.InRes = CurrentValue == double.MaxValue ? BotValue : CurrentValue;
                form.UpdateWin();
                form.ShowDialog();
                if (!form.IsOkRes)
                    return;
                MarkedWait.Visible = true;
                MarkedWait.BackColor = Color.Yellow;
                isNeedConfirmation = true;
                // Kept before CurrentValue is overwritten, so a refused write can restore it.
                previousValue = CurrentValue;
                CurrentValue = form.OutRes;
                SendDataStruct x = new SendDataStruct();
                x.ChangeDataType = ChangeDataType.Register;
                x.RegNum = RegNumCur;
                // Scales back to the raw register value: with Differencial 0 and Koef 0.1, an
                // entry of 12.5 gives 125. Convert.ToInt32 rounds halves to even, and it throws
                // OverflowException when Koef is 0 or the result falls outside the int range.
                x.newRegValue = Convert.ToInt32((form.OutRes - Differencial) / Koef);
                x.cthis = this;
                x.FunctionNum = WriteFunction == WriteFunctionSelector.F0x10 ? 10 : 6;
                // The SendDataStruct itself is the sender, and the control is reached through its
                // cthis field.
                if (SendRequest != null)
                    SendRequest(x, new EventArgs());
            }
        }

        /// <summary>
        /// Подтверждение записи: при неудаче возвращается прежнее значение и метка становится красной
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
                // On failure the marker stays visible but turns red; the next write sets it back
                // to yellow.
                CurrentValue = previousValue;
                MarkedWait.BackColor = Color.Red;
            }
        }
    }
}
