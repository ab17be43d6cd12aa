/*
 * Main window that turns VHDL or Verilog sources, or a saved XML project, into one hidden
 * GraphControl canvas per architecture inside panel1, and shows the canvas picked in listBox1.
 * From there the user can drill into instances, zoom, export images, save layouts and simulate
 * port values. The designs list, listBox1 items and canvases share one index: visibleDesignIndex
 * marks the shown canvas and simulDesignIndex marks the design whose values fill listView1.
 * isVerilog, set from the first opened file, decides whether the handlers that branch on it use
 * VhdlProject or VerilogProject. Simulation runs either on the local SimulationVal model or
 * through GHDL, which writes a testbench, runs GhdlSim and reads back a VCD.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Netron;

using Netron.GraphLib.UI;
using Netron.GraphLib;
using Netron.GraphLib.BasicShapes;
using System.Xml.Linq;
using VHDLShapesLibrary;
using System.Threading;
using System.IO;

namespace VHDLVisualizerClient
{
    public partial class frmVVSVisualizer : Form
    {
        /// <summary>
        /// Only builds the controls laid out in InitializeComponent; the helpers, tool paths and
        /// extra handlers are set up in the Load handler.
        /// </summary>
        public frmVVSVisualizer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the shared helpers and loads the tool paths. txtWorkLibrary is prefilled with
        /// "work", but workingLibrary keeps its empty initial value until Set Working Library is
        /// clicked, and that field is what the next open passes for the user's own files.
        /// </summary>
        private void frmVHDLVisualizer_Load(object sender, EventArgs e)
        {
            // The canvas placed on the form at layout time is hidden; each design gets its own
            // canvas from NewGraphControl instead.
            graphControl1.Visible = false;
            // One DominoExtensionMethods instance serves path optimizing, branch points and the
            // Settings dialog for the whole session.
            dem = new DominoExtensionMethods();
            // Starts on the Libraries tab, so the working library and extra library folders can be
            // set before a project is opened.
            this.tabControl1.SelectedTab = tabPage2;
            this.txtWorkLibrary.Text = "work";
            this.txtWorkLibrary.SelectAll();
            // The value editor and the tool-path form are created once with this form passed in,
            // and every later Show call reuses them.
            portinput = new InputMB(this);
            ghdlPathForm = new GHDL(this);
            // Double-clicking a row of the value list starts editing that port's value.
            listView1.DoubleClick += OnListViewDoubleClick;
            // The time selector and the simulate-time box stay hidden until a design is selected
            // in listBox1, whose handler makes them visible.
            comboBox1.Visible = false;
            label2.Visible = false;
            label4.Visible = false;
            textBox2.Visible = false;
            TextReader cesty = null;
            try
            {
                // The paths file beside the executable holds the GHDL path on its first line and
                // the GTKWave path on its second, the order AfterPath writes. A path is kept only
                // if its file exists; otherwise the field is set to an empty string, which
                // SimulInGHDL and GTKWave treat as not set. A missing line reads as null, which
                // File.Exists rejects, and a missing file lands in the catch, which clears both
                // paths.
                cesty = new StreamReader(Application.StartupPath + "\\paths");
                ghdlpath = cesty.ReadLine();
                if(!System.IO.File.Exists(ghdlpath)) ghdlpath = "";
                gtkwavepath = cesty.ReadLine();
                if(!System.IO.File.Exists(gtkwavepath)) gtkwavepath = "";
                cesty.Close();
            }
            catch (Exception)
            {
                ghdlpath = "";
                gtkwavepath = "";
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Disposes the form's components before closing the window.
            Dispose(true);
            Close();
        }

        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            new frmAbout().ShowDialog(this);
        }

        /// <summary>
        /// Exports the shown design's VHDL canvas as a JPEG at full scale. The current zoom is
        /// saved, forced to 1 for SaveImage and restored afterwards, so a view at 150% is written
        /// at 100% and then shown at 150% again.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialog1.Filter = "jpeg (*.jpg)|*.jpg";
            // visibleDesignIndex is -1 when nothing is selected; this range check, repeated
            // throughout the handlers, keeps each designs[] access within 0 to Count - 1.
            if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
            {
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    float z = designs[visibleDesignIndex].VhdlProject.graphControl.Zoom;
                    designs[visibleDesignIndex].VhdlProject.graphControl.Zoom = 1f;
                    designs[visibleDesignIndex].VhdlProject.graphControl.Refresh();
                    foreach (var con in designs[visibleDesignIndex].VhdlProject.graphControl.Connections)
                    {
                        // Each connection's IsPainted flag is cleared before the image is written.
                        con.Extension.IsPainted = false;
                    }
                    designs[visibleDesignIndex].VhdlProject.graphControl.SaveImage(saveFileDialog1.FileName, true);
                    designs[visibleDesignIndex].VhdlProject.graphControl.Zoom = z;
                }
            }
            else
            {
                MessageBox.Show("Please, select an architecture to export.");
            }
        }

        /// <summary>
        /// Creates the canvas for one design with fixed drawing options, adds it hidden to panel1
        /// and subscribes the form's handlers. Because every canvas comes from here, all of them
        /// react the same way to zoom, clicks, path commands, GTKWave requests and hover.
        /// </summary>
        private GraphControl NewGraphControl()
        {
            GraphControl control = new GraphControl();
            control.AllowAddConnection = true;
            control.AllowAddShape = true;
            control.AllowDeleteShape = true;
            control.AllowDrop = true;
            control.AllowMoveShape = true;
            control.AutomataPulse = 10;
            control.AutoScroll = false;
            control.BackgroundColor = System.Drawing.Color.White;
            control.BackgroundImagePath = null;
            control.BackgroundType = CanvasBackgroundType.Solid;
            control.DefaultConnectionEnd = ConnectionEnd.Arrow;
            control.DefaultConnectionPath = "Default";
            // The canvas is docked to fill panel1, so once it is added there the docking layout
            // replaces the Location and Size set here.
            control.Dock = DockStyle.Fill;
            control.DoTrack = false;
            control.EnableContextMenu = true;
            control.EnableLayout = false;
            control.EnableToolTip = true;
            control.FileName = null;
            control.GradientBottom = System.Drawing.Color.White;
            control.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            control.GradientTop = System.Drawing.Color.LightSteelBlue;
            control.GraphLayoutAlgorithm = GraphLayoutAlgorithms.Hierarchical;
            control.GridSize = 10;
            control.Location = new System.Drawing.Point(0, 24);
            control.Name = "graphControl1";
            control.RestrictToCanvas = false;
            control.ShowAutomataController = false;
            control.ShowGrid = false;
            control.Size = new System.Drawing.Size(499, 399);
            control.Snap = false;
            control.TabIndex = 4;
            control.Text = "graphControl1";
            control.Zoom = 1F;
            // All canvases are stacked in panel1; only the one for the selected listBox1 entry is
            // made visible.
            control.Visible = false;
            // This later assignment overrides the true set at the top, so the finished canvas has
            // AllowAddConnection off.
            control.AllowAddConnection = false;
            // Several of these handlers act on designs[visibleDesignIndex] instead of on the
            // sender's canvas.
            control.OnZoomChanged += control_OnZoomChanged;
            control.MouseClick += control_MouseClick;
            control.OnResetConnectionPath += control_OnResetConnectionPath;
            control.OnOptimalizePath += control_OnOptimalizePath;
            control.OnIsPainted += control_OnIsPainted;
            control.OnShowGTKwave += control_OnShowGTKwave;
            control.OnHoverShape += control_OnHoverShape;
            // panel1 holds the canvases, and clearing panel1.Controls on the next open removes
            // them together with the designs.
            this.panel1.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Raised with a Connection as sender. It removes the points GetIntersectionPoints reports
        /// from that connection and redraws the shown canvas. Any exception, including a sender
        /// that is not a Connection, ends in one error message.
        /// </summary>
        private void control_OnResetConnectionPath(object sender, EventArgs e)
        {
            try
            {
                var connection = (Connection)sender;
                var pts = connection.GetIntersectionPoints();

                for (int i = 0; i < pts.Count; i++)
                    connection.RemoveConnectionPoint(pts[i]);

                if (pts.Count > 0)
                    connection.RemoveConnectionPoint(pts[0]);
                designs[visibleDesignIndex].VhdlProject.graphControl.Refresh();
            }
            catch { MessageBox.Show("An error occured when trying to reset the path."); }
        }

        /// <summary>
        /// Re-routes one connection. A snapshot list of the shown canvas's connections is passed to
        /// DCreateConnectionPath together with 0f, and then BranchPoints is called on the sender
        /// paired with every connection, the sender included. Any failure is reported by one
        /// message.
        /// </summary>
        private void control_OnOptimalizePath(object sender, EventArgs e)
        {
            try
            {
                // The connections are copied into a new List first, so DCreateConnectionPath gets
                // its own list object rather than the canvas's collection.
                List<Connection> con = new List<Connection>();
                foreach (var item in designs[visibleDesignIndex].VhdlProject.graphControl.Connections)
                {
                    con.Add(item);
                }
                dem.DCreateConnectionPath((Connection)sender, designs[visibleDesignIndex].VhdlProject.graphControl, 0f,con);
                foreach (var item in designs[visibleDesignIndex].VhdlProject.graphControl.Connections)
                {
                    dem.BranchPoints((Connection)sender, item);
                }
                designs[visibleDesignIndex].VhdlProject.graphControl.Refresh();
            }
            catch { MessageBox.Show("An error occured when trying to optimalize the path."); }
        }

        /// <summary>
        /// Subscribed in NewGraphControl, but does nothing when OnIsPainted fires.
        /// </summary>
        private void control_OnIsPainted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Puts the first selected TextLabel, BasicNode or SimpleNode into the Properties grid. The
        /// canvasLabel header added by listBox1_SelectedIndexChanged is skipped, so it never
        /// reaches the grid. A click that selects only ports, only entities or nothing at all
        /// clears the grid.
        /// </summary>
        private void control_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (Shape item in ((GraphControl)sender).SelectedShapes)
            {
                if (item is TextLabel || item is BasicNode || item is SimpleNode)
                {
                    if (item.Name != "canvasLabel")
                    {
                        this.propertyGrid1.SelectedObject = item;
                        return;
                    }
                }
            }
            // Reached only when no eligible shape was found, so it clears the grid.
            this.propertyGrid1.SelectedObject = null;
        }

        /// <summary>
        /// Keeps numericUpDown1, which holds the zoom in percent within the 10 to 300 range set at
        /// layout time, in step with the shown canvas. A zoom of 1.5 gives 150, which is copied to
        /// the spinner. A zoom of 4 gives 400, outside the range, so the canvas is set back to the
        /// spinner's value divided by 100. Setting the spinner raises numericUpDown1_ValueChanged,
        /// which writes the same zoom back.
        /// </summary>
        private void control_OnZoomChanged(object sender, EventArgs e)
        {
            if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
            {
                decimal value = (decimal)(designs[visibleDesignIndex].VhdlProject.graphControl.Zoom * 100);
                if (value <= numericUpDown1.Maximum && value >= numericUpDown1.Minimum)
                    numericUpDown1.Value = value;
                else
                    designs[visibleDesignIndex].VhdlProject.graphControl.Zoom = (float)numericUpDown1.Value / 100;
            }
        }

        /// <summary>
        /// Opens one or more source files and rebuilds the whole workspace from them. Everything is
        /// cleared first and the language is chosen from the first file. The library files and the
        /// selected files are then read, parsed, positioned, turned into XML, drawn by openFromXML
        /// and optimized. Any failure after the reset leaves an empty workspace and shows a
        /// message.
        /// </summary>
        private void openVHDLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The semicolons in each pattern let one filter entry accept both extensions.
            openFileDialog1.Filter = "VHDL files (*.vhdl,*.vhd)|*.vhdl;*.vhd|Verilog files (*.v,*.vl)|*.v;*.vl";
            openFileDialog1.Multiselect = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Resets all per-project state: the canvases, designs, the architecture list, both
                // indices, the magnifier, the property grid and the commands that need an opened
                // design.
                panel1.Controls.Clear();
                designs.Clear();
                listBox1.Items.Clear();
                visibleDesignIndex = -1;
                simulDesignIndex = -1; 
                stamper1.GraphControl = null;
                stamper1.Visible = false;
                toolStripStatusLabel2.Text = "Opened file: none";
                propertyGrid1.SelectedObject = null;
                checkBox1.Enabled = false;
                checkBox2.Enabled = false;
                saveToolStripMenuItem.Enabled = false;
                exportToolStripMenuItem.Enabled = false;
                exportSelToolStripMenuItem.Enabled = false;
                // The progress window is created hidden and is only shown by the branch that runs.
                frmprocessing pr = new frmprocessing();
                // Safe to reset here: visibleDesignIndex is already -1, so
                // numericUpDown1_ValueChanged touches no canvas.
                numericUpDown1.Value = 100;

                listView1.Items.Clear();
                comboBox1.Items.Clear();
                // If Simulate was checked, unchecking it raises
                // simulateToolStripMenuItem_CheckedChanged, which at this point loops over an
                // empty designs list.
                simulateToolStripMenuItem.Checked = false;

                // The first selected file alone sets the language. With a.v first and b.vhd
                // second, the loop below reports mixed types and sets isVerilog back to false, so
                // both files go to the VHDL parser. With a.vhd first, the loop checks nothing,
                // because its test only runs while isVerilog is true.
                if (Path.GetExtension(openFileDialog1.FileNames[0]).ToLower()==".v" ||
                    Path.GetExtension(openFileDialog1.FileNames[0]).ToLower() == ".vl")
                    isVerilog = true;
                else isVerilog = false;

                foreach (string files in openFileDialog1.FileNames)
                {
                    if (isVerilog && Path.GetExtension(files).ToLower() != ".v" &&
                        Path.GetExtension(files).ToLower() != ".vl")
                        {
                            MessageBox.Show("Different types of files are selected.");
                            isVerilog = false;
                            break;
                        }
                }

                if (!isVerilog)
                {
                    try
                    {
                        // Each step sets ProcessingLabelAdd before it starts and ProcessingLabel
                        // once it has finished.
                        pr.Visible = true;
                        pr.ProcessingLabelAdd = "Readings file ...";
                        VHDL2XML.VHDLToXML V2X = new VHDL2XML.VHDLToXML();

                        #region Read library files

                        // Every file in every added library folder is registered under that
                        // library's name, before any of the user's own files.
                        foreach (Library library in libraries)
                        {
                            // Library folders are searched for the extensions the open dialog
                            // accepts, *.vhdl and *.vhd.
                            string[] filePaths = Directory.GetFiles(library.Path).Where(f => Path.GetExtension(f).ToLower() == ".vhdl" || Path.GetExtension(f).ToLower() == ".vhd").ToArray();
                            // An unreadable library file aborts the whole open and names the file
                            // in the message; the workspace stays cleared.
                            foreach (string file in filePaths)
                            {
                                TextReader r = null;
                                try
                                {
                                    r = new StreamReader(file);
                                    V2X.AddDesignItem(file, library.LibraryName, r.ReadToEnd());
                                    r.Close();
                                }
                                catch
                                {
                                    if (r != null)
                                        r.Close();
                                    MessageBox.Show("Error occured when opening the file: " + file);
                                    pr.Visible = false;
                                    return;
                                }
                            }
                        }

                        #endregion

                        #region Read normal files

                        // The selected files are registered under workingLibrary, which stays at
                        // its empty initial value until Set Working Library has been clicked.
                        foreach (string file in openFileDialog1.FileNames)
                        {
                            TextReader r = null;
                            try
                            {
                                r = new StreamReader(file);
                                V2X.AddDesignItem(file, workingLibrary, r.ReadToEnd());
                                r.Close();
                            }
                            catch
                            {
                                if (r != null)
                                    r.Close();
                                MessageBox.Show("Error occured when opening the file: " + file);
                                pr.Visible = false;
                                return;
                            }
                        }

                        #endregion

                        pr.ProcessingLabel = "Reading files ...OK";
                        pr.ProcessingLabelAdd = "Parsing...";
                        // A RecognitionException thrown here is shown by the catch below with its
                        // line and column.
                        V2X.Parse();
                        // A design that yields no architectures stops here, before any XML is
                        // built or any canvas is created.
                        if (V2X.Architectures.Count == 0)
                        {
                            MessageBox.Show("There are no architectures in the design described by structure.");
                            pr.Visible = false;
                            return;
                        }

                        pr.ProcessingLabel = "Parsing...OK";
                        pr.ProcessingLabelAdd = "Possitioning design...";
                        // Positions are computed before GenerateXML, so the generated document
                        // carries the layout.
                        V2X.PositionDesign();
                        pr.ProcessingLabel = "Possitioning design...OK";
                        pr.ProcessingLabelAdd = "Generating xml...";

                        // The generated document is kept in xmlVhdlProject; saving later edits its
                        // architecture elements and writes this same document out.
                        xmlVhdlProject = V2X.GenerateXML();

                        pr.ProcessingLabel = "Generating xml...OK";
                        pr.ProcessingLabelAdd = "Visualizing xml...";

                        // Builds one Design and one hidden canvas per Architecture element and
                        // lists them in listBox1.
                        openFromXML(xmlVhdlProject);

                        pr.ProcessingLabel = "Visualizing xml...OK";
                        pr.ProcessingLabelAdd = "Optimalizing design...";

                        // Each design's canvas is optimized once, right after loading.
                        foreach (var design in designs)
                        {
                            dem.optimalize(design.VhdlProject.graphControl);
                        }

                        pr.ProcessingLabel = "Optimalizing design...OK";
                        pr.Visible = false;
                        // The status line lists the opened file names, each followed by "; ", for
                        // example "Opened files:  a.vhd; b.vhd; ".
                        toolStripStatusLabel2.Text = "Opened files:  ";
                        foreach (string file in openFileDialog1.FileNames)
                        {
                            toolStripStatusLabel2.Text += Path.GetFileName(file) + "; ";
                        }
                        saveToolStripMenuItem.Enabled = true;
                        exportToolStripMenuItem.Enabled = true;
                        exportSelToolStripMenuItem.Enabled = true;
                        checkBox1.Enabled = true;
                        checkBox2.Enabled = true;
                        checkBox1.Checked = false;
                        checkBox2.Checked = false;
                        // Switches to the Architectures tab; no canvas is visible until listBox1
                        // gets a selection.
                        this.tabControl1.SelectedTab = tabPage1;
                    }
                    catch (System.Exception ex)
                    {
                        if (ex is Antlr.Runtime.RecognitionException)
                        {
                            MessageBox.Show("An error occured, when parsing the file: " + "Line: " + ((Antlr.Runtime.RecognitionException)ex).Line + "Column: " + ((Antlr.Runtime.RecognitionException)ex).CharPositionInLine + " " + ((Antlr.Runtime.RecognitionException)ex).Message);
                        }
                        else if (ex is NullReferenceException)
                        {
                            MessageBox.Show("Could not find one or more objects in the project (entities, architectures, components...). Please, make sure, you set the working library or other libraries correctly");
                        }
                        else
                        {
                            MessageBox.Show("An error occured, when opening the file." + ex.Message);
                        }
                        pr.Visible = false;
                    }
                }

                if (isVerilog)
                {
                    // Verilog path: the same sequence as above, except that library folders
                    // contribute *.v and *.vl files, no library name is passed, and there is no
                    // empty-architecture check or PositionDesign step.
                    try
                    {
                        pr.Visible = true;
                        pr.ProcessingLabelAdd = "Readings file ...";
                        VerilogToXML.VerilogToXML V2X = new VerilogToXML.VerilogToXML();

                        #region Read library files

                        foreach (Library library in libraries)
                        {
                            string[] filePaths = Directory.GetFiles(library.Path).Where(f => Path.GetExtension(f).ToLower() == ".v" || Path.GetExtension(f).ToLower() == ".vl").ToArray();
                            foreach (string file in filePaths)
                            {
                                TextReader r = null;
                                try
                                {
                                    // AddVerilogFile takes only the path. The StreamReader opened
                                    // and closed around it makes a file that cannot be opened fail
                                    // here, with its name in the message.
                                    r = new StreamReader(file);
                                    V2X.AddVerilogFile(file);
                                    r.Close();
                                }
                                catch
                                {
                                    if (r != null)
                                        r.Close();
                                    MessageBox.Show("Error occured when opening the file: " + file);
                                    pr.Visible = false;
                                    return;
                                }
                            }
                        }

                        #endregion

                        #region Read normal files

                        foreach (string file in openFileDialog1.FileNames)
                        {
                            TextReader r = null;
                            try
                            {
                                r = new StreamReader(file);
                                V2X.AddVerilogFile(file);
                                r.Close();
                            }
                            catch
                            {
                                if (r != null)
                                    r.Close();
                                MessageBox.Show("Error occured when opening the file: " + file);
                                pr.Visible = false;
                                return;
                            }
                        }

                        #endregion

                        pr.ProcessingLabel = "Reading files ...OK";
                        pr.ProcessingLabelAdd = "Parsing...";
                        V2X.Parse();

                        #region Visualize

                        pr.ProcessingLabel = "Parsing...OK";
                        pr.ProcessingLabelAdd = "Possitioning design...";

                        pr.ProcessingLabelAdd = "Generating xml...";

                        // Stored in xmlVerilogProject; openFromXML reads it through the same
                        // VHDLProject/Architectures/Architecture element names as a VHDL project.
                        xmlVerilogProject = V2X.GenerateXVerilogXML();

                        pr.ProcessingLabel = "Generating xml...OK";
                        pr.ProcessingLabelAdd = "Visualizing xml...";

                        openFromXML(xmlVerilogProject);

                        
                        #endregion

                        pr.ProcessingLabel = "Visualizing xml...OK";
                        pr.ProcessingLabelAdd = "Optimalizing design...";

                        // Optimizes each design through its VerilogProject canvas.
                        foreach (var design in designs)
                        {
                            dem.optimalize(design.VerilogProject.graphControl);
                        }

                        pr.ProcessingLabel = "Optimalizing design...OK";
                        pr.Visible = false;
                        toolStripStatusLabel2.Text = "Opened files:  ";
                        foreach (string file in openFileDialog1.FileNames)
                        {
                            toolStripStatusLabel2.Text += Path.GetFileName(file) + "; ";
                        }
                        saveToolStripMenuItem.Enabled = true;
                        exportToolStripMenuItem.Enabled = true;
                        exportSelToolStripMenuItem.Enabled = true;
                        checkBox1.Enabled = true;
                        checkBox2.Enabled = true;
                        checkBox1.Checked = false;
                        checkBox2.Checked = false;
                        this.tabControl1.SelectedTab = tabPage1;
                    }
                    catch (System.Exception ex)
                    {
                        if (ex is Antlr.Runtime.RecognitionException)
                        {
                            MessageBox.Show("An error occured, when parsing the file: " + "Line: " + ((Antlr.Runtime.RecognitionException)ex).Line + "Column: " + ((Antlr.Runtime.RecognitionException)ex).CharPositionInLine + " " + ((Antlr.Runtime.RecognitionException)ex).Message);
                        }
                        else if (ex is NullReferenceException)
                        {
                            MessageBox.Show("Could not find one or more objects in the project (entities, architectures, components...). Please, make sure, you set the working library or other libraries correctly");
                        }
                        else
                        {
                            MessageBox.Show("An error occured, when opening the file." + ex.Message);
                        }
                        pr.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a VHDLProject and a new hidden canvas for each Architecture element under
        /// VHDLProject/Architectures, lets it draw itself with CreateDesign, and wraps both,
        /// together with the element, in a Design. Designs are appended, so callers clear the list
        /// first. listBox1 is filled in the same order, which keeps each listBox1 index equal to
        /// its designs index, a rule the handlers here rely on. A document without these elements
        /// ends in a NullReferenceException for the caller to report.
        /// </summary>
        private void openFromXML(XDocument xdoc)
        {
            XElement xArchitectures = xdoc.Element("VHDLProject").Element("Architectures");
            VHDLProject vhdlproj;
            foreach (XElement item in xArchitectures.Elements("Architecture"))
            {
                vhdlproj = new VHDLProject(item.ToString(), NewGraphControl());
                vhdlproj.CreateDesign();
                designs.Add(new Design(vhdlproj, item));
                // Double-clicking an entity instance on this canvas drills into its architecture
                // through vhdlproj_OnEntityDoubleClick.
                vhdlproj.OnEntityDoubleClick += vhdlproj_OnEntityDoubleClick;
            }

            for (int i = 0; i < designs.Count; i++)
            {
                listBox1.Items.Add(designs[i].Architecture.GetEntityArchitectureName());
            }
        }

        /// <summary>
        /// Drills from an instance into the design that implements it. archvnorenia is a navigation
        /// stack: its first entry is the design that was shown, and each double-click pushes the
        /// matched design with the instance name. The stack is rendered as a breadcrumb in
        /// textBox1, and selecting the matched listBox1 entry switches the canvas. If no design
        /// implements the instance, only the first push happens.
        /// </summary>
        private void vhdlproj_OnEntityDoubleClick(object sender, MouseEventArgs e)
        {
            if (!isVerilog)
            {
                if (archvnorenia.Count == 0)
                {
                    archvnorenia.Add(new ArchVnorenie(designs[visibleDesignIndex].Architecture, designs[visibleDesignIndex].Architecture.GetEntityArchitectureName(), visibleDesignIndex));
                }
                for (int i = 0; i < designs.Count; i++)
                {
                    // A design matches when both its full architecture name and its entity name
                    // equal the instance's, ignoring case.
                    if (String.Compare(designs[i].Architecture.FullName, (sender as VHDLEntity).GetFullArchitectureName(), true) == 0 && String.Compare(designs[i].Architecture.EntityName, (sender as VHDLEntity).EntityName, true) == 0)
                    {
                        archvnorenia.Add(new ArchVnorenie(designs[i].Architecture, (sender as VHDLEntity).InstanceName, i));
                        textBox1.Text = "";
                        // Breadcrumb format: the first name, then " -> ", then the rest joined by
                        // dots. For [top_rtl, u1, u2] the loop writes "top_rtl -> ", "u1." and
                        // "u2", giving "top_rtl -> u1.u2"; with two entries it ends as "top_rtl ->
                        // u1". OnShowGTKwave and control_OnHoverShape take the third
                        // space-separated token of this text as the instance path.
                        for (int j = 0; j < archvnorenia.Count; j++)
                        {
                            textBox1.Text += archvnorenia[j].InstanceName;
                            if (j == 0)
                                textBox1.Text += " -> ";
                            if (j > 0 && j < archvnorenia.Count - 1)
                                textBox1.Text += ".";
                        }
                        // Set before the selection changes, so listBox1_SelectedIndexChanged keeps
                        // the stack and the parent design as simulation target; that handler
                        // clears the flag at its end.
                        entitymovingdblclick = true;
                        listBox1.SelectedIndex = i;
                        break;
                    }
                }
            }
            else if (isVerilog)
            {
                if (archvnorenia.Count == 0)
                {
                    archvnorenia.Add(new ArchVnorenie(designs[visibleDesignIndex].Architecture, designs[visibleDesignIndex].Architecture.GetEntityArchitectureName(), visibleDesignIndex));
                }
                for (int i = 0; i < designs.Count; i++)
                {
                    // For Verilog, both the design's full name and its entity name are compared
                    // with the module's full name.
                    if (String.Compare(designs[i].Architecture.FullName, (sender as VerilogModule).GetFullModuleName(), true) == 0 && String.Compare(designs[i].Architecture.EntityName, (sender as VerilogModule).GetFullModuleName(), true) == 0)
                    {
                        archvnorenia.Add(new ArchVnorenie(designs[i].Architecture, (sender as VerilogModule).InstanceName, i));
                        textBox1.Text = "";
                        for (int j = 0; j < archvnorenia.Count; j++)
                        {
                            textBox1.Text += archvnorenia[j].InstanceName;
                            if (j == 0)
                                textBox1.Text += " -> ";
                            if (j > 0 && j < archvnorenia.Count - 1)
                                textBox1.Text += ".";
                        }
                        entitymovingdblclick = true;
                        listBox1.SelectedIndex = i;
                        break;
                    }
                }
            }
           
        }

        /// <summary>
        /// Switches the shown design. Unless the change comes from drilling (entitymovingdblclick),
        /// it also empties the breadcrumb stack and makes the newly selected design the simulation
        /// target, rebuilding its input list and local simulation values.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                if (!entitymovingdblclick)
                {
                    textBox1.Text = "";
                    archvnorenia.Clear();
                }
                propertyGrid1.SelectedObject = null;
                if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                {
                    designs[visibleDesignIndex].VhdlProject.graphControl.Visible = false;
                    // visibleDesignIndex is parked at -1 while the grid and snap boxes are
                    // unchecked, so their CheckedChanged handlers do not write false into the
                    // canvas being hidden; the old canvas keeps its own settings.
                    int poind = visibleDesignIndex;
                    visibleDesignIndex = -1;
                    checkBox1.Checked = false;
                    checkBox2.Checked = false;
                    visibleDesignIndex = poind;
                }

                visibleDesignIndex = listBox1.SelectedIndex;
                // A design counts as a testbench until a port is found that does not belong to an
                // entity instance, so an architecture with no ports of its own is a testbench.
                bool isTestBench = true;
                if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                {
                    designs[visibleDesignIndex].VhdlProject.graphControl.Visible = true;
                    // The Zoom tab's magnifier follows the shown canvas, and the zoom, grid and
                    // snap controls are loaded from that canvas.
                    stamper1.GraphControl = designs[visibleDesignIndex].VhdlProject.graphControl;
                    stamper1.Visible = true;
                    numericUpDown1.Value = (decimal)(designs[visibleDesignIndex].VhdlProject.graphControl.Zoom * 100);
                    checkBox1.Checked = designs[visibleDesignIndex].VhdlProject.graphControl.ShowGrid;
                    checkBox2.Checked = designs[visibleDesignIndex].VhdlProject.graphControl.Snap;
                    bool exist = false;
                    foreach (Shape shape in designs[visibleDesignIndex].VhdlProject.graphControl.Shapes)
                    {
                        // The canvasLabel header is added only on the first visit; a later visit
                        // finds it and leaves the loop.
                        if (shape is TextLabel && shape.Name == "canvasLabel")
                        {
                            exist = true;
                            break;
                        }
                        if (shape is VHDLPort)
                        {
                            if (!((shape as VHDLPort).ParentShape is VHDLEntity))
                            {
                                isTestBench = false;
                            }
                        }
                    }
                    if (!exist)
                    {
                        // The header label sits at the top-left corner, 250 by 30, and names the
                        // architecture and the entity.
                        TextLabel tl = new TextLabel();
                        tl.Name = "canvasLabel";
                        designs[visibleDesignIndex].VhdlProject.graphControl.AddShape(tl);
                        tl.Text = "Architecture: " + designs[visibleDesignIndex].VhdlProject.GetFullArchitectureName() + "\n";
                        tl.Text += "Entity: " + designs[visibleDesignIndex].VhdlProject.GetFullEntityName() + "\n";
                        tl.X = 0;
                        tl.Y = 0;
                        tl.Width = 250;
                        tl.Height = 30;
                    }
                    exportToolStripMenuItem.Enabled = true;
                    exportSelToolStripMenuItem.Enabled = true;
                    // IsTestBench later decides how GHDL runs this design: either directly, or
                    // wrapped in a generated testbench.
                    designs[visibleDesignIndex].VhdlProject.graphControl.IsTestBench = isTestBench;
                    designs[visibleDesignIndex].VhdlProject.graphControl.Deselect();
                    // A normal selection resets the local simulation, and GHDL results stop
                    // applying because IsGHDLSim goes false.
                    if (!entitymovingdblclick)
                    {
                        IsGHDLSim = false;
                        simulDesignIndex = visibleDesignIndex;
                        GetPortValues();
                        GetPortValues_secondPart();
                    }
                    label2.Visible = true;
                    comboBox1.Visible = true;
                    label4.Visible = true;
                    textBox2.Visible = true;

                    // Cleared here, so only the single selection triggered by drilling or by the
                    // back button skips the reset.
                    entitymovingdblclick = false;
                }
            }
            else if (isVerilog)
            {
                if (!entitymovingdblclick)
                {
                    textBox1.Text = "";
                    archvnorenia.Clear();
                }
                propertyGrid1.SelectedObject = null;
                if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                {
                    designs[visibleDesignIndex].VerilogProject.graphControl.Visible = false;
                    int poind = visibleDesignIndex;
                    visibleDesignIndex = -1;
                    checkBox1.Checked = false;
                    checkBox2.Checked = false;
                    visibleDesignIndex = poind;
                }

                visibleDesignIndex = listBox1.SelectedIndex;
                bool isTestBench = true;
                if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                {
                    designs[visibleDesignIndex].VerilogProject.graphControl.Visible = true;
                    stamper1.GraphControl = designs[visibleDesignIndex].VerilogProject.graphControl;
                    stamper1.Visible = true;
                    numericUpDown1.Value = (decimal)(designs[visibleDesignIndex].VerilogProject.graphControl.Zoom * 100);
                    checkBox1.Checked = designs[visibleDesignIndex].VerilogProject.graphControl.ShowGrid;
                    checkBox2.Checked = designs[visibleDesignIndex].VerilogProject.graphControl.Snap;
                    bool exist = false;
                    foreach (Shape shape in designs[visibleDesignIndex].VerilogProject.graphControl.Shapes)
                    {
                        if (shape is TextLabel && shape.Name == "canvasLabel")
                        {
                            exist = true;
                            break;
                        }
                        if (shape is VerilogPort)
                        {
                            if (!((shape as VerilogPort).ParentShape is VerilogModule))
                            {
                                isTestBench = false;
                            }
                        }
                    }
                    if (!exist)
                    {
                        TextLabel tl = new TextLabel();
                        tl.Name = "canvasLabel";
                        designs[visibleDesignIndex].VerilogProject.graphControl.AddShape(tl);
                        // Verilog designs show the module name on both header lines.
                        tl.Text = "Architecture: " + designs[visibleDesignIndex].VerilogProject.GetFullModuleName() + "\n";
                        tl.Text += "Entity: " + designs[visibleDesignIndex].VerilogProject.GetFullModuleName() + "\n";
                        tl.X = 0;
                        tl.Y = 0;
                        tl.Width = 250;
                        tl.Height = 30;
                    }
                    exportToolStripMenuItem.Enabled = true;
                    exportSelToolStripMenuItem.Enabled = true;
                    designs[visibleDesignIndex].VerilogProject.graphControl.IsTestBench = isTestBench;
                    designs[visibleDesignIndex].VerilogProject.graphControl.Deselect();
                    if (!entitymovingdblclick)
                    {
                        IsGHDLSim = false;
                        simulDesignIndex = visibleDesignIndex;
                        GetPortValues();
                        GetPortValues_secondPart();
                    }
                    label2.Visible = true;
                    comboBox1.Visible = true;
                    label4.Visible = true;
                    textBox2.Visible = true;

                    entitymovingdblclick = false;
                }
            }
        }

        /// <summary>
        /// Writes the current layout back into each design's XMLArchitecture element, then saves
        /// the whole project. Shapes and XML entries are paired by case-insensitive names and the
        /// first match wins; an element with no matching shape keeps its old values. The XML is
        /// updated before the save dialog opens, so a cancelled save still leaves the edited
        /// document in memory. Any exception, such as a missing VHDLPorts element, gives one error
        /// message.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                frmprocessing pprr = new frmprocessing();
                try
                {
                    pprr.Visible = true;
                    pprr.ProcessingLabelAdd = "Preparing for saving ...";
                    foreach (Design design in designs)
                    {
                        #region Update entity instance positions
                        // Each EntityInstance element gets the box of the VHDLEntity shape with
                        // the same instance and entity names. Each of its Port elements gets the
                        // anchor and box of the inner VHDLPort with the same name.
                        XElement xinsts = design.XMLArchitecture.Element("VHDLInstances");
                        if (xinsts != null)
                        {
                            IEnumerable<XElement> entityinstances = xinsts.Elements("EntityInstance");
                            foreach (XElement item in entityinstances)
                            {
                                String inEntityName = item.Element("InstanceName").Value;
                                String enEntityName = item.Element("EntityName").Value;
                                foreach (Shape shape in design.VhdlProject.graphControl.Shapes)
                                {
                                    if (shape is VHDLEntity && String.Compare((shape as VHDLEntity).InstanceName, inEntityName, true) == 0 && String.Compare((shape as VHDLEntity).EntityName, enEntityName, true) == 0)
                                    {
                                        item.Attribute("x").Value = shape.X.ToString();
                                        item.Attribute("y").Value = shape.Y.ToString();
                                        item.Attribute("width").Value = shape.Width.ToString();
                                        item.Attribute("height").Value = shape.Height.ToString();
                                        
                                        var xports = item.Element("VHDLPorts").Elements("Port");
                                        foreach (XElement port in xports)
                                        {
                                            String portName = port.Element("PortName").Value;
                                            foreach (Shape innshape in (shape as VHDLEntity).InnerShapesCollection)
                                            {
                                                if (innshape is VHDLPort && String.Compare((innshape as VHDLPort).PortName, portName, true) == 0)
                                                {
                                                    port.Attribute("anchor").Value = (innshape as VHDLPort).ParentAnchor.ToMyString();
                                                    port.Attribute("x").Value = innshape.X.ToString();
                                                    port.Attribute("y").Value = innshape.Y.ToString();
                                                    port.Attribute("width").Value = innshape.Width.ToString();
                                                    port.Attribute("height").Value = innshape.Height.ToString();
                                                    break;
                                                }
                                            }
                                        }
                                        // The Port elements were edited in place; ReplaceNodes
                                        // puts the same elements back into VHDLPorts.
                                        item.Element("VHDLPorts").ReplaceNodes(xports);
                                        break;
                                    }
                                }
                            }
                            design.XMLArchitecture.Element("VHDLInstances").ReplaceNodes(entityinstances);
                        }
                        #endregion

                        #region Update Behavioral entity position
                        // A behavioral architecture carries a Position element, which takes the
                        // box of the first VHDLBehEntity shape on the canvas.
                        XElement xpos = design.XMLArchitecture.Element("Position");
                        if (xpos != null)
                        {
                            foreach (Shape shape in design.VhdlProject.graphControl.Shapes)
                            {
                                if (shape is VHDLBehEntity)
                                {
                                    xpos.Attribute("x").Value = shape.X.ToString();
                                    xpos.Attribute("y").Value = shape.Y.ToString();
                                    xpos.Attribute("width").Value = shape.Width.ToString();
                                    xpos.Attribute("height").Value = shape.Height.ToString();
                                    break;
                                }
                            }
                            design.XMLArchitecture.Element("Position").ReplaceWith(xpos);

                        }
                        #endregion

                        #region Update VHDLPorts positions

                        // Top-level ports are the VHDLPort shapes with no ParentShape; ports
                        // inside instances were handled above. VHDLPorts is read without a null
                        // check, so every architecture element needs it.
                        var xports2 = design.XMLArchitecture.Element("VHDLPorts").Elements("Port");
                        foreach (XElement port in xports2)
                        {
                            String portName = port.Element("PortName").Value;
                            foreach (Shape shape in design.VhdlProject.graphControl.Shapes)
                            {
                                if (shape is VHDLPort && (shape as VHDLPort).ParentShape == null && String.Compare((shape as VHDLPort).PortName, portName, true) == 0)
                                {
                                    port.Attribute("anchor").Value = (shape as VHDLPort).ParentAnchor.ToMyString();
                                    port.Attribute("x").Value = shape.X.ToString();
                                    port.Attribute("y").Value = shape.Y.ToString();
                                    port.Attribute("width").Value = shape.Width.ToString();
                                    port.Attribute("height").Value = shape.Height.ToString();
                                    break;
                                }
                            }
                        }
                        design.XMLArchitecture.Element("VHDLPorts").ReplaceNodes(xports2);
                        #endregion

                        #region Update VHDLConnections points
                        // A VHDLConnection element is paired with the canvas connection whose from
                        // and to instance names and port names all match, and its Points child is
                        // rebuilt from GetIntersectionPoints.
                        var xVHDLConnections = design.XMLArchitecture.Element("VHDLConnections");
                        if (xVHDLConnections != null)
                        {
                            IEnumerable<XElement> con = xVHDLConnections.Elements("VHDLConnection");
                            foreach (XElement c in con)
                            {
                                String conFromInstName = c.Element("PortFrom").Attribute("InstanceEntityName").Value;
                                String conFromPortName = c.Element("PortFrom").Attribute("portName").Value;
                                String conToInstName = c.Element("PortTo").Attribute("InstanceEntityName").Value;
                                String conToPortName = c.Element("PortTo").Attribute("portName").Value;

                                foreach (Connection con2 in design.VhdlProject.graphControl.Connections)
                                {
                                    if (con2 is VHDLConnection && String.Compare((con2 as VHDLConnection).ConFromInstanceName, conFromInstName, true) == 0 && String.Compare((con2 as VHDLConnection).ConFromPortName, conFromPortName, true) == 0 && String.Compare((con2 as VHDLConnection).ConToInstanceName, conToInstName, true) == 0 && String.Compare((con2 as VHDLConnection).ConToPortName, conToPortName, true) == 0)
                                    {
                                        List<PointF> pts = con2.GetIntersectionPoints();
                                        // The old Points element is dropped first, so repeated
                                        // saves do not pile up copies.
                                        XElement xpoints = c.Element("Points");
                                        if (xpoints != null)
                                            xpoints.Remove();
                                        List<XElement> conpointlist = new List<XElement>();

                                        foreach (PointF point in pts) { conpointlist.Add(new XElement("Point", new XAttribute("x", point.X.ToString()), new XAttribute("y", point.Y.ToString()))); }
                                        c.Add(new XElement("Points", conpointlist));
                                        break;
                                    }
                                }
                            }
                            

                        }
                        #endregion

                        #region Save Graphics
                        // Graphics is rebuilt from scratch on every save and appended at the end
                        // of the architecture element.
                        var xgraphics = design.XMLArchitecture.Element("Graphics");
                        if (xgraphics != null)
                            xgraphics.Remove();
                        List<XElement> graph = new List<XElement>();
                        foreach (Shape item in design.VhdlProject.graphControl.Shapes)
                        {
                            // Every shape other than ports and entity instances, such as text
                            // labels including canvasLabel, is stored with its assembly-qualified
                            // type name, box, flags and z-order. Its colors are stored as "R,G,B"
                            // without alpha, for example "255,0,0".
                            if (!(item is VHDLPort) && !(item is VHDLEntity))
                            {
                                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                // The font is serialized with BinaryFormatter into a growing
                                // MemoryStream, and its bytes are stored as comma-separated
                                // decimals.
                                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                                formatter.Serialize(stream, item.Font);
                                stream.Close();
                                byte[] pole = stream.ToArray();
                                String font = "";
                                // Joins the bytes as decimals with commas and no comma after the
                                // last, so bytes 7, 0 and 200 become "7,0,200".
                                for (int i = 0; i < pole.Length; i++)
                                {
                                    font += pole[i];
                                    if (i != pole.Length - 1)
                                        font += ",";
                                }
                                // showpage and pinlabel hold TextLabel values and are empty
                                // strings for any other shape.
                                graph.Add(new XElement("Graphic",
                                    new XAttribute("name", item.Name),
                                    new XAttribute("x", item.X.ToString()),
                                    new XAttribute("y", item.Y.ToString()),
                                    new XAttribute("width", item.Width.ToString()),
                                    new XAttribute("height", item.Height.ToString()),
                                    new XAttribute("type", item.GetType().AssemblyQualifiedName),
                                    new XAttribute("canmove", item.CanMove.ToString()),
                                    new XAttribute("isresizable", item.IsResizable.ToString()),
                                    new XAttribute("issquare", item.IsSquare.ToString()),
                                    new XAttribute("zorder", item.ZOrder.ToString()),
                                    new XAttribute("shapecolor", item.ShapeColor.R.ToString() + "," + item.ShapeColor.G.ToString() + "," + item.ShapeColor.B.ToString()),
                                    new XAttribute("textcolor", item.TextColor.R.ToString() + "," + item.TextColor.G.ToString() + "," + item.TextColor.B.ToString()),
                                    new XAttribute("showpage", item as TextLabel != null ? ((TextLabel)item).ShowPage.ToString() : ""),
                                    new XAttribute("pinlabel", item as TextLabel != null ? ((TextLabel)item).PinLabel.ToString() : ""),
                                
                                    new XElement("text", item.Text),
                                    new XElement("font", font)
                                    ));
                            }
                        }
                        design.XMLArchitecture.Add(new XElement("Graphics", graph));
                        #endregion
                    }

                    // The Architectures element is emptied and refilled with the design elements
                    // in designs order before the document is written.
                    XElement xarch = xmlVhdlProject.Element("VHDLProject").Element("Architectures");
                    xarch.RemoveNodes();
                    foreach (Design design in designs)
                    {
                        xarch.Add(design.XMLArchitecture);
                    }
                    pprr.Visible = false;

                    // The project is saved with the .xvhdl extension that Open xVHDL looks for in
                    // VHDL mode.
                    saveFileDialog1.Filter = "XML VHDL files(*.xvhdl)|*.xvhdl";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        xmlVhdlProject.Save(saveFileDialog1.FileName);
                        MessageBox.Show("Project was saved.");
                    }
                }
                catch { MessageBox.Show("An Error occured when saving the project."); pprr.Visible = false; }
            }

            if (isVerilog)
            {
                // The Verilog save mirrors the VHDL one, using the VerilogInstances, VerilogPorts
                // and VerilogConnections elements. It has no behavioral Position step and uses the
                // .xv extension that Open xVHDL offers in Verilog mode. The document root is still
                // read as VHDLProject.
                frmprocessing pprr = new frmprocessing();
                try
                {
                    pprr.Visible = true;
                    pprr.ProcessingLabelAdd = "Preparing for saving ...";
                    foreach (Design design in designs)
                    {
                        #region Update entity instance positions
                        XElement xinsts = design.XMLArchitecture.Element("VerilogInstances");
                        if (xinsts != null)
                        {
                            IEnumerable<XElement> entityinstances = xinsts.Elements("EntityInstance");
                            foreach (XElement item in entityinstances)
                            {
                                String inEntityName = item.Element("InstanceName").Value;
                                String enEntityName = item.Element("EntityName").Value;
                                foreach (Shape shape in design.VerilogProject.graphControl.Shapes)
                                {
                                    if (shape is VHDLEntity && String.Compare((shape as VHDLEntity).InstanceName, inEntityName, true) == 0 && String.Compare((shape as VHDLEntity).EntityName, enEntityName, true) == 0)
                                    {
                                        item.Attribute("x").Value = shape.X.ToString();
                                        item.Attribute("y").Value = shape.Y.ToString();
                                        item.Attribute("width").Value = shape.Width.ToString();
                                        item.Attribute("height").Value = shape.Height.ToString();

                                        var xports = item.Element("VerilogPorts").Elements("Port");
                                        foreach (XElement port in xports)
                                        {
                                            String portName = port.Element("PortName").Value;
                                            foreach (Shape innshape in (shape as VHDLEntity).InnerShapesCollection)
                                            {
                                                if (innshape is VerilogPort && String.Compare((innshape as VHDLPort).PortName, portName, true) == 0)
                                                {
                                                    port.Attribute("anchor").Value = (innshape as VerilogPort).ParentAnchor.ToMyString();
                                                    port.Attribute("x").Value = innshape.X.ToString();
                                                    port.Attribute("y").Value = innshape.Y.ToString();
                                                    port.Attribute("width").Value = innshape.Width.ToString();
                                                    port.Attribute("height").Value = innshape.Height.ToString();
                                                    break;
                                                }
                                            }
                                        }
                                        item.Element("VerilogPorts").ReplaceNodes(xports);
                                        break;
                                    }
                                }
                            }
                            design.XMLArchitecture.Element("VerilogInstances").ReplaceNodes(entityinstances);
                        }
                        #endregion

                        #region Update VHDLPorts positions

                        var xports2 = design.XMLArchitecture.Element("VerilogPorts").Elements("Port");
                        foreach (XElement port in xports2)
                        {
                            String portName = port.Element("PortName").Value;
                            foreach (Shape shape in design.VerilogProject.graphControl.Shapes)
                            {
                                if (shape is VerilogPort && (shape as VHDLPort).ParentShape == null && String.Compare((shape as VHDLPort).PortName, portName, true) == 0)
                                {
                                    port.Attribute("anchor").Value = (shape as VerilogPort).ParentAnchor.ToMyString();
                                    port.Attribute("x").Value = shape.X.ToString();
                                    port.Attribute("y").Value = shape.Y.ToString();
                                    port.Attribute("width").Value = shape.Width.ToString();
                                    port.Attribute("height").Value = shape.Height.ToString();
                                    break;
                                }
                            }
                        }
                        design.XMLArchitecture.Element("VerilogPorts").ReplaceNodes(xports2);
                        #endregion

                        #region Update VerilogConnections points
                        var xVerilogConnections = design.XMLArchitecture.Element("VerilogConnections");
                        if (xVerilogConnections != null)
                        {
                            IEnumerable<XElement> con = xVerilogConnections.Elements("VerilogConnection");
                            foreach (XElement c in con)
                            {
                                String conFromInstName = c.Element("PortFrom").Attribute("InstanceEntityName").Value;
                                String conFromPortName = c.Element("PortFrom").Attribute("portName").Value;
                                String conToInstName = c.Element("PortTo").Attribute("InstanceEntityName").Value;
                                String conToPortName = c.Element("PortTo").Attribute("portName").Value;

                                foreach (Connection con2 in design.VerilogProject.graphControl.Connections)
                                {
                                    if (con2 is VerilogConnection && String.Compare((con2 as VerilogConnection).ConFromInstanceName, conFromInstName, true) == 0 && String.Compare((con2 as VerilogConnection).ConFromPortName, conFromPortName, true) == 0 && String.Compare((con2 as VerilogConnection).ConToInstanceName, conToInstName, true) == 0 && String.Compare((con2 as VerilogConnection).ConToPortName, conToPortName, true) == 0)
                                    {
                                        List<PointF> pts = con2.GetIntersectionPoints();
                                        XElement xpoints = c.Element("Points");
                                        if (xpoints != null)
                                            xpoints.Remove();
                                        List<XElement> conpointlist = new List<XElement>();

                                        foreach (PointF point in pts) { conpointlist.Add(new XElement("Point", new XAttribute("x", point.X.ToString()), new XAttribute("y", point.Y.ToString()))); }
                                        c.Add(new XElement("Points", conpointlist));
                                        break;
                                    }
                                }
                            }


                        }
                        #endregion

                        #region Save Graphics
                        var xgraphics = design.XMLArchitecture.Element("Graphics");
                        if (xgraphics != null)
                            xgraphics.Remove();
                        List<XElement> graph = new List<XElement>();
                        foreach (Shape item in design.VerilogProject.graphControl.Shapes)
                        {
                            if (!(item is VerilogPort) && !(item is VerilogModule))
                            {
                                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                                formatter.Serialize(stream, item.Font);
                                stream.Close();
                                byte[] pole = stream.ToArray();
                                String font = "";
                                for (int i = 0; i < pole.Length; i++)
                                {
                                    font += pole[i];
                                    if (i != pole.Length - 1)
                                        font += ",";
                                }
                                graph.Add(new XElement("Graphic",
                                    new XAttribute("name", item.Name),
                                    new XAttribute("x", item.X.ToString()),
                                    new XAttribute("y", item.Y.ToString()),
                                    new XAttribute("width", item.Width.ToString()),
                                    new XAttribute("height", item.Height.ToString()),
                                    new XAttribute("type", item.GetType().AssemblyQualifiedName),
                                    new XAttribute("canmove", item.CanMove.ToString()),
                                    new XAttribute("isresizable", item.IsResizable.ToString()),
                                    new XAttribute("issquare", item.IsSquare.ToString()),
                                    new XAttribute("zorder", item.ZOrder.ToString()),
                                    new XAttribute("shapecolor", item.ShapeColor.R.ToString() + "," + item.ShapeColor.G.ToString() + "," + item.ShapeColor.B.ToString()),
                                    new XAttribute("textcolor", item.TextColor.R.ToString() + "," + item.TextColor.G.ToString() + "," + item.TextColor.B.ToString()),
                                    new XAttribute("showpage", item as TextLabel != null ? ((TextLabel)item).ShowPage.ToString() : ""),
                                    new XAttribute("pinlabel", item as TextLabel != null ? ((TextLabel)item).PinLabel.ToString() : ""),

                                    new XElement("text", item.Text),
                                    new XElement("font", font)
                                    ));
                            }
                        }
                        design.XMLArchitecture.Add(new XElement("Graphics", graph));
                        #endregion
                    }

                    XElement xarch = xmlVerilogProject.Element("VHDLProject").Element("Architectures");
                    xarch.RemoveNodes();
                    foreach (Design design in designs)
                    {
                        xarch.Add(design.XMLArchitecture);
                    }
                    pprr.Visible = false;

                    saveFileDialog1.Filter = "XML Verilog files(*.xv)|*.xv";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        xmlVerilogProject.Save(saveFileDialog1.FileName);
                        MessageBox.Show("Project was saved.");
                    }
                }
                catch { MessageBox.Show("An Error occured when saving the project."); pprr.Visible = false; }
            }
        }

        /// <summary>
        /// The spinner value is a percentage: 100 sets zoom 1.0, 10 sets 0.1 and 300 sets 3.0.
        /// Nothing happens while no design is shown.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (!isVerilog && visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                designs[visibleDesignIndex].VhdlProject.graphControl.Zoom = (float)numericUpDown1.Value / 100;
            
            if (isVerilog && visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                designs[visibleDesignIndex].VerilogProject.graphControl.Zoom = (float)numericUpDown1.Value / 100;
        }

        /// <summary>
        /// Empty handler.
        /// </summary>
        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Back button: pops the navigation stack and reselects the parent design. With [top_rtl,
        /// u1, u2], it pops u2, shows "top_rtl -&gt; u1" and selects u1's design. With [top_rtl,
        /// u1], it pops u1 and selects top_rtl's design; since one entry is left, the second block
        /// removes that too and clears the breadcrumb, leaving the stack empty as after a normal
        /// selection.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (archvnorenia.Count > 1)
            {
                archvnorenia.RemoveAt(archvnorenia.Count - 1);
                textBox1.Text = "";
                for (int j = 0; j < archvnorenia.Count; j++)
                {
                    textBox1.Text += archvnorenia[j].InstanceName;
                    if (j == 0)
                        textBox1.Text += " -> ";
                    if (j > 0 && j < archvnorenia.Count - 1)
                        textBox1.Text += ".";
                }
                // Keeps the parent selection from resetting the simulation target.
                entitymovingdblclick = true;
                if (archvnorenia.Count > 0)
                    listBox1.SelectedIndex = archvnorenia[archvnorenia.Count - 1].Archindex;
            }
            if (archvnorenia.Count == 1)
            {
                archvnorenia.RemoveAt(archvnorenia.Count - 1);
                textBox1.Text = "";
            }
        }

        private void label3_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds a folder as a library named after the folder. A folder whose path or name matches
        /// an existing library, ignoring case, is refused. The stored path and name are lowercased,
        /// while listBox2 shows the original: a folder named IEEE is stored as "ieee" and listed as
        /// "IEEE". libraries and listBox2 grow together, so their indices stay aligned for removal.
        /// </summary>
        private void btnAddLibrary_Click(object sender, EventArgs e)
        {
            string selectedlib = "";
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                selectedlib = Path.GetFileName(folderBrowserDialog1.SelectedPath);
                foreach (var lib in libraries)
                {
                    if (String.Compare(folderBrowserDialog1.SelectedPath, lib.Path, true) == 0 || String.Compare(selectedlib, lib.LibraryName, true) == 0)
                    {
                        MessageBox.Show("Library with the name: \"" + selectedlib + "\" already exists in the project.");
                        return;
                    }
                }

                libraries.Add(new Library(folderBrowserDialog1.SelectedPath.ToLower(), selectedlib.ToLower()));
                listBox2.Items.Add(selectedlib);
            }
        }

        private void btnRemoveLibrary_Click(object sender, EventArgs e)
        {
            if (listBox2.SelectedIndex > -1)
            {
                // Removes the same index from libraries and from listBox2, which keeps the two
                // aligned.
                libraries.RemoveAt(listBox2.SelectedIndex);
                listBox2.Items.RemoveAt(listBox2.SelectedIndex);
            }
        }

        /// <summary>
        /// Copies the text, even an empty one, into workingLibrary for the next source open and
        /// GHDL runs, shows it in the label and clears the box.
        /// </summary>
        private void btnSetWLibrary_Click(object sender, EventArgs e)
        {
            workingLibrary = this.txtWorkLibrary.Text;
            this.lblWorkLibrary.Text = "WorkLibrary: \"" + workingLibrary + "\"";
            this.txtWorkLibrary.Text = "";
        }

        /// <summary>
        /// Reopens a saved XML project. The format offered follows isVerilog from the last source
        /// open, because this handler never changes it. The workspace is cleared as soon as the
        /// dialog returns OK, before the extension check, so a file with another extension leaves
        /// it empty. Loaded designs get dem.Things instead of optimalize, and Save is enabled again
        /// once drawing succeeds.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                openFileDialog1.Filter = "XML VHDL files (*.xvhdl)|*.xvhdl";
                openFileDialog1.Multiselect = false;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    panel1.Controls.Clear();
                    designs.Clear();
                    listBox1.Items.Clear();
                    visibleDesignIndex = -1;
                    simulDesignIndex = -1;
                    stamper1.GraphControl = null;
                    stamper1.Visible = false;
                    toolStripStatusLabel2.Text = "Opened file: none";
                    propertyGrid1.SelectedObject = null;
                    checkBox1.Enabled = false;
                    checkBox2.Enabled = false;
                    checkBox1.Checked = false;
                    checkBox2.Checked = false;
                    saveToolStripMenuItem.Enabled = false;
                    // The export commands are enabled here already, before any design exists;
                    // their handlers check visibleDesignIndex themselves.
                    exportToolStripMenuItem.Enabled = true;
                    exportSelToolStripMenuItem.Enabled = true;
                    frmprocessing pr = new frmprocessing();
                    numericUpDown1.Value = 100;

                    if (Path.GetExtension(openFileDialog1.FileName).ToLower() == ".xvhdl")
                    {
                        try
                        {
                            pr.Visible = true;
                            pr.ProcessingLabelAdd = "Reading file ...";
                            // Reading and drawing failures get separate messages; either one ends
                            // the open.
                            xmlVhdlProject = XDocument.Load(openFileDialog1.FileName);
                            pr.ProcessingLabel = "Reading file ...OK";
                        }
                        catch
                        {
                            MessageBox.Show("Error occured when opening the file.");
                            pr.Visible = false;
                            return;
                        }

                        try
                        {
                            pr.ProcessingLabelAdd = "Visualizing xml...";
                            openFromXML(xmlVhdlProject);

                            foreach (var design in designs)
                            {
                                // Each loaded canvas is passed to dem.Things.
                                dem.Things(design.VhdlProject.graphControl);
                            }

                            pr.ProcessingLabel = "Visualizing xml...OK";
                            pr.Visible = false;
                            toolStripStatusLabel2.Text = "Opened file:  " + Path.GetFileName(openFileDialog1.FileName);
                            saveToolStripMenuItem.Enabled = true;
                            exportToolStripMenuItem.Enabled = true;
                            exportSelToolStripMenuItem.Enabled = true;
                            checkBox1.Enabled = true;
                            checkBox2.Enabled = true;
                            this.tabControl1.SelectedTab = tabPage1;
                        }
                        catch
                        {
                            MessageBox.Show("Incorrect XML file format");
                            pr.Visible = false;
                            return;
                        }
                    }

                }
            }
            if (isVerilog)
            {
                openFileDialog1.Filter = "XML Verilog files (*.xv)|*.xv";
                openFileDialog1.Multiselect = false;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    panel1.Controls.Clear();
                    designs.Clear();
                    listBox1.Items.Clear();
                    visibleDesignIndex = -1;
                    simulDesignIndex = -1;
                    stamper1.GraphControl = null;
                    stamper1.Visible = false;
                    toolStripStatusLabel2.Text = "Opened file: none";
                    propertyGrid1.SelectedObject = null;
                    checkBox1.Enabled = false;
                    checkBox2.Enabled = false;
                    checkBox1.Checked = false;
                    checkBox2.Checked = false;
                    saveToolStripMenuItem.Enabled = false;
                    exportToolStripMenuItem.Enabled = true;
                    exportSelToolStripMenuItem.Enabled = true;
                    frmprocessing pr = new frmprocessing();
                    numericUpDown1.Value = 100;

                    if (Path.GetExtension(openFileDialog1.FileName).ToLower() == ".xv")
                    {
                        try
                        {
                            pr.Visible = true;
                            pr.ProcessingLabelAdd = "Reading file ...";
                            xmlVerilogProject = XDocument.Load(openFileDialog1.FileName);
                            pr.ProcessingLabel = "Reading file ...OK";
                        }
                        catch
                        {
                            MessageBox.Show("Error occured when opening the file.");
                            pr.Visible = false;
                            return;
                        }

                        try
                        {
                            pr.ProcessingLabelAdd = "Visualizing xml...";
                            openFromXML(xmlVerilogProject);
                            foreach (var design in designs)
                            {
                                dem.Things(design.VerilogProject.graphControl);
                            }
                            pr.ProcessingLabel = "Visualizing xml...OK";
                            pr.Visible = false;
                            toolStripStatusLabel2.Text = "Opened file:  " + Path.GetFileName(openFileDialog1.FileName);
                            saveToolStripMenuItem.Enabled = true;
                            exportToolStripMenuItem.Enabled = true;
                            exportSelToolStripMenuItem.Enabled = true;
                            checkBox1.Enabled = true;
                            checkBox2.Enabled = true;
                            this.tabControl1.SelectedTab = tabPage1;
                        }
                        catch
                        {
                            MessageBox.Show("Incorrect XML file format");
                            pr.Visible = false;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Show Grid applies only to the shown canvas; listBox1_SelectedIndexChanged loads the box
        /// from each canvas it shows.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (!isVerilog && visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                designs[visibleDesignIndex].VhdlProject.graphControl.ShowGrid = checkBox1.Checked;

            if (isVerilog && visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                designs[visibleDesignIndex].VerilogProject.graphControl.ShowGrid = checkBox1.Checked;


        }

        /// <summary>
        /// Snap to Grid likewise applies only to the shown canvas.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (!isVerilog && visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                designs[visibleDesignIndex].VhdlProject.graphControl.Snap = checkBox2.Checked;

            if (isVerilog && visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                designs[visibleDesignIndex].VerilogProject.graphControl.Snap = checkBox2.Checked;
        }

        /// <summary>
        /// Runs the optimizer on the shown canvas, with the progress window up while it works, then
        /// redraws. Does nothing when no design is shown.
        /// </summary>
        private void optimalizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                if (visibleDesignIndex < 0 || visibleDesignIndex > designs.Count - 1)
                    return;
                frmprocessing pr = new frmprocessing();
                pr.Visible = true;
                pr.ProcessingLabelAdd = "Optimalizing ...";
                var control=designs[visibleDesignIndex].VhdlProject.graphControl;

                dem.optimalize(control);

                control.Refresh();
                pr.ProcessingLabel = "Optimalizing ...OK";
                pr.Visible = false;
            }

            if (isVerilog)
            {
                if (visibleDesignIndex < 0 || visibleDesignIndex > designs.Count - 1)
                    return;
                frmprocessing pr = new frmprocessing();
                pr.Visible = true;
                pr.ProcessingLabelAdd = "Optimalizing ...";
                var control = designs[visibleDesignIndex].VerilogProject.graphControl;

                dem.optimalize(control);

                control.Refresh();
                pr.ProcessingLabel = "Optimalizing ...OK";
                pr.Visible = false;
            }
        }

        /// <summary>
        /// Runs dem.branchPoints on the whole shown canvas, whereas control_OnOptimalizePath pairs
        /// one connection with the rest.
        /// </summary>
        private void branchPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                if (visibleDesignIndex < 0 || visibleDesignIndex > designs.Count - 1)
                    return;
                frmprocessing pr = new frmprocessing();
                pr.Visible = true;
                pr.ProcessingLabelAdd = "Branching ...";
                var control = designs[visibleDesignIndex].VhdlProject.graphControl;

                dem.branchPoints(control);

                control.Refresh();
                pr.ProcessingLabel = "Branching ...OK";
                pr.Visible = false;
            }

            if (isVerilog)
            {
                if (visibleDesignIndex < 0 || visibleDesignIndex > designs.Count - 1)
                    return;
                frmprocessing pr = new frmprocessing();
                pr.Visible = true;
                pr.ProcessingLabelAdd = "Branching ...";
                var control = designs[visibleDesignIndex].VerilogProject.graphControl;

                dem.branchPoints(control);

                control.Refresh();
                pr.ProcessingLabel = "Branching ...OK";
                pr.Visible = false;
            }
        }

        /// <summary>
        /// Like Export, but written through DSaveImage, with the canvas chosen by isVerilog. Zoom
        /// is forced to 1 for the image and restored afterwards.
        /// </summary>
        private void exportSelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                saveFileDialog1.Filter = "jpeg (*.jpg)|*.jpg";
                if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                {
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        float z = designs[visibleDesignIndex].VhdlProject.graphControl.Zoom;
                        designs[visibleDesignIndex].VhdlProject.graphControl.Zoom = 1f;
                        designs[visibleDesignIndex].VhdlProject.graphControl.Refresh();
                        foreach (var con in designs[visibleDesignIndex].VhdlProject.graphControl.Connections)
                        {
                            con.Extension.IsPainted = false;
                        }
                        designs[visibleDesignIndex].VhdlProject.graphControl.DSaveImage(saveFileDialog1.FileName, true);

                        designs[visibleDesignIndex].VhdlProject.graphControl.Zoom = z;
                    }
                }
                else
                {
                    MessageBox.Show("Please, select an architecture to export.");
                }
            }

            if (isVerilog)
            {
                saveFileDialog1.Filter = "jpeg (*.jpg)|*.jpg";
                if (visibleDesignIndex > -1 && visibleDesignIndex <= designs.Count - 1)
                {
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        float z = designs[visibleDesignIndex].VerilogProject.graphControl.Zoom;
                        designs[visibleDesignIndex].VerilogProject.graphControl.Zoom = 1f;
                        designs[visibleDesignIndex].VerilogProject.graphControl.Refresh();
                        foreach (var con in designs[visibleDesignIndex].VerilogProject.graphControl.Connections)
                        {
                            con.Extension.IsPainted = false;
                        }
                        designs[visibleDesignIndex].VerilogProject.graphControl.DSaveImage(saveFileDialog1.FileName, true);
                        designs[visibleDesignIndex].VerilogProject.graphControl.Zoom = z;
                    }
                }
                else
                {
                    MessageBox.Show("Please, select an architecture to export.");
                }
            }
        }

        private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The Settings dialog is modeless and receives the same dem instance that the optimize
            // and branch-point commands use.
            Settings dlg = new Settings(dem);
            dlg.Show();
        }

        /// <summary>
        /// Opens the value editor for the double-clicked row of listView1, working on the
        /// simulation target design rather than the shown one. A row is refused when the values
        /// come from a GHDL testbench run, when its name holds a dot (an inner port shown in
        /// advanced mode) or a parenthesis (one pin, which updateList writes as "name(3)"), when
        /// the port is a top-level output, or when it is in Variable mode. The list stays disabled
        /// until PostDoubleClick re-enables it.
        /// </summary>
        private void OnListViewDoubleClick(object sender, EventArgs e)
        {
            if (!isVerilog)
            {
                if (IsGHDLSim && designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench)
                {
                    return;
                }
                if (listView1.SelectedItems.Count == 0)
                    return;
                if (listView1.SelectedItems[0].Text.Contains("."))
                {
                    MessageBox.Show("Can not set value of internal port!");
                    return;
                }
                if (listView1.SelectedItems[0].Text.Contains("("))
                {
                    MessageBox.Show("Can not set value of the port pin!");
                    return;
                }
                foreach (Shape shape in designs[simulDesignIndex].VhdlProject.graphControl.Shapes)
                {
                    if (shape is VHDLPort)
                    {
                        // Only top-level ports are checked here; ports of entity instances can
                        // share names with them, but their parent is an instance.
                        if ((shape as VHDLPort).PortName == listView1.SelectedItems[0].Text && (shape as VHDLPort).PortMode == VHDLPortMode.Out && !((shape as VHDLPort).ParentShape is VHDLEntity))
                        {
                            MessageBox.Show("Can not set value of out port!");
                            return;
                        }

                        if ((shape as VHDLPort).PortName == listView1.SelectedItems[0].Text && (shape as VHDLPort).PortMode == VHDLPortMode.Variable)
                        {
                            MessageBox.Show("Can not set value of global port!");
                            return;
                        }

                        // A top-level port of any other mode, such as an input, is editable, and
                        // the editor starts with the row's current value.
                        if ((shape as VHDLPort).PortName == listView1.SelectedItems[0].Text && (shape as VHDLPort).PortMode != VHDLPortMode.Out && (shape as VHDLPort).PortMode != VHDLPortMode.Variable && !((shape as VHDLPort).ParentShape is VHDLEntity))
                        {
                            this.portinput.textBox1.Text = listView1.SelectedItems[0].SubItems[1].Text;
                            this.listView1.Enabled = false;
                            portinput.Show();
                        }
                    }
                }
                // A signal of the design opens the editor when its row is selected.
                foreach (Shape shape in designs[simulDesignIndex].VhdlProject.graphControl.GetSignals())
                {
                    // The same row name may also match a signal, which opens the same editor.
                    if (shape is VHDLPort && (shape as VHDLPort).PortName == listView1.SelectedItems[0].Text)
                    {
                        this.portinput.textBox1.Text = listView1.SelectedItems[0].SubItems[1].Text;
                        this.listView1.Enabled = false;
                        portinput.Show();
                    }
                }
            }
            if (isVerilog)
            {
                if (IsGHDLSim && designs[simulDesignIndex].VerilogProject.graphControl.IsTestBench)
                {
                    return;
                }
                if (listView1.SelectedItems.Count == 0)
                    return;
                if (listView1.SelectedItems[0].Text.Contains("."))
                {
                    MessageBox.Show("Can not set value of internal port!");
                    return;
                }
                if (listView1.SelectedItems[0].Text.Contains("("))
                {
                    MessageBox.Show("Can not set value of the port pin!");
                    return;
                }
                foreach (Shape shape in designs[simulDesignIndex].VerilogProject.graphControl.Shapes)
                {
                    if (shape is VerilogPort)
                    {
                        if ((shape as VerilogPort).PortName == listView1.SelectedItems[0].Text && (shape as VerilogPort).PortMode == VerilogPortMode.Output && !((shape as VerilogPort).ParentShape is VerilogModule))
                        {
                            MessageBox.Show("Can not set value of out port!");
                            return;
                        }

                        if ((shape as VerilogPort).PortName == listView1.SelectedItems[0].Text && (shape as VerilogPort).PortMode == VerilogPortMode.Variable)
                        {
                            MessageBox.Show("Can not set value of global port!");
                            return;
                        }

                        if ((shape as VerilogPort).PortName == listView1.SelectedItems[0].Text && (shape as VerilogPort).PortMode != VerilogPortMode.Output && (shape as VerilogPort).PortMode != VerilogPortMode.Variable && !((shape as VerilogPort).ParentShape is VerilogModule))
                        {
                            this.portinput.textBox1.Text = listView1.SelectedItems[0].SubItems[1].Text;
                            this.listView1.Enabled = false;
                            portinput.Show();
                        }
                    }
                }
                foreach (Shape shape in designs[simulDesignIndex].VerilogProject.graphControl.GetSignals())
                {
                    if (shape is VerilogPort && (shape as VerilogPort).PortName == listView1.SelectedItems[0].Text)
                    {
                        this.portinput.textBox1.Text = listView1.SelectedItems[0].SubItems[1].Text;
                        this.listView1.Enabled = false;
                        portinput.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Receives the text typed into the value editor for the selected row. skontroluj
        /// normalizes it or returns null; an empty result clears the value, because ch goes false.
        /// The whole port (index -1) is set first; when the port has several pins and the text
        /// covers them all or is blank, each pin is set too. Prirad then recomputes the entity's
        /// values, GHDL is rerun when its results are shown, and the list is redrawn.
        /// </summary>
        public void PostDoubleClick(string s)
        {
            s = skontroluj(listView1.SelectedItems[0].Text, s, designs[simulDesignIndex]);
            if (s == null)
            {
                MessageBox.Show("Wrong value!");
                this.listView1.Enabled = true;
                return;
            }

            bool ch = true;
            if(s.Trim() == "") ch = false;
            simul.SetVal(designs[simulDesignIndex].Architecture.GetEntityArchitectureName(), listView1.SelectedItems[0].Text, -1, s, ch);
            Simulation sim = simul.GetSim(designs[simulDesignIndex].Architecture.GetEntityArchitectureName(), listView1.SelectedItems[0].Text, -1);
            // Per-pin split: for a 4-pin downto port and "1010", i = 0 writes '1' to pin 3, i = 1
            // writes '0' to pin 2, i = 2 writes '1' to pin 1 and i = 3 writes '0' to pin 0, so the
            // leftmost character lands on the highest index. Without downto, pin i takes s[i]. A
            // text of any other length sets no pins.
            if (sim != null && (sim.pincount > 1 && s.Length == sim.pincount || s.Trim() == ""))
            {
                for (int i = 0; i < sim.pincount; i++)
                {
                    if (s.Trim() == "") simul.SetVal(designs[simulDesignIndex].Architecture.GetEntityArchitectureName(), sim.port, i, "", ch);
                    else if (sim.downto) simul.SetVal(designs[simulDesignIndex].Architecture.GetEntityArchitectureName(), sim.port, sim.pincount - i - 1, s[i].ToString(), ch);
                    else simul.SetVal(designs[simulDesignIndex].Architecture.GetEntityArchitectureName(), sim.port, i, s[i].ToString(), ch);
                }
            }
            simul.Prirad(designs[simulDesignIndex].Architecture.GetEntityArchitectureName());

            // hodnoty_vstupov keeps the entered value for the input, and createTB and createTB2
            // write it into the generated testbench.
            foreach (GhdlSim.Signal sig in hodnoty_vstupov)
            {
                if (listView1.SelectedItems.Count > 0 && sig.signal == listView1.SelectedItems[0].Text) sig.hodnota = s;
            }

            if (IsGHDLSim)
            {
                SimulInGHDL();
            }
            updateList();

            this.listView1.Enabled = true;
        }

        /// <summary>
        /// Checks and normalizes a value typed for the named port or signal of the given design.
        /// Returns the cleaned text, an empty string for blank input, or null when the value is
        /// invalid or no matching port or signal is found. Top-level ports are searched first, then
        /// signals; a match whose type is not handled leaves that loop, so the signals are still
        /// searched.
        /// </summary>
        private string skontroluj(string name, string hodnota, Design design)
        {
            if (!isVerilog)
            {
                #region VHDL
                if (hodnota.Trim() == "") return "";
                foreach (Shape shape in design.VhdlProject.graphControl.Shapes)
                {
                    if (shape is VHDLPort && !((shape as VHDLPort).ParentShape is VHDLEntity) && (shape as VHDLPort).PortName == name)
                    {
                        // Scalar types: spaces and both kinds of quotes are removed, so "'1'"
                        // becomes "1". bit accepts 0 and 1; std_logic is lowercased and accepts
                        // the nine values 0, 1, z, l, h, u, x, w and -.
                        if ((shape as VHDLPort).PortType == "bit")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            if (hodnota == "1" || hodnota == "0")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VHDLPort).PortType == "std_logic")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "1" || hodnota == "0" || hodnota == "z" || hodnota == "l"
                                || hodnota == "h" || hodnota == "u" || hodnota == "x" || hodnota == "w"
                                || hodnota == "-")
                                return hodnota;
                            return null;
                        }

                        // Vector types match by prefix, so a declared type such as bit_vector(3
                        // downto 0) qualifies. Spaces, double quotes and underscores are removed.
                        // Fewer characters than pinCount are rejected, and extra ones are cut from
                        // the right: with pinCount 4, "10_10_11" becomes "101011" and is cut to
                        // "1010".
                        if ((shape as VHDLPort).PortType.StartsWith("bit_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            if (hodnota.Length < (shape as VHDLPort).pinCount) return null;
                            if (hodnota.Length > (shape as VHDLPort).pinCount) hodnota = hodnota.Remove((shape as VHDLPort).pinCount);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VHDLPort).PortType.StartsWith("std_logic_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota.Length < (shape as VHDLPort).pinCount) return null;
                            if (hodnota.Length > (shape as VHDLPort).pinCount) hodnota = hodnota.Remove((shape as VHDLPort).pinCount);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0' && hodnota[i] != 'z' && hodnota[i] != 'l'
                                     && hodnota[i] != 'h' && hodnota[i] != 'u' && hodnota[i] != 'x' && hodnota[i] != 'w'
                                     && hodnota[i] != '-') return null;
                            }
                            return hodnota;
                        }
                        // boolean accepts true or false in any letter case and returns them
                        // lowercased.
                        if ((shape as VHDLPort).PortType == "boolean")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "true" || hodnota == "false") return hodnota;
                            return null;
                        }
                        break;
                    }
                }
                // Signals of the design are checked with the same rules.
                foreach (Shape shape in design.VhdlProject.graphControl.GetSignals())
                {
                    if (shape is VHDLPort && (shape as VHDLPort).PortName == name)
                    {
                        if ((shape as VHDLPort).PortType == "bit")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            if (hodnota == "1" || hodnota == "0")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VHDLPort).PortType == "std_logic")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "1" || hodnota == "0" || hodnota == "z" || hodnota == "l"
                                || hodnota == "h" || hodnota == "u" || hodnota == "x" || hodnota == "w"
                                || hodnota == "-")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VHDLPort).PortType.StartsWith("bit_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            if (hodnota.Length < (shape as VHDLPort).pinCount) return null;
                            if (hodnota.Length > (shape as VHDLPort).pinCount) hodnota = hodnota.Remove((shape as VHDLPort).pinCount);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VHDLPort).PortType.StartsWith("std_logic_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota.Length < (shape as VHDLPort).pinCount) return null;
                            if (hodnota.Length > (shape as VHDLPort).pinCount) hodnota = hodnota.Remove((shape as VHDLPort).pinCount);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0' && hodnota[i] != 'z' && hodnota[i] != 'l'
                                     && hodnota[i] != 'h' && hodnota[i] != 'u' && hodnota[i] != 'x' && hodnota[i] != 'w'
                                     && hodnota[i] != '-') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VHDLPort).PortType == "boolean")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "true" || hodnota == "false") return hodnota;
                            return null;
                        }
                        break;
                    }
                }
                return null;
                #endregion
            }
            else if (isVerilog)
            {
                #region Verilog
                // The Verilog rules are the same, except that a vector's width is the number of
                // connections on the port's connector instead of pinCount.
                if (hodnota.Trim() == "") return "";
                foreach (Shape shape in design.VerilogProject.graphControl.Shapes)
                {
                    if (shape is VerilogPort && !((shape as VerilogPort).ParentShape is VerilogModule) && (shape as VerilogPort).PortName == name)
                    {
                        if ((shape as VerilogPort).PortType == "bit")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            if (hodnota == "1" || hodnota == "0")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VerilogPort).PortType == "std_logic")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "1" || hodnota == "0" || hodnota == "z" || hodnota == "l"
                                || hodnota == "h" || hodnota == "u" || hodnota == "x" || hodnota == "w"
                                || hodnota == "-")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VerilogPort).PortType.StartsWith("bit_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            if (hodnota.Length < (shape as VerilogPort).PortConnector.Connections.Count) return null;
                            if (hodnota.Length > (shape as VerilogPort).PortConnector.Connections.Count) hodnota = hodnota.Remove((shape as VerilogPort).PortConnector.Connections.Count);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VerilogPort).PortType.StartsWith("std_logic_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota.Length < (shape as VerilogPort).PortConnector.Connections.Count) return null;
                            if (hodnota.Length > (shape as VerilogPort).PortConnector.Connections.Count) hodnota = hodnota.Remove((shape as VerilogPort).PortConnector.Connections.Count);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0' && hodnota[i] != 'z' && hodnota[i] != 'l'
                                     && hodnota[i] != 'h' && hodnota[i] != 'u' && hodnota[i] != 'x' && hodnota[i] != 'w'
                                     && hodnota[i] != '-') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VerilogPort).PortType == "boolean")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "true" || hodnota == "false") return hodnota;
                            return null;
                        }
                        break;
                    }
                }
                foreach (Shape shape in design.VerilogProject.graphControl.GetSignals())
                {
                    if (shape is VerilogPort && (shape as VerilogPort).PortName == name)
                    {
                        if ((shape as VerilogPort).PortType == "bit")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            if (hodnota == "1" || hodnota == "0")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VerilogPort).PortType == "std_logic")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("'", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "1" || hodnota == "0" || hodnota == "z" || hodnota == "l"
                                || hodnota == "h" || hodnota == "u" || hodnota == "x" || hodnota == "w"
                                || hodnota == "-")
                                return hodnota;
                            return null;
                        }

                        if ((shape as VerilogPort).PortType.StartsWith("bit_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            if (hodnota.Length < (shape as VerilogPort).PortConnector.Connections.Count) return null;
                            if (hodnota.Length > (shape as VerilogPort).PortConnector.Connections.Count) hodnota = hodnota.Remove((shape as VerilogPort).PortConnector.Connections.Count);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VerilogPort).PortType.StartsWith("std_logic_vector"))
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.Replace("_", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota.Length < (shape as VerilogPort).PortConnector.Connections.Count) return null;
                            if (hodnota.Length > (shape as VerilogPort).PortConnector.Connections.Count) hodnota = hodnota.Remove((shape as VerilogPort).PortConnector.Connections.Count);
                            for (int i = 0; i < hodnota.Length; i++)
                            {
                                if (hodnota[i] != '1' && hodnota[i] != '0' && hodnota[i] != 'z' && hodnota[i] != 'l'
                                     && hodnota[i] != 'h' && hodnota[i] != 'u' && hodnota[i] != 'x' && hodnota[i] != 'w'
                                     && hodnota[i] != '-') return null;
                            }
                            return hodnota;
                        }
                        if ((shape as VerilogPort).PortType == "boolean")
                        {
                            hodnota = hodnota.Replace(" ", "");
                            hodnota = hodnota.Replace("\"", "");
                            hodnota = hodnota.ToLower();
                            if (hodnota == "true" || hodnota == "false") return hodnota;
                            return null;
                        }
                        break;
                    }
                }
                return null;
                #endregion
            }
            return null;
        }

        /// <summary>
        /// Refills listView1 from whichever source is current. For the local model, each Simulation
        /// row is shown when it belongs to the target design, or always in advanced mode, and a row
        /// with an index is shown as port(index). For GHDL, each VCD signal is shown when its name
        /// has at most one dot, or always in advanced mode.
        /// </summary>
        public void updateList()
        {
            if (simulDesignIndex ==-1) return;
            this.listView1.Items.Clear();
            if (!IsGHDLSim)
            {
                foreach (Simulation sim in simul.SimVal)
                {
                    if (checkBox3.Checked || sim.entita == designs[simulDesignIndex].Architecture.GetEntityArchitectureName())
                    {
                        String[] row = { sim.port, sim.val.Trim() };
                        if (sim.index != -1) row[0] = sim.port + "(" + sim.index.ToString() + ")";
                        var itml = new ListViewItem(row);
                        this.listView1.Items.Add(itml);
                    }
                }
            }
            else
            {
                foreach (GhdlSim.Signal sig in gs.Signals)
                {
                    // The first and last dot positions coincide only for names with zero or one
                    // dot. "a" (both -1) and "top.a" pass, while "top.u1.a" (3 and 6) is shown
                    // only in advanced mode.
                    if (checkBox3.Checked || sig.signal.IndexOf(".") == sig.signal.LastIndexOf("."))
                    {
                        String[] row = { sig.signal.Trim(), sig.hodnota.Trim() };
                        var itml = new ListViewItem(row);
                        this.listView1.Items.Add(itml);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the shown design the simulation target and collects its top-level In ports into
        /// hodnoty_vstupov, each with name, pin count and type. Finding an instance port whose
        /// entity has an empty ArchitectureName unchecks and disables Simulate and stops the scan.
        /// Otherwise Simulate is re-enabled on each shape visited, so a design with no shapes
        /// leaves the menu item as it was.
        /// </summary>
        public void GetPortValues()
        {
            if (!isVerilog)
            {
                #region VHDL

                if (visibleDesignIndex == -1)
                    return;
                simulDesignIndex = visibleDesignIndex;
                var des = designs[simulDesignIndex];

                hodnoty_vstupov.Clear();
                foreach (Shape shape in des.VhdlProject.graphControl.Shapes)
                {
                    if (shape is VHDLPort && (shape as VHDLPort).ParentShape is VHDLEntity && ((shape as VHDLPort).ParentShape as VHDLEntity).ArchitectureName == "")
                    {
                        this.simulateToolStripMenuItem.Checked = false;
                        this.simulateToolStripMenuItem.Enabled = false;
                        break;
                    }
                    this.simulateToolStripMenuItem.Enabled = true;
                    if (shape is VHDLPort && !((shape as VHDLPort).ParentShape is VHDLEntity) && (shape as VHDLPort).PortMode == VHDLPortMode.In)
                    {
                        GhdlSim.Signal s = new GhdlSim.Signal();
                        s.signal = (shape as VHDLPort).PortName;
                        s.range = (shape as VHDLPort).pinCount;
                        s.typ = (shape as VHDLPort).PortType;
                        hodnoty_vstupov.Add(s);
                    }
                }
                #endregion
            }
            else if(isVerilog)
            {
                #region Verilog
                // Verilog ports are collected the same way; the connector's connection count
                // serves as range, and a module with an empty ModuleName disables Simulate.
                if (visibleDesignIndex == -1)
                    return;
                simulDesignIndex = visibleDesignIndex;
                var des = designs[simulDesignIndex];

                hodnoty_vstupov.Clear();
                foreach (Shape shape in des.VerilogProject.graphControl.Shapes)
                {
                    if (shape is VerilogPort && (shape as VerilogPort).ParentShape is VerilogModule && ((shape as VerilogPort).ParentShape as VerilogModule).ModuleName == "")
                    {
                        this.simulateToolStripMenuItem.Checked = false;
                        this.simulateToolStripMenuItem.Enabled = false;
                        break;
                    }
                    this.simulateToolStripMenuItem.Enabled = true;
                    if (shape is VerilogPort && !((shape as VerilogPort).ParentShape is VerilogModule) && (shape as VerilogPort).PortMode == VerilogPortMode.Input)
                    {
                        GhdlSim.Signal s = new GhdlSim.Signal();
                        s.signal = (shape as VerilogPort).PortName;
                        s.range = (shape as VerilogPort).PortConnector.Connections.Count;
                        s.typ = (shape as VerilogPort).PortType;
                        hodnoty_vstupov.Add(s);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Second step after GetPortValues, which sets simulDesignIndex. Builds the local model for
        /// the target design from all designs through SimulationThings, copies the testbench flag
        /// into it, and refreshes the value list and the time list.
        /// </summary>
        private void GetPortValues_secondPart()
        {
            if (!isVerilog)
            {
                #region VHDL
                if (simulDesignIndex == -1) return;


                SimulationThings st = new SimulationThings(designs);
                simul = st.Hodnoty("", designs[simulDesignIndex].Architecture.GetEntityArchitectureName());
                simul.istestbench = designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench;
                updateList();
                updatecombo();
                #endregion
            }
            else if(isVerilog)
            {
                #region Verilog
                if (simulDesignIndex == -1) return;


                SimulationThings st = new SimulationThings(designs);
                simul = st.Hodnoty("", designs[simulDesignIndex].Architecture.GetEntityArchitectureName());
                simul.istestbench = designs[simulDesignIndex].VerilogProject.graphControl.IsTestBench;
                updateList();
                updatecombo();
                #endregion
            }
        }

        private void tabControl1_SizeChanged(object sender, EventArgs e)
        {
            // Splits the list's width one third to names and two thirds to values, using integer
            // division. At width 289: 289 / 3 = 96, giving 87, and 2 * 96 - 9 = 183.
            listView1.Columns[0].Width = tabControl1.Width/3 - 9;
            listView1.Columns[1].Width = 2 * (tabControl1.Width / 3) - 9;
        }

        /// <summary>
        /// GHDL needs the VHDL sources themselves. openFileDialog1 is shared by both open commands,
        /// so after opening a saved .xvhdl project its FileNames holds that file and the run is
        /// refused.
        /// </summary>
        private void ghdlSimulationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (simulDesignIndex == -1)
                return;
            if (openFileDialog1.FileNames.Length == 0)
            {
                MessageBox.Show("Open VHDL source file!"); return;
            }
            foreach (string file in openFileDialog1.FileNames)
            {
                if (file.EndsWith(".xvhdl"))
                {
                    MessageBox.Show("Open VHDL source file!"); return;
                }
            }
            SimulInGHDL();
        }

        /// <summary>
        /// Shows one port in GTKWave. The VCD name is the port name, prefixed by the instance name
        /// for a port of an entity instance. When a drilled-into design is shown instead of the
        /// simulation target, the breadcrumb's path token is prefixed as well. With breadcrumb
        /// "top_rtl -&gt; u1.u2" the token is "u1.u2", so port clk of instance c0 becomes
        /// "u1.u2.c0.clk".
        /// </summary>
        private void control_OnShowGTKwave(object sender, EventArgs e)
        {
            string sigpat = "";
            if (simulDesignIndex == -1)
            {
                MessageBox.Show("First run GHDL simulation!");
                return;
            }
            if (simulDesignIndex != visibleDesignIndex)
            {
                sigpat = textBox1.Text.Split(new char[] { ' ' })[2].Trim();
            }

            if (sigpat == "")
            {
                if ((sender as VHDLPort).ParentShape is VHDLEntity)
                    selectedsignal = ((sender as VHDLPort).ParentShape as VHDLEntity).InstanceName + "." + (sender as VHDLPort).PortName;
                else
                    selectedsignal = (sender as VHDLPort).PortName;
            }
            else
            {
                if ((sender as VHDLPort).ParentShape is VHDLEntity)
                    selectedsignal = sigpat + "." + ((sender as VHDLPort).ParentShape as VHDLEntity).InstanceName + "." + (sender as VHDLPort).PortName;
                else
                    selectedsignal = sigpat + "." + (sender as VHDLPort).PortName;
            }

            GTKWave(false);
        }

        /// <summary>
        /// Writes a Tcl script for GTKWave and starts it on the last GHDL result. It refuses unless
        /// a simulation target exists, both tool paths are set, tmp.vcd exists in the GHDL folder,
        /// the target is a testbench, and the VCD's first line is the comment naming this design.
        /// ZHlavnehoMenu true lists every top-level port and signal; false lists only
        /// selectedsignal.
        /// </summary>
        private void GTKWave(bool ZHlavnehoMenu)
        {
            if (simulDesignIndex == -1)
            {
                MessageBox.Show("First run GHDL simulation!");
                return;
            }
            if (ghdlpath == "" || gtkwavepath == "")
            {
                MessageBox.Show("Set tool path!");
                return;
            }
            // The working files sit next to the tools: tmp.vcd in the folder of ghdl.exe and
            // tmp.tcl in the folder of gtkwave.exe, found by cutting each path at the executable's
            // name.
            string cesta = ghdlpath.Remove(ghdlpath.IndexOf("ghdl.exe")) + "tmp.vcd";
            string cesta2 = gtkwavepath.Remove(gtkwavepath.IndexOf("gtkwave.exe")) + "tmp.tcl";
            if (!File.Exists(cesta))
            {
                MessageBox.Show("First run GHDL simulation!");
                return;
            }
            if (!designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench)
            {
                MessageBox.Show("Run simulation from testbench!\nThen the results can be shown in GTKWave.");
                return;
            }
            TextReader tr = new StreamReader(cesta);
            string komentar = tr.ReadLine();
            tr.Close();
            // The first line must read "$comment <entity-architecture name> $end"; after a
            // testbench run, SimulInGHDL calls InsertComment with this same name.
            if (komentar != "$comment " + designs[simulDesignIndex].Architecture.GetEntityArchitectureName() + " $end")
            {
                MessageBox.Show("First run GHDL simulation!");
                return;
            }
            TextWriter tw = new StreamWriter(cesta2);
            tw.WriteLine("set signaly [list]");
            if (!ZHlavnehoMenu) tw.WriteLine("lappend signaly \"" + selectedsignal + "\"");
            else
            {
                foreach (Shape shape in designs[simulDesignIndex].VhdlProject.graphControl.Shapes)
                {
                    if (shape is VHDLPort && !((shape as VHDLPort).ParentShape is VHDLEntity))
                    {
                        tw.WriteLine("lappend signaly \"" + (shape as VHDLPort).PortName + "\"");
                    }
                }
                foreach (Shape shape in designs[simulDesignIndex].VhdlProject.graphControl.GetSignals())
                {
                    tw.WriteLine("lappend signaly \"" + (shape as VHDLPort).PortName + "\"");
                }
            }
            // After the signal list, the script adds the signals, shows them in binary and zooms
            // to fit.
            tw.WriteLine("gtkwave::addSignalsFromList $signaly");
            tw.WriteLine("gtkwave::/Edit/Highlight_All");
            tw.WriteLine("gtkwave::/Edit/Data_Format/Binary");
            tw.WriteLine("gtkwave::/Edit/UnHighlight_All");
            tw.WriteLine("gtkwave::/Time/Zoom/Zoom_Best_Fit");
            tw.Close();
            if (!File.Exists(cesta2))
            {
                MessageBox.Show("Error while creating tcl script for GTKWave.");
                return;
            }
            // GTKWave is started from its own folder with -S, the script and the VCD path, and is
            // not waited on; a failed start shows the exception text.
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            try
            {
                proc.StartInfo.Arguments = "-S \"" + cesta2 + "\" \"" + cesta + "\"";
                proc.StartInfo.FileName = gtkwavepath;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.WorkingDirectory = gtkwavepath.Remove(gtkwavepath.IndexOf("gtkwave.exe"));
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GTKWave");
            }
        }

        /// <summary>
        /// For each design, writes the values that a fresh SimulationThings builds (not the edited
        /// local model) as lines "port(index) = hodnota -- val", followed by a line of 30 dashes.
        /// </summary>
        public void Uloz(string file)
        {
            TextWriter tw = new StreamWriter(file);
            SimulationVal sv = new SimulationVal();
            SimulationThings st = new SimulationThings(designs);
            foreach (Design design in designs)
            {
                sv = st.Hodnoty("", design.Architecture.GetEntityArchitectureName());
                foreach (Simulation s in sv.SimVal)
                    tw.WriteLine(s.port + "(" + s.index + ") = " + s.hodnota + " -- " + s.val);
                tw.WriteLine("------------------------------");
            }
            tw.Close();
        }

        /// <summary>
        /// Stores new tool paths and rewrites the paths file in the two-line order that Load reads;
        /// at the next start, Load drops any path whose file is missing.
        /// </summary>
        public void AfterPath(string ghdl, string gtkwave)
        {
            ghdlpath = ghdl;
            gtkwavepath = gtkwave;
            TextWriter pf = new StreamWriter(Application.StartupPath + "\\paths");
            pf.WriteLine(ghdl);
            pf.WriteLine(gtkwave);
            pf.Close();
        }

        /// <summary>
        /// Runs the simulation target in GHDL and loads the resulting VCD. A testbench is simulated
        /// with its own entity and architecture; any other design is wrapped in the generated
        /// entity ghdltest, architecture ghdltesting, written to tmp.vhd and added to the sources.
        /// Each attempt waits about two seconds at most; an attempt that does not finish is killed
        /// and retried with createTB(false), then createTB2(false). Stderr text is shown, and on
        /// success IsGHDLSim switches the list and times to GHDL values.
        /// </summary>
        public void SimulInGHDL() 
        {
            tabControl1.SelectedTab = tabPage4;
            // A fresh GhdlSim for each run; its proc_exit event sets gs_exited, which the wait
            // loops below poll.
            gs = new GhdlSim(this);
            gs.proc_exit += new EventHandler(gs_proc_exit);
            // Without a GHDL path, the tool-path form is opened instead and the run stops.
            if (ghdlpath == "")
            {
                setToolsPathToolStripMenuItem_Click(this, null);
                return;
            }
            gs.ghdl = ghdlpath;
            gs_exited = false;
            // With no selected source files, returns without a message.
            if (openFileDialog1.FileNames.Length == 0)
            {
                return;
            }
            if (designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench)
            {
                if (!gs.Simulate(openFileDialog1.FileNames, designs[simulDesignIndex].Architecture.EntityName, designs[simulDesignIndex].Architecture.ArchitectureName, workingLibrary.Trim(), textBox2.Text)) return;
            }            
            else
            {
                createTB(true);
                string cesta = ghdlpath.Remove(ghdlpath.IndexOf("ghdl.exe")) + "tmp.vhd";
                List<string> filenames = new List<string>(openFileDialog1.FileNames);
                filenames.Add(cesta);
                if (!gs.Simulate(filenames.ToArray(), "ghdltest", "ghdltesting", workingLibrary.Trim(), textBox2.Text)) return;
            }
            // Wait budget: 500 ms, then up to three more 500 ms sleeps while the process has not
            // exited, 2000 ms at most. The UI thread does not process events while waiting.
            Thread.Sleep(500);
            for (int i = 0; i < 3; i++)
                if (!gs_exited) Thread.Sleep(500);
            if (!gs_exited)
            {
                // Second attempt: the testbench is rewritten without the " after 0 fs" suffix on
                // its assignments.
                gs.proc.Kill();
                Thread.Sleep(100);
                gs_exited = false;
                if (!designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench) 
                {                    
                    createTB(false);
                    string cesta = ghdlpath.Remove(ghdlpath.IndexOf("ghdl.exe")) + "tmp.vhd";
                    List<string> filenames = new List<string>(openFileDialog1.FileNames);
                    filenames.Add(cesta);
                    if (!gs.Simulate(filenames.ToArray(), "ghdltest", "ghdltesting", workingLibrary.Trim(), textBox2.Text)) return;
                    Thread.Sleep(500);
                    for (int i = 0; i < 3; i++)
                        if (!gs_exited) Thread.Sleep(500);
                    if (!gs_exited)
                    {
                        gs.proc.Kill();
                        Thread.Sleep(100);
                        gs_exited = false;
                        if (!designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench)
                        {
                            // Third attempt: createTB2 declares bit ports as bit_vector(0 to 0)
                            // signals.
                            createTB2(false);
                            string cesta2 = ghdlpath.Remove(ghdlpath.IndexOf("ghdl.exe")) + "tmp.vhd";
                            List<string> filenames2 = new List<string>(openFileDialog1.FileNames);
                            filenames2.Add(cesta2);
                            if (!gs.Simulate(filenames2.ToArray(), "ghdltest", "ghdltesting", workingLibrary.Trim(), textBox2.Text)) return;
                            Thread.Sleep(500);
                            for (int i = 0; i < 3; i++)
                                if (!gs_exited) Thread.Sleep(500);
                            if (!gs_exited)
                            {
                                gs.proc.Kill();
                                Thread.Sleep(100);
                                gs_exited = false;
                            }
                        }
                    }
                }
            }
            string chyba = gs.proc.StandardError.ReadToEnd();
            if (chyba.Trim() != "")
            {
                MessageBox.Show(chyba, "GHDL Report");
            }
            // gs_exited still false means every attempt ran out of time.
            if (!gs_exited)
            {
                MessageBox.Show("GHDL simulation was stopped!\nSimulation has taken too much time.");
                return;
            }
            if (designs[simulDesignIndex].VhdlProject.graphControl.IsTestBench)
            {
                // Only testbench runs tag the VCD with the design name, which GTKWave checks
                // later.
                gs.InsertComment(designs[simulDesignIndex].Architecture.GetEntityArchitectureName());
            }
            gs.LoadVCD();
            // An empty signal list after LoadVCD counts as a failed run.
            if (gs.Signals.Count == 0)
            {
                MessageBox.Show("Simulation using ghdl failed.");
                return;
            }
            IsGHDLSim = true;
            updateList();
            updatecombo();
        }

        private void gs_proc_exit(object sender, EventArgs e)
        {
            // Raised through GhdlSim's proc_exit event when its process exits.
            gs_exited = true;
        }

        private void setToolsPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Prefills the tool-path form with any known paths and shows it without blocking.
            if (ghdlpath != "") ghdlPathForm.textBox1.Text = ghdlpath;
            if (gtkwavepath != "") ghdlPathForm.textBox2.Text = gtkwavepath;
            ghdlPathForm.Show();
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling advanced mode only changes which rows updateList shows.
            updateList();
        }

        /// <summary>
        /// Shows the values at the chosen time: the local model reapplies the changes up to it,
        /// after GHDL the VCD's values up to it are taken.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (simulDesignIndex == -1 || comboBox1.SelectedItem == null)
                return;
            // The items are the boxed ints that updatecombo added, from the local model's change
            // times or the VCD's value times.
            int time = (int)comboBox1.SelectedItem;
            if (!IsGHDLSim)
            {
                simul.time = time;
                simul.Prirad(designs[simulDesignIndex].Architecture.GetEntityArchitectureName());
            }
            else
                gs.GetValues(time);
            updateList();
        }

        /// <summary>
        /// Simulate marks the ports of every design, so the hover pop-up shows their GHDL values.
        /// </summary>
        private void simulateToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Only the VHDL canvases are walked.
            foreach (Design design in designs)
                foreach (Shape shape in design.VhdlProject.graphControl.Shapes)
                    if (shape is VHDLPort)
                        (shape as VHDLPort).IsSimulation = simulateToolStripMenuItem.Checked;
        }

        private void gTKWaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GTKWave(true);
        }

        /// <summary>
        /// Lists the times the user can pick. Locally they are the cas of each entry in
        /// simul.Afters, in nanoseconds according to the label. After GHDL they are the VCD value
        /// times, with the unit taken from the second word of gs.casovanie, so "1 ns" gives "Time
        /// (ns):". Selecting the first item raises comboBox1_SelectedIndexChanged, which applies
        /// that time and refreshes the list.
        /// </summary>
        public void updatecombo()
        {
            this.comboBox1.Items.Clear();
            if (!IsGHDLSim)
            {
                label2.Text = "Time (ns):";
                foreach (Zmeny zm in simul.Afters)
                {
                    comboBox1.Items.Add(zm.cas);
                }
            }
            else
            {
                label2.Text = "Time (" + gs.casovanie.Split(new char[] { ' ' })[1] + "):";
                foreach (GhdlSim.SignalVal sig in gs.Values)
                {
                    comboBox1.Items.Add(sig.time);
                }
            }
            if (comboBox1.Items.Count > 0) comboBox1.SelectedItem = comboBox1.Items[0];
        }

        /// <summary>
        /// Validates the simulate-time text passed to GHDL. A unit suffix is cut off, testing fs,
        /// ps, ns, us and ms before plain s, so "5ms" loses "ms" rather than just "s". The rest
        /// must parse as an unsigned integer, or the text resets to "1us". "250ns" passes, while
        /// "1.5us", "us" and a bare "10" (left as "-1") are rejected.
        /// </summary>
        private void textBox2_Leave(object sender, EventArgs e)
        {
            string block2 = "-1";
            if (textBox2.Text.EndsWith("fs"))
            {
                block2 = textBox2.Text.Remove(textBox2.Text.LastIndexOf("fs"));
            }
            else if (textBox2.Text.EndsWith("ps"))
            {
                block2 = textBox2.Text.Remove(textBox2.Text.LastIndexOf("ps"));
            }
            else if (textBox2.Text.EndsWith("ns"))
            {
                block2 = textBox2.Text.Remove(textBox2.Text.LastIndexOf("ns"));
            }
            else if (textBox2.Text.EndsWith("us"))
            {
                block2 = textBox2.Text.Remove(textBox2.Text.LastIndexOf("us"));
            }
            else if (textBox2.Text.EndsWith("ms"))
            {
                block2 = textBox2.Text.Remove(textBox2.Text.LastIndexOf("ms"));
            }
            else if (textBox2.Text.EndsWith("s"))
            {
                block2 = textBox2.Text.Remove(textBox2.Text.LastIndexOf("s"));
            }
            if (!uint.TryParse(block2, out uint result))
            {
                MessageBox.Show("Wrong value!\n");
                textBox2.Text = "1us";
            }
        }

        /// <summary>
        /// Generates tmp.vhd, a testbench entity "ghdltest" that instantiates the design's
        /// top-level ports as component "ghdlcom". Inputs get the user's values; blank inputs get
        /// neutral defaults from vynulujHodnotu, or stay unassigned when it has none.
        /// </summary>
        private void createTB(bool assign)
        {
            Design des = designs[simulDesignIndex];
            String tb = "";
            // ports keeps the canvas order of the top-level non-Variable ports; the component
            // declaration, the signals and the positional port map all follow that order, so they
            // line up.
            List<VHDLPort> ports = new List<VHDLPort>();
            tb += "entity ghdltest is end ghdltest;\n";
            tb += "architecture ghdltesting of ghdltest is\n";
            tb += "component ghdlcom is port (";
            foreach (Shape shape in des.VhdlProject.graphControl.Shapes)
            {
                if (shape is VHDLPort && !((shape as VHDLPort).ParentShape is VHDLEntity) && (shape as VHDLPort).PortMode != VHDLPortMode.Variable)
                {
                    ports.Add((shape as VHDLPort));
                    // Each entry reads name:mode type, for example "a:<mode> bit; ", with the mode
                    // text from ToMyString.
                    tb += (shape as VHDLPort).PortName + ":" + (shape as VHDLPort).PortMode.ToMyString() + " " + (shape as VHDLPort).PortType + "; ";
                }
            }
            // Cuts the last "; " separator before closing the port list.
            tb = tb.Remove(tb.LastIndexOf("; "));
            tb += ");\nend component;\n";
            // Binds the ghdlc instance to the design's entity and architecture.
            tb += "for ghdlc: ghdlcom use entity " + des.Architecture.EntityFullName + "(" + des.Architecture.ArchitectureName + ");\n";
            foreach (VHDLPort port in ports)
            {
                tb += "signal " + port.PortName + ":" + port.PortType;
                tb += ";\n";
            }
            tb += "begin\n";
            tb += "ghdlc: ghdlcom port map (";
            foreach (VHDLPort port in ports)
            {
                tb += port.PortName;
                if (ports.IndexOf(port) < ports.Count - 1) tb += ",";
            }
            tb += ");\n";
            // Assigns each input. A one-pin value becomes a character literal, such as a <= '1',
            // and a wider one a string literal, such as d <= "1010"; assign appends " after 0 fs".
            // A blank input gets vynulujHodnotu's default, for example "ZZZZ" for a 4-pin
            // std_logic_vector, and is left out when its type has no default.
            foreach (GhdlSim.Signal sig in hodnoty_vstupov)
            {
                if (sig.hodnota.Trim() != "")
                {
                    if (sig.range == 1)
                    {
                        tb += sig.signal + " <= '" + sig.hodnota.Trim() + "'";
                    }
                    else
                    {
                        tb += sig.signal + " <= \"" + sig.hodnota.Trim() + "\"";
                    }
                    if (assign) tb += " after 0 fs";
                    tb += ";\n";
                }
                else
                {
                    string hodnota = vynulujHodnotu(sig.typ, sig.range);
                    if (hodnota != null)
                    {
                        tb += sig.signal + " <= " + hodnota;
                        if (assign) tb += " after 0 fs";
                        tb += ";\n";
                    }
                }
            }
            tb += "end ghdltesting;";
            // Written to tmp.vhd next to ghdl.exe, the file that SimulInGHDL adds to the sources.
            if (ghdlpath.Trim() != "")
            {
                System.IO.TextWriter gt = new System.IO.StreamWriter(ghdlpath.Remove(ghdlpath.IndexOf("ghdl.exe")) + "tmp.vhd");
                gt.Write(tb);
                gt.Close();
            }
        }
        /// <summary>
        /// Same testbench as createTB, except that bit ports become bit_vector(0 to 0) signals
        /// mapped through element (0). A bit input is therefore assigned a one-character string
        /// such as "1", and a blank one gets vynulujHodnotu("bit_vector(0 to 0)", 1), which is "0"
        /// in double quotes.
        /// </summary>
        private void createTB2(bool assign)
        {
            Design des = designs[simulDesignIndex];
            String tb = "";
            List<VHDLPort> ports = new List<VHDLPort>();
            tb += "entity ghdltest is end ghdltest;\n";
            tb += "architecture ghdltesting of ghdltest is\n";
            tb += "component ghdlcom is port (";
            foreach (Shape shape in des.VhdlProject.graphControl.Shapes)
            {
                if (shape is VHDLPort && !((shape as VHDLPort).ParentShape is VHDLEntity) && (shape as VHDLPort).PortMode != VHDLPortMode.Variable)
                {
                    ports.Add((shape as VHDLPort));
                    tb += (shape as VHDLPort).PortName + ":" + (shape as VHDLPort).PortMode.ToMyString() + " " + (shape as VHDLPort).PortType + "; ";
                }
            }
            tb = tb.Remove(tb.LastIndexOf("; "));
            tb += ");\nend component;\n";
            tb += "for ghdlc: ghdlcom use entity " + des.Architecture.EntityFullName + "(" + des.Architecture.ArchitectureName + ");\n";
            foreach (VHDLPort port in ports)
            {
                String signaltyp = port.PortType;
                if (signaltyp == "bit") signaltyp = "bit_vector(0 to 0)";
                tb += "signal " + port.PortName + ":" + signaltyp;
                tb += ";\n";
            }
            tb += "begin\n";
            tb += "ghdlc: ghdlcom port map (";
            foreach (VHDLPort port in ports)
            {
                if (port.PortType == "bit") tb += port.PortName + "(0)";
                else tb += port.PortName;
                if (ports.IndexOf(port) < ports.Count - 1) tb += ",";
            }
            tb += ");\n";
            foreach (GhdlSim.Signal sig in hodnoty_vstupov)
            {
                if (sig.hodnota.Trim() != "")
                {
                    // Because of the bit rewrite, only non-bit one-pin inputs keep a character
                    // literal.
                    if (sig.range == 1 && sig.typ != "bit")
                    {
                        tb += sig.signal + " <= '" + sig.hodnota.Trim() + "'";
                    }
                    else
                    {
                        tb += sig.signal + " <= \"" + sig.hodnota.Trim() + "\"";
                    }
                    if (assign) tb += " after 0 fs";
                    tb += ";\n";
                }
                else
                {
                    String sstyp = sig.typ;
                    if (sig.typ == "bit") sstyp = "bit_vector(0 to 0)";
                    string hodnota = vynulujHodnotu(sstyp, sig.range);
                    if (hodnota != null)
                    {
                        tb += sig.signal + " <= " + hodnota;
                        if (assign) tb += " after 0 fs";
                        tb += ";\n";
                    }
                }
            }
            tb += "end ghdltesting;";
            if (ghdlpath.Trim() != "")
            {
                System.IO.TextWriter gt = new System.IO.StreamWriter(ghdlpath.Remove(ghdlpath.IndexOf("ghdl.exe")) + "tmp.vhd");
                gt.Write(tb);
                gt.Close();
            }
        }

        /// <summary>
        /// Returns default VHDL literal text for an input without a value, based on the type name
        /// with any range dropped. bit gives '0' and bit_vector one zero per pin; std_logic and
        /// std_ulogic give 'Z' and their vectors one Z per pin. std_logic_vector(7 downto 0) with 8
        /// pins gives "ZZZZZZZZ". Any other type gives null, and the caller writes no assignment.
        /// </summary>
        private string vynulujHodnotu(string typ, int pincount)
        {
            if (typ.Contains("(")) typ = typ.Remove(typ.IndexOf('('));
            string hodnota = "";
            switch (typ.Trim())
            {
                case "bit":
                    return "'0'";
                case "bit_vector":
                    hodnota = "\"";
                    for (int i = 0; i < pincount; i++)
                    {
                        hodnota += "0";
                    }
                    hodnota += "\"";
                    return hodnota;
                case "std_ulogic":
                case "std_logic":
                    return "'Z'";
                case "std_ulogic_vector":
                case "std_logic_vector":
                    hodnota = "\"";
                    for (int i = 0; i < pincount; i++)
                    {
                        hodnota += "Z";
                    }
                    hodnota += "\"";
                    return hodnota;
                default:
                    return null;
            }
        }

        /// <summary>
        /// For a hovered simulation port, shows the popup w with up to three time-value pairs once
        /// GHDL results exist; otherwise, or for any other shape, the popup is hidden. The name
        /// looked up is the port name, prefixed by the instance name and, when a drilled-into
        /// design is shown, by the breadcrumb's path token, so it matches the names in the VCD.
        /// </summary>
        private void control_OnHoverShape(object sender, EventArgs e)
        {
            if (sender is VHDLPort && (sender as VHDLPort).IsSimulation)
            {
                // Reset on every hover, so a popup dismissed by the pointer can be shown again.
                w_zobraz = true;
                // The handlers are detached first, so each is attached once however often ports
                // are hovered.
                w.MouseHover -= new EventHandler(w_MouseHover);
                w.MouseEnter -= new EventHandler(w_MouseEnter);
                w.MouseHover += new EventHandler(w_MouseHover);
                w.MouseEnter += new EventHandler(w_MouseEnter);
                w.SetDesktopLocation(MousePosition.X, MousePosition.Y - 80);
                string sprava = (sender as VHDLPort).PortName;
                if ((sender as VHDLPort).ParentShape is VHDLEntity) sprava = ((sender as VHDLPort).ParentShape as VHDLEntity).InstanceName + "." + sprava;
                if (visibleDesignIndex != simulDesignIndex && textBox1.Text.Split(new char[] { ' ' }).Length > 2)
                    sprava = textBox1.Text.Split(new char[] { ' ' })[2].Trim() + "." + sprava;
                w.name = (sender as VHDLPort).PortName;
                if (IsGHDLSim)
                {
                    // Each returned entry is "time value", read for the time picked in comboBox1.
                    List<string> ref_hodnoty = gs.GetSigValIn(sprava, (int)comboBox1.SelectedItem);
                    string casovanie = gs.casovanie.Trim().Split(new char[] { ' ' })[1];
                    // The slots fill from the bottom: one entry goes to slot 2, two go to slots 1
                    // and 2, and three or more fill all three from the first three. An entry "20
                    // 1" with unit ns shows as time "20 ns" and value "1".
                    if (ref_hodnoty.Count == 0)
                    {
                        w.t0 = "";
                        w.v0 = "";
                        w.t1 = "";
                        w.v1 = "";
                        w.t2 = "";
                        w.v2 = "";
                    }
                    else if (ref_hodnoty.Count == 1)
                    {
                        w.t0 = "";
                        w.v0 = "";
                        w.t1 = "";
                        w.v1 = "";
                        w.t2 = ref_hodnoty[0].Split(new char[] { ' ' })[0] + " " + casovanie;
                        w.v2 = ref_hodnoty[0].Split(new char[] { ' ' })[1];
                    }
                    else if (ref_hodnoty.Count == 2)
                    {
                        w.t0 = "";
                        w.v0 = "";
                        w.t1 = ref_hodnoty[0].Split(new char[] { ' ' })[0] + " " + casovanie;
                        w.v1 = ref_hodnoty[0].Split(new char[] { ' ' })[1];
                        w.t2 = ref_hodnoty[1].Split(new char[] { ' ' })[0] + " " + casovanie;
                        w.v2 = ref_hodnoty[1].Split(new char[] { ' ' })[1];
                    }
                    else
                    {
                        w.t0 = ref_hodnoty[0].Split(new char[] { ' ' })[0] + " " + casovanie;
                        w.v0 = ref_hodnoty[0].Split(new char[] { ' ' })[1];
                        w.t1 = ref_hodnoty[1].Split(new char[] { ' ' })[0] + " " + casovanie;
                        w.v1 = ref_hodnoty[1].Split(new char[] { ' ' })[1];
                        w.t2 = ref_hodnoty[2].Split(new char[] { ' ' })[0] + " " + casovanie;
                        w.v2 = ref_hodnoty[2].Split(new char[] { ' ' })[1];
                    }
                }
                else
                {
                    w.Hide();
                    return;
                }
                if (w_zobraz) w.Show();
                else w.Hide();
                // Focus goes back to the form after the popup is shown or hidden.
                Focus();
                return;
            }
            w.Hide();
        }

        /// <summary>
        /// Hides the popup when the pointer enters it; w_zobraz stays false until the next port
        /// hover.
        /// </summary>
        private void w_MouseEnter(object sender, EventArgs e)
        {
            w_zobraz = false;
            w.Hide();
        }

        /// <summary>
        /// Does the same when the pointer hovers over the popup.
        /// </summary>
        private void w_MouseHover(object sender, EventArgs e)
        {
            w_zobraz = false;
            w.Hide();
        }

        /// <summary>
        /// Entering the Simulation tab while no drill-down breadcrumb is shown makes the shown
        /// design the simulation target again. Local values are rebuilt, while GHDL results are
        /// kept and only the list and time choices are redrawn.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPage4 && textBox1.Text == "")
            {
                GetPortValues();
                if (!IsGHDLSim)
                {
                    GetPortValues_secondPart();
                }
                else
                {
                    updateList();
                    updatecombo();
                }
            }
        }
    }

}
