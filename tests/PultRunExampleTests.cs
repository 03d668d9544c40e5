using System;
using System.Diagnostics;
using System.IO;
using Pults;
using SensorControls;
using TypesAndInterfaces;
using Xunit;

namespace Tests
{
    public class PultRunExampleTests
    {
        [Fact]
        public void ExampleReadsThePultTakesRegisterValuesAndEndsWithItsInput()
        {
            string file = null;
            UiHelper.Run(() => file = PultsTests.SavedPult(new SimplePult(), new ISensor[] { new AlarmSensor { RegNumCur = 0, RegNumMem = 1 } }));
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PultRunExample.exe") + "\" \"" + file + "\" 5")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var example = Process.Start(start))
            {
                example.StandardInput.WriteLine("0 1");
                example.StandardInput.WriteLine("nopsi");
                example.StandardInput.WriteLine("ok");
                example.StandardInput.WriteLine("clear");
                example.StandardInput.WriteLine("what");
                example.StandardInput.Close();
                string output = example.StandardOutput.ReadToEnd();
                Assert.True(example.WaitForExit(30000));
                Assert.Equal("read:  05 03 00 00 00 02 C5 8F" + Environment.NewLine + "REGISTER VALUE | clear | nopsi | ok" + Environment.NewLine, output);
                Assert.Equal(0, example.ExitCode);
            }
            File.Delete(file);
        }
    }
}
