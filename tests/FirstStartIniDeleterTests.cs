/*
 * Runs the FirstStartIniDeleter program's entry point in-process, once with the marker present and
 * once without, inside a fresh temporary current folder.
 */
using System;
using System.IO;
using Xunit;

// Tests change the current folder and drive windows, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class FirstStartIniDeleterTests
    {
        const string Marker = @"c:\Program Files\ПО Диспетчер-III\firstStart.ini";

        [Fact]
        public void DeletesTheMarkerAndEndsQuietlyWithoutIt()
        {
            // EntryPoint is the static Main, invoked with a null target; the string[] is wrapped
            // in object[] so Invoke passes it as one argument.
            var entry = System.Reflection.Assembly.Load("FirstStartIniDeleter").EntryPoint;
            InTempFolder(() =>
            {
                File.WriteAllText(Marker, "");
                entry.Invoke(null, new object[] { new string[0] });
                Assert.False(File.Exists(Marker));
                // Runs again with no marker; an exception would fail the test.
                entry.Invoke(null, new object[] { new string[0] });
            });
        }

        internal static void InTempFolder(Action action)
        {
            var old = Directory.GetCurrentDirectory();
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            try { action(); }
            finally { Directory.SetCurrentDirectory(old); Directory.Delete(dir, true); }
        }
    }
}
