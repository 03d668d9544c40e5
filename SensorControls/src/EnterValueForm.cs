/*
 * Asks the user for one number within an inclusive range. The caller sets StartRange, EndRange and
 * outputFormat, calls UpdateWin and assigns InRes, then reads IsOkRes and OutRes after the form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace SensorControls
{
    public partial class EnterValueForm : Form
    {
        public bool IsOkRes;
        public double StartRange;
        public double EndRange;
        public double OutRes;
        private double prInRes;
        public double InRes
        {
            get { return prInRes; }
            set 
            {
                prInRes = value;
                // The text is formatted at assignment, so outputFormat must be set before InRes;
                // with "0.0", a value of 5 shows as "5.0".
                textBox1.Text = value.ToString(this.outputFormat); 
            }
        }
        public string outputFormat = "0.0";

        public EnterValueForm()
        {
            InitializeComponent();
        }

        public void UpdateWin()
        {
            // Appends to the current title, so each call adds another range suffix.
            this.Text = this.Text + "(range " + StartRange.ToString() + "-" + EndRange.ToString() + ")";
        }        

        private void btOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that fails to parse in the current culture lands in the catch and shows the
                // same range message.
                double d = Convert.ToDouble(textBox1.Text);
                // Both bounds are inclusive: with a range of 0-10, 10 is accepted and 10.1 keeps
                // the form open with IsOkRes unchanged.
                if (d <= this.EndRange && d >= this.StartRange)
                {
                    IsOkRes = true;
                    OutRes = d;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Value must be in range " + StartRange.ToString() + "-" + EndRange.ToString() + "!");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Value must be in range " + StartRange.ToString() + "-" + EndRange.ToString() +  "!");

            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.IsOkRes = false;
            this.Close();
        }
    }
}
