/*
 * Exercises diagrams built from parsed VHDL and Verilog. Each test turns source texts into project
 * XML through Fixtures and opens every Architecture into its own GraphControl. It then checks the
 * drawn blocks, ports and wires, the routing done by DominoExtensionMethods, layout written back
 * by HDLProject.UpdateXML, and JPEG export. No state is shared between tests, since each one
 * builds fresh designs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Netron.GraphLib;
using Netron.GraphLib.BasicShapes;
using VHDLShapesLibrary;
using VHDLVisualizerClient;
using VisualizationClient;
using Xunit;

namespace VHDLVisualizer.Tests
{
    public class DiagramTests
    {
        /// <summary>
        /// Two and2 instances both read a and b, with the order swapped in u2, so each input of the
        /// design feeds two blocks.
        /// </summary>
        const string FanOut = @"
entity fan is port (a, b : in bit; y, z : out bit); end fan;
architecture struct of fan is
  component and2 port (a, b : in bit; y : out bit); end component;
begin
  u1 : and2 port map (a, b, y);
  u2 : and2 port map (b, a, z);
end struct;";

        [Fact]
        public void CreateDesignDrawsPortsBlocksWiresAndKeepsSignalsApart()
        {
            // Vhdl(Gate, Top) yields and2(rtl) and top(struct), and Find picks a design by its
            // "entity(architecture)" name.
            Design top = Fixtures.Find(Fixtures.Open(Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top)), "top(struct)");
            var control = top.VhdlProject.graphControl;

            // Blocks appear in the order the instances are written in the source.
            Assert.Equal(new[] { "u1", "u2" }, control.Shapes.OfType<VHDLEntity>().Select(e => e.InstanceName));
            // Top's four ports a, b, c and y are drawn on the diagram, and each of the two and2
            // blocks carries three pins (a, b, y), which makes 4 + 6.
            Assert.Equal(4 + 6, control.Shapes.OfType<VHDLPort>().Count());
            // GetSignals yields only the internal signal s, not top's ports.
            Assert.Equal("s", ((VHDLPort)control.GetSignals().Single()).PortName);
            // Four wires join top's ports to pins and one joins u1 to u2 through s, which makes
            // five.
            Assert.Equal(5, control.Connections.Count);
            // Index -1 holds the whole value of a pin, padded with spaces. An output's value is
            // and2's body rewritten in the block's own pin names.
            Assert.Equal(" u1.a and u1.b ", Fixtures.Port(top, "u1", "y").GetValue(-1));
            Assert.True(top.Architecture.IsStructure);
            // The full entity name carries the library prefix.
            Assert.Equal("work.top", top.Architecture.EntityFullName);
        }

        [Fact]
        public void DoubleClickOnABlockRaisesItsProjectsEvent()
        {
            Design top = Fixtures.Find(Fixtures.Open(Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top)), "top(struct)");
            object sender = null;
            // The handler records the sender, so the assertion can check that the event reports
            // the clicked block itself.
            top.VhdlProject.OnEntityDoubleClick += (s, e) => sender = s;
            VHDLEntity u2 = top.VhdlProject.graphControl.Shapes.OfType<VHDLEntity>().Last();

            // A left-button event with two clicks is passed straight to the block's handler.
            u2.OnDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));

            Assert.Same(u2, sender);
            // The block's full architecture name matches that of and2(rtl) opened on its own,
            // which lets a handler find the design to step into.
            Assert.Equal(u2.GetFullArchitectureName(), Fixtures.Find(Fixtures.Open(Fixtures.Vhdl(Fixtures.Gate)), "and2(rtl)").Architecture.FullName);
        }

        /// <summary>
        /// Four full adders are chained through the carries c1 to c3, which gives many parallel
        /// wires that routing must keep apart.
        /// </summary>
        const string Adder = @"
entity fa is port (a, b, ci : in bit; s, co : out bit); end fa;
architecture rtl of fa is begin s <= a xor b xor ci; co <= (a and b) or (ci and (a xor b)); end rtl;
entity add4 is port (a0, a1, a2, a3, b0, b1, b2, b3, cin : in bit; s0, s1, s2, s3, cout : out bit); end add4;
architecture ripple of add4 is
  component fa port (a, b, ci : in bit; s, co : out bit); end component;
  signal c1, c2, c3 : bit;
begin
  f0 : fa port map (a0, b0, cin, s0, c1);
  f1 : fa port map (a1, b1, c1, s1, c2);
  f2 : fa port map (a2, b2, c2, s2, c3);
  f3 : fa port map (a3, b3, c3, s3, cout);
end ripple;";

        /// <summary>
        /// Returns the bounding rectangle of one path segment. A straight run has zero width or
        /// zero height, e.g. (10,5)-(40,5) gives X 10, Y 5, width 30, height 0.
        /// </summary>
        static RectangleF Run(PointF p, PointF q)
        {
            return RectangleF.FromLTRB(Math.Min(p.X, q.X), Math.Min(p.Y, q.Y), Math.Max(p.X, q.X), Math.Max(p.Y, q.Y));
        }

        [Fact]
        public void OptimalizeRoutesRightAnglesAroundBlocksApartFromOtherWiresAndMarksBranches()
        {
            // Gate comes first in the XML, so index 1 is the fan design.
            var fan = Fixtures.Open(Fixtures.Vhdl(Fixtures.Gate, FanOut))[1].VhdlProject.graphControl;
            foreach (var control in new[] { fan, Fixtures.Open(Fixtures.Vhdl(Adder))[1].VhdlProject.graphControl })
            {
                // optimalize reroutes every connection of the control in place.
                new DominoExtensionMethods().optimalize(control);

                foreach (Connection connection in control.Connections)
                {
                    List<PointF> path = connection.GetPath();
                    for (int i = 1; i < path.Count; i++)
                    {
                        RectangleF run = Run(path[i - 1], path[i]);
                        // Every segment must be horizontal or vertical.
                        Assert.True(run.Width == 0 || run.Height == 0);
                        Assert.DoesNotContain(control.Shapes.OfType<VHDLEntity>(), block => block.Rectangle.IntersectsWith(run));
                        // Wires leaving the same source pin carry the same net and may share runs,
                        // so only wires with a different From are compared.
                        foreach (Connection other in control.Connections.Where(c => c.From != connection.From))
                        {
                            List<PointF> otherPath = other.GetPath();
                            for (int j = 1; j < otherPath.Count; j++)
                            {
                                RectangleF common = RectangleF.Intersect(run, Run(otherPath[j - 1], otherPath[j]));
                                // Crossing at a point leaves an overlap whose width plus height is
                                // 0 and passes. Two runs lying along each other for 20 units give
                                // a sum of 20 and fail.
                                Assert.False(common != RectangleF.Empty && common.Width + common.Height > 1, "over each other: " + run + " " + common);
                            }
                        }
                    }
                }
            }
            // a and b of the fan-out each feed both blocks, so each pair of wires parts somewhere.
            Assert.Equal(2, fan.Connections.Count(c => c.BranchPoints.Count > 0));
        }

        [Fact]
        public void SettingsChangeTheNextRouting()
        {
            // Index 1 is the fan design.
            var control = Fixtures.Open(Fixtures.Vhdl(Fixtures.Gate, FanOut))[1].VhdlProject.graphControl;
            DominoExtensionMethods dem = new DominoExtensionMethods();
            dem.optimalize(control);
            // X of the first bend of the first wire after routing with the default settings.
            float before = control.Connections[0].GetIntersectionPoints()[0].X;

            // Offset is read again by the next optimalize, so raising it by 15 moves that bend
            // exactly 15 to the right.
            dem.Offset += 15;
            dem.optimalize(control);

            Assert.Equal(before + 15, control.Connections[0].GetIntersectionPoints()[0].X);
        }

        [Fact]
        public void UpdateXmlKeepsMovedBlocksAndLabelsForTheNextOpen()
        {
            // Layout round trip: the project is opened from a temporary XML file as an XMLVHDL
            // project.
            string file = System.IO.Path.GetTempFileName();
            Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top).Save(file);
            HDLProject project = new HDLProject();
            project.Open(ProjectType.XMLVHDL, file);
            // Designs are drawn from the project's own XML, so UpdateXML has shapes to read back.
            project.Designs.AddRange(Fixtures.Open(project.XHDLProject));
            var control = project.Designs[1].VhdlProject.graphControl;
            // The position before Move is kept, so the stored offset can be checked after
            // reopening.
            float x = control.Shapes.OfType<VHDLEntity>().First().X;
            control.Shapes.OfType<VHDLEntity>().First().Move(30, 40);
            // Routing first means bend points exist and must survive the round trip too.
            new DominoExtensionMethods().optimalize(control);
            TextLabel label = new TextLabel();
            // The label's properties are set after AddShape, so the XML must take them from the
            // shape as it is at UpdateXML time.
            control.AddShape(label);
            label.Text = "note";
            label.X = 300;
            label.TextColor = Color.Red;
            label.Font = new Font(label.Font.FontFamily, 14f, FontStyle.Bold);

            // UpdateXML writes positions, bends and labels of the drawn designs into XHDLProject.
            project.UpdateXML();
            // The reopened controls get their content only from what UpdateXML wrote.
            var reopened = Fixtures.Open(project.XHDLProject)[1].VhdlProject.graphControl;

            Assert.Equal(x + 30, reopened.Shapes.OfType<VHDLEntity>().First().X);
            Assert.Equal(control.Connections.Select(c => c.GetIntersectionPoints().Count), reopened.Connections.Select(c => c.GetIntersectionPoints().Count));
            TextLabel back = reopened.Shapes.OfType<TextLabel>().Single();
            // Colours are compared by ARGB because Color equality also compares names, so
            // Color.Red and an equal colour read back from numbers would differ.
            Assert.Equal(new object[] { "note", 300f, Color.Red.ToArgb(), 14f, true }, new object[] { back.Text, back.X, back.TextColor.ToArgb(), back.Font.Size, back.Font.Bold });
        }

        [Fact]
        public void HDLProjectCompilesVerilogSourcesAndWritesTheLayoutBack()
        {
            // GetTempFileName creates an empty file, so adding ".v" gives a separate, unused path.
            string gate = System.IO.Path.GetTempFileName() + ".v", top = System.IO.Path.GetTempFileName() + ".v";
            File.WriteAllText(gate, "module gate(input a, output y);\n  assign y = ~a;\nendmodule");
            File.WriteAllText(top, "module top(input a, output y);\n  wire s;\n  gate u1 (a, s);\n  gate u2 (s, y);\nendmodule");
            HDLProject project = new HDLProject();
            // The first Compile covers only gate. AddVerilogSource then marks the project changed,
            // and the second Compile returns XML for both modules.
            project.Open(ProjectType.Verilog, gate);
            project.Compile();
            project.AddVerilogSource(top);
            Assert.True(project.UnsavedChanges);
            XDocument xdoc = project.Compile();
            project.Designs.AddRange(Fixtures.Open(xdoc));
            // Index 1 is top, and its last module shape is u2.
            VerilogModule u2 = project.Designs[1].VerilogProject.graphControl.Shapes.OfType<VerilogModule>().Last();
            u2.Move(10, 20);

            project.UpdateXML();

            // The last EntityInstance in document order is top's u2.
            XElement moved = project.XHDLProject.Descendants("EntityInstance").Last();
            // Coordinates are stored as the ToString text of the floats, so the comparison is made
            // on strings.
            Assert.Equal(new[] { u2.X.ToString(), u2.Y.ToString() }, new[] { moved.Attribute("x").Value, moved.Attribute("y").Value });
            // File names come back in the order the sources were added.
            Assert.Equal(new[] { gate, top }, project.GetVerilogFilesNames());
            // Deleting a listed source returns true and removes it from the list.
            Assert.True(project.DeleteVerilogSource(top));
            Assert.Equal(new[] { gate }, project.GetVerilogFilesNames());
        }

        [Fact]
        public void ExportWritesTheDiagramOrTheSelectionAsJpeg()
        {
            var control = Fixtures.Open(Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top))[1].VhdlProject.graphControl;
            string whole = System.IO.Path.GetTempFileName(), selected = System.IO.Path.GetTempFileName();
            // SaveImage exports the whole diagram, while DSaveImage exports only the selected
            // shapes. The picture of one block must be smaller in both directions.
            control.SaveImage(whole, true);
            control.SelectedShapes.Add(control.Shapes.OfType<VHDLEntity>().First());
            control.DSaveImage(selected, true);

            using (Image a = Image.FromFile(whole), b = Image.FromFile(selected))
            {
                // Only the whole-diagram file is checked for the JPEG format.
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, a.RawFormat.Guid);
                Assert.True(b.Width < a.Width && b.Height < a.Height);
            }
        }
    }
}
