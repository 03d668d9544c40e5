/*
 * Checks the pult classes and the object window that holds them. Most tests save sensors with
 * SavedPult to a temporary .pfs file and load a fresh pult with Loaded, then work on the loaded
 * pult's own sensors. They push register values with SendDataToPult and read back sensor states
 * and the map's alarm and link states. They also check the read and write frames an ObjectSystem
 * builds, compared as hex through Hex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Pults;
using SensorControls;
using TypesAndInterfaces;
using Xunit;

namespace Tests
{
    public class PultsTests
    {
        /// <summary>
        /// Left button, two clicks, passed straight to the controls' double-click handlers.
        /// </summary>
        static readonly MouseEventArgs DoubleClick = new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0);

        /// <summary>
        /// One sensor of each kind, on registers 0 to 9.
        /// </summary>
        internal static List<ISensor> SixSensors()
        {
            // The discrete control has memory register -1 and the analog control uses 9 for both;
            // the analog control comes last here, unlike PultEditorTests' EveryKind.
            return new List<ISensor>
            {
                new AlarmSensor { SensorName = "Авария", RegNumCur = 0, NumCur = 1, RegNumMem = 1, NumMem = 1 },
                new OnOffSensor { SensorName = "Насос", RegNumCur = 2, NumCur = 0, RegNumMem = 3, CurReadingFunction = ReadingFunction.F03 },
                new AnalogSensor { SensorName = "Давление", RegNumCur = 4, NumCur = 1, RegNumMem = 5, TopValue = 100 },
                new DiscreteControl { SensorName = "Задвижка", RegNumCur = 6, NumCur = 1, RegNumMem = -1, SensorOnComb = "10" },
                new DiscreteControlMBY8 { SensorName = "Режим", RegNumCur = 7, RegNumMem = 8, SensorOnValue = 255 },
                new AnalogControl { SensorName = "Уставка", RegNumCur = 9, NumCur = 1, RegNumMem = 9, TopValue = 500 },
            };
        }

        internal static string SavedPult(IPult pult, IEnumerable<ISensor> sensors)
        {
            // Each sensor is added under its runtime type and SavePult must return 0; the caller
            // owns the file.
            foreach (var sensor in sensors)
                pult.AddSensor(sensor, sensor.GetType());
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pfs");
            Assert.Equal(0, pult.SavePult(file));
            return file;
        }

        static T Loaded<T>(string file) where T : IPult, new()
        {
            // The file is deleted as soon as it is loaded, so only the pult in memory remains.
            var pult = new T();
            pult.LoadPult(file);
            File.Delete(file);
            return pult;
        }

        static ObjectSystem ObjectWith(IPult pult)
        {
            var obj = new ObjectSystem();
            Assert.True(obj.AddPult(pult));
            return obj;
        }

        static string Hex(IEnumerable<byte[]> frames)
        {
            // BitConverter writes dash-separated hex pairs; dropping dashes and joining with " | "
            // turns frames {01,AB} and {02} into 01AB | 02.
            return string.Join(" | ", frames.Select(f => BitConverter.ToString(f).Replace("-", "")));
        }

        /// <summary>
        /// A sensor's saved data without its place and size, which the pult sets.
        /// </summary>
        static string Settings(ISensor sensor)
        {
            // Removing the cPosition and cSize elements lets sensors compare equal wherever the
            // pult placed them.
            return Regex.Replace(UiHelper.ToXml(sensor.GetAllData()), "<c(Position|Size)[XY]>.*</c(Position|Size)[XY]>", "");
        }

        public static IEnumerable<object[]> PultKinds()
        {
            yield return new object[] { new SimplePult() };
            yield return new object[] { new ComplexPult() };
        }

        [Theory]
        [MemberData(nameof(PultKinds))]
        public void SavedPultLoadsWithEveryKindItsSettingsAndMap(IPult pult)
        {
            UiHelper.Run(() =>
            {
                var sensors = SixSensors();
                var file = SavedPult(pult, sensors);
                // The copy is a new pult of the same type, so only the file carries data over.
                var copy = (IPult)Activator.CreateInstance(pult.GetType());
                copy.LoadPult(file);

                Assert.Equal(6, copy.GetNumsOfSensors());
                for (int i = 0; i < 6; i++)
                {
                    var loaded = (ISensor)copy.GetSensor(i);
                    Assert.Equal(sensors[i].GetType(), loaded.GetType());
                    Assert.Equal(Settings(sensors[i]), Settings(loaded));
                }
                // Only sensors with a reading function are read, so the controls' registers 6-8
                // are not in the map.
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 9 }, copy.GetAdrMap().OrderBy(a => a));
            });
        }

        [Fact]
        public void RegisterValuesDriveTheSensorsAndTheMapState()
        {
            UiHelper.Run(() =>
            {
                var alarm = new AlarmSensor { RegNumCur = 0, NumCur = 1, RegNumMem = 1 };
                var analog = new AnalogSensor { RegNumCur = 2, NumCur = 1, RegNumMem = 3, TopValue = 100 };
                var pult = Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] { alarm, analog }));
                // The loaded pult has its own sensor objects, so the locals are swapped for them.
                alarm = (AlarmSensor)pult.GetSensor(0);
                analog = (AnalogSensor)pult.GetSensor(1);

                // 40 is below TopValue 100, so the map stays Good; the alarm's NumCur is 1, and
                // the next value 2 has only bit 1 set.
                pult.SendDataToPult(2, 40);
                Assert.Equal(40, analog.CurrentValue);
                Assert.Equal(MapaObjectStates.Good, pult.GetMapaAlarmState());
                pult.SendDataToPult(0, 2);
                Assert.Equal(AlarmSensorStates.Alarm, alarm.SensorState);
                Assert.Equal(MapaObjectStates.Error, pult.GetMapaAlarmState());
                pult.SendDataToPult(0, 0);
                Assert.Equal(AlarmSensorStates.memAlarm, alarm.SensorState);
                Assert.Equal(MapaObjectStates.Mem, pult.GetMapaAlarmState());
                // 140 is above TopValue 100, so the analog sensor reports ToUp and the map goes to
                // Error over the remembered alarm.
                pult.SendDataToPult(2, 140);
                Assert.Equal(AnalogSensorStates.ToUp, analog.SensorState);
                Assert.Equal(MapaObjectStates.Error, pult.GetMapaAlarmState());
            });
        }

        [Fact]
        public void ObjectWindowShowsTheNewStateOfThePultsSensors()
        {
            UiHelper.Run(() =>
            {
                var pult = Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] { new AlarmSensor { RegNumCur = 0, NumCur = 0, RegNumMem = 1 } }));
                var window = ObjectWith(pult);
                // ListOfSensors is private, so reflection reads the entries the window shows.
                var shown = (List<ListElementSensor>)typeof(ObjectSystem).GetField("ListOfSensors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
                pult.SendDataToPult(0, 1);
                // The shown entry must reflect the new state with no call on the window.
                Assert.Equal(AlarmSensorStates.Alarm, ((AlarmSensor)shown[0].SensorObject).SensorState);
            });
        }

        [Fact]
        public void NotesButtonStaysBesideThePultListAndOpensTheNotes()
        {
            UiHelper.Run(() =>
            {
                var window = ObjectWith(Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] { new AlarmSensor { RegNumCur = 0, RegNumMem = 1 } })));
                // Showing the window lets layout run and Visible report true for the notes panel.
                window.Show();
                var button = UiHelper.Find<Button>(window, "buttonOnOFFZametki");
                // The centre is in the button's parent coordinates; GetChildAtPoint must return
                // the button itself, so it sits directly in panelTopList at that spot.
                var centre = new Point(button.Left + button.Width / 2, button.Top + button.Height / 2);
                Assert.Same(button, UiHelper.Find<Panel>(window, "panelTopList").GetChildAtPoint(centre));
                button.PerformClick();
                Assert.True(UiHelper.Find<Panel>(window, "panelZametki").Visible);
                window.Dispose();
            });
        }

        [Fact]
        public void ComplexPultMapStateFollowsItsAlarmSensors()
        {
            UiHelper.Run(() =>
            {
                var pult = Loaded<ComplexPult>(SavedPult(new ComplexPult(), new ISensor[] { new AlarmSensor { RegNumCur = 0, NumCur = 0, RegNumMem = 1 } }));
                // Clear, set and cleared values give Good, Error and Mem, and ClearState returns
                // Good.
                pult.SendDataToPult(0, 0);
                Assert.Equal(MapaObjectStates.Good, pult.GetMapaAlarmState());
                pult.SendDataToPult(0, 1);
                Assert.Equal(MapaObjectStates.Error, pult.GetMapaAlarmState());
                pult.SendDataToPult(0, 0);
                Assert.Equal(MapaObjectStates.Mem, pult.GetMapaAlarmState());
                pult.ClearState();
                Assert.Equal(MapaObjectStates.Good, pult.GetMapaAlarmState());
            });
        }

        [Fact]
        public void ComplexPultKeepsOneControlASensorAndOneValueAnAddress()
        {
            UiHelper.Run(() =>
            {
                var pult = new ComplexPult("Пульт", SixSensors().Select(s => new ListElementSensor { SensorObject = s, TypeSensor = s.GetType() }).ToList(), 0);
                Assert.Equal(6, pult.GetNumsOfSensors());
                // Reapplying the pult's own structure must not add controls: sensor 0's parent
                // still holds six sensors.
                pult.SetPultStruct(pult.GetPultStruct());
                Assert.Equal(6, ((Control)pult.GetSensor(0)).Parent.Controls.OfType<ISensor>().Count());

                var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pfs");
                Assert.Equal(0, pult.SavePult(file));
                File.Delete(file);
                pult.SendDataToPult(4, 44);
                pult.SendDataToPult(9, 7);
                // Removing register 2 opens a modal form, which is closed; values at registers 4
                // and 9 must survive.
                UiHelper.WhileModal(form => form.Close(), () => pult.RemoveRegFromMapAdr(2));
                Assert.Equal(44, pult.GetDataFromPult(4));
                Assert.Equal(7, pult.GetDataFromPult(9));
            });
        }

        [Fact]
        public void ManualCloseClosesTheObjectWindowThatTheCloseButtonOnlyHides()
        {
            UiHelper.Run(() =>
            {
                var window = ObjectWith(new SimplePult());
                window.Show();
                // Close only hides the window; ManualClose disposes it.
                window.Close();
                Assert.False(window.IsDisposed || window.Visible);
                window.ManualClose();
                Assert.True(window.IsDisposed);
            });
        }

        [Fact]
        public void ObjectReadsALinearMapInOneFrameAndOtherwiseOneFrameARegister()
        {
            UiHelper.Run(() =>
            {
                var linear = Loaded<SimplePult>(SavedPult(new SimplePult(), Enumerable.Range(0, 5).Select(i => (ISensor)new AlarmSensor { RegNumCur = 2 * i, RegNumMem = 2 * i + 1 })));
                linear.SetAdress(1);
                // Five alarms on registers 0 to 9 with no gap give one frame; each pult has
                // address 1 first.
                Assert.Equal("01030000000AC5CD", Hex(ObjectWith(linear).GetReadPackForObject()));

                var gap = Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] { new AlarmSensor { RegNumCur = 0, RegNumMem = 5 } }));
                gap.SetAdress(1);
                // Registers 0 and 5 leave a gap, giving one frame per register.
                Assert.Equal("010300000001840A | 010300050001940B", Hex(ObjectWith(gap).GetReadPackForObject()));

                var input = Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] { new OnOffSensor { RegNumCur = 10, RegNumMem = 10 } }));
                input.SetAdress(1);
                // One on/off sensor at register 10 with its default reading function gives one
                // frame.
                Assert.Equal("0104000A000111C8", Hex(ObjectWith(input).GetReadPackForObject()));
            });
        }

        [Fact]
        public void OperatorCommandsBecomeFunction6And16WritesAndAreConfirmed()
        {
            UiHelper.Run(() =>
            {
                var pult = Loaded<SimplePult>(SavedPult(new SimplePult(), SixSensors()));
                pult.SetAdress(1);
                var obj = ObjectWith(pult);
                var discrete = (DiscreteControl)pult.GetSensor(3);
                var register = (DiscreteControlMBY8)pult.GetSensor(4);

                // Register 6, the discrete control's current register, is set to 0 before the
                // double-clicks.
                pult.SendDataToPult(6, 0);
                discrete.pictureBox1_MouseDoubleClick(discrete, DoubleClick);
                register.pictureBox1_MouseDoubleClick(register, DoubleClick);
                Assert.True(pult.GetIsHasDataToSend());
                // Each double-clicked control gives one write frame in sensor order; after this
                // call takes both, a second call returns none.
                Assert.Equal("010600060002E80A | 011000080001020000A718", Hex(obj.GetWritePackForObject()));
                Assert.Empty(obj.GetWritePackForObject());

                Assert.True(discrete.isNeedConfirmation && register.isNeedConfirmation);
                // Confirming clears both flags and leaves the discrete control On.
                obj.ConfirmObjectChanges(true);
                Assert.False(discrete.isNeedConfirmation || register.isNeedConfirmation);
                Assert.Equal(InfoSensorStates.On, discrete.SensorState);
            });
        }

        [Fact]
        public void ClearStateClearsEveryRememberedAlarmAndTheLatchedLink()
        {
            UiHelper.Run(() =>
            {
                var pult = Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] {
                    new AlarmSensor { RegNumCur = 0, NumCur = 0, RegNumMem = 1 },
                    new AlarmSensor { RegNumCur = 0, NumCur = 1, RegNumMem = 1 } }));
                pult.SetAdress(1);
                // 3 sets both alarms' bits (NumCur 0 and 1); 0 then leaves both remembered.
                pult.SendDataToPult(0, 3);
                pult.SendDataToPult(0, 0);
                pult.SetConnectionState(PultConnectionStates.MemErConnection);
                // A good link after an error link keeps the latched MemErConnection.
                pult.SetConnectionState(PultConnectionStates.ConnectionGood);
                Assert.Equal(PultConnectionStates.MemErConnection, pult.GetConnectionState());

                // One ClearState resets the remembered alarms, the latched link and the map.
                pult.ClearState();
                Assert.All(new[] { 0, 1 }, i => Assert.Equal(AlarmSensorStates.Normal, ((AlarmSensor)pult.GetSensor(i)).SensorState));
                Assert.Equal(PultConnectionStates.ConnectionGood, pult.GetConnectionState());
                Assert.Equal(MapaObjectStates.Good, pult.GetMapaAlarmState());
            });
        }

        [Fact]
        public void LostAndRegainedPultLinkShowsOnThePultAndTheObject()
        {
            UiHelper.Run(() =>
            {
                var pult = Loaded<SimplePult>(SavedPult(new SimplePult(), new ISensor[] { new AlarmSensor { RegNumCur = 0, RegNumMem = 1 } }));
                pult.SetAdress(1);
                var obj = ObjectWith(pult);

                // A lost link makes the pult NoConnection in red and the object Error, with a
                // state string starting with PSI_STATE_NOPSI.
                obj.SetNoPSIConnection(ObjectSystem.PSI_STATE_NOPSI, 0);
                Assert.Equal(PultConnectionStates.NoConnection, pult.GetConnectionState());
                Assert.Equal(Color.Red, pult.GetConnectionStateColor());
                Assert.Equal(MapaObjectConnectionStates.Error, obj.GetConnectionState());
                Assert.StartsWith(ObjectSystem.PSI_STATE_NOPSI, obj.GetConnectionStateString());

                obj.SetOKPSIConnection(0);
                // A regained link stays remembered, MemErConnection and MemEr, until ClearPults
                // resets both to good.
                Assert.Equal(PultConnectionStates.MemErConnection, pult.GetConnectionState());
                Assert.Equal(MapaObjectConnectionStates.MemEr, obj.GetConnectionState());
                obj.ClearPults();
                Assert.Equal(PultConnectionStates.ConnectionGood, pult.GetConnectionState());
                Assert.Equal(MapaObjectConnectionStates.Good, obj.GetConnectionState());
            });
        }
    }
}
