/*
 * Grid editor for the register and bit numbers of a list of sensors. The caller sets
 * ListOfSensors, then calls StartInit to fill one row per sensor and UpdateComboBoxData to fill
 * the register list. Each finished cell edit writes all four numbers of that row back to its
 * sensor. It then redraws the row from the sensor and refreshes the register list. Closing the
 * form stores the same distinct registers in ListOfAdrs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TypesAndInterfaces;

namespace PultEditor
{
    /// <summary>
    /// Таблица адресов: для каждого датчика имя, тип, регистры и биты текущего значения и памяти.
    /// При закрытии изменённые регистры записываются в те же датчики, а ListOfAdrs получает
    /// используемые ими регистры без повторов.
    /// </summary>
    public class AddressTableForm : Form
    {
        /// <summary>
        /// Items are cast to ISensor, so any other object in the list throws when the grid is
        /// filled or edited. Rows are added in list order and the user cannot add or delete them,
        /// which lets a row index serve as the list index.
        /// </summary>
        public List<object> ListOfSensors { get; set; }
        /// <summary>
        /// Stays empty until the form closes, so read it afterwards.
        /// </summary>
        public List<int> ListOfAdrs = new List<int>();
        private DataGridView dataGridViewSensors;
        private ComboBox comboBoxAdrs;

        public AddressTableForm()
        {
            this.dataGridViewSensors = new DataGridView();
            this.comboBoxAdrs = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSensors)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewSensors
            // 
            this.dataGridViewSensors.AllowUserToAddRows = false;
            this.dataGridViewSensors.AllowUserToDeleteRows = false;
            this.dataGridViewSensors.Columns.Add("SensorName", "Датчик");
            this.dataGridViewSensors.Columns.Add("SensorType", "Тип");
            this.dataGridViewSensors.Columns.Add("RegNumCur", "Регистр тек.");
            this.dataGridViewSensors.Columns.Add("NumCur", "Бит тек.");
            this.dataGridViewSensors.Columns.Add("RegNumMem", "Регистр пам.");
            this.dataGridViewSensors.Columns.Add("NumMem", "Бит пам.");
            // Name and type are display only; the four numeric columns are the editable ones.
            this.dataGridViewSensors.Columns[0].ReadOnly = true;
            this.dataGridViewSensors.Columns[1].ReadOnly = true;
            this.dataGridViewSensors.Dock = DockStyle.Fill;
            this.dataGridViewSensors.Name = "dataGridViewSensors";
            this.dataGridViewSensors.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridViewSensors_CellEndEdit);
            // 
            // comboBoxAdrs
            // 
            this.comboBoxAdrs.Dock = DockStyle.Top;
            this.comboBoxAdrs.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAdrs.Name = "comboBoxAdrs";
            // 
            // AddressTableForm
            // 
            this.ClientSize = new System.Drawing.Size(600, 300);
            this.Controls.Add(this.dataGridViewSensors);
            // Added after the grid, so it docks first and takes the top strip while the grid fills
            // the remaining area.
            this.Controls.Add(this.comboBoxAdrs);
            this.Name = "AddressTableForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Таблица адресов";
            this.FormClosing += new FormClosingEventHandler(this.AddressTableForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSensors)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Заполняет таблицу по списку датчиков. Номера ставятся текстом: иначе таблица сама
        /// отвергает неверный ввод, и проверка в CellEndEdit до него не доходит.
        /// </summary>
        public void StartInit()
        {
            dataGridViewSensors.Rows.Clear();
            foreach (ISensor sensor in ListOfSensors)
            {
                dataGridViewSensors.Rows.Add(sensor.GetSensorName(), sensor.GetType().Name,
                    sensor.GetRegNumCur().ToString(), sensor.GetNumCur().ToString(), sensor.GetRegNumMem().ToString(), sensor.GetNumMem().ToString());
            }
        }

        /// <summary>
        /// Заполняет список регистров, используемых датчиками
        /// </summary>
        public void UpdateComboBoxData()
        {
            comboBoxAdrs.Items.Clear();
            foreach (int adr in CollectAdrs())
            {
                comboBoxAdrs.Items.Add(adr);
            }
        }

        /// <summary>
        /// Collects distinct registers in order of first appearance, taking each sensor's current
        /// register before its memory register. For sensors with registers (5, 6) and (6, 7) the
        /// result is 5, 6, 7.
        /// </summary>
        private List<int> CollectAdrs()
        {
            List<int> adrs = new List<int>();
            foreach (ISensor sensor in ListOfSensors)
            {
                if (!adrs.Contains(sensor.GetRegNumCur())) adrs.Add(sensor.GetRegNumCur());
                if (!adrs.Contains(sensor.GetRegNumMem())) adrs.Add(sensor.GetRegNumMem());
            }
            return adrs;
        }

        private void dataGridViewSensors_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            ISensor sensor = (ISensor)ListOfSensors[e.RowIndex];
            DataGridViewRow row = dataGridViewSensors.Rows[e.RowIndex];
            try
            {
                // Setters run in column order. When one cell fails to convert, the setters before
                // it have already taken effect and the later ones are skipped. A bit value outside
                // 0..255 fails Convert.ToByte.
                sensor.SetRegNumCur(Convert.ToInt32(row.Cells[2].Value));
                sensor.SetNumCur(Convert.ToByte(row.Cells[3].Value));
                sensor.SetRegNumMem(Convert.ToInt32(row.Cells[4].Value));
                sensor.SetNumMem(Convert.ToByte(row.Cells[5].Value));
            }
            catch (Exception)
            {
                MessageBox.Show("Неверный номер регистра или бита", "Ошибка!");
            }
            // Rewrites the whole row from the sensor, so rejected input is replaced by the values
            // actually stored.
            row.SetValues(sensor.GetSensorName(), sensor.GetType().Name,
                sensor.GetRegNumCur().ToString(), sensor.GetNumCur().ToString(), sensor.GetRegNumMem().ToString(), sensor.GetNumMem().ToString());
            UpdateComboBoxData();
        }

        private void AddressTableForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Recomputed from the sensors at closing, so it reflects every edit made in the grid.
            ListOfAdrs = CollectAdrs();
        }
    }
}
