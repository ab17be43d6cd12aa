using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Netron.GraphLib;
using Netron.GraphLib.BasicShapes;
using Netron.GraphLib.UI;
using VHDLShapesLibrary;
using VHDLVisualizerClient;
using Xunit;

namespace VHDLVisualizer.Tests
{
    /// <summary>
    /// The main window's jobs, driven through its own handlers as its controls call them.
    /// </summary>
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own window.
        /// </summary>
        readonly frmVVSVisualizer _form = new frmVVSVisualizer();

        public WindowTests()
        {
            // Show creates the window and its controls before any test touches them.
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        T Control<T>(string name)
        {
            return Fixtures.Field<T>(_form, name);
        }

        /// <summary>
        /// The window's private list of drawn designs.
        /// </summary>
        List<Design> Designs
        {
            get { return Control<List<Design>>("designs"); }
        }

        /// <summary>
        /// Opens gate, top and testbench and shows the design at index.
        /// </summary>
        void Show(int index)
        {
            Fixtures.Call(_form, "openFromXML", Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top, Fixtures.Testbench));
            // Setting SelectedIndex runs the list box's handler, which shows that design: 0 is
            // and2, 1 is top and 2 is the testbench.
            Control<ListBox>("listBox1").SelectedIndex = index;
        }

        string Listed(string port)
        {
            // SubItems[1] is the value column of the row whose first column names the port.
            return _form.listView1.Items.Cast<ListViewItem>().First(i => i.Text == port).SubItems[1].Text;
        }

        [Fact]
        public void StartsOnLibrariesAndSetsTheWorkingLibrary()
        {
            Assert.Same(Control<TabPage>("tabPage2"), Control<TabControl>("tabControl1").SelectedTab);
            Assert.Equal("work", Control<TextBox>("txtWorkLibrary").Text);

            Control<TextBox>("txtWorkLibrary").Text = "mylib";
            // The handler is called directly with a null sender.
            Fixtures.Call(_form, "btnSetWLibrary_Click", null, EventArgs.Empty);

            Assert.Equal("WorkLibrary: \"mylib\"", Control<Label>("lblWorkLibrary").Text);
        }

        [Fact]
        public void ToolPathsAreStoredAndReadAtTheNextStart()
        {
            // The stored paths go to a file beside the executable, and the finally block deletes
            // it so later windows start without them.
            string paths = Path.Combine(Application.StartupPath, "paths");
            // Two assembly files stand in as tool paths.
            string ghdl = typeof(WindowTests).Assembly.Location, gtkwave = typeof(frmVVSVisualizer).Assembly.Location;
            try
            {
                _form.AfterPath(ghdl, gtkwave);
                using (frmVVSVisualizer next = new frmVVSVisualizer())
                {
                    next.Show();
                    // The second window shows the stored paths when its settings dialog opens.
                    Fixtures.Call(next, "setToolsPathToolStripMenuItem_Click", null, EventArgs.Empty);
                    GHDL dialog = Fixtures.Field<GHDL>(next, "ghdlPathForm");
                    Assert.Equal(new[] { ghdl, gtkwave }, new[] { dialog.textBox1.Text, dialog.textBox2.Text });
                    // The dialog is hidden so it does not stay open past the window.
                    dialog.Hide();
                }
            }
            finally
            {
                File.Delete(paths);
            }
        }

        [Fact]
        public void ShowingAnArchitectureDrawsItAndListsItsValues()
        {
            Show(1);

            Assert.Equal(new[] { "and2(rtl)", "top(struct)", "tb(test)" }, Control<ListBox>("listBox1").Items.Cast<string>());
            GraphControl control = Designs[1].VhdlProject.graphControl;
            Assert.True(control.Visible);
            // The single TextLabel holds the architecture and entity names with their library,
            // each on its own line.
            Assert.Equal("Architecture: work.struct\nEntity: work.top\n", control.Shapes.OfType<TextLabel>().Single().Text);
            // The list shows values without the padding spaces of the XML.
            Assert.Equal("u1.y", Listed("s"));
        }

