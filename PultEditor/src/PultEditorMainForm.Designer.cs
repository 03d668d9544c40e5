namespace PultEditor
{
    partial class PultEditorMainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PultEditorMainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.ProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuProjectMakeSimple = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuProjectMakeComplex = new System.Windows.Forms.ToolStripMenuItem();
            this.EditAdrMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MakeCommandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonAddElement = new System.Windows.Forms.Button();
            this.buttonRemoveElement = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewControls = new System.Windows.Forms.TreeView();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.listBoxValidating = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnValidate = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.ProjectToolStripMenuItem,
            this.HelpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(792, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuFileOpen,
            this.MenuFileSave,
            this.MenuFileSaveAs,
            this.MenuFileClose,
            this.toolStripSeparator1,
            this.MenuFileExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.fileToolStripMenuItem.Text = "Файл";
            // 
            // MenuFileOpen
            // 
            this.MenuFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("MenuFileOpen.Image")));
            this.MenuFileOpen.Name = "MenuFileOpen";
            this.MenuFileOpen.Size = new System.Drawing.Size(162, 22);
            this.MenuFileOpen.Text = "Открыть..";
            this.MenuFileOpen.Click += new System.EventHandler(this.MenuFileOpen_Click);
            // 
            // MenuFileSave
            // 
            this.MenuFileSave.Image = global::PultEditor.Properties.Resources.disk_blue;
            this.MenuFileSave.Name = "MenuFileSave";
            this.MenuFileSave.Size = new System.Drawing.Size(162, 22);
            this.MenuFileSave.Text = "Сохранить";
            this.MenuFileSave.Click += new System.EventHandler(this.MenuFileSave_Click);
            // 
            // MenuFileSaveAs
            // 
            this.MenuFileSaveAs.Image = global::PultEditor.Properties.Resources.disk_blue;
            this.MenuFileSaveAs.Name = "MenuFileSaveAs";
            this.MenuFileSaveAs.Size = new System.Drawing.Size(162, 22);
            this.MenuFileSaveAs.Text = "Сохранить как...";
            this.MenuFileSaveAs.Click += new System.EventHandler(this.MenuFileSaveAs_Click);
            // 
            // MenuFileClose
            // 
            this.MenuFileClose.Name = "MenuFileClose";
            this.MenuFileClose.Size = new System.Drawing.Size(162, 22);
            this.MenuFileClose.Text = "Закрыть";
            this.MenuFileClose.Click += new System.EventHandler(this.MenuFileClose_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // MenuFileExit
            // 
            this.MenuFileExit.Image = ((System.Drawing.Image)(resources.GetObject("MenuFileExit.Image")));
            this.MenuFileExit.Name = "MenuFileExit";
            this.MenuFileExit.Size = new System.Drawing.Size(162, 22);
            this.MenuFileExit.Text = "Выход...";
            this.MenuFileExit.Click += new System.EventHandler(this.MenuFileExit_Click);
            // 
            // ProjectToolStripMenuItem
            // 
            this.ProjectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuProjectMakeSimple,
            this.MenuProjectMakeComplex,
            this.EditAdrMapToolStripMenuItem,
            this.MakeCommandToolStripMenuItem});
            this.ProjectToolStripMenuItem.Name = "ProjectToolStripMenuItem";
            this.ProjectToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.ProjectToolStripMenuItem.Text = "Проект";
            // 
            // MenuProjectMakeSimple
            // 
            this.MenuProjectMakeSimple.Image = ((System.Drawing.Image)(resources.GetObject("MenuProjectMakeSimple.Image")));
            this.MenuProjectMakeSimple.Name = "MenuProjectMakeSimple";
            this.MenuProjectMakeSimple.Size = new System.Drawing.Size(206, 22);
            this.MenuProjectMakeSimple.Text = "Создать простой пульт";
            this.MenuProjectMakeSimple.Click += new System.EventHandler(this.MenuProjectMakeSimple_Click);
            // 
            // MenuProjectMakeComplex
            // 
            this.MenuProjectMakeComplex.Image = ((System.Drawing.Image)(resources.GetObject("MenuProjectMakeComplex.Image")));
            this.MenuProjectMakeComplex.Name = "MenuProjectMakeComplex";
            this.MenuProjectMakeComplex.Size = new System.Drawing.Size(206, 22);
            this.MenuProjectMakeComplex.Text = "Создать сложный пульт";
            this.MenuProjectMakeComplex.Click += new System.EventHandler(this.MenuProjectMakeComplex_Click_1);
            // 
            // EditAdrMapToolStripMenuItem
            // 
            this.EditAdrMapToolStripMenuItem.Name = "EditAdrMapToolStripMenuItem";
            this.EditAdrMapToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.EditAdrMapToolStripMenuItem.Text = "Адресное пространство";
            this.EditAdrMapToolStripMenuItem.Click += new System.EventHandler(this.EditAdrMapToolStripMenuItem_Click);
            // 
            // MakeCommandToolStripMenuItem
            // 
            this.MakeCommandToolStripMenuItem.Name = "MakeCommandToolStripMenuItem";
            this.MakeCommandToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.MakeCommandToolStripMenuItem.Text = "Выполнить команду";
            this.MakeCommandToolStripMenuItem.Click += new System.EventHandler(this.MakeCommandToolStripMenuItem_Click);
            // 
            // HelpToolStripMenuItem
            // 
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.toolStripMenuItem5});
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            this.HelpToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.HelpToolStripMenuItem.Text = "Справка";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Image = global::PultEditor.Properties.Resources.help2;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(237, 22);
            this.toolStripMenuItem4.Text = "Как работать с программой...";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(237, 22);
            this.toolStripMenuItem5.Text = "О программе..";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusText});
            this.statusStrip1.Location = new System.Drawing.Point(0, 430);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(792, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // StatusText
            // 
            this.StatusText.Name = "StatusText";
            this.StatusText.Size = new System.Drawing.Size(118, 17);
            this.StatusText.Text = "toolStripStatusLabel1";
            // 
            // buttonAddElement
            // 
            this.buttonAddElement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.buttonAddElement.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddElement.Image = global::PultEditor.Properties.Resources.node_add;
            this.buttonAddElement.Location = new System.Drawing.Point(4, 12);
            this.buttonAddElement.Name = "buttonAddElement";
            this.buttonAddElement.Size = new System.Drawing.Size(139, 25);
            this.buttonAddElement.TabIndex = 0;
            this.buttonAddElement.Text = "Добавить элемент";
            this.buttonAddElement.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddElement.UseVisualStyleBackColor = false;
            this.buttonAddElement.Click += new System.EventHandler(this.buttonAddElement_Click);
            // 
            // buttonRemoveElement
            // 
            this.buttonRemoveElement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.buttonRemoveElement.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonRemoveElement.Image = global::PultEditor.Properties.Resources.node_delete;
            this.buttonRemoveElement.Location = new System.Drawing.Point(148, 12);
            this.buttonRemoveElement.Name = "buttonRemoveElement";
            this.buttonRemoveElement.Size = new System.Drawing.Size(139, 25);
            this.buttonRemoveElement.TabIndex = 1;
            this.buttonRemoveElement.Text = "Удалить элемент";
            this.buttonRemoveElement.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRemoveElement.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRemoveElement.UseCompatibleTextRendering = true;
            this.buttonRemoveElement.UseVisualStyleBackColor = false;
            this.buttonRemoveElement.Click += new System.EventHandler(this.buttonRemoveElement_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewControls);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Size = new System.Drawing.Size(224, 406);
            this.splitContainer1.SplitterDistance = 175;
            this.splitContainer1.TabIndex = 4;
            // 
            // treeViewControls
            // 
            this.treeViewControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewControls.Location = new System.Drawing.Point(0, 0);
            this.treeViewControls.Name = "treeViewControls";
            this.treeViewControls.Size = new System.Drawing.Size(224, 175);
            this.treeViewControls.TabIndex = 1;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(224, 227);
            this.propertyGrid1.TabIndex = 1;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(224, 230);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(568, 200);
            this.panel1.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listBoxValidating);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 44);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(568, 156);
            this.panel2.TabIndex = 3;
            // 
            // listBoxValidating
            // 
            this.listBoxValidating.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxValidating.FormattingEnabled = true;
            this.listBoxValidating.Location = new System.Drawing.Point(0, 0);
            this.listBoxValidating.Name = "listBoxValidating";
            this.listBoxValidating.Size = new System.Drawing.Size(568, 156);
            this.listBoxValidating.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonAddElement);
            this.groupBox1.Controls.Add(this.btnValidate);
            this.groupBox1.Controls.Add(this.buttonRemoveElement);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(568, 44);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // btnValidate
            // 
            this.btnValidate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnValidate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnValidate.Image = global::PultEditor.Properties.Resources.check2;
            this.btnValidate.Location = new System.Drawing.Point(294, 12);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(139, 25);
            this.btnValidate.TabIndex = 1;
            this.btnValidate.Text = " Проверить пульт";
            this.btnValidate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnValidate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnValidate.UseCompatibleTextRendering = true;
            this.btnValidate.UseVisualStyleBackColor = false;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // PultEditorMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 452);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 480);
            this.Name = "PultEditorMainForm";
            this.Text = "Редактор пультов";
            this.Resize += new System.EventHandler(this.PultEditorMainForm_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem MenuFileSave;
        private System.Windows.Forms.ToolStripMenuItem MenuFileClose;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel StatusText;
        private System.Windows.Forms.ToolStripMenuItem MenuFileSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem MenuFileExit;
        private System.Windows.Forms.ToolStripMenuItem ProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuProjectMakeSimple;
        private System.Windows.Forms.ToolStripMenuItem MenuProjectMakeComplex;
        private System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.Button buttonAddElement;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button buttonRemoveElement;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeViewControls;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem EditAdrMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MakeCommandToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ListBox listBoxValidating;
    }
}
