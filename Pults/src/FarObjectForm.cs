/*
 * Base window for an object, built from four docked parts. A top strip holds a drop-down list and
 * a notes toggle. Below it are a sensors area and a notes panel of three tabs, hidden at first. A
 * bottom status panel holds a status line, a poll label and an icon. The fields are protected so
 * derived windows can fill them. The only behavior defined here is the notes toggle, which shows
 * or hides the notes panel and lets the sensors area grow or shrink in its place.
 */
using System;
using System.Windows.Forms;

namespace Pults
{
    /// <summary>
    /// Базовое окно объекта: список пультов, датчики выбранного пульта, заметки и строка состояния
    /// </summary>
    public class FarObjectForm : Form
    {
        protected Panel panelTopList;
        protected ComboBox ComboListPults;
        protected PictureBox pictureBox1;
        protected Button buttonOnOFFZametki;
        protected Panel panelSensors;
        protected Panel panelZametki;
        protected TabControl tabControlZametki;
        protected RichTextBox richTextBoxZametki1;
        protected RichTextBox richTextBoxZametki2;
        protected RichTextBox richTextBoxZametki3;
        protected Panel panelBottom;
        protected Label label2;
        protected Label labelOpros;
        /// <summary>
        /// Разрешение закрыть окно (иначе оно только прячется)
        /// </summary>
        public bool CanClose;

        public FarObjectForm()
        {
            this.panelTopList = new Panel();
            this.ComboListPults = new ComboBox();
            this.pictureBox1 = new PictureBox();
            this.buttonOnOFFZametki = new Button();
            this.panelSensors = new Panel();
            this.panelZametki = new Panel();
            this.tabControlZametki = new TabControl();
            this.richTextBoxZametki1 = new RichTextBox();
            this.richTextBoxZametki2 = new RichTextBox();
            this.richTextBoxZametki3 = new RichTextBox();
            this.panelBottom = new Panel();
            this.label2 = new Label();
            this.labelOpros = new Label();
            this.panelTopList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelZametki.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopList
            // 
            this.panelTopList.Controls.Add(this.ComboListPults);
            this.panelTopList.Controls.Add(this.buttonOnOFFZametki);
            this.panelTopList.Dock = DockStyle.Top;
            this.panelTopList.Name = "panelTopList";
            this.panelTopList.Size = new System.Drawing.Size(220, 26);
            // 
            // ComboListPults
            // 
            this.ComboListPults.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboListPults.Location = new System.Drawing.Point(2, 2);
            this.ComboListPults.Name = "ComboListPults";
            this.ComboListPults.Size = new System.Drawing.Size(150, 21);
            // 
            // buttonOnOFFZametki: справа от списка, которому ObjectSystem оставляет ширину панели без 23
            // 
            this.buttonOnOFFZametki.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOnOFFZametki.FlatStyle = FlatStyle.Flat;
            // The small font keeps the text inside a 21 by 21 button with no padding.
            this.buttonOnOFFZametki.Font = new System.Drawing.Font("Microsoft Sans Serif", 5.25F);
            this.buttonOnOFFZametki.Padding = new Padding(0);
            this.buttonOnOFFZametki.Location = new System.Drawing.Point(199, 2);
            this.buttonOnOFFZametki.Name = "buttonOnOFFZametki";
            this.buttonOnOFFZametki.Size = new System.Drawing.Size(21, 21);
            this.buttonOnOFFZametki.Text = "Зам.";
            this.buttonOnOFFZametki.Click += new EventHandler(this.buttonOnOFFZametki_Click);
            // 
            // panelSensors
            // 
            this.panelSensors.Dock = DockStyle.Fill;
            this.panelSensors.Name = "panelSensors";
            this.panelSensors.Size = new System.Drawing.Size(220, 150);
            // 
            // panelZametki
            // 
            this.panelZametki.Controls.Add(this.tabControlZametki);
            this.panelZametki.Dock = DockStyle.Bottom;
            this.panelZametki.Name = "panelZametki";
            this.panelZametki.Size = new System.Drawing.Size(220, 90);
            // Starts hidden; buttonOnOFFZametki_Click is the only code here that changes it.
            this.panelZametki.Visible = false;
            // 
            // tabControlZametki
            // 
            this.tabControlZametki.Dock = DockStyle.Fill;
            this.tabControlZametki.Name = "tabControlZametki";
            // Builds three tabs numbered 1 to 3, each holding one rich text box that fills its
            // page. The boxes get their names and docking here rather than in separate blocks.
            RichTextBox[] boxes = { this.richTextBoxZametki1, this.richTextBoxZametki2, this.richTextBoxZametki3 };
            for (int i = 0; i < boxes.Length; i++)
            {
                TabPage page = new TabPage("Заметки " + (i + 1));
                boxes[i].Dock = DockStyle.Fill;
                boxes[i].Name = "richTextBoxZametki" + (i + 1);
                page.Controls.Add(boxes[i]);
                this.tabControlZametki.TabPages.Add(page);
            }
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.label2);
            this.panelBottom.Controls.Add(this.labelOpros);
            this.panelBottom.Controls.Add(this.pictureBox1);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(220, 40);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(214, 16);
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelOpros
            // 
            this.labelOpros.AutoSize = true;
            this.labelOpros.Location = new System.Drawing.Point(2, 21);
            this.labelOpros.Name = "labelOpros";
            this.labelOpros.Text = "Опрос: -";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Right-anchored at x 200 with width 16, so it ends at 216. That is 4 pixels from the
            // panel edge and level with the right end of label2 (2 + 214).
            this.pictureBox1.Location = new System.Drawing.Point(200, 21);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            // 
            // FarObjectForm
            // 
            this.ClientSize = new System.Drawing.Size(220, 320);
            // Docked controls are laid out from the last added to the first. The bottom panel
            // takes the bottom edge and the notes panel sits just above it. The top strip takes
            // the top, and the sensors panel fills what is left.
            this.Controls.Add(this.panelSensors);
            this.Controls.Add(this.panelTopList);
            this.Controls.Add(this.panelZametki);
            this.Controls.Add(this.panelBottom);
            this.Name = "FarObjectForm";
            this.panelTopList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelZametki.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Показывает или прячет заметки
        /// </summary>
        protected void buttonOnOFFZametki_Click(object sender, EventArgs e)
        {
            // Hiding a docked panel removes it from layout, so the Fill sensors panel takes over
            // its 90 pixels.
            this.panelZametki.Visible = !this.panelZametki.Visible;
        }
    }
}