        [Fact]
        public void DoubleClickDescendsAndBackGoesUp()
        {
            Show(1);
            VHDLEntity u1 = Designs[1].VhdlProject.graphControl.Shapes.OfType<VHDLEntity>().First();

            // Double-clicking u1 selects and2(rtl) at index 0 and records the path; button1_Click
            // returns to top and clears it.
            u1.OnDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));

            Assert.Equal(0, Control<ListBox>("listBox1").SelectedIndex);
            Assert.Equal("top(struct) -> u1", Control<TextBox>("textBox1").Text);
            Fixtures.Call(_form, "button1_Click", null, EventArgs.Empty);
            Assert.Equal(1, Control<ListBox>("listBox1").SelectedIndex);
            Assert.Equal("", Control<TextBox>("textBox1").Text);
        }

        [Fact]
        public void AnInputValueIsCheckedAndSubstitutedWhereverItIsUsed()
        {
            Show(1);
            Control<TabControl>("tabControl1").SelectedTab = Control<TabPage>("tabPage4");
            // skontroluj returns null for the value 2 on port a.
            Assert.Null(Fixtures.Call(_form, "skontroluj", "a", "2", Designs[1]));

            _form.listView1.Items.Cast<ListViewItem>().First(i => i.Text == "a").Selected = true;
            // A value posted for a's row replaces a both on u1's pin and inside u1.y's expression.
            _form.PostDoubleClick("1");

            Assert.Equal("1", Listed("u1.a"));
            Assert.Equal("1 and b", Listed("u1.y"));
        }

        [Fact]
        public void ChoosingATimeShowsTheTestbenchValuesThen()
        {
            Show(2);
            ComboBox times = Control<ComboBox>("comboBox1");
            // The list holds -2 and -1, followed by the testbench's change times in ns taken from
            // its waveforms.
            Assert.Equal(new[] { -2, -1, 10, 20, 30 }, times.Items.Cast<int>());

            times.SelectedItem = 20;
            // At 20 both a and c are 1.
            Assert.Equal(new[] { "1", "1" }, new[] { Listed("a"), Listed("c") });
            times.SelectedItem = 10;
            // Going back to 10 shows c as 0 again, so values are recomputed for each chosen time.
            Assert.Equal(new[] { "1", "0" }, new[] { Listed("a"), Listed("c") });
        }

        [Fact]
        public void ZoomSimulateAndResetPathActOnTheShownDiagram()
        {
            Show(1);
            GraphControl control = Designs[1].VhdlProject.graphControl;

            // After routing, the zoom of 150 gives 1.5 and Simulate marks every port for
            // simulation.
            Fixtures.Call(_form, "optimalizeToolStripMenuItem_Click", null, EventArgs.Empty);
            Control<NumericUpDown>("numericUpDown1").Value = 150;
            Control<ToolStripMenuItem>("simulateToolStripMenuItem").PerformClick();
            // The first wire that has bends after routing.
            Connection bent = control.Connections.First(c => c.GetIntersectionPoints().Count > 0);
            // Resetting that wire's path removes all its bends.
            Fixtures.Call(_form, "control_OnResetConnectionPath", bent, EventArgs.Empty);

            Assert.Equal(1.5f, control.Zoom);
            Assert.All(control.Shapes.OfType<VHDLPort>(), p => Assert.True(p.IsSimulation));
            Assert.Empty(bent.GetIntersectionPoints());
        }

        [Fact]
        public void GhdlSimulationListsTheValuesGhdlComputed()
        {
            // The tools folder that tools.sh prepares beside the sources reaches Debian's ghdl.
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(WindowTests).Assembly.CodeBase).LocalPath), "../../../.."));
            string source = Path.GetTempFileName() + ".vhd";
            File.WriteAllText(source, Fixtures.Gate + Fixtures.Top);
            // The gate and top texts also go to a file whose name the open dialog holds.
            Control<OpenFileDialog>("openFileDialog1").FileName = source;
            Fixtures.SetField(_form, "ghdlpath", root + "/tools/bin\\ghdl.exe");
            Show(1);
            Control<TabControl>("tabControl1").SelectedTab = Control<TabPage>("tabPage4");
            foreach (string input in new[] { "a", "b" })
            {
                _form.listView1.Items.Cast<ListViewItem>().First(i => i.Text == input).Selected = true;
                _form.PostDoubleClick("1");
            }

            Control<ToolStripMenuItem>("ghdlSimulationToolStripMenuItem").PerformClick();

            // u1 ands 1 with 1 to give 1, which s carries on. y is 0 because c keeps its default
            // of 0.
            Assert.Equal(new[] { "1", "1", "0" }, new[] { Listed("u1.y"), Listed("s"), Listed("y") });
        }

        [Fact]
        public void TheGeneratedTestbenchLeavesAnInputOfAnotherTypeWithoutValueUnassigned()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(dir);
            // Adds an integer input n, which is never given a value.
            string top = Fixtures.Top.Replace("y : out bit); end top", "n : in integer; y : out bit); end top");
            File.WriteAllText(dir + "top.vhd", Fixtures.Gate + top);
            Fixtures.SetField(_form, "ghdlpath", dir + "ghdl.exe");
            Fixtures.Call(_form, "openFromXML", Fixtures.Vhdl(Fixtures.Gate, top));
            Control<ListBox>("listBox1").SelectedIndex = 1;

            // createTB writes tmp.vhd into the folder of ghdlpath. ghdl -s only checks syntax, so
            // exit code 0 shows the testbench text is valid VHDL.
            Fixtures.Call(_form, "createTB", true);

            System.Diagnostics.Process ghdl = System.Diagnostics.Process.Start("ghdl", "-s " + dir + "top.vhd " + dir + "tmp.vhd");
            ghdl.WaitForExit();
            Assert.Equal(0, ghdl.ExitCode);
        }

        [Fact]
        public void GtkWaveGetsAScriptWithTheTestbenchSignals()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(dir);
            // A one-line dump is enough, since only the script and the command line are checked.
            File.WriteAllText(dir + "tmp.vcd", "$comment tb(test) $end\n");
            // A shell script stands in for gtkwave and writes its arguments to args; chmod makes
            // it executable.
            File.WriteAllText(dir + "gtkwave.exe", "#!/bin/sh\necho \"$@\" > " + dir + "args\n");
            System.Diagnostics.Process.Start("chmod", "+x " + dir + "gtkwave.exe").WaitForExit();
            Show(2);
            Fixtures.SetField(_form, "ghdlpath", dir + "ghdl.exe");
            Fixtures.SetField(_form, "gtkwavepath", dir + "gtkwave.exe");

            Control<ToolStripMenuItem>("gTKWaveToolStripMenuItem").PerformClick();
            // The menu action does not wait for the program, so the loop polls up to 50 times at
            // 100 ms (5 s) for args to appear.
            for (int i = 0; i < 50 && !File.Exists(dir + "args"); i++)
                Thread.Sleep(100);

            // The script lists the testbench signal c.
            Assert.Contains("lappend signaly \"c\"", File.ReadAllLines(dir + "tmp.tcl"));
            // The script is passed with -S, followed by the dump.
            Assert.Equal("-S " + dir + "tmp.tcl " + dir + "tmp.vcd", File.ReadAllText(dir + "args").Trim());
        }
    }
}
