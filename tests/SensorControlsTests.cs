/*
 * xUnit tests for the sensor controls: each test builds a sensor, feeds it register values through
 * SendData or fakes mouse input, then checks its state, the SendDataStruct write requests it
 * raises and its wait marker. Every body runs through UiHelper.Run, so all windows and timers live
 * on that helper's one thread. Dialogs are answered through UiHelper.WhileModal. The theory at the
 * end saves each kind of sensor with GetAllData, sends the data through XML and loads it into a
 * new instance with SetAllData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SensorControls;
using TypesAndInterfaces;
using Xunit;

namespace Tests
{
    public class SensorControlsTests
    {
        /// <summary>
        /// Gives ChangeState and NeedUpdate a subscriber that does nothing, so SendData can raise
        /// them without each test adding its own handlers. It returns the same instance, so it can
        /// wrap an object initializer in place.
        /// </summary>
        static T Wired<T>(T sensor) where T : ISensor
        {
            sensor.ChangeState += (s, e) => { };
            sensor.NeedUpdate += (s, e) => { };
            return sensor;
        }

        [Fact]
        public void AlarmSensorGoesToAlarmThenRemembersItUntilCleared()
        {
            UiHelper.Run(() =>
            {
                // The current bit is bit 2 of register 5 and the remembered bit is bit 0 of
                // register 6.
                var sensor = Wired(new AlarmSensor { RegNumCur = 5, NumCur = 2, RegNumMem = 6, NumMem = 0 });
                var changes = 0;
                sensor.ChangeState += (s, e) => changes++;
                // 4 is 1 << 2, so bit 2 is set and the sensor alarms.
                sensor.SendData(5, 4);
                Assert.Equal(AlarmSensorStates.Alarm, sensor.SensorState);
                // With the bit cleared, the sensor does not go back to Normal; it stays in
                // memAlarm.
                sensor.SendData(5, 0);
                Assert.Equal(AlarmSensorStates.memAlarm, sensor.SensorState);
                var before = changes;
                // Clearing must raise exactly one ChangeState, which is counted from the value
                // just before the call.
                sensor.ClearSensorState();
                Assert.Equal(AlarmSensorStates.Normal, sensor.SensorState);
                Assert.Equal(before + 1, changes);
                // Bit 0 of the remembered register (6) set to 1 brings back memAlarm even though
                // the current register was not touched.
                sensor.SendData(6, 1);
                Assert.Equal(AlarmSensorStates.memAlarm, sensor.SensorState);
            });
        }

        [Fact]
        public void AlarmSensorWithLowLevelActiveAlarmsOnAClearedBit()
        {
            UiHelper.Run(() =>
            {
                var sensor = Wired(new AlarmSensor { RegNumCur = 5, NumCur = 2, IsLowLevelActive = true });
                // IsLowLevelActive inverts the bit: a set bit 2 (value 4) reads as Normal and a
                // cleared one reads as Alarm.
                sensor.SendData(5, 4);
                Assert.Equal(AlarmSensorStates.Normal, sensor.SensorState);
                sensor.SendData(5, 0);
                Assert.Equal(AlarmSensorStates.Alarm, sensor.SensorState);
            });
        }

        [Fact]
        public void AnalogSensorLeavesItsLimitsAndComesBack()
        {
            UiHelper.Run(() =>
            {
                var sensor = Wired(new AnalogSensor { RegNumCur = 1, NumCur = 1, TopValue = 100, BotValue = 10 });
                // 150 is above TopValue 100, 5 is below BotValue 10 and 50 lies between them,
                // which gives ToUp, ToLittle and Normal in turn.
                sensor.SendData(1, 150);
                Assert.Equal(AnalogSensorStates.ToUp, sensor.SensorState);
                sensor.SendData(1, 5);
                Assert.Equal(AnalogSensorStates.ToLittle, sensor.SensorState);
                sensor.SendData(1, 50);
                Assert.Equal(AnalogSensorStates.Normal, sensor.SensorState);
                // In the Normal state the second label is expected to be yellow.
                Assert.Equal(Color.Yellow, sensor.GetLabel2BackColor());
            });
        }

        [Fact]
        public void AnalogSensorReloadedHasNoStateUntilItsFirstReadingWhichItReportsOnlyIfFlagged()
        {
            UiHelper.Run(() =>
            {
                var sensor = Wired(new AnalogSensor { RegNumCur = 1, NumCur = 1, TopValue = 100, BotValue = 10, DeltaVal = 1000 });
                var changes = 0;
                sensor.ChangeState += (s, e) => changes++;
                sensor.SendData(1, 150);
                Assert.Equal(AnalogSensorStates.ToUp, sensor.SensorState);
                // Reloading the sensor's own saved data clears its stored state to NONE, so the
                // next reading sets the state afresh.
                sensor.SetAllData(sensor.GetAllData());
                Assert.Equal(AnalogSensorStates.NONE, ((AnalogSenData)sensor.GetSensorData()).StateS);
                sensor.SendData(1, 150);
                Assert.Equal(AnalogSensorStates.ToUp, sensor.SensorState);
                sensor.SetAllData(sensor.GetAllData());
                sensor.SendData(1, 50);
                Assert.Equal(AnalogSensorStates.Normal, sensor.SensorState);
                // None of the readings, before or after either reload, may raise ChangeState.
                Assert.Equal(0, changes);
            });
        }

        [Fact]
        public void AnalogSensorJoinsTwoRegistersAndScales()
        {
            UiHelper.Run(() =>
            {
                // Registers 1 and 2 together make one 32-bit value, scaled by Koef 0.5.
                var sensor = Wired(new AnalogSensor { RegNumCur = 1, RegNumMem = 2, NumCur = 2, Koef = 0.5, UseOldBitToSetPlusMinus = true });
                sensor.SendData(1, 10);
                // With only one of the two registers received, CurrentValue stays at
                // double.MaxValue.
                Assert.Equal(double.MaxValue, sensor.CurrentValue);
                sensor.SendData(2, 1);
                // The expected 32773 is (1 × 65536 + 10) × 0.5, so register 2 is the high word and
                // register 1 the low word.
                Assert.Equal(32773, sensor.CurrentValue);
                sensor.SendData(2, 65535);
                sensor.SendData(1, 65535);
                // Both words at 65535 give 0xFFFFFFFF, which is expected to read as signed -1 and
                // scale to -0.5.
                Assert.Equal(-0.5, sensor.CurrentValue);
            });
        }

        [Fact]
        public void OnOffSensorFollowsItsBit()
        {
            UiHelper.Run(() =>
            {
                var sensor = Wired(new OnOffSensor { RegNumCur = 2, NumCur = 3 });
                // NumCur 3 selects bit 3. 8 is 1 << 3, so the sensor reads On; 7 sets only bits
                // 0–2, so it reads Off.
                sensor.SendData(2, 8);
                Assert.Equal(InfoSensorStates.On, sensor.SensorState);
                sensor.SendData(2, 7);
                Assert.Equal(InfoSensorStates.Off, sensor.SensorState);
            });
        }

        [Fact]
        public void DiscreteControlCommandAsksToWriteItsBitAndWaitsForConfirmation()
        {
            UiHelper.Run(() =>
            {
                var sensor = new DiscreteControl { RegNumCur = 3, NumCur = 1, RegNumMem = -1, SensorOnComb = "10" };
                var sent = new List<SendDataStruct>();
                sensor.SendRequest += (s, e) => sent.Add((SendDataStruct)s);

                // The double-click handler is called directly, without Wired, because only
                // SendRequest is used here.
                sensor.pictureBox1_MouseDoubleClick(sensor, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                Assert.Equal(InfoSensorStates.On, sensor.SensorState);
                var request = Assert.Single(sent);
                Assert.Equal(3, request.RegNum);
                Assert.Equal(1, request.bitNum);
                // The request asks to set bit 1 of register 3 to 1 with function 6. The marker
                // stays visible until ConfirmChanges.
                Assert.Equal(1, request.newBitValue);
                Assert.Equal(ChangeDataType.Discrete, request.ChangeDataType);
                Assert.Equal(6, request.FunctionNum);
                Assert.True(sensor.MarkedWait.Visible);
                sensor.ConfirmChanges(true);
                Assert.False(sensor.MarkedWait.Visible);

                sensor.pictureBox1_MouseDoubleClick(sensor, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                // The second double-click asks for the opposite bit value, 0.
                Assert.Equal(0, sent[1].newBitValue);
                sensor.ConfirmChanges(false);
                // A failed confirmation leaves the state at On and turns the wait marker red.
                Assert.Equal(InfoSensorStates.On, sensor.SensorState);
                Assert.Equal(Color.Red, sensor.MarkedWait.BackColor);
            });
        }

        [Fact]
        public void DiscreteControlMBY8WritesTheWholeRegister()
        {
            UiHelper.Run(() =>
            {
                var sensor = new DiscreteControlMBY8 { RegNumMem = 4, SensorOnValue = 255, SensorOffValue = 0 };
                var sent = new List<SendDataStruct>();
                sensor.SendRequest += (s, e) => sent.Add((SendDataStruct)s);
                sensor.pictureBox1_MouseDoubleClick(sensor, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                var request = Assert.Single(sent);
                Assert.Equal(ChangeDataType.Register, request.ChangeDataType);
                Assert.Equal(4, request.RegNum);
                // The whole register 4 is written with SensorOffValue 0, using function 10 instead
                // of a single bit.
                Assert.Equal(0, request.newRegValue);
                Assert.Equal(10, request.FunctionNum);
            });
        }

        [Fact]
        public void SensorsBuiltFromTheirOwnSettingsWorkByThem()
        {
            UiHelper.Run(() =>
            {
                var discrete = new DiscreteControl("Задвижка", true, BuzikState.NoSound) { RegNumCur = 3, NumCur = 1, RegNumMem = -1, SensorOnComb = "10" };
                var sent = new List<SendDataStruct>();
                discrete.SendRequest += (s, e) => sent.Add((SendDataStruct)s);
                // Reflection reaches the private pictureBox1 and calls its protected
                // OnMouseDoubleClick. This checks that the constructor wired the handler to the
                // control itself, not only that the handler works when called.
                var lamp = (Control)typeof(DiscreteControl).GetField("pictureBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(discrete);
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lamp, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
                Assert.Single(sent);

                var changed = new List<string>();
                var byDefault = new OnOffSensor("Насос", true, true, BuzikState.NoSound) { RegNumCur = 2, NumCur = 3 };
                // The two extra false arguments make a sensor that raises no ChangeState when bit
                // 3 is set. Only the default one may add its name, and the silent one must have
                // AutoSize off.
                var silent = new OnOffSensor("Вентилятор", true, false, BuzikState.NoSound, false, false) { RegNumCur = 2, NumCur = 3 };
                foreach (var sensor in new[] { byDefault, silent })
                {
                    Wired(sensor).ChangeState += (s, e) => changed.Add(((SensorChangeData)s).NameSensor);
                    sensor.SendData(2, 8);
                }
                Assert.Equal(new[] { "Насос" }, changed);
                Assert.False(silent.AutoSize);
            });
        }

        /// <summary>
        /// Types a value into the form's textBox1 and presses btOk, as a user would answer
        /// EnterValueForm.
        /// </summary>
        static void Enter(Form form, string text)
        {
            UiHelper.Find<TextBox>(form, "textBox1").Text = text;
            UiHelper.Find<Button>(form, "btOk").PerformClick();
        }

        [Fact]
        public void AnalogControlSendsTheEnteredValueAndEnterValueFormRefusesOneOutOfRange()
        {
            UiHelper.Run(() =>
            {
                var sensor = Wired(new AnalogControl { RegNumCur = 7, NumCur = 1, TopValue = 100, BotValue = 0 });
                var sent = new List<SendDataStruct>();
                sensor.SendRequest += (s, e) => sent.Add((SendDataStruct)s);
                var up = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

                // The mouse-up opens a modal EnterValueForm. WhileModal answers it with 42 while
                // AnalogControl_MouseUp waits.
                UiHelper.WhileModal(form => Enter(form, "42"), () => sensor.AnalogControl_MouseUp(sensor, up));
                var request = Assert.Single(sent);
                Assert.Equal(42, request.newRegValue);
                Assert.Equal(7, request.RegNum);
                Assert.Equal(ChangeDataType.Register, request.ChangeDataType);
                Assert.True(sensor.MarkedWait.Visible);
                ((IControlledSensor)sensor).ConfirmChanges(true);
                Assert.False(sensor.MarkedWait.Visible);

                var refusals = 0;
                // First 150, above TopValue 100, is entered. The refusal window that follows is
                // counted and closed. Any EnterValueForm seen after that is cancelled, whether it
                // is the same window again or a new one.
                UiHelper.WhileModal(form =>
                {
                    if (form is EnterValueForm && refusals == 0) { Enter(form, "150"); }
                    else if (form is EnterValueForm) { UiHelper.Find<Button>(form, "btCancel").PerformClick(); }
                    else { refusals++; form.Close(); }
                }, () => sensor.AnalogControl_MouseUp(sensor, up));
                // Exactly one refusal was shown and no second write request was sent.
                Assert.Equal(1, refusals);
                Assert.Single(sent);
            });
        }

        public static IEnumerable<object[]> AllKinds()
        {
            // One of each of the six kinds, with settings that differ from the defaults, so a
            // field lost in the round trip changes the XML.
            yield return new object[] { new AlarmSensor { RegNumCur = 1, NumCur = 2, RegNumMem = 3, NumMem = 4, IsLowLevelActive = true, CurReadingFunction = ReadingFunction.F04, AlarmBuzikType = BuzikState.accidentLong } };
            yield return new object[] { new AnalogSensor { RegNumCur = 5, NumCur = 2, RegNumMem = 6, TopValue = 90, BotValue = 1.5, Koef = 0.1, FormatOut = "0.0", AlarmBuzikType = BuzikState.accidentLong } };
            yield return new object[] { new OnOffSensor { RegNumCur = 7, NumCur = 1, CurReadingFunction = ReadingFunction.F03 } };
            yield return new object[] { new DiscreteControl { RegNumCur = 8, NumCur = 3, RegNumMem = 9, SensorOnComb = "10", SensorOffComb = "01" } };
            yield return new object[] { new DiscreteControlMBY8 { RegNumMem = 10, SensorOnValue = 300, SensorOffValue = 2 } };
            yield return new object[] { new AnalogControl { RegNumCur = 11, NumCur = 1, TopValue = 50, WriteFunction = WriteFunctionSelector.F0x06 } };
        }

        [Theory]
        [MemberData(nameof(AllKinds))]
        public void SavedDataComesBackThroughXmlUnchanged(ISensor sensor)
        {
            UiHelper.Run(() =>
            {
                sensor.SetSensorName("Датчик 1");
                sensor.SetLocation(new Point(12, 34));
                var xml = UiHelper.ToXml(sensor.GetAllData());

                // The copy comes from the parameterless constructor, so everything in it is loaded
                // from the XML alone.
                var copy = (ISensor)Activator.CreateInstance(sensor.GetType());
                copy.SetAllData(UiHelper.FromXml(xml));

                // The copy is serialized again and compared as text with the first XML, which
                // covers every saved field at once.
                Assert.Equal(xml, UiHelper.ToXml(copy.GetAllData()));
                Assert.Contains("Датчик 1", xml);
            });
        }
    }
}
