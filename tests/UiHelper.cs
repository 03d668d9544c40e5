using System;
using System.IO;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Tests
{
    /// <summary>
    /// Drives modal windows from a test: each tick hands the newest open form to the callback,
    /// which answers or closes it.
    /// </summary>
    internal static class UiHelper
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static UiHelper()
        {
            var thread = new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Windows Forms under Mono wants every window and timer on one thread, so each test body
        /// runs on the same thread, one after another.
        /// </summary>
        public static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null) failure.Throw();
        }

        public static void WhileModal(Action<Form> onForm, Action showModal)
        {
            Form pending = null;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The answer is posted, not run here: Mono does not tick a timer again while its
                // handler waits in a nested dialog such as a MessageBox.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form != null && form != pending)
                {
                    pending = form;
                    form.BeginInvoke((Action)(() => { pending = null; onForm(form); }));
                }
            };
            timer.Start();
            try { showModal(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static string ToXml(object data)
        {
            var serializer = new XmlSerializer(typeof(TypesAndInterfaces.ListElementSensorData));
            var writer = new StringWriter();
            serializer.Serialize(writer, new TypesAndInterfaces.ListElementSensorData { TypeSensor = data.GetType().Name, SensorData = data });
            return writer.ToString();
        }

        public static object FromXml(string xml)
        {
            var serializer = new XmlSerializer(typeof(TypesAndInterfaces.ListElementSensorData));
            return ((TypesAndInterfaces.ListElementSensorData)serializer.Deserialize(new StringReader(xml))).SensorData;
        }
    }
}
