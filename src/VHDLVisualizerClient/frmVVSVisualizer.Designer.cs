namespace VHDLVisualizerClient
{
    partial class frmVVSVisualizer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openVHDLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportSelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optimalizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.branchPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.simulateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ghdlSimulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gTKWaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setToolsPathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelPropertyBar = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.listBox1 = new System.Windows.Forms.ListBox();



            this.tabMagnifier = new System.Windows.Forms.TabPage();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.stamper1 = new Netron.GraphLib.UI.Stamper();



            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.listBox2 = new System.Windows.Forms.ListBox();

            this.label3 = new System.Windows.Forms.Label();

            this.btnSetWLibrary = new System.Windows.Forms.Button();

            this.txtWorkLibrary = new System.Windows.Forms.TextBox();

            this.lblWorkLibrary = new System.Windows.Forms.Label();

            this.panel3 = new System.Windows.Forms.Panel();

            this.btnRemoveLibrary = new System.Windows.Forms.Button();

            this.btnAddLibrary = new System.Windows.Forms.Button();

            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.panel4 = new System.Windows.Forms.Panel();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel5 = new System.Windows.Forms.Panel();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.graphControl1 = new Netron.GraphLib.UI.GraphControl();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelPropertyBar.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabMagnifier.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(693, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openVHDLToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveToolStripMenuItem,
            this.toolStripSeparator3,
            this.exportToolStripMenuItem,
            this.exportSelToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openVHDLToolStripMenuItem
            // 
            this.openVHDLToolStripMenuItem.Name = "openVHDLToolStripMenuItem";
            this.openVHDLToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.openVHDLToolStripMenuItem.Text = "Open File";
            this.openVHDLToolStripMenuItem.Click += new System.EventHandler(this.openVHDLToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 22);
            this.toolStripMenuItem1.Text = "Open xVHDL";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Enabled = false;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(146, 6);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Enabled = false;
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.exportToolStripMenuItem.Text = "E&xport";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // exportSelToolStripMenuItem
            // 
            this.exportSelToolStripMenuItem.Enabled = false;
            this.exportSelToolStripMenuItem.Name = "exportSelToolStripMenuItem";
            this.exportSelToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.exportSelToolStripMenuItem.Text = "Ex&port selected";
            this.exportSelToolStripMenuItem.Click += new System.EventHandler(this.exportSelToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(146, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optimalizeToolStripMenuItem,
            this.branchPointsToolStripMenuItem,
            this.settingsToolStripMenuItem1,
            this.toolStripSeparator2,
            this.simulateToolStripMenuItem,
            this.ghdlSimulationToolStripMenuItem,
            this.gTKWaveToolStripMenuItem,
            this.setToolsPathToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // optimalizeToolStripMenuItem
            // 
            this.optimalizeToolStripMenuItem.Name = "optimalizeToolStripMenuItem";
            this.optimalizeToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.optimalizeToolStripMenuItem.Text = "&Optimalize";
            this.optimalizeToolStripMenuItem.Click += new System.EventHandler(this.optimalizeToolStripMenuItem_Click);
            // 
            // branchPointsToolStripMenuItem
            // 
            this.branchPointsToolStripMenuItem.Name = "branchPointsToolStripMenuItem";
            this.branchPointsToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.branchPointsToolStripMenuItem.Text = "&Branch Points";
            this.branchPointsToolStripMenuItem.Click += new System.EventHandler(this.branchPointsToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(143, 22);
            this.settingsToolStripMenuItem1.Text = "&Settings";
            this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(140, 6);
            // 
            // simulateToolStripMenuItem
            // 
            this.simulateToolStripMenuItem.Name = "simulateToolStripMenuItem";
            this.simulateToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.simulateToolStripMenuItem.CheckOnClick = true;
            this.simulateToolStripMenuItem.Text = "Simulate";
            this.simulateToolStripMenuItem.CheckedChanged += new System.EventHandler(this.simulateToolStripMenuItem_CheckedChanged);
            // 
            // ghdlSimulationToolStripMenuItem
            // 
            this.ghdlSimulationToolStripMenuItem.Name = "ghdlSimulationToolStripMenuItem";
            this.ghdlSimulationToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.ghdlSimulationToolStripMenuItem.Text = "GHDL Simulation";
            this.ghdlSimulationToolStripMenuItem.Click += new System.EventHandler(this.ghdlSimulationToolStripMenuItem_Click);
            // 
            // gTKWaveToolStripMenuItem
            // 
            this.gTKWaveToolStripMenuItem.Name = "gTKWaveToolStripMenuItem";
            this.gTKWaveToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.gTKWaveToolStripMenuItem.Text = "GTKWave";
            this.gTKWaveToolStripMenuItem.Click += new System.EventHandler(this.gTKWaveToolStripMenuItem_Click);
            // 
            // setToolsPathToolStripMenuItem
            // 
            this.setToolsPathToolStripMenuItem.Name = "setToolsPathToolStripMenuItem";
            this.setToolsPathToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.setToolsPathToolStripMenuItem.Text = "Set Tools Path";
            this.setToolsPathToolStripMenuItem.Click += new System.EventHandler(this.setToolsPathToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(103, 22);
            this.aboutToolStripMenuItem1.Text = "&About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 423);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(693, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(0, 17);
            // 
            // panelPropertyBar
            // 
            this.panelPropertyBar.Controls.Add(this.tabControl1);
            this.panelPropertyBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelPropertyBar.Location = new System.Drawing.Point(404, 24);
            this.panelPropertyBar.Name = "panelPropertyBar";
            this.panelPropertyBar.Size = new System.Drawing.Size(289, 399);
            this.panelPropertyBar.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabMagnifier);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(289, 399);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.SizeChanged += new System.EventHandler(this.tabControl1_SizeChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.listBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(281, 373);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "Architectures";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // listBox1
            // 
            this.listBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new System.Drawing.Point(3, 3);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(275, 367);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // tabMagnifier
            // 
            this.tabMagnifier.Controls.Add(this.numericUpDown1);
            this.tabMagnifier.Controls.Add(this.stamper1);
            this.tabMagnifier.Location = new System.Drawing.Point(4, 22);
            this.tabMagnifier.Name = "tabMagnifier";
            this.tabMagnifier.Padding = new System.Windows.Forms.Padding(3);
            this.tabMagnifier.Size = new System.Drawing.Size(281, 373);
            this.tabMagnifier.TabIndex = 0;
            this.tabMagnifier.Text = "Zoom";
            this.tabMagnifier.UseVisualStyleBackColor = true;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.numericUpDown1.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown1.Location = new System.Drawing.Point(3, 350);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(275, 20);
            this.numericUpDown1.TabIndex = 1;
            this.numericUpDown1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // stamper1
            // 
            this.stamper1.AutoScroll = true;
            this.stamper1.Location = new System.Drawing.Point(0, 0);
            this.stamper1.Name = "stamper1";
            this.stamper1.Size = new System.Drawing.Size(224, 248);
            this.stamper1.TabIndex = 2;
            this.stamper1.Zoom = 0.2F;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.listBox2);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.btnSetWLibrary);
            this.tabPage2.Controls.Add(this.txtWorkLibrary);
            this.tabPage2.Controls.Add(this.lblWorkLibrary);
            this.tabPage2.Controls.Add(this.panel3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(281, 373);
            this.tabPage2.TabIndex = 2;
            this.tabPage2.Text = "Libraries";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // listBox2
            // 
            this.listBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(3, 72);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(275, 272);
            this.listBox2.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(3, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Libraries:";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // btnSetWLibrary
            // 
            this.btnSetWLibrary.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSetWLibrary.Location = new System.Drawing.Point(3, 36);
            this.btnSetWLibrary.Name = "btnSetWLibrary";
            this.btnSetWLibrary.Size = new System.Drawing.Size(275, 23);
            this.btnSetWLibrary.TabIndex = 5;
            this.btnSetWLibrary.Text = "Set Working Library";
            this.btnSetWLibrary.UseVisualStyleBackColor = true;
            this.btnSetWLibrary.Click += new System.EventHandler(this.btnSetWLibrary_Click);
            // 
            // txtWorkLibrary
            // 
            this.txtWorkLibrary.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtWorkLibrary.Location = new System.Drawing.Point(3, 16);
            this.txtWorkLibrary.Name = "txtWorkLibrary";
            this.txtWorkLibrary.Size = new System.Drawing.Size(275, 20);
            this.txtWorkLibrary.TabIndex = 4;
            // 
            // lblWorkLibrary
            // 
            this.lblWorkLibrary.AutoSize = true;
            this.lblWorkLibrary.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWorkLibrary.Location = new System.Drawing.Point(3, 3);
            this.lblWorkLibrary.Name = "lblWorkLibrary";
            this.lblWorkLibrary.Size = new System.Drawing.Size(67, 13);
            this.lblWorkLibrary.TabIndex = 3;
            this.lblWorkLibrary.Text = "WorkLibrary:";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnRemoveLibrary);
            this.panel3.Controls.Add(this.btnAddLibrary);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(3, 344);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(275, 26);
            this.panel3.TabIndex = 1;
            // 
            // btnRemoveLibrary
            // 
            this.btnRemoveLibrary.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnRemoveLibrary.Location = new System.Drawing.Point(200, 0);
            this.btnRemoveLibrary.Name = "btnRemoveLibrary";
            this.btnRemoveLibrary.Size = new System.Drawing.Size(75, 26);
            this.btnRemoveLibrary.TabIndex = 1;
            this.btnRemoveLibrary.Text = "Remove";
            this.btnRemoveLibrary.UseVisualStyleBackColor = true;
            this.btnRemoveLibrary.Click += new System.EventHandler(this.btnRemoveLibrary_Click);
            // 
            // btnAddLibrary
            // 
            this.btnAddLibrary.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnAddLibrary.Location = new System.Drawing.Point(0, 0);
            this.btnAddLibrary.Name = "btnAddLibrary";
            this.btnAddLibrary.Size = new System.Drawing.Size(75, 26);
            this.btnAddLibrary.TabIndex = 0;
            this.btnAddLibrary.Text = "Add";
            this.btnAddLibrary.UseVisualStyleBackColor = true;
            this.btnAddLibrary.Click += new System.EventHandler(this.btnAddLibrary_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.propertyGrid1);
            this.tabPage3.Controls.Add(this.panel4);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(281, 373);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = "Properties";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(3, 3);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(275, 347);
            this.propertyGrid1.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.checkBox2);
            this.panel4.Controls.Add(this.checkBox1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(3, 350);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(275, 20);
            this.panel4.TabIndex = 1;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Dock = System.Windows.Forms.DockStyle.Right;
            this.checkBox2.Enabled = false;
            this.checkBox2.Location = new System.Drawing.Point(190, 0);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(85, 20);
            this.checkBox2.TabIndex = 2;
            this.checkBox2.Text = "Snap to Grid";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkBox1.Enabled = false;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(75, 20);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "Show Grid";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.listView1);
            this.tabPage4.Controls.Add(this.panel5);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(281, 373);
            this.tabPage4.TabIndex = 4;
            this.tabPage4.Text = "Simulation";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(3, 3);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(275, 321);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Port";
            this.columnHeader1.Width = 105;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 200;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.textBox2);
            this.panel5.Controls.Add(this.label4);
            this.panel5.Controls.Add(this.label2);
            this.panel5.Controls.Add(this.checkBox3);
            this.panel5.Controls.Add(this.comboBox1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(3, 324);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(275, 46);
            this.panel5.TabIndex = 3;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(164, 27);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(111, 20);
            this.textBox2.TabIndex = 7;
            this.textBox2.Text = "1us";
            this.textBox2.Leave += new System.EventHandler(this.textBox2_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(80, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Simulate (time):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(105, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Time (ns):";
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkBox3.Location = new System.Drawing.Point(0, 0);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(74, 46);
            this.checkBox3.TabIndex = 4;
            this.checkBox3.Text = "advanced";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormatString = "N0";
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(164, 0);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(111, 21);
            this.comboBox1.TabIndex = 3;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(401, 24);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 399);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "xml files (*.xml)|*.xml|VHDL files (*.vhdl)|*.vhdl|All files (*.*)|*.*";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "jpeg (*.jpg)|*.jpg";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(401, 22);
            this.panel2.TabIndex = 10;
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(99, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(271, 20);
            this.textBox1.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "EntityInstanceTree:";
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Right;
            this.button1.Location = new System.Drawing.Point(370, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(31, 22);
            this.button1.TabIndex = 10;
            this.button1.Text = "<<";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 46);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(401, 377);
            this.panel1.TabIndex = 11;
            // 
            // graphControl1
            // 
            this.graphControl1.AllowAddConnection = true;
            this.graphControl1.AllowAddShape = true;
            this.graphControl1.AllowDeleteShape = true;
            this.graphControl1.AllowDrop = true;
            this.graphControl1.AllowMoveShape = true;
            this.graphControl1.AutomataPulse = 10;
            this.graphControl1.AutoScroll = true;
            this.graphControl1.BackgroundColor = System.Drawing.Color.White;
            this.graphControl1.BackgroundImagePath = null;
            this.graphControl1.BackgroundType = Netron.GraphLib.CanvasBackgroundType.Solid;
            this.graphControl1.DefaultConnectionEnd = Netron.GraphLib.ConnectionEnd.Arrow;
            this.graphControl1.DefaultConnectionPath = "Default";
            this.graphControl1.DoTrack = false;
            this.graphControl1.EnableContextMenu = true;
            this.graphControl1.EnableLayout = false;
            this.graphControl1.EnableToolTip = true;
            this.graphControl1.FileName = null;
            this.graphControl1.GradientBottom = System.Drawing.Color.White;
            this.graphControl1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.graphControl1.GradientTop = System.Drawing.Color.LightSteelBlue;
            this.graphControl1.GraphLayoutAlgorithm = Netron.GraphLib.GraphLayoutAlgorithms.Hierarchical;
            this.graphControl1.GridSize = 20;
            this.graphControl1.IsTestBench = false;
            this.graphControl1.Location = new System.Drawing.Point(0, 0);
            this.graphControl1.MaxConY = -1F;
            this.graphControl1.MaxHeight = 20F;
            this.graphControl1.Name = "graphControl1";
            this.graphControl1.RestrictToCanvas = true;
            this.graphControl1.ShowAutomataController = false;
            this.graphControl1.ShowGrid = false;
            this.graphControl1.Size = new System.Drawing.Size(0, 0);
            this.graphControl1.Snap = false;
            this.graphControl1.TabIndex = 12;
            this.graphControl1.Zoom = 1F;
            // 
            // frmVVSVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 445);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.graphControl1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelPropertyBar);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmVVSVisualizer";
            this.Text = "VVS Visualizer v1.0";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmVHDLVisualizer_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelPropertyBar.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabMagnifier.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Xml.Linq.XDocument xmlVhdlProject = null;
        private System.Xml.Linq.XDocument xmlVerilogProject = null;

        private System.Collections.Generic.List<ArchVnorenie> archvnorenia = new System.Collections.Generic.List<ArchVnorenie>();
        private VHDLShapesLibrary.DominoExtensionMethods dem;
        private System.Collections.Generic.List<Library> libraries = new System.Collections.Generic.List<Library>();
        private string workingLibrary = "";

        private int visibleDesignIndex = -1;
        private System.Collections.Generic.List<Design> designs = new System.Collections.Generic.List<Design>();
        private bool isVerilog = false;
        private bool entitymovingdblclick = false;
        private InputMB portinput;
        private int simulDesignIndex = -1; //index designu kde spustam simulaciu, aby sa pri klikani zvlaj nemenili hracie plochy
        private SimulationVal simul;
        private bool IsGHDLSim = false;
        private string selectedsignal = "";
        private GhdlSim gs;
        private string ghdlpath = "";
        private string gtkwavepath = "";
        private GHDL ghdlPathForm;
        private System.Collections.Generic.List<GhdlSim.Signal> hodnoty_vstupov = new System.Collections.Generic.List<GhdlSim.Signal>();
        private bool gs_exited;
        private bool w_zobraz = true;
        private Wave w = new Wave();
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Panel panelPropertyBar;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabMagnifier;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        public System.Windows.Forms.ListView listView1;
        private Netron.GraphLib.UI.Stamper stamper1;
        private System.Windows.Forms.ToolStripMenuItem openVHDLToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private Netron.GraphLib.UI.GraphControl graphControl1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnAddLibrary;
        private System.Windows.Forms.Button btnRemoveLibrary;
        private System.Windows.Forms.Label lblWorkLibrary;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnSetWLibrary;
        private System.Windows.Forms.TextBox txtWorkLibrary;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optimalizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem branchPointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportSelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.ToolStripMenuItem simulateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ghdlSimulationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setToolsPathToolStripMenuItem;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem gTKWaveToolStripMenuItem;
    }
}
