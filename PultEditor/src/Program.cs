/*
 * Starts the editor: enables visual styles and runs the main window's loop.
 */
using System;
using System.Windows.Forms;

namespace PultEditor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new PultEditorMainForm());
        }
    }
}
