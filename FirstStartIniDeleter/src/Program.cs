/*
 * Deletes one firstStart.ini file at a fixed absolute path if it exists; command-line arguments
 * are ignored.
 */
using System.IO;

namespace FirstStartIniDeleter
{
    class Program
    {
        static void Main(string[] args)
        {
            // Hard-coded path, so nothing else is ever deleted.
            string firstStartFile = @"c:\Program Files\ПО Диспетчер-III\firstStart.ini";
            if (File.Exists(firstStartFile))
            {
                File.Delete(firstStartFile);
            }
        }
    }
}
