/*
 * Builds test inputs the way the application does. VHDL texts go through VHDL2XML, while Verilog
 * texts are written to temporary files and read by VerilogToXML; both produce a project XDocument.
 * Open turns each Architecture element of that document into a drawn Design. Find and Port look up
 * designs and pins by name. Call, SetField and Field reach the window's non-public members by
 * reflection, so tests can drive its handlers directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Netron.GraphLib.UI;
using VHDLShapesLibrary;
using VHDLVisualizerClient;
using Xunit;

// The window and its controls are used from one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VHDLVisualizer.Tests
{
    /// <summary>
    /// Sample designs and the steps the main window takes with them.
    /// </summary>
    static class Fixtures
    {
        /// <summary>
        /// Other samples use this entity as component and2.
        /// </summary>
        public const string Gate = @"
entity and2 is port (a, b : in bit; y : out bit); end and2;
architecture rtl of and2 is begin y <= a and b; end rtl;";

        /// <summary>
        /// u1 connects by named association and u2 by position, and signal s joins u1.y to u2.a.
        /// </summary>
        public const string Top = @"
entity top is port (a, b, c : in bit; y : out bit); end top;
architecture struct of top is
  component and2 port (a, b : in bit; y : out bit); end component;
  signal s : bit;
begin
  u1 : and2 port map (a => a, b => b, y => s);
  u2 : and2 port map (s, c, y);
end struct;";

        /// <summary>
        /// The testbench has no ports. It drives a and c with timed waveforms, leaves b at its
        /// default, and binds top(struct) by direct entity instantiation.
        /// </summary>
        public const string Testbench = @"
entity tb is end tb;
architecture test of tb is
  signal a, b, c, y : bit;
begin
  dut : entity work.top(struct) port map (a, b, c, y);
  a <= '0', '1' after 10 ns;
  c <= '0', '1' after 20 ns, '0' after 30 ns;
end test;";

        /// <summary>
        /// What File > Open File does with VHDL texts, all in the library work.
        /// </summary>
        public static XDocument Vhdl(params string[] texts)
        {
            // Each text becomes a design item named f0.vhd, f1.vhd and so on, in input order.
            VHDL2XML.VHDLToXML reader = new VHDL2XML.VHDLToXML();
            for (int i = 0; i < texts.Length; i++)
                reader.AddDesignItem("f" + i + ".vhd", "", texts[i]);
            // The steps run in the order the tests use: parse, then position the design, then
            // generate the XML.
            reader.Parse();
            reader.PositionDesign();
            return reader.GenerateXML();
        }

        public static XDocument Verilog(params string[] texts)
        {
            VerilogToXML.VerilogToXML reader = new VerilogToXML.VerilogToXML();
            foreach (string text in texts)
            {
                // The Verilog reader takes file paths, so each text is written to its own
                // temporary file ending in .v.
                string file = Path.GetTempFileName() + ".v";
                File.WriteAllText(file, text);
                reader.AddVerilogFile(file);
            }
            reader.Parse();
            return reader.GenerateXVerilogXML();
        }

        /// <summary>
        /// One drawn design per Architecture element, as openFromXML builds them.
        /// </summary>
        public static List<Design> Open(XDocument xdoc)
        {
            List<Design> designs = new List<Design>();
            // A document without VHDLProject or Architectures makes Element return null, and the
            // next call throws NullReferenceException.
            foreach (XElement item in xdoc.Element("VHDLProject").Element("Architectures").Elements("Architecture"))
            {
                // Every design gets its own GraphControl, so designs never share shapes.
                VHDLProject project = new VHDLProject(item.ToString(), new GraphControl());
                project.CreateDesign();
                designs.Add(new Design(project, item));
            }
            return designs;
        }

        public static Design Find(List<Design> designs, string name)
        {
            // First throws InvalidOperationException when no design has that name.
            return designs.First(d => d.Architecture.GetEntityArchitectureName() == name);
        }

        public static VHDLPort Port(Design design, string instance, string name)
        {
            // An empty instance name selects a port of the architecture itself, which has no
            // parent shape. Any other name selects a pin of the block with that instance name. The
            // first match wins.
            return design.VhdlProject.graphControl.Shapes.OfType<VHDLPort>().First(p => p.PortName == name && (instance == "" ? p.ParentShape == null : p.ParentShape is VHDLEntity && ((VHDLEntity)p.ParentShape).InstanceName == instance));
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Private handlers are found as well. An overloaded name throws
            // AmbiguousMatchException, and a missing one makes GetMethod return null, so Invoke
            // then throws NullReferenceException.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }

        public static void SetField(object target, string field, object value)
        {
            // Only fields declared on the target's own type are found; private fields of base
            // classes are not.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
