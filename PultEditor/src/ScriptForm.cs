/*
 * Dialog that turns one line of text into a list of words. OK splits the text and sets IsOk before
 * closing. Cancel or Escape closes through the Cancel dialog result and leaves IsOk false and
 * resScript as it was.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PultEditor
{
    /// <summary>
    /// Окно ввода команды скрипта: одна строка, разбиваемая на слова
    /// </summary>
    public class ScriptForm : Form
    {
        /// <summary>
        /// OK sets no DialogResult of its own, so callers read this flag to know OK was pressed.
        /// </summary>
        public bool IsOk;
        public List<string> resScript = new List<string>();
        private TextBox textBoxScript;
        private Button buttonOk;
        private Button buttonCancel;

        public ScriptForm()
        {
            this.textBoxScript = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // textBoxScript
            // 
            this.textBoxScript.Location = new System.Drawing.Point(12, 12);
            this.textBoxScript.Name = "textBoxScript";
            this.textBoxScript.Size = new System.Drawing.Size(260, 20);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(116, 40);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(197, 40);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Отмена";
            // 
            // ScriptForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 75);
            this.Controls.Add(this.textBoxScript);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ScriptForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Скрипт";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Only the space character separates words, and runs of spaces yield no empty entries.
            // "  set  12 on " gives set, 12, on, and blank text gives an empty list.
            resScript = new List<string>(textBoxScript.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            IsOk = true;
            Close();
        }
    }
}
