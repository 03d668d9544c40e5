/*
 * Base window for a complex layout with three docked parts. A scrolling panel holds a background
 * picture, with a status line label below it. A status strip shows address, identifier,
 * LabelIsLocal, map and poll items. Only layout and fixed texts are set here; the picture and the
 * other labels start empty.
 */
using System.Windows.Forms;

namespace Pults
{
    /// <summary>
    /// Базовое окно сложного пульта: прокручиваемая панель с фоновой картинкой и датчиками,
    /// строка состояния связи и строка статуса (адрес, идентификатор, режим, карта, опрос)
    /// </summary>
    public class FormPatternComplexPult : Form
    {
        protected Panel panel1;
        protected PictureBox pictureBoxFone;
        protected Label label2;
        protected StatusStrip statusStrip1;
        protected ToolStripStatusLabel labelAdr;
        protected ToolStripStatusLabel labelID;
        protected ToolStripStatusLabel LabelIsLocal;
        protected ToolStripStatusLabel toolStripStatusLabel3;
        /// <summary>
        /// Public, unlike the other status items, so code outside the form can change the poll
        /// text.
        /// </summary>
        public ToolStripStatusLabel toolStripStatusLabel5;

        public FormPatternComplexPult()
        {
            this.panel1 = new Panel();
            this.pictureBoxFone = new PictureBox();
            this.label2 = new Label();
            this.statusStrip1 = new StatusStrip();
            this.labelAdr = new ToolStripStatusLabel();
            this.labelID = new ToolStripStatusLabel();
            this.LabelIsLocal = new ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new ToolStripStatusLabel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFone)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.pictureBoxFone);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // pictureBoxFone
            // 
            this.pictureBoxFone.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxFone.Name = "pictureBoxFone";
            // 300 by 200 is only the size before an image is assigned; AutoSize then follows the
            // image.
            this.pictureBoxFone.Size = new System.Drawing.Size(300, 200);
            this.pictureBoxFone.SizeMode = PictureBoxSizeMode.AutoSize;
            // 
            // label2
            // 
            this.label2.Dock = DockStyle.Bottom;
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(300, 16);
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.labelAdr,
            this.labelID,
            this.LabelIsLocal,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel5});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            // 
            // labelAdr, labelID, LabelIsLocal
            // 
            this.labelAdr.Name = "labelAdr";
            this.labelAdr.ToolTipText = "Адрес";
            this.labelID.Name = "labelID";
            this.labelID.ToolTipText = "Идентификатор";
            this.LabelIsLocal.Name = "LabelIsLocal";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.BackColor = System.Drawing.Color.Silver;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Text = "Карта";
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            this.toolStripStatusLabel5.Text = "Опрос: -";
            // 
            // FormPatternComplexPult
            // 
            this.ClientSize = new System.Drawing.Size(300, 240);
            // Docking runs from the last added control. The status strip, which docks to the
            // bottom by default, is placed first at the very bottom. label2 goes above it, and
            // panel1 fills the remainder.
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FormPatternComplexPult";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFone)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
