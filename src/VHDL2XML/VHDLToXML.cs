using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Antlr.Runtime;

namespace VHDL2XML
{
    /// <summary>
    /// Reads VHDL design files into the XML project the form draws: Parse reads every added file,
    /// PositionDesign lays each architecture out (inputs left, instances in columns by signal
    /// flow, outputs right) and GenerateXML writes one Architecture element per architecture with
    /// its ports, signals, instances, wires and every value the local simulation substitutes.
    /// Instances are bound to the entity of their name in their library (or in the architecture's
    /// own library first, then in any other), and to the named or the last read architecture of
    /// it; an entity found nowhere is a null that the caller reports.
    /// </summary>
    public class VHDLToXML
    {
        private List<string[]> _items = new List<string[]>();
        private List<EntityUnit> _entities = new List<EntityUnit>();
        private List<ArchitectureUnit> _architectures = new List<ArchitectureUnit>();
        private string _prefix = "VHDL";
        /// <summary>
        /// Per architecture, the place of each instance ("u1"), instance port ("u1.a"), own port
        /// (".a") and behavioural block ("").
        /// </summary>
        private Dictionary<ArchitectureUnit, Dictionary<string, Rectangle>> _positions = new Dictionary<ArchitectureUnit, Dictionary<string, Rectangle>>();

        public VHDLToXML()
        {
        }

        /// <summary>
        /// Lays out and writes units another reader parsed; prefix names the XML elements
        /// ("Verilog" gives VerilogPorts, VerilogInstances, VerilogConnections).
        /// </summary>
        internal VHDLToXML(List<EntityUnit> entities, List<ArchitectureUnit> architectures, string prefix)
        {
            _entities = entities;
            _architectures = architectures;
            _prefix = prefix;
        }

        public List<ArchitectureUnit> Architectures
        {
            get { return _architectures; }
        }

        /// <summary>
        /// Adds one file's text to the library given; "" is the library work.
        /// </summary>
        public void AddDesignItem(string file, string library, string text)
        {
            _items.Add(new string[] { file, library == "" ? "work" : library.ToLower(), text });
        }

        public void Parse()
        {
            _entities.Clear();
            _architectures.Clear();
            foreach (string[] item in _items)
            {
                try
                {
                    new VHDLParser(item[2], item[1]).Parse(_entities, _architectures);
                }
                catch (RecognitionException e)
                {
                    throw new RecognitionException(Path.GetFileName(item[0]) + ": " + e.Message) { Line = e.Line, CharPositionInLine = e.CharPositionInLine };
                }
            }
        }

