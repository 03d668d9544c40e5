/*
 * Shows a sensor's action text in a read-only, scrollable box that fills a small tool window
 * titled with the sensor name.
 */
using System.Windows.Forms;

namespace SensorControls
{
    /// <summary>
    /// Окно с описанием необходимых действий при сработке датчика
    /// </summary>
    public class ActionsForSensorAlarmForm : Form
    {
        private TextBox textBoxDescription;

        public ActionsForSensorAlarmForm(string actionDescription, string sensorName)
        {
            this.textBoxDescription = new TextBox();
            this.SuspendLayout();
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Dock = DockStyle.Fill;
            this.textBoxDescription.Multiline = true;
            // Read-only with a vertical scroll bar, so long instructions can be scrolled and
            // selected but not changed.
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.ScrollBars = ScrollBars.Vertical;
            this.textBoxDescription.Text = actionDescription;
            // 
            // ActionsForSensorAlarmForm
            // 
            this.ClientSize = new System.Drawing.Size(300, 150);
            this.Controls.Add(this.textBoxDescription);
            // A sizable tool window lets the text area grow with the window, since the box is
            // docked to fill it.
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = sensorName;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
