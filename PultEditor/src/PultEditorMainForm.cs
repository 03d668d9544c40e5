/*
 * Runs the editor's main MDI window, which creates or loads one pult form at a time as an MDI
 * child, adds and removes sensor controls on it, and saves it through the IPult interface. A tree
 * of sensor kinds, filled once at startup, decides what the add button creates, and the property
 * grid shows whatever object the pult reports through its SelectNewComponent event. Shared flags
 * record whether a pult is open, whether it has unsaved changes and where it was last saved, and
 * the menus and buttons are switched on and off from them. Text commands from a script dialog are
 * split into ListScript and passed to verify methods. Those methods report through the shared
 * ret_code field and rewrite sensor registers and the pult's address map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using TypesAndInterfaces;
using System.IO;
using System.Xml.Serialization;

namespace PultEditor
{
    public partial class PultEditorMainForm : Form
    {
        /// <summary>
        /// The current pult form, shown as an MDI child. Every pult operation casts it to IPult, so
        /// whatever is stored here must implement that interface. It is null when no pult has been
        /// created yet or after a close.
        /// </summary>
        private Form editpult;
        /// <summary>
        /// Goes true when a pult is created or opened and false when it is closed. While it is
        /// true, both create handlers and the open handler refuse to start, so at most one pult is
        /// edited at a time.
        /// </summary>
        private Boolean HaveEditablePult = false;
        /// <summary>
        /// Starts true, so closing with nothing open never prompts. Any edit, grid change,
        /// address-map change or successful script sets it false. It goes true only after SavePult
        /// returns 0.
        /// </summary>
        private Boolean EditablePultIsSaved = true;

        /// <summary>
        /// Null means Save has to ask for a file name first. The save dialogs set it. Creating or
        /// opening a pult clears it, and so does closing without saving.
        /// </summary>
        private String LastPathSavedPult = null;

        /// <summary>
        /// Holds the tokens returned by the script dialog. Element 0 is the command word and the
        /// rest are its parameters.
        /// </summary>
        private List<String> ListScript = new List<String>();

        /// <summary>
        /// Result shared by AnalysAndMakeScrypt and the verify methods. 1 means no command matched,
        /// 2 means a command was recognised but its parameters or execution failed, and 0 means
        /// success.
        /// </summary>
        private int ret_code = 1;

        /// <summary>
        /// Running number used in default names of alarm sensors, on/off sensors and both discrete
        /// control kinds, which all share it. It is reset to 0 when a new pult is created, and the
        /// $add script caps it at 32.
        /// </summary>
        public int GlobalSensorNum = 0;
        /// <summary>
        /// Running number shared by analog sensors and analog controls for their default names.
        /// </summary>
        public int GlobalAnalogSensorNum = 0;

        /// <summary>
        /// A single address-table dialog kept for the life of this form. The address-space menu
        /// refills it each time it is used.
        /// </summary>
        public AddressTableForm FormTable = new AddressTableForm();
        public PultEditorMainForm()
        {
            InitializeComponent();
            // Save, Save As, Close and the element buttons stay off until a pult is created or
            // opened.
            MenuFileClose.Enabled = false;
            MenuFileSave.Enabled  = false;
            MenuFileSaveAs.Enabled = false;
            InitToolBox();
            buttonAddElement.Enabled = false;
            buttonRemoveElement.Enabled = false;
            // IsMdiContainer has to be true before any pult form gets MdiParent = this, which
            // happens later in the create and open handlers.
            this.IsMdiContainer = true;
        }
        
        /// <summary>
        /// Builds the tree from which the user picks the sensor kind to add. The tree has one root
        /// category node with six child nodes, one per control kind.
        /// </summary>
        public void InitToolBox()
        {

            // Index 0 is the root's star image. Indices 1 to 6 are the pictograms of the six
            // kinds, in the same order as the child nodes below. A new kind needs its image and
            // its node added at matching positions. Each pictogram is taken from a temporary
            // instance of its control.
            ImageList imgList = new ImageList();
            imgList.ImageSize = new System.Drawing.Size(13, 13);
            imgList.Images.Add(PultEditor.Properties.Resources.star_red);
            imgList.Images.Add((new SensorControls.AlarmSensor()).GetControllPictogramm());
            imgList.Images.Add((new SensorControls.OnOffSensor()).GetControllPictogramm());
            imgList.Images.Add((new SensorControls.AnalogSensor()).GetControllPictogramm());
            imgList.Images.Add((new SensorControls.DiscreteControl()).GetControllPictogramm());
            imgList.Images.Add((new SensorControls.AnalogControl()).GetControllPictogramm());
            imgList.Images.Add((new SensorControls.DiscreteControlMBY8()).GetControllPictogramm());

            treeViewControls.ImageList = imgList;
            TreeNode treeNode = new TreeNode("Датчики");
            
            // Child texts come from each kind's GetComponentName. buttonAddElement_Click compares
            // the selected node's text with those same names, so the two must stay identical.
            TreeNode[] childs = new TreeNode[] {
                                                    new System.Windows.Forms.TreeNode(),
                                                    new System.Windows.Forms.TreeNode(),
                                                    new System.Windows.Forms.TreeNode(),
                                                    new System.Windows.Forms.TreeNode(),
                                                    new System.Windows.Forms.TreeNode(),
                                                    new System.Windows.Forms.TreeNode()
                                                };
            childs[0].Text = SensorControls.AlarmSensor.GetComponentName();
            childs[0].ImageIndex = 1;
            childs[0].SelectedImageIndex = 1;
            childs[1].Text = SensorControls.OnOffSensor.GetComponentName();
            childs[1].ImageIndex = 2;
            childs[1].SelectedImageIndex = 2;
            childs[2].Text = SensorControls.AnalogSensor.GetComponentName();
            childs[2].ImageIndex = 3;
            childs[2].SelectedImageIndex = 3; 
            childs[3].Text = SensorControls.DiscreteControl.GetComponentName();
            childs[3].ImageIndex = 4;
            childs[3].SelectedImageIndex = 4;
            childs[4].Text = SensorControls.AnalogControl.GetComponentName();
            childs[4].ImageIndex = 5;
            childs[4].SelectedImageIndex = 5;
            childs[5].Text = SensorControls.DiscreteControlMBY8.GetComponentName();
            childs[5].ImageIndex = 6;
            childs[5].SelectedImageIndex = 6;

            treeNode.ImageIndex = 0;

            for (int i = 0; i < childs.Length; i++)
            {
                treeNode.Nodes.Add(childs[i]);
            }
            treeViewControls.Nodes.Add(treeNode);
            this.Text = "Редактор пультов";
        }

        /// <summary>
        /// Keeps the left tree-and-grid column at a fixed 300 pixels on wide windows and at 35% of
        /// the width otherwise. For example, a width of 800 gives (int)(0.35 * 800) = 280. Other
        /// handlers call it directly with a dummy sender to reapply the width after a pult is shown
        /// or loaded.
        /// </summary>
        private void PultEditorMainForm_Resize(object sender, EventArgs e)
        {
            if (this.Width > 800)
            {
                splitContainer1.Width = 300;
            }
            else
                splitContainer1.Width = (int)(0.35 * this.Width);
        }

        private void MenuFileExit_Click(object sender, EventArgs e)
        {
            // The window closes only after a Yes answer. No leaves everything as it was.
            if (MessageBox.Show("Вы действительно хотите выйти из программы?",
                                "Выход из программы",
                                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {   
                this.Close();
            }
        }

        /// <summary>
        /// Creates an empty simple pult whose elements cannot be moved. The editor then goes into
        /// the state "new, unsaved, no path yet".
        /// </summary>
        private void MenuProjectMakeSimple_Click(object sender, EventArgs e)
        {
            // Only one pult is edited at a time. The user has to close the current one first, and
            // closing goes through the save prompt in MenuFileClose_Click.
            if (HaveEditablePult)
            {
                MessageBox.Show("Для создания нового пульта необходимо сначала сохранить и закрыть текущий редактируемый пульт");
                return;
            }

            // Disposes any pult form still referenced before the field is replaced.
            if (editpult != null)
            {
                editpult.Dispose();
            }
            editpult = new Pults.SimplePult();
            // The pult becomes an MDI child and enters editable mode. Its selection event is
            // hooked so that clicks on the pult or its sensors reach Pult_SelectNewComponent.
            editpult.MdiParent  = this;
            ((IPult)editpult).StartEditableMode();
            ((IPult)editpult).SetIsElementsMoveable(false);
            ((IPult)editpult).SelectNewComponent += new System.EventHandler(this.Pult_SelectNewComponent);
            editpult.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            editpult.ControlBox = false;
            editpult.Show();
            // Reapplies the column width now that a pult window exists.
            PultEditorMainForm_Resize(0, new EventArgs());
            HaveEditablePult = true;
            buttonAddElement.Enabled = true;
            buttonRemoveElement.Enabled = true;
            // A new pult counts as unsaved and has no path, so the first Save asks for a file
            // name.
            EditablePultIsSaved = false;
            LastPathSavedPult = null;
            MenuFileClose.Enabled = true;
            MenuFileSave.Enabled = true;
            MenuFileSaveAs.Enabled = true;
            MenuFileClose.Enabled = false;
            MenuFileClose.Enabled = true;
            // Default sensor numbers start again from 0 for each new pult.
            GlobalSensorNum = 0;
            GlobalAnalogSensorNum = 0;
            this.Text = "Редактор пультов: новый пульт";
        }

        /// <summary>
        /// Receives either the pult form itself or one of its sensor controls and shows it in the
        /// property grid. BrowsableAttributes limits the grid to properties whose CategoryAttribute
        /// matches. A pult therefore shows only its pult-category properties and a sensor only its
        /// sensor-category ones, and properties in any other category stay hidden.
        /// </summary>
        private void Pult_SelectNewComponent(object sender, EventArgs e)
        {
            if (sender is Form)
            {
                propertyGrid1.BrowsableAttributes = new AttributeCollection(
                                                    new CategoryAttribute("Свойства пульта")
                                                   );
            }
            else
            {
                propertyGrid1.BrowsableAttributes = new AttributeCollection(
                                    new CategoryAttribute("Свойства датчика")
                                   );
            }
            propertyGrid1.SelectedObject = sender;

            // Selecting an object only enables Save. It does not mark the pult unsaved; an edit in
            // the grid does that.
            MenuFileSave.Enabled = true;

        }

        /// <summary>
        /// Any value edited in the grid marks the pult unsaved.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            EditablePultIsSaved = false;
            MenuFileSave.Enabled = true;
        }

        private void AddAlarmSensor()
        {
            SensorControls.AlarmSensor AS = new SensorControls.AlarmSensor();
            // The name takes the counter's current value and the counter is incremented
            // afterwards. With the counter at 3, the sensor gets number 3 and the counter becomes
            // 4.
            AS.SetSensorName("Дискретный датчик №" + GlobalSensorNum.ToString());
            GlobalSensorNum++;
            // On a complex pult, where elements can be moved, a new control starts at (20, 20)
            // with a single-line border.
            if (((IPult)editpult).GetPultTypeName() == "Complex")
            {
                AS.SetLocation(new System.Drawing.Point(20, 20));
                AS.BorderStyle = BorderStyle.FixedSingle;
            }
            ((IPult)editpult).AddSensor(AS, typeof(SensorControls.AlarmSensor));
            // EditablePultIsSaved becomes false in buttonAddElement_Click, and Save is switched on.
            MenuFileSave.Enabled = true;            
        }

        /// <summary>
        /// Adds one control of the kind whose tree node is selected. It finds the kind by comparing
        /// the node text with each kind's GetComponentName, and at most one branch matches.
        /// </summary>
        private void buttonAddElement_Click(object sender, EventArgs e)
        {
            // SelectedNode is null when no node has been selected, and nothing is added then.
            if (treeViewControls.SelectedNode == null) return;
            String SelectedNode = treeViewControls.SelectedNode.Text;
            // The pult is marked unsaved before the kind is matched.
            EditablePultIsSaved = false;
            if (SelectedNode == SensorControls.AlarmSensor.GetComponentName())
            {
                AddAlarmSensor(); 
            }
            if (SelectedNode == SensorControls.DiscreteControl.GetComponentName())
            {
                AddDiscreteControlSensor();
            }
            if (SelectedNode == SensorControls.DiscreteControlMBY8.GetComponentName())
            {
                AddDiscreteControl2Sensor();
            }
            if (SelectedNode == SensorControls.OnOffSensor.GetComponentName())
            {
                AddOnOffSensor();
            }
            if (SelectedNode == SensorControls.AnalogSensor.GetComponentName())
            {
                AddAnalogSensor();
            }
            if (SelectedNode == SensorControls.AnalogControl.GetComponentName())
            {
                AddAnalogControl();
            }
            
            // Treats the last sensor in the pult's list as the new one, switches it into edit
            // state and refreshes its displayed value. If the pult has no sensors, it returns.
            IPult p = (IPult)editpult;
            int SensorsCount = p.GetNumsOfSensors();
            if (SensorsCount < 1)
            {
                return;
            }
            ISensor sensor = p.GetSensor(SensorsCount - 1) as ISensor;
            if (sensor != null)
            {
                sensor.IsNowEdit = true;
                sensor.RefreshCurrentValue();
            }
        }

        /// <summary>
        /// Uses GlobalAnalogSensorNum, which analog sensors share. For example, after analog sensor
        /// number 0 the next analog control becomes number 1.
        /// </summary>
        private void AddAnalogControl()
        {
            SensorControls.AnalogControl DC = new SensorControls.AnalogControl();
            DC.SetSensorName("Информ. управл. №" + GlobalAnalogSensorNum.ToString());
            GlobalAnalogSensorNum++;
            if (((IPult)editpult).GetPultTypeName() == "Complex")
            {
                DC.SetLocation(new System.Drawing.Point(20, 20));
                DC.BorderStyle = BorderStyle.FixedSingle;
            }
            ((IPult)editpult).AddSensor(DC, typeof(SensorControls.AnalogControl));
            MenuFileSave.Enabled = true;            
        }

        /// <summary>
        /// Same naming and placement as AddAnalogControl, using the same analog counter.
        /// </summary>
        private void AddAnalogSensor()
        {
            SensorControls.AnalogSensor DC = new SensorControls.AnalogSensor();
            DC.SetSensorName("Аналоговый датчик №" + GlobalAnalogSensorNum.ToString());
            GlobalAnalogSensorNum++;
            if (((IPult)editpult).GetPultTypeName() == "Complex")
            {
                DC.SetLocation(new System.Drawing.Point(20, 20));
                DC.BorderStyle = BorderStyle.FixedSingle;
            }
            ((IPult)editpult).AddSensor(DC, typeof(SensorControls.AnalogSensor));
            MenuFileSave.Enabled = true;            
        }

        /// <summary>
        /// Draws from the same counter as alarm sensors and discrete controls, so numbers in
        /// default names do not repeat across those kinds.
        /// </summary>
        private void AddOnOffSensor()
        {
            SensorControls.OnOffSensor DC = new SensorControls.OnOffSensor();
            DC.SetSensorName("Дискретный датчик №" + GlobalSensorNum.ToString());
            GlobalSensorNum++;
            if (((IPult)editpult).GetPultTypeName() == "Complex")
            {
                DC.SetLocation(new System.Drawing.Point(20, 20));
                DC.BorderStyle = BorderStyle.FixedSingle;
            }
            ((IPult)editpult).AddSensor(DC, typeof(SensorControls.OnOffSensor));
            MenuFileSave.Enabled = true;
        }


        /// <summary>
        /// Discrete controls are numbered from the discrete counter GlobalSensorNum, like alarm and
        /// on/off sensors.
        /// </summary>
        private void AddDiscreteControlSensor()
        {
            SensorControls.DiscreteControl DC = new SensorControls.DiscreteControl();
            DC.SetSensorName("Дискретное управл. №" + GlobalSensorNum.ToString());
            GlobalSensorNum++;
            if (((IPult)editpult).GetPultTypeName() == "Complex")
            {
                DC.SetLocation(new System.Drawing.Point(20, 20));
                DC.BorderStyle = BorderStyle.FixedSingle;
            }
            ((IPult)editpult).AddSensor(DC, typeof(SensorControls.DiscreteControl));
            MenuFileSave.Enabled = true;            
        }

        /// <summary>
        /// Same naming and placement as AddDiscreteControlSensor, including the name prefix, but it
        /// creates the DiscreteControlMBY8 kind.
        /// </summary>
        private void AddDiscreteControl2Sensor()
        {
            SensorControls.DiscreteControlMBY8 DC = new SensorControls.DiscreteControlMBY8();
            DC.SetSensorName("Дискретное управл. №" + GlobalSensorNum.ToString());
            GlobalSensorNum++;
            if (((IPult)editpult).GetPultTypeName() == "Complex")
            {
                DC.SetLocation(new System.Drawing.Point(20, 20));
                DC.BorderStyle = BorderStyle.FixedSingle;
            }
            ((IPult)editpult).AddSensor(DC, typeof(SensorControls.DiscreteControlMBY8));
            MenuFileSave.Enabled = true;
        }

        /// <summary>
        /// Opens a .pfs file in two passes. XML deserialisation of PultDataStruct is used only to
        /// learn PultType, and the pult's own LoadPult then reads the file for its content.
        /// </summary>
        private void MenuFileOpen_Click(object sender, EventArgs e)
        {
            if (HaveEditablePult == false)
            {
                openFileDialog1.Filter = "Файл настроек пульта (Pult File Settings)(*.pfs)|*.pfs";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The title is changed before the file is read.
                    this.Text = "Редактор пультов:" + openFileDialog1.FileName;

                    PultDataStruct pds = new PultDataStruct();
                    XmlSerializer ser = new XmlSerializer(typeof(PultDataStruct));
                    FileInfo fl = new FileInfo(openFileDialog1.FileName);
                    Object deserialobj;
                    // The using block closes the stream before LoadPult opens the same file again.
                    // An exception from Deserialize or from the cast to PultDataStruct is not
                    // caught in this method.
                    using (FileStream stream = fl.OpenRead())
                    {
                        deserialobj = ser.Deserialize(stream);
                    }
                    pds = (PultDataStruct)deserialobj; 
                    // Only the exact value "Simple" gives a simple pult with a fixed 3D border.
                    // Any other value, including null, gives a complex pult with movable elements.
                    if (pds.PultType == "Simple")
                    {
                        editpult = new Pults.SimplePult(); 
                        editpult.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
                    }
                    else
                    {  
                        editpult = new Pults.ComplexPult();
                        editpult.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
                        ((IPult)editpult).SetIsElementsMoveable(true);
                    }
                    fl = null;
                    editpult.MdiParent = this;
                    ((IPult)editpult).StartEditableMode();
                    ((IPult)editpult).SelectNewComponent += new System.EventHandler(this.Pult_SelectNewComponent);
                    PultEditorMainForm_Resize(0, new EventArgs());
                    HaveEditablePult = true;
                    // A loaded pult starts unsaved with no path, so the first Save asks where to
                    // write even though the pult came from disk.
                    EditablePultIsSaved = false;
                    LastPathSavedPult = null;
                    MenuFileClose.Enabled = true;
                    MenuFileSave.Enabled = true;
                    MenuFileSaveAs.Enabled = true;

                    ((IPult)editpult).LoadPult(openFileDialog1.FileName);

                    PultEditorMainForm_Resize(0, new EventArgs());

                    editpult.Show();

                    buttonAddElement.Enabled = true;
                    buttonRemoveElement.Enabled = true;
                }
            }
            else
            {
                // While a pult is open, opening another one is refused with an error box.
                MessageBox.Show("Please close current pattern before opening new pattern!",
                               "Error", 
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Always asks for a path. The path is stored in LastPathSavedPult before the save is
        /// tried, so after a failed save a later Save writes to that same path without asking. A
        /// non-zero result from SavePult counts as failure.
        /// </summary>
        private void MenuFileSaveAs_Click(object sender, EventArgs e)
        {
            saveFileDialog1.Filter = "Файл настроек пульта (Pult File Settings)(*.pfs)|*.pfs";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                LastPathSavedPult = saveFileDialog1.FileName;
                if (((IPult)editpult).SavePult(saveFileDialog1.FileName) != 0)
                {
                    MessageBox.Show("Не удалось сохранить файл настроек",
                                    "проблема!");
                    EditablePultIsSaved = false;
                }
                else 
                {
                    EditablePultIsSaved = true;
                    MenuFileSave.Enabled = false;
                    // The title changes only when the save succeeds.
                    this.Text = "Редактор пультов: "+ LastPathSavedPult;
                    
                }
            }
        }

        /// <summary>
        /// With no stored path this behaves like Save As, except that the title is set before the
        /// save is tried. With a stored path it saves in place, and the title is refreshed whether
        /// or not the save succeeded.
        /// </summary>
        private void MenuFileSave_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the path, flags and menus unchanged.
            if (LastPathSavedPult == null)
            {
                saveFileDialog1.Filter = "Файл настроек пульта (Pult File Settings)(*.pfs)|*.pfs";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    LastPathSavedPult = saveFileDialog1.FileName;
                    this.Text = "Редактор пультов: " +  LastPathSavedPult;
                    if (((IPult)editpult).SavePult(saveFileDialog1.FileName) != 0)
                    {
                        MessageBox.Show("Не удалось сохранить файл настроек",
                                        "проблема!");
                        EditablePultIsSaved = false;
                    }
                    else
                    {
                        EditablePultIsSaved = true;
                        MenuFileSave.Enabled = false;
                    }
                }  
            }
            else
            {
                if (((IPult)editpult).SavePult(LastPathSavedPult) != 0)
                {
                    MessageBox.Show("Не удалось сохранить файл настроек",
                                    "проблема!");
                    EditablePultIsSaved = false;
                }
                else
                {
                    EditablePultIsSaved = true;
                    MenuFileSave.Enabled = false; 
                }
                this.Text = "Редактор пультов: " + LastPathSavedPult;
                
            }
        }  

        /// <summary>
        /// A saved pult closes at once. An unsaved one first asks whether to save. With no pult
        /// open, nothing happens.
        /// </summary>
        private void MenuFileClose_Click(object sender, EventArgs e)
        {
            if (HaveEditablePult)
            {
                if (EditablePultIsSaved)
                {
                    HaveEditablePult = false;
                    buttonAddElement.Enabled = false;
                    buttonRemoveElement.Enabled = false;
                    MenuFileSave.Enabled = false;
                    MenuFileSaveAs.Enabled = false;
                    editpult.Close();
                    editpult = null;
                    this.Text = "Редактор пультов";
                }
                else
                {
                    DialogResult userDialogResult = MessageBox.Show("Вы хотите сохранить файло перед созданием нового пульта?",
                                                                    "Текущий пульт не сохранен",
                                                                    MessageBoxButtons.YesNo);
                    if (userDialogResult == DialogResult.Yes)
                    {
                        // On Yes, it runs Save As and then calls this method again. That second
                        // call takes the saved branch if SavePult returned 0. If the dialog was
                        // cancelled or the save failed, it asks again.
                        MenuFileSaveAs_Click(0, new EventArgs());
                        MenuFileClose_Click(0,new EventArgs());
                        return;
                    }
                    else
                    {
                        // On No, the changes are discarded. Every flag, button and menu is reset
                        // to the empty-editor state, and the grid stops showing objects of the
                        // closed pult.
                        editpult.Close(); 
                        editpult = null;
                        HaveEditablePult = false;
                        buttonAddElement.Enabled = false;
                        buttonRemoveElement.Enabled = false;
                        MenuFileSave.Enabled = false;
                        MenuFileSaveAs.Enabled = false;
                        LastPathSavedPult = null;
                        MenuFileClose.Enabled = false;
                        propertyGrid1.SelectedObject = null;
                        this.Text = "Редактор пультов";
                    }
                }

            }
        }

        /// <summary>
        /// Removes the pult's selected element only when one is selected (index above -1) and the
        /// grid is currently showing a sensor. When the pult form itself is selected, nothing is
        /// removed.
        /// </summary>
        private void buttonRemoveElement_Click(object sender, EventArgs e)
        {
            int num = ((IPult)editpult).GetSelectedElementNum();
            if (num > -1)
            {
                if (propertyGrid1.SelectedObject is ISensor)
                {
                    ((IPult)editpult).RemoveSensor(num);
                }
            }
        }

        /// <summary>
        /// Creates a ComplexPult, which unlike the simple pult has movable elements.
        /// </summary>
        private void MenuProjectMakeComplex_Click_1(object sender, EventArgs e)
        {
            // The same refusal as in the simple variant: the current pult has to be closed first.
            if (HaveEditablePult)
            {
                MessageBox.Show("Для создания нового пульта необходимо сначала сохранить и закрыть текущий редактируемый пульт");
                return;
            }
            // Disposes any pult form still referenced before the field is replaced.
            if (editpult != null)
            {
                editpult.Dispose();
            }
            editpult = new Pults.ComplexPult();
            editpult.MdiParent = this;
            ((IPult)editpult).StartEditableMode();
            ((IPult)editpult).SetIsElementsMoveable(true);
            editpult.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;            
            editpult.ControlBox = false;
            ((IPult)editpult).SelectNewComponent += new System.EventHandler(this.Pult_SelectNewComponent);
            editpult.Show();
            PultEditorMainForm_Resize(0, new EventArgs());
            HaveEditablePult = true;
            buttonAddElement.Enabled = true;
            buttonRemoveElement.Enabled = true;
            EditablePultIsSaved = false;
            LastPathSavedPult = null;
            MenuFileClose.Enabled = true;
            MenuFileSave.Enabled = true;
            MenuFileSaveAs.Enabled = true;
            MenuFileClose.Enabled = false;            
            MenuFileClose.Enabled = true;
            // Default sensor numbers start again from 0 for each new pult.
            GlobalSensorNum = 0;
            GlobalAnalogSensorNum = 0;
            this.Text = "Редактор пультов: новый пульт";
        }

        /// <summary>
        /// Hands the pult's sensors to the modal address-table dialog and writes back what the
        /// dialog returns. Each sensor is put back at its index with its own sensor type. The
        /// address map is then cleared and refilled from the dialog's address list in order. When
        /// no pult exists, nothing happens.
        /// </summary>
        private void EditAdrMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (editpult != null)
            {
                int NumsSensors = ((IPult)editpult).GetNumsOfSensors();
                List<object> sensors = new List<object> ();
                List<int> adrs = new List<int>();
                for (int i = 0; i < NumsSensors; i++)
                {
                    sensors.Add(((IPult)editpult).GetSensor(i));
                }
                // FormTable is reused between calls, so StartInit and UpdateComboBoxData reload it
                // with this pult's sensors before ShowDialog.
                FormTable.ListOfSensors = sensors;
                FormTable.StartInit();
                FormTable.UpdateComboBoxData();
                FormTable.ShowDialog();
                // The results are read back however the dialog was closed, and the pult is then
                // marked unsaved.
                sensors = FormTable.ListOfSensors;
                adrs = FormTable.ListOfAdrs;

                // Each element returned by the dialog is cast to ISensor here, so the list has to
                // hold only sensors.
                for (int i = 0; i < sensors.Count; i++)
                {
                    ((IPult)editpult).ChangeSensorInList(i, sensors[i], ((ISensor)sensors[i]).GetSensorType());
                }
                ((IPult)editpult).ClearMapAdr();
                for (int i = 0; i < adrs.Count; i++)
                {
                    ((IPult)editpult).AddRegToMapAdr(adrs[i], false);
                }
                EditablePultIsSaved = false;
                MenuFileSave.Enabled = true;
            }
        }

        /// <summary>
        /// Runs one script command entered in ScriptForm. Nothing happens unless the dialog reports
        /// IsOk. A result of 0 gives no message; 1 and 2 each show their own error box.
        /// </summary>
        private void MakeCommandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ScriptForm formScript = new ScriptForm();
            formScript.ShowDialog();
            if (formScript.IsOk == true)
            {
                ListScript = formScript.resScript;
                int codeError = AnalysAndMakeScrypt();
                if (codeError == 1)
                {
                    MessageBox.Show("Неизвестный скипт или неверная команда",
                                    "Ошибка выполнения скрипта",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                else 
                    if (codeError == 2)
                    {
                        MessageBox.Show("Ошибка в параметрах",
                                        "Ошибка выполнения скрипта",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
            }
        }

        /// <summary>
        /// Resets ret_code to 1 and then offers the tokens to every verify method. Each method
        /// compares ListScript[0] with its own command words, after lowering the case, and ignores
        /// anything else, so only the matching one acts. For example, "$saac 12" is handled only by
        /// verifySetAllAdrCurScript, which sets 2 and then 0 on success. An empty list keeps 1.
        /// </summary>
        private int AnalysAndMakeScrypt()
        {
            ret_code = 1;
            if (ListScript.Count > 0)
            {
                verifyAddScript();
                verifySetAdrCurZeroScript();
                verifySetAdrMemZeroScript();
                verifySetAllAdrCurScript();
                verifySetAllAdrMemScript();
                verifyRenumBitsAdr();
            }
            // Only a successful command marks the pult unsaved and enables Save.
            if (ret_code == 0)
            {
                EditablePultIsSaved = false;
                MenuFileSave.Enabled = true;
            }
            return ret_code;
                    
        }

        /// <summary>
        /// Handles "$renumbitsadr" or "$rba" followed by a register number. Every AlarmSensor whose
        /// current or memory register equals that number gets a bit index counting up from 0 in
        /// list order, and the address map is rebuilt from the registers that the sensors use.
        /// </summary>
        private void verifyRenumBitsAdr()
        {
            if ((ListScript[0].ToLower() == "$renumbitsadr") || (ListScript[0].ToLower() == "$rba"))
            {
                // Set to 2 as soon as the command is recognised. Only the last statement in the
                // try block turns it into 0, so a missing parameter, a number outside the Int16
                // range or any exception leaves 2.
                ret_code = 2; 
                if (ListScript.Count > 1)
                {
                    try
                    {
                        // Convert.ToInt16 throws FormatException for text such as "abc" and
                        // OverflowException for values such as "40000". The catch below swallows
                        // both.
                        int OldNum = Convert.ToInt16(ListScript[1]);                        
                        int n = ((IPult)editpult).GetNumsOfSensors();
                        List<object> sensors = new List<object>();
                        List<int> adrs = new List<int>();
                        for (int i = 0; i < n; i++)
                        {
                            sensors.Add(((IPult)editpult).GetSensor(i));
                        }
                        // The map starts with the register being renumbered. It then takes every
                        // current and memory register of every sensor, in first-seen order and
                        // without duplicates.
                        adrs.Add(OldNum);
                        // One bit counter is shared by current and memory matches. Take three
                        // alarm sensors: two have current register 5, and the third has both
                        // registers 5. They get bits 0 and 1, then current 2 and memory 3. Once
                        // the counter reaches 15 it stays there, so the 17th and any later matches
                        // all get 15.
                        byte j = 0;
                        // The foreach casts every element to ISensor. A non-sensor element throws
                        // InvalidCastException, which the catch swallows, leaving ret_code at 2.
                        foreach (ISensor sensor in sensors)
                        {
                            // The type must be exactly AlarmSensor, because GetType equality
                            // excludes derived types. Other kinds keep their bits but still add
                            // their registers to the map.
                            if (sensor.GetType() == typeof(SensorControls.AlarmSensor))
                            {
                                if (sensor.GetRegNumCur() == OldNum)
                                {
                                    sensor.SetNumCur(j);
                                    j++; if (j > 15) { j-- ; }
                                }
                                if (sensor.GetRegNumMem() == OldNum)
                                {
                                    sensor.SetNumMem(j);
                                    j++; if (j > 15) { j-- ; }
                                }
                                
                            }
                            if (!adrs.Contains(sensor.GetRegNumCur())) adrs.Add(sensor.GetRegNumCur());
                            if (!adrs.Contains(sensor.GetRegNumMem())) adrs.Add(sensor.GetRegNumMem());
                        }
                        // Each sensor is written back at its own index with its own type, and then
                        // the map is rebuilt. The three other register commands end with the same
                        // write-back-and-rebuild steps.
                        for (int i = 0; i < sensors.Count; i++)
                        {
                            ((IPult)editpult).ChangeSensorInList(i, sensors[i], ((ISensor)sensors[i]).GetSensorType());
                        }
                        
                        ((IPult)editpult).ClearMapAdr();
                        for (int i = 0; i < adrs.Count; i++)
                        {
                            ((IPult)editpult).AddRegToMapAdr(adrs[i], false);
                        }

                        ret_code = 0;

                    }
                    catch
                    {
                    }
                }   
            }
        }

        /// <summary>
        /// Handles "$setalladrcur" or "$saac" followed by an address. It sets the current register
        /// of every sensor of any type to that address, and the map holds that address and the
        /// memory registers.
        /// </summary>
        private void verifySetAllAdrCurScript()
        {
            if ((ListScript[0].ToLower() == "$setalladrcur") || (ListScript[0].ToLower() == "$saac"))
            {
                // Set to 2 once the command is recognised, and turned into 0 only after the whole
                // rewrite succeeds.
                ret_code = 2;
                if (ListScript.Count > 1)
                {
                    try
                    {
                        int NewAdr = Convert.ToInt16(ListScript[1]);
                        
                        int n = ((IPult)editpult).GetNumsOfSensors();
                        List<object> sensors = new List<object>();
                        List<int> adrs = new List<int>();
                        for (int i = 0; i < n; i++)
                        {
                            sensors.Add(((IPult)editpult).GetSensor(i));
                        }
                        // The map gets the new address first, then each memory register once.
                        adrs.Add(NewAdr);
                        // Every sensor of every kind gets the new current register. For example,
                        // "$saac 12" with memory registers 3, 3 and 12 gives the map [12, 3].
                        foreach (ISensor sensor in sensors)
                        {
                                sensor.SetRegNumCur(NewAdr); 
                                if (!adrs.Contains(sensor.GetRegNumMem()))
                                {
                                    adrs.Add(sensor.GetRegNumMem());
                                }
                        }
                        for (int i = 0; i < sensors.Count; i++)
                        {
                            ((IPult)editpult).ChangeSensorInList(i, sensors[i], ((ISensor)sensors[i]).GetSensorType());
                        }
                        
                        ((IPult)editpult).ClearMapAdr();
                        for (int i = 0; i < adrs.Count; i++)
                        {
                            ((IPult)editpult).AddRegToMapAdr(adrs[i], false);
                        }

                        ret_code = 0;

                    }
                    catch
                    {
                    }
                }
            }   
        }

        /// <summary>
        /// Handles "$setalladrmem" or "$saam" followed by an address. It sets the memory register
        /// of every sensor of any type to that address, and the map holds that address and the
        /// current registers.
        /// </summary>
        private void verifySetAllAdrMemScript()
        {
            if ((ListScript[0].ToLower() == "$setalladrmem") || (ListScript[0].ToLower() == "$saam"))
            {
                // Set to 2 once the command is recognised, and turned into 0 only after the whole
                // rewrite succeeds.
                ret_code = 2;
                if (ListScript.Count > 1)
                {
                    try
                    {
                        int NewAdr = Convert.ToInt16(ListScript[1]);
                        
                        int n = ((IPult)editpult).GetNumsOfSensors();
                        List<object> sensors = new List<object>();
                        List<int> adrs = new List<int>();
                        for (int i = 0; i < n; i++)
                        {
                            sensors.Add(((IPult)editpult).GetSensor(i));
                        }
                        adrs.Add(NewAdr);
                        // Every sensor's memory register becomes the new address, and the current
                        // registers of all kinds stay as they are. For example, "$saam 20" with
                        // current registers 1, 2 and 1 gives the map [20, 1, 2].
                        foreach (ISensor sensor in sensors)
                        {
                                sensor.SetRegNumMem(NewAdr);
                                if (!adrs.Contains(sensor.GetRegNumCur()))
                                {
                                    adrs.Add(sensor.GetRegNumCur());
                                }
                        }
                        for (int i = 0; i < sensors.Count; i++)
                        {
                            ((IPult)editpult).ChangeSensorInList(i, sensors[i], ((ISensor)sensors[i]).GetSensorType());
                        }
                        ((IPult)editpult).ClearMapAdr();
                        for (int i = 0; i < adrs.Count; i++)
                        {
                            ((IPult)editpult).AddRegToMapAdr(adrs[i], false);
                        }

                        ret_code = 0;

                    }
                    catch
                    {
                    }
                }
            }   
        }

        /// <summary>
        /// Handles "$setadrmem0", "$setadrmemzero" or "$samz" followed by an address. Only
        /// AlarmSensors whose memory register is 0 are moved to that address. The map is rebuilt
        /// from the registers that the sensors then use.
        /// </summary>
        private void verifySetAdrMemZeroScript()
        {
            if ((ListScript[0].ToLower() == "$setadrmem0") || (ListScript[0].ToLower() == "$setadrmemzero") || (ListScript[0].ToLower() == "$samz"))
            {
                ret_code = 2;
                if (ListScript.Count > 1)
                {
                    try
                    {
                        int NewAdr = Convert.ToInt16(ListScript[1]);
                        int n = ((IPult)editpult).GetNumsOfSensors();
                        List<object> sensors = new List<object>();
                        List<int> adrs = new List<int>();
                        for (int i = 0; i < n; i++)
                        {
                            sensors.Add(((IPult)editpult).GetSensor(i));
                        }
                        // The new address is always first in the map, even when no sensor had
                        // memory register 0.
                        adrs.Add(NewAdr);
                        foreach (ISensor sensor in sensors)
                        {
                            if (sensor.GetType() == typeof(SensorControls.AlarmSensor))
                            {
                                // For example, "$samz 8" with three alarm sensors that have memory
                                // registers 0, 0 and 4 and current register 1: the first two move
                                // to 8, and the map becomes [8, 1, 4].
                                if (sensor.GetRegNumMem() == 0)
                                {
                                    sensor.SetRegNumMem(NewAdr);
                                    if (!adrs.Contains(NewAdr))
                                    {
                                        adrs.Add(NewAdr);
                                    }
                                }
                            }
                            // Registers of every sensor enter the map, including other kinds whose
                            // memory register is still 0.
                            if (!adrs.Contains(sensor.GetRegNumCur())) adrs.Add(sensor.GetRegNumCur());
                            if (!adrs.Contains(sensor.GetRegNumMem())) adrs.Add(sensor.GetRegNumMem());
                        }
                        for (int i = 0; i < sensors.Count; i++)
                        {
                            ((IPult)editpult).ChangeSensorInList(i, sensors[i], ((ISensor)sensors[i]).GetSensorType());
                        }
                        ((IPult)editpult).ClearMapAdr();
                        for (int i = 0; i < adrs.Count; i++)
                        {
                            ((IPult)editpult).AddRegToMapAdr(adrs[i], false);
                        }

                        ret_code = 0;

                    }
                    catch
                    {
                    }
                }
            }   
        }

        /// <summary>
        /// Handles "$setadrcur0", "$setadrcurzero" or "$sacz" followed by an address. Only
        /// AlarmSensors whose current register is 0 are moved to it, and the map is rebuilt in the
        /// same way as the memory variant.
        /// </summary>
        private void verifySetAdrCurZeroScript()
        {
            if ((ListScript[0].ToLower() == "$setadrcur0") || (ListScript[0].ToLower() == "$setadrcurzero") || (ListScript[0].ToLower() == "$sacz"))
            {
                ret_code = 2;
                if (ListScript.Count > 1)
                {
                    try
                    {
                        int NewAdr = Convert.ToInt16(ListScript[1]);
                        int n = ((IPult)editpult).GetNumsOfSensors();
                        List<object> sensors = new List<object>();
                        List<int> adrs = new List<int>();
                        for (int i = 0; i < n; i++)
                        {
                            sensors.Add(((IPult)editpult).GetSensor(i));
                        }
                        // The new address is always first in the map, even when no sensor had
                        // current register 0.
                        adrs.Add(NewAdr);
                        foreach (ISensor sensor in sensors)
                        {
                            if (sensor.GetType() == typeof(SensorControls.AlarmSensor))
                            {
                                // For example, "$sacz 6" with alarm sensors whose current
                                // registers are 0 and 5 and whose memory registers are both 2:
                                // only the first moves to 6, and the map becomes [6, 2, 5].
                                if (sensor.GetRegNumCur() == 0)
                                {
                                    sensor.SetRegNumCur(NewAdr); 
                                    if (!adrs.Contains(NewAdr))
                                    {
                                        adrs.Add(NewAdr);
                                    }
                                }
                            }
                            if (!adrs.Contains(sensor.GetRegNumCur())) adrs.Add(sensor.GetRegNumCur());
                            if (!adrs.Contains(sensor.GetRegNumMem())) adrs.Add(sensor.GetRegNumMem());
                        }
                        for (int i = 0; i < sensors.Count; i++)
                        {
                            ((IPult)editpult).ChangeSensorInList(i, sensors[i], ((ISensor)sensors[i]).GetSensorType());
                        }
                        ((IPult)editpult).ClearMapAdr();
                        for (int i = 0; i < adrs.Count; i++)
                        {
                            ((IPult)editpult).AddRegToMapAdr(adrs[i], false);
                        }

                        ret_code = 0;

                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Handles "$add as &lt;count&gt;", which adds that many alarm sensors, and "$add as
        /// &lt;words&gt;", which adds one alarm sensor named by the words. "$add" without "as" and
        /// a third token leaves ret_code at 2.
        /// </summary>
        private void verifyAddScript()
        {
            if (ListScript[0].ToLower() == "$add")
            {
                ret_code = 2;
                if ((ListScript.Count > 1) && (ListScript[1].ToLower() == "as"))
                {
                    if (ListScript.Count > 2)
                    {
                        try
                        {
                            int num = Convert.ToInt16(ListScript[2]);
                            // A count above 32 only shows an error box. ret_code still becomes 0,
                            // so no second message follows. A count of zero or below adds nothing
                            // and also returns 0.
                            if (num < 33)
                            {
                                // The limit is checked on each pass. For example, "$add as 5" with
                                // the counter at 30 adds numbers 30 and 31 and then shows the
                                // error box three times.
                                for (int i = 0; i < num; i++)
                                {
                                    // The limit is 32, which means numbers 0..31.
                                    if (GlobalSensorNum < 32)
                                    {
                                        SensorControls.AlarmSensor sens = new SensorControls.AlarmSensor();
                                        // The name takes the counter's value before the increment.
                                        // With the counter at 3, "$add as 2" adds numbers 3 and 4
                                        // and leaves the counter at 5.
                                        sens.SetSensorName("Аварийный датчик №" + GlobalSensorNum.ToString());
                                        GlobalSensorNum++;
                                        if (((IPult)editpult).GetPultTypeName() == "Complex")
                                        {
                                            sens.SetLocation(new System.Drawing.Point(20, 20));
                                            sens.BorderStyle = BorderStyle.FixedSingle;
                                        }
                                        ((IPult)editpult).AddSensor(sens, typeof(SensorControls.AlarmSensor));
                                        MenuFileSave.Enabled = true; 
                                    }
                                    else
                                    {
                                        MessageBox.Show("Пульт не может содержать более 32-х дискретных датчиков",
                                                        "Ошибка добавления датчиков",
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else
                            {
                                MessageBox.Show("Пульт не может содержать более 32-х дискретных датчиков",
                                "Ошибка выполнения скрипта",
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Error);
                            }
                            ret_code = 0;
                        }
                        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                        {
                            // This branch also runs when the count is numeric but outside the
                            // Int16 range; the number's text then becomes the sensor name. Any
                            // other error leaves ret_code at 2.
                            if (GlobalSensorNum < 32)
                            {
                                SensorControls.AlarmSensor sens;
                                if (ListScript.Count > 2)
                                {
                                    // In this branch the counter is incremented even though the
                                    // name does not use it, so named sensors still count toward
                                    // the 32 limit.
                                    GlobalSensorNum++;   
                                    String sensName = "";
                                    // Tokens from index 2 on are joined with no separator. For
                                    // example, "$add as main pump" names the sensor "mainpump".
                                    for (int i = 2; i < ListScript.Count; i++)
                                    {
                                        sensName = sensName + ListScript[i];
                                    }
                                    sens = new SensorControls.AlarmSensor();
                                    sens.SetSensorName(sensName);
                                    
                                }
                                else
                                {
                                    // Here the counter is incremented before the name is built.
                                    // With the counter at 3, the sensor is named number 4.
                                    GlobalSensorNum++; 
                                    sens = new SensorControls.AlarmSensor();
                                    sens.SetSensorName("Аварийный датчик №" + GlobalSensorNum.ToString());
                                }
                                
                                if (((IPult)editpult).GetPultTypeName() == "Complex")
                                {
                                    sens.SetLocation(new System.Drawing.Point(20, 20));
                                    sens.BorderStyle = BorderStyle.FixedSingle;
                                }
                                ((IPult)editpult).AddSensor(sens, typeof(SensorControls.AlarmSensor));
                                MenuFileSave.Enabled = true;
                                ret_code = 0;
                            }
                            else
                            {
                                // When the limit is already reached, ret_code stays 2, so the
                                // caller also shows its parameter error after this box.
                                MessageBox.Show("Пульт не может содержать более 32-х дискретных датчиков",
                                                "Ошибка добавления датчиков",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            using (System.IO.StreamWriter text = new StreamWriter(@"c:\a.txt"))
            {}
        }

        /// <summary>
        /// Clears the list first so that repeated runs do not pile up; with no pult open, the list
        /// stays empty. Errors are listed before warnings. The closing line depends only on the
        /// error count, so warnings alone still end in the success line.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            listBoxValidating.Items.Clear();
            if (editpult == null)
            {
                return;
            }
            listBoxValidating.Items.Add("Start Validating...");
            List<string> errors = ((IPult)editpult).ValidateErrors();
            List<string> warnings = ((IPult)editpult).ValidateWarnings();
            foreach (string error in errors)
            {
                listBoxValidating.Items.Add(error);
            }
            foreach (string warning in warnings)
            {
                listBoxValidating.Items.Add(warning);
            }
            if (errors.Count > 0)
            {
                listBoxValidating.Items.Add("Finish validating with errors");
            }
            else
            {
                listBoxValidating.Items.Add("Finish validating ok!");
            }
        }

    }
}
