/*
 * Base window for a simple layout: a sensors panel filling the top and a 52-pixel bottom panel
 * with a framed status label and a poll label. Besides layout, it only carries two flip flags for
 * derived windows, and nothing here reads or sets them.
 */
using System.Windows.Forms;

namespace Pults
{
    /// <summary>
    /// Базовое окно простого пульта: панель датчиков и нижняя панель состояния связи и опроса
    /// </summary>
    public class FormPatternSimplePult : Form
    {
        protected Panel panelSensors;
        protected Panel panelBottom;
        protected Panel panel1;
        protected Label label2;
        /// <summary>
        /// Public so outside code can update the poll text; it starts as a placeholder dash.
        /// </summary>
        public Label OprosLabel;
        /// <summary>
        /// Признак того, что пульт перевёрнут (открыт)
        /// </summary>
        protected bool prIsOpenFlip;
        /// <summary>
        /// Признак возможности переворота пульта
        /// </summary>
        public bool CanFlip = true;

        public FormPatternSimplePult()
        {
            this.panelSensors = new Panel();
            this.panelBottom = new Panel();
            this.panel1 = new Panel();
            this.label2 = new Label();
            this.OprosLabel = new Label();
            this.panelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSensors
            // 
            this.panelSensors.Dock = DockStyle.Fill;
            this.panelSensors.Location = new System.Drawing.Point(0, 0);
            this.panelSensors.Name = "panelSensors";
            this.panelSensors.Size = new System.Drawing.Size(150, 114);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.OprosLabel);
            this.panelBottom.Controls.Add(this.panel1);
            this.panelBottom.Dock = DockStyle.Bottom;
            // At y 114 with height 52 it ends at 166, the client height, leaving 114 pixels for
            // sensors.
            this.panelBottom.Location = new System.Drawing.Point(0, 114);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(150, 52);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(2, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(86, 21);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(1, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 16);
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OprosLabel
            // 
            this.OprosLabel.AutoSize = true;
            // Placed at y 30, below the framed panel that ends at 4 + 21 = 25.
            this.OprosLabel.Location = new System.Drawing.Point(2, 30);
            this.OprosLabel.Name = "OprosLabel";
            this.OprosLabel.Text = "Опрос: -";
            // 
            // FormPatternSimplePult
            // 
            this.ClientSize = new System.Drawing.Size(150, 166);
            // panelBottom is added last, so it docks to the bottom first and the Fill sensors
            // panel takes what remains.
            this.Controls.Add(this.panelSensors);
            this.Controls.Add(this.panelBottom);
            // Stops the window from shrinking below 150 by 192 outer size, which includes borders
            // and title bar on top of the 166-pixel client area.
            this.MinimumSize = new System.Drawing.Size(150, 192);
            this.Name = "FormPatternSimplePult";
            this.panel1.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
