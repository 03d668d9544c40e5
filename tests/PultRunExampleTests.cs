/*
 * Runs the PultRunExample program under mono on a saved one-alarm pult, feeds it console lines and
 * checks every output line and the exit code.
 */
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
            // The arguments are the pult file and 5.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PultRunExample.exe") + "\" \"" + file + "\" 5")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var example = Process.Start(start))
            {
                // Closing standard input after six lines lets the program reach end of input and
                // exit; output is read to its end before waiting.
                foreach (var line in new[] { "0 1", "0 0", "nopsi", "ok", "clear", "what" })
                    example.StandardInput.WriteLine(line);
                example.StandardInput.Close();
                string output = example.StandardOutput.ReadToEnd();
                Assert.True(example.WaitForExit(30000));
                // After the read line, each input prints one state line, except the unknown word,
                // which prints the usage line and then the state; the final empty string comes
                // from the trailing newline.
                Assert.Equal(new[] { "read:  05 03 00 00 00 02 C5 8F",
                    "map: alarm, link: unknown", "map: remembered, link: unknown", "map: remembered, link: lost",
                    "map: remembered, link: remembered", "map: normal, link: ok",
                    "REGISTER VALUE | clear | nopsi | ok", "map: normal, link: ok", "" }, output.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                Assert.Equal(0, example.ExitCode);
            }
            File.Delete(file);
        }
    }
}
