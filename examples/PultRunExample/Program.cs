using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Pults;
using TypesAndInterfaces;

namespace PultRunExample
{
    /// <summary>
    /// Plays the dispatcher's part for one pult file: the object window shows the pult, register
    /// values typed on standard input reach it, and operators' commands come out as Modbus writes.
    /// Usage: PultRunExample <file.pfs> <pult address>
    /// Input lines: "REGISTER VALUE", "clear", "nopsi", "ok"; the end of input ends the program.
    /// After each line it prints the object's map and link state.
    /// </summary>
    static class Program
    {
        // The object's map and link states, one word per value of MapaObjectStates and
        // MapaObjectConnectionStates, as the README names them.
        static readonly string[] MapWords = { "none", "normal", "remembered", "alarm" };
        static readonly string[] LinkWords = { "unknown", "ok", "lost", "remembered" };

        static void Print(string title, List<byte[]> frames)
        {
            foreach (byte[] frame in frames)
                Console.WriteLine(title + BitConverter.ToString(frame).Replace("-", " "));
        }

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("PultRunExample <file.pfs> <pult address>");
                return 1;
            }
            PultDataStruct data;
            using (var file = File.OpenRead(args[0]))
                data = (PultDataStruct)new XmlSerializer(typeof(PultDataStruct)).Deserialize(file);
            int address = int.Parse(args[1]);
            IPult pult;
            Action<int, int> sendData;
            if (data.PultType == "Simple")
            {
                var simple = new SimplePult();
                simple.LoadPult(args[0]);
                simple.SetAdress(address);
                sendData = simple.SendDataToPult;
                pult = simple;
            }
            else
            {
                var complex = new ComplexPult();
                complex.LoadPult(args[0]);
                complex.SetAdress(address);
                sendData = complex.SendDataToPult;
                pult = complex;
            }

            var window = new ObjectSystem();
            window.SetObjectName(data.NamePult);
            window.AddPult(pult);
            Action<string> command = line =>
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string word = line.Trim();
                int register, value;
                if (words.Length == 2 && int.TryParse(words[0], out register) && int.TryParse(words[1], out value))
                {
                    sendData(register, value);
                    // As the dispatcher does after each poll answer
                    window.UpdateAlarm();
                }
                else if (word == "clear")
                    window.ClearPults();
                else if (word == "nopsi")
                    window.SetNoPSIConnection(ObjectSystem.PSI_STATE_NOPSI, 0);
                else if (word == "ok")
                    window.SetOKPSIConnection(0);
                else
                    Console.WriteLine("REGISTER VALUE | clear | nopsi | ok");
                Console.WriteLine("map: " + MapWords[(int)window.AlarmState] + ", link: " + LinkWords[(int)window.GetConnectionState()]);
            };
            window.Shown += (s, e) =>
            {
                Print("read:  ", window.GetReadPackForObject());
                new Thread(() =>
                {
                    for (string line; (line = Console.ReadLine()) != null; )
                        window.Invoke(command, line);
                    // The object window only hides on close, so the end of input ends the program,
                    // on the window's thread: Mono crashes at exit if that thread is painting.
                    window.Invoke((Action)(() => Environment.Exit(0)));
                }) { IsBackground = true }.Start();
            };
            // A command may queue several registers; they are written once the command is done.
            pult.ForceRequest += (s, e) => window.BeginInvoke((Action)(() =>
            {
                if (!pult.GetIsHasDataToSend()) return;
                Print("write: ", window.GetWritePackForObject());
                window.ConfirmObjectChanges(true);
            }));
            Application.Run(window);
            return 0;
        }
    }
}