        /// <summary>
        /// Splits a waveform at its top-level commas: " '0' , '1' after 5 ns " gives "'0'" and
        /// "'1' after 5 ns".
        /// </summary>
        public static List<string> waveform(string value)
        {
            List<string> elements = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '(')
                    depth++;
                else if (value[i] == ')')
                    depth--;
                else if (value[i] == ',' && depth == 0)
                {
                    elements.Add(value.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            elements.Add(value.Substring(start).Trim());
            return elements;
        }

        #region Binding

        private EntityUnit EntityOf(ArchitectureUnit architecture)
        {
            return _entities.LastOrDefault(e => e.Name == architecture.EntityName && e.Library == architecture.Library);
        }

        /// <summary>
        /// The entity an instance names: in its library ("work" is the architecture's own), or
        /// else in the architecture's library first and then in any other; null when none.
        /// </summary>
        private EntityUnit FindEntity(InstanceItem instance, ArchitectureUnit parent)
        {
            string library = instance.Library == "work" ? parent.Library : instance.Library;
            EntityUnit found = null;
            foreach (EntityUnit entity in _entities)
                if (entity.Name == instance.EntityName && (library != "" ? entity.Library == library : found == null || entity.Library == parent.Library))
                    found = entity;
            return found;
        }

        /// <summary>
        /// The named architecture of the entity, or its last one read; null when there is none.
        /// </summary>
        private ArchitectureUnit FindArchitecture(EntityUnit entity, string name)
        {
            return _architectures.LastOrDefault(a => a.EntityName == entity.Name && a.Library == entity.Library && (name == "" || a.Name == name));
        }

        /// <summary>
        /// Every port of the instance's entity with its actual ("" when unconnected or open).
        /// </summary>
        private List<KeyValuePair<PortItem, string>> Associations(InstanceItem instance, EntityUnit entity)
        {
            List<KeyValuePair<PortItem, string>> associations = new List<KeyValuePair<PortItem, string>>();
            foreach (PortItem port in entity.Ports)
            {
                string actual = "";
                for (int i = 0; i < instance.PortMap.Count; i++)
                    if (instance.PortMap[i].Formal == "" ? i == entity.Ports.IndexOf(port) : instance.PortMap[i].Formal == port.Name)
                        actual = instance.PortMap[i].Actual;
                associations.Add(new KeyValuePair<PortItem, string>(port, actual.Trim() == "open" ? "" : actual));
            }
            return associations;
        }

        #endregion

        #region Values

        /// <summary>
        /// Pin count, lowest index and direction of a type with a literal range such as
        /// "std_logic_vector(3 downto 0)"; a scalar has one pin.
        /// </summary>
        private static void Range(string type, out int pins, out int low, out bool downto)
        {
            Match match = Regex.Match(type, @"\(\s*(\d+)\s+(downto|to)\s+(\d+)\s*\)");
            pins = 1;
            low = 0;
            downto = false;
            if (match.Success)
            {
                int left = int.Parse(match.Groups[1].Value), right = int.Parse(match.Groups[3].Value);
                pins = Math.Abs(left - right) + 1;
                low = Math.Min(left, right);
                downto = match.Groups[2].Value == "downto";
            }
        }

        /// <summary>
        /// The type of a port or signal of the architecture, or of "instance.port"; null when the
        /// name is none of them.
        /// </summary>
        private string TypeOf(ArchitectureUnit architecture, string name)
        {
            foreach (PortItem port in EntityOf(architecture).Ports)
                if (port.Name == name)
                    return port.Type;
            foreach (SignalItem signal in architecture.Signals)
                if (signal.Name == name)
                    return signal.Type;
            foreach (InstanceItem instance in architecture.Instances)
                if (name.StartsWith(instance.Name + "."))
                    foreach (PortItem port in FindEntity(instance, architecture).Ports)
                        if (instance.Name + "." + port.Name == name)
                            return port.Type;
            return null;
        }

        /// <summary>
        /// Bit i of a value: every vector name N becomes N(i) and a string literal of the
        /// vector's length is cut to its bit.
        /// </summary>
        private string Bit(ArchitectureUnit architecture, string value, int i, int pins, bool downto)
        {
            string bit = " ";
            foreach (string token in value.Trim().Split(' '))
            {
                string type = TypeOf(architecture, token);
                int tokenPins, low;
                bool tokenDownto;
                Range(type ?? "", out tokenPins, out low, out tokenDownto);
                if (type != null && tokenPins > 1)
                    bit += token + "(" + i + ") ";
                else if (token.Length == pins + 2 && token.StartsWith("\"") && token.EndsWith("\""))
                    bit += "'" + token[downto ? pins - i : i + 1] + "' ";
                else
                    bit += token + " ";
            }
            return bit;
        }

        /// <summary>
        /// The value of a port or signal of the architecture (i = -1 whole, else bit i): what a
        /// concurrent assignment gives it, or " inst.port " when an instance output drives it; ""
        /// when nothing drives it.
        /// </summary>
        private string Value(ArchitectureUnit architecture, string name, string type, int i)
        {
            int pins, low;
            bool downto;
            Range(type, out pins, out low, out downto);
            string whole = null;
            foreach (AssignmentItem assignment in architecture.Assignments)
                if (assignment.Target == name)
                {
                    if (assignment.Index == -1)
                        whole = assignment.Value;
                    else if (i >= 0 && assignment.Index - low == i)
                        return assignment.Value;
                }
            if (whole == null)
                foreach (InstanceItem instance in architecture.Instances)
                    foreach (KeyValuePair<PortItem, string> association in Associations(instance, FindEntity(instance, architecture)))
                        if (association.Key.Mode != "in" && association.Value == " " + name + " ")
                            whole = " " + instance.Name + "." + association.Key.Name + " ";
            if (whole == null)
                return "";
            return i == -1 ? whole : Bit(architecture, whole, i, pins, downto);
        }

        /// <summary>
        /// The value of an instance's port: an input holds its actual; an output holds the bound
        /// architecture's value for the port with that architecture's names N written inst.N.
        /// </summary>
        private string InstanceValue(ArchitectureUnit architecture, InstanceItem instance, ArchitectureUnit bound, PortItem port, string actual, int i)
        {
            int pins, low;
            bool downto;
            Range(port.Type, out pins, out low, out downto);
            if (port.Mode == "in")
                return i == -1 || actual == "" ? actual : Bit(architecture, actual, i, pins, downto);
            if (bound == null)
                return "";
            string value = " ";
            foreach (string token in Value(bound, port.Name, port.Type, i).Trim().Split(' '))
                if (token != "")
                    value += (TypeOf(bound, token.Split('(')[0]) != null ? instance.Name + "." + token : token) + " ";
            return value.Trim() == "" ? "" : value;
        }

        #endregion

        /// <summary>
        /// The wires of an architecture as {from instance, from port, to instance, to port}: from
        /// each driver of a port or signal to each port that reads it or is assigned just its name.
        /// </summary>
        private List<string[]> Wires(ArchitectureUnit architecture)
        {
            List<string[]> wires = new List<string[]>();
            EntityUnit entity = EntityOf(architecture);
            foreach (string net in entity.Ports.Select(p => p.Name).Concat(architecture.Signals.Select(s => s.Name)))
            {
                List<string[]> drivers = new List<string[]>(), readers = new List<string[]>();
                foreach (PortItem port in entity.Ports)
                    if (port.Name == net)
                    {
                        if (port.Mode == "in" || port.Mode == "inout")
                            drivers.Add(new string[] { "", net });
                        if (port.Mode != "in")
                            readers.Add(new string[] { "", net });
                    }
                foreach (InstanceItem instance in architecture.Instances)
                    foreach (KeyValuePair<PortItem, string> association in Associations(instance, FindEntity(instance, architecture)))
                        if (association.Value == " " + net + " ")
                        {
                            if (association.Key.Mode != "in")
                                drivers.Add(new string[] { instance.Name, association.Key.Name });
                            if (association.Key.Mode == "in" || association.Key.Mode == "inout")
                                readers.Add(new string[] { instance.Name, association.Key.Name });
                        }
                // An own port assigned just the net's name reads it: "q <= t1;".
                foreach (AssignmentItem assignment in architecture.Assignments)
                    if (assignment.Index == -1 && assignment.Value == " " + net + " " && entity.Ports.Any(p => p.Name == assignment.Target && p.Mode != "in"))
                        readers.Add(new string[] { "", assignment.Target });
                foreach (string[] from in drivers)
                    foreach (string[] to in readers)
                        if ((from[0] != to[0] || from[1] != to[1]) && !wires.Any(w => w[0] == to[0] && w[1] == to[1] && w[2] == from[0] && w[3] == from[1]))
                            wires.Add(new string[] { from[0], from[1], to[0], to[1] });
            }
            return wires;
        }

        /// <summary>
        /// True when the instance "to" is "from" or is reached from it over the wires.
        /// </summary>
        private static bool Reaches(List<string[]> wires, string from, string to)
        {
            HashSet<string> reached = new HashSet<string> { from };
            for (int count = 0; count != reached.Count; )
            {
                count = reached.Count;
                foreach (string[] wire in wires)
                    if (reached.Contains(wire[0]))
                        reached.Add(wire[2]);
            }
            return reached.Contains(to);
        }

        /// <summary>
        /// Places every architecture: inputs on the left, outputs on the right, each instance in
        /// the column after the instances that drive it (or a behavioural block when it has none),
        /// the block's inputs on its left side and the rest on its right.
        /// </summary>
        public void PositionDesign()
        {
            _positions.Clear();
            foreach (ArchitectureUnit architecture in _architectures)
            {
                Dictionary<string, Rectangle> positions = new Dictionary<string, Rectangle>();
                Dictionary<string, int> level = new Dictionary<string, int>();
                foreach (InstanceItem instance in architecture.Instances)
                    level[instance.Name] = 0;
                // A wire between instances that closes a loop (its driver is reached from the block
                // it feeds over the wires kept before it) moves nothing, so the kept wires form no
                // loop. Each pass moves a driven instance one column past its driver; the columns
                // stop growing after as many passes as there are instances.
                List<string[]> wires = new List<string[]>();
                foreach (string[] wire in Wires(architecture))
                    if (wire[0] != "" && wire[2] != "" && !Reaches(wires, wire[2], wire[0]))
                        wires.Add(wire);
                for (int pass = 0; pass < architecture.Instances.Count; pass++)
                    foreach (string[] wire in wires)
                        level[wire[2]] = Math.Max(level[wire[2]], level[wire[0]] + 1);

                // Gap g lies before column g (the last one before the outputs) and holds a channel
                // for each port whose wires leave into it and for each port whose wire enters from
                // another gap. Between the port ends it is 40 wide and 10 more a channel, at least
                // 45 before the first column, 90 between columns and 95 before the outputs.
                EntityUnit entity = EntityOf(architecture);
                int columns = level.Count == 0 ? 0 : level.Values.Max() + 1;
                int[] channels = new int[columns + 1];
                HashSet<string> counted = new HashSet<string>();
                foreach (string[] wire in Wires(architecture))
                {
                    int from = wire[0] == "" ? (entity.Ports.First(p => p.Name == wire[1]).Mode == "in" ? 0 : columns) : level[wire[0]] + 1;
                    int to = wire[2] == "" ? columns : level[wire[2]];
                    if (counted.Add(wire[0] + "." + wire[1]))
                        channels[from]++;
                    if (to != from && counted.Add(wire[2] + "." + wire[3] + " in"))
                        channels[to]++;
                }
                int[] columnX = new int[columns + 1];
                for (int g = 0; g <= columns; g++)
                    columnX[g] = (g == 0 ? 105 : columnX[g - 1] + 150) + Math.Max(g == 0 ? 45 : g == columns ? 95 : 90, 40 + 10 * channels[g]);

                int right = 310;
                int[] columnY = Enumerable.Repeat(60, architecture.Instances.Count + 1).ToArray();
                foreach (InstanceItem instance in architecture.Instances)
                {
                    List<KeyValuePair<PortItem, string>> associations = Associations(instance, FindEntity(instance, architecture));
                    int inputs = associations.Count(a => a.Key.Mode == "in");
                    int height = Math.Max(Math.Max(inputs, associations.Count - inputs), 1) * 20 + 30;
                    int column = level[instance.Name];
                    Rectangle block = new Rectangle(columnX[column], columnY[column], 140, height);
                    columnY[column] += height + 40;
                    positions[instance.Name] = block;
                    int leftPorts = 0, rightPorts = 0;
                    foreach (KeyValuePair<PortItem, string> association in associations)
                    {
                        bool input = association.Key.Mode == "in";
                        int k = input ? leftPorts++ : rightPorts++;
                        positions[instance.Name + "." + association.Key.Name] = new Rectangle(input ? block.X - 5 : block.Right - 5, block.Y + 25 + k * 20, 10, 10);
                    }
                    right = Math.Max(right, block.Right);
                }
                int ownInputs = entity.Ports.Count(p => p.Mode == "in");
                if (architecture.Instances.Count == 0)
                    positions[""] = new Rectangle(150, 60, 160, Math.Max(Math.Max(ownInputs, entity.Ports.Count - ownInputs), 1) * 30 + 30);
                int inY = 60, outY = 60;
                foreach (PortItem port in entity.Ports)
                {
                    positions["." + port.Name] = port.Mode == "in" ? new Rectangle(20, inY, 80, 16) : new Rectangle(right + 5 + Math.Max(95, 40 + 10 * channels[columns]), outY, 80, 16);
                    if (port.Mode == "in")
                        inY += 30;
                    else
                        outY += 30;
                }
                _positions[architecture] = positions;
            }
        }

        /// <summary>
        /// The XML project: VHDLProject/Architectures/Architecture per architecture, in the order
        /// read. Call PositionDesign first.
        /// </summary>
        public XDocument GenerateXML()
        {
            XElement architectures = new XElement("Architectures");
            foreach (ArchitectureUnit architecture in _architectures)
            {
                Dictionary<string, Rectangle> positions = _positions[architecture];
                EntityUnit entity = EntityOf(architecture);

                XElement ports = new XElement(_prefix + "Ports");
                foreach (PortItem port in entity.Ports)
                    ports.Add(Placed(Port("Port", port.Name, port.Mode, port.Type, i => i == -2 ? "" : Value(architecture, port.Name, port.Type, i)), positions["." + port.Name], port.Mode == "in" ? "left" : "right"));

                XElement signals = new XElement("Signals");
                foreach (SignalItem signal in architecture.Signals)
                    signals.Add(Port("Signal", signal.Name, null, signal.Type, i => i == -2 ? signal.Init : Value(architecture, signal.Name, signal.Type, i)));

                XElement instances = new XElement(_prefix + "Instances");
                foreach (InstanceItem instance in architecture.Instances)
                {
                    EntityUnit instanceEntity = FindEntity(instance, architecture);
                    ArchitectureUnit bound = FindArchitecture(instanceEntity, instance.ArchitectureName);
                    XElement instancePorts = new XElement(_prefix + "Ports");
                    foreach (KeyValuePair<PortItem, string> association in Associations(instance, instanceEntity))
                        instancePorts.Add(Placed(Port("Port", association.Key.Name, association.Key.Mode, association.Key.Type, i => i == -2 ? "" : InstanceValue(architecture, instance, bound, association.Key, association.Value, i)),
                            positions[instance.Name + "." + association.Key.Name], association.Key.Mode == "in" ? "left" : "right"));
                    instances.Add(Placed(new XElement("EntityInstance",
                        new XElement("InstanceName", instance.Name),
                        new XElement("EntityName", instanceEntity.Name),
                        new XElement("ArchitectureName", bound == null ? "" : bound.Name),
                        new XElement("Library", instanceEntity.Library),
                        instancePorts), positions[instance.Name], null));
                }

                XElement connections = new XElement(_prefix + "Connections");
                foreach (string[] wire in Wires(architecture))
                    connections.Add(new XElement(_prefix + "Connection",
                        new XElement("PortFrom", new XAttribute("InstanceEntityName", wire[0]), new XAttribute("portName", wire[1])),
                        new XElement("PortTo", new XAttribute("InstanceEntityName", wire[2]), new XAttribute("portName", wire[3])),
                        new XElement("Points")));

                XElement xarchitecture = new XElement("Architecture",
                    new XAttribute("name", architecture.Name),
                    new XAttribute("entity", architecture.EntityName),
                    new XAttribute("library", architecture.Library),
                    ports, signals, instances, connections);
                if (positions.ContainsKey(""))
                    xarchitecture.Add(Placed(new XElement("Position"), positions[""], null));
                architectures.Add(xarchitecture);
            }
            return new XDocument(new XElement("VHDLProject", architectures));
        }

        /// <summary>
        /// A Port or Signal element with its values from -2 (initial value) to the last pin;
        /// empty values are left out.
        /// </summary>
        private static XElement Port(string tag, string name, string mode, string type, Func<int, string> value)
        {
            int pins, low;
            bool downto;
            Range(type, out pins, out low, out downto);
            XElement port = new XElement(tag, new XElement("PortName", name));
            if (mode != null)
                port.Add(new XElement("Mode", mode));
            port.Add(new XElement("Type", type), new XElement("PinCount", pins));
            for (int i = -2; i < (pins > 1 ? pins : 0); i++)
                if (value(i) != "")
                    port.Add(new XElement("Value", new XAttribute("index", i), value(i)));
            return port;
        }

        private static XElement Placed(XElement element, Rectangle bounds, string anchor)
        {
            if (anchor != null)
                element.Add(new XAttribute("anchor", anchor));
            element.Add(new XAttribute("x", bounds.X), new XAttribute("y", bounds.Y), new XAttribute("width", bounds.Width), new XAttribute("height", bounds.Height));
            return element;
        }
    }
}
