/*
 * Checks the XML that the VHDL and Verilog readers produce. The tests cover architectures with
 * their ports, signals, instances and connections, values written as expressions, syntax error
 * positions, column layout, library binding, vector bits and Verilog modules. The helpers find
 * elements by name, and Value reads the Value child with a given index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Antlr.Runtime;
using VHDLShapesLibrary;
using VHDLVisualizerClient;
using Xunit;

namespace VHDLVisualizer.Tests
{
    public class ReaderTests
    {
        static XElement Architecture(XDocument xdoc, string name)
        {
            // Takes the first architecture with that name, so names must be unique within a test.
            return xdoc.Descendants("Architecture").First(a => a.Attribute("name").Value == name);
        }

        static string Value(XElement port, int index)
        {
            // A missing index gives an empty string rather than null, so unassigned pins compare
            // to "".
            XElement value = port.Elements("Value").FirstOrDefault(v => v.Attribute("index").Value == index.ToString());
            return value == null ? "" : value.Value;
        }

        static XElement Port(XElement parent, string name)
        {
            // Ports and signals are searched together, ports first.
            return parent.Descendants("Port").Concat(parent.Descendants("Signal")).First(p => p.Element("PortName").Value == name);
        }

        [Fact]
        public void OpenVhdlGivesEveryArchitectureWithItsValuesAndWires()
        {
            XDocument xdoc = Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top, Fixtures.Testbench);

            // There is one Architecture per architecture body, in input order.
            Assert.Equal(new[] { "rtl", "struct", "test" }, xdoc.Descendants("Architecture").Select(a => a.Attribute("name").Value));
            XElement top = Architecture(xdoc, "struct");
            // Top's last port is y, and its value names the pin driving it, u2.y.
            Assert.Equal(" u2.y ", Value(top.Element("VHDLPorts").Elements("Port").Last(), -1));
            Assert.Equal(" u1.y ", Value(Port(top.Element("Signals"), "s"), -1));
            XElement u2 = top.Descendants("EntityInstance").Last();
            Assert.Equal(" s ", Value(Port(u2, "a"), -1));
            // An instance's output value is and2's rtl body rewritten in that instance's pin
            // names.
            Assert.Equal(" u2.a and u2.b ", Value(Port(u2, "y"), -1));
            Assert.Equal("rtl", u2.Element("ArchitectureName").Value);
            Assert.Equal(5, top.Descendants("VHDLConnection").Count());
            Assert.Contains(top.Descendants("VHDLConnection"), c => c.Element("PortFrom").Attribute("InstanceEntityName").Value == "u1" && c.Element("PortTo").Attribute("InstanceEntityName").Value == "u2");
            Assert.Equal(" '0' , '1' after 10 ns ", Value(Port(Architecture(xdoc, "test").Element("Signals"), "a"), -1));
            // Reading the same texts twice gives deeply equal XML.
            Assert.True(XNode.DeepEquals(xdoc.Root, Fixtures.Vhdl(Fixtures.Gate, Fixtures.Top, Fixtures.Testbench).Root));
        }

        [Fact]
        public void SyntaxErrorsCarryTheirLineAndColumn()
        {
            RecognitionException e = Assert.Throws<RecognitionException>(() => Fixtures.Vhdl("entity e is\n  port (a : in bit)\nend e;"));
            Assert.Equal(3, e.Line);
            Assert.Equal(0, e.CharPositionInLine);
            e = Assert.Throws<RecognitionException>(() => Fixtures.Verilog("module m(input a, output y);\n  assign y = a\nendmodule"));
            Assert.Equal(3, e.Line);
        }

        [Fact]
        public void BrokenExpressionsAreSyntaxErrorsAtTheirToken()
        {
            foreach (var broken in new[] { Tuple.Create("a and ;", 13), Tuple.Create("(a and b;", 15), Tuple.Create("and b;", 7) })
            {
                RecognitionException e = Assert.Throws<RecognitionException>(() => Fixtures.Vhdl("entity e is port (a, b : in bit; y : out bit); end e;\narchitecture rtl of e is begin\n  y <= " + broken.Item1 + "\nend rtl;"));
                Assert.Equal(new[] { 3, broken.Item2 }, new[] { e.Line, e.CharPositionInLine });
            }
        }

        [Fact]
        public void InstancesThatFeedEachOtherOpenInColumnsByTheirFirstWire()
        {
            // Replace changes every "and", turning and2 into nor2 and its body into a nor b. n1
            // and n2 then feed each other through t1 and t2.
            XElement sr = Architecture(Fixtures.Vhdl(Fixtures.Gate.Replace("and", "nor"), @"
entity sr is port (s, r : in bit; q, qn : out bit); end sr;
architecture struct of sr is
  component nor2 port (a, b : in bit; y : out bit); end component;
  signal t1, t2 : bit;
begin
  n1 : nor2 port map (a => r, b => t2, y => t1);
  n2 : nor2 port map (a => s, b => t1, y => t2);
  q <= t1;
  qn <= t2;
end struct;"), "struct");

            int[] x = sr.Descendants("EntityInstance").Select(i => (int)i.Attribute("x")).ToArray();
            // Although each block feeds the other, n1 is placed in an earlier column than n2.
            Assert.True(x[0] < x[1]);
            Assert.Equal(6, sr.Descendants("VHDLConnection").Count());
        }

        [Fact]
        public void AnInstanceOfAnEntityInNoLibraryEndsInNullReference()
        {
            Assert.Throws<NullReferenceException>(() => Fixtures.Vhdl(Fixtures.Top));
        }

        [Fact]
        public void InstancesBindToTheNamedOrTheLastArchitectureOfTheirLibrary()
        {
            VHDL2XML.VHDLToXML reader = new VHDL2XML.VHDLToXML();
            // Library mylib gets and2 with two architectures, rtl first and fast last.
            reader.AddDesignItem("lib.vhdl", "mylib", Fixtures.Gate + "\narchitecture fast of and2 is begin y <= b and a; end fast;");
            // Top, also in mylib, refers to and2 through work, to mylib.and2(rtl), and to inv
            // through work, which is declared after top.
            reader.AddDesignItem("top.vhd", "mylib", @"entity top is port (a : in bit; y : out bit); end top;
architecture struct of top is begin
  u1 : entity work.and2 port map (a, a, y);
  u2 : entity mylib.and2(rtl) port map (a, a, open);
  u3 : entity work.inv port map (a, open);
end struct;
entity inv is port (a : in bit; y : out bit); end inv;");
            reader.Parse();
            reader.PositionDesign();
            XElement[] instances = Architecture(reader.GenerateXML(), "struct").Descendants("EntityInstance").ToArray();

            // u1 names no architecture and gets the last one, fast. u2 gets the rtl it names, and
            // u3's inv has no architecture, so its name is empty.
            Assert.Equal(new[] { "fast", "rtl", "" }, instances.Select(i => i.Element("ArchitectureName").Value));
            // An instance written as work.and2 is recorded in the library of its file, mylib.
            Assert.Equal("mylib", instances[0].Element("Library").Value);
            // u1's value comes from fast's body, b and a.
            Assert.Equal(" u1.b and u1.a ", Value(Port(instances[0], "y"), -1));
            Assert.Equal("", Value(Port(instances[2], "y"), -1));
        }

        [Fact]
        public void VectorBitsIndexNamesAndCutLiterals()
        {
            XElement arch = Architecture(Fixtures.Vhdl(@"
entity v is port (a, b : in bit_vector(3 downto 0); y, z : out bit_vector(3 downto 0); w : out bit_vector(0 to 3)); end v;
architecture rtl of v is signal s : bit := '1'; begin
  y <= a and b;
  z <= ""0011"";
  w <= ""0011"";
  z(2) <= s;
end rtl;"), "rtl");

            XElement y = Port(arch, "y"), z = Port(arch, "z"), w = Port(arch, "w");
            // A 3 downto 0 vector has four pins.
            Assert.Equal("4", y.Element("PinCount").Value);
            // Index 1 of y is the and of bit 1 of each input.
            Assert.Equal(" a(1) and b(1) ", Value(y, 1));
            // With downto, index 0 of "0011" is its rightmost character.
            Assert.Equal(" '1' ", Value(z, 0));
            // The later bit assignment z(2) <= s replaces that bit's literal.
            Assert.Equal(" s ", Value(z, 2));
            // With to, index 0 is the leftmost character.
            Assert.Equal(" '0' ", Value(w, 0));
            // Index -2 of s holds its declared initial value.
            Assert.Equal(" '1' ", Value(Port(arch, "s"), -2));
        }

        [Fact]
        public void WaveformSplitsAtTopLevelCommasOnly()
        {
            // Commas inside parentheses stay within their part, and each part is trimmed.
            Assert.Equal(new[] { "'0'", "f ( a , b ) after 5 ns" }, VHDL2XML.VHDLToXML.waveform(" '0' , f ( a , b ) after 5 ns "));
        }

        [Fact]
        public void OpenVerilogGivesOneDesignPerModule()
        {
            // gate reads a bit of b. top declares its ports in the body, b as a 4-bit vector, and
            // connects u1 by name and u2 by position.
            XDocument xdoc = Fixtures.Verilog("module gate(input a, input b, output y);\n  assign y = a & b[0];\nendmodule",
                "module top(a, b, y);\n  input a; input [3:0] b; output y;\n  wire s;\n  gate u1 (.a(a), .b(b), .y(s));\n  gate u2 (s, a, y);\nendmodule");

            // The entity attribute carries the module name.
            Assert.Equal(new[] { "gate", "top" }, xdoc.Descendants("Architecture").Select(a => a.Attribute("entity").Value));
            XElement top = Architecture(xdoc, "top");
            // A Verilog [3:0] port gets the VHDL vector type.
            Assert.Equal("std_logic_vector(3 downto 0)", Port(top.Element("VerilogPorts"), "b").Element("Type").Value);
            // Verilog operators are kept, while bit selects are written with parentheses.
            Assert.Equal(" u1.a & u1.b(0) ", Value(Port(top.Descendants("EntityInstance").First(), "y"), -1));
            Assert.Equal(5, top.Descendants("VerilogConnection").Count());
            List<Design> designs = Fixtures.Open(xdoc);
            VerilogModule u1 = designs[1].VerilogProject.graphControl.Shapes.OfType<VerilogModule>().First();
            // The module shape's full name equals both the FullName and the EntityName of gate's
            // design.
            Assert.Equal(designs[0].Architecture.FullName, u1.GetFullModuleName());
            Assert.Equal(designs[0].Architecture.EntityName, u1.GetFullModuleName());
        }
    }
}
