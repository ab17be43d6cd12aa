/*
 * Parses one architecture element from XML and rebuilds its block diagram on a Netron graph
 * control. CreateDesign reads the element in a fixed order: top-level ports, signals, instance
 * blocks with their ports, the behavioural block, wires, then saved graphics. Wires must come
 * after every port, because FindConnector finds their ends by searching the shapes already added.
 * Every child element name goes through Prefix, so one code path reads VHDL and Verilog and builds
 * the matching shape classes. RaiseEntityDoubleClick forwards a block's double-click to
 * OnEntityDoubleClick listeners.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Linq;
using Netron.GraphLib;
using Netron.GraphLib.BasicShapes;
using Netron.GraphLib.UI;

namespace VHDLShapesLibrary
{
    /// <summary>
    /// One Architecture element of the XML project and its diagram. CreateDesign draws the element
    /// on the control; the element's attributes give the names the form and the simulation use.
    /// An element with VerilogPorts instead of VHDLPorts is a Verilog module and gives Verilog
    /// shapes.
    /// </summary>
    public class VHDLProject
    {
        /// <summary>
        /// Parsed once in the constructor; every property reads its attributes again on each call.
        /// </summary>
        private XElement _architecture;
        private GraphControl _graphControl;

        public event MouseEventHandler OnEntityDoubleClick;

        public VHDLProject(string architectureXml, GraphControl control)
        {
            // XElement.Parse throws on malformed XML, so a bad string fails here rather than in
            // CreateDesign.
            _architecture = XElement.Parse(architectureXml);
            _graphControl = control;
        }

        public GraphControl graphControl
        {
            get { return _graphControl; }
        }

        public string ArchitectureName
        {
            // A missing attribute gives "" rather than null, which the helpers below rely on when
            // they compare with "".
            get { return (string)_architecture.Attribute("name") ?? ""; }
        }

        public string EntityName
        {
            get { return (string)_architecture.Attribute("entity") ?? ""; }
        }

        /// <summary>
        /// "" for Verilog, which has no libraries.
        /// </summary>
        public string Library
        {
            get { return (string)_architecture.Attribute("library") ?? ""; }
        }

        public string FullName
        {
            get { return FullArchitectureName(Library, ArchitectureName); }
        }

        /// <summary>
        /// library.entity as a VHDL "use entity" names it; "work" stands for no library.
        /// </summary>
        public string EntityFullName
        {
            // Example: Library "" and EntityName "adder" give "work.adder"; Library "lib" gives
            // "lib.adder".
            get { return (Library == "" ? "work" : Library) + "." + EntityName; }
        }

        public bool IsStructure
        {
            // The Instances element must exist: Element returns null and the Elements call then
            // throws; an element without EntityInstance children is not a structure.
            get { return _architecture.Element(Prefix + "Instances").Elements("EntityInstance").Any(); }
        }

        private bool IsVerilog
        {
            // Decided only by whether a VerilogPorts child is present.
            get { return _architecture.Element("VerilogPorts") != null; }
        }

        private string Prefix
        {
            get { return IsVerilog ? "Verilog" : "VHDL"; }
        }

        public string GetEntityArchitectureName()
        {
            return EntityArchitectureName(EntityName, ArchitectureName);
        }

        public string GetFullArchitectureName()
        {
            return FullName;
        }

        public string GetFullEntityName()
        {
            return EntityFullName;
        }

        public string GetFullModuleName()
        {
            // Returns the bare entity name, with no library or architecture added.
            return EntityName;
        }

        /// <summary>
        /// "entity(architecture)"; a Verilog module, whose architecture bears its name, is just
        /// its name.
        /// </summary>
        public static string EntityArchitectureName(string entity, string architecture)
        {
            // The compare ignores case: ("Counter", "counter") gives "Counter", while ("counter",
            // "rtl") gives "counter(rtl)".
            return String.Compare(entity, architecture, true) == 0 ? entity : entity + "(" + architecture + ")";
        }

        public static string FullArchitectureName(string library, string architecture)
        {
            // Example: ("", "rtl") gives "rtl"; ("lib", "rtl") gives "lib.rtl".
            return (library == "" ? "" : library + ".") + architecture;
        }

        internal void RaiseEntityDoubleClick(VHDLEntity entity, MouseEventArgs e)
        {
            // Does nothing when no handler is attached; the entity is passed as sender.
            if (OnEntityDoubleClick != null)
                OnEntityDoubleClick(entity, e);
        }

        /// <summary>
        /// Draws the architecture: its ports, the signals (into GetSignals only), the instance
        /// blocks with their ports, the behavioural block, the wires with their saved bends and
        /// the saved graphics.
        /// </summary>
        public void CreateDesign()
        {
            // Top-level ports get a null parent, which FindConnector matches against an empty
            // instance name.
            foreach (XElement xport in _architecture.Element(Prefix + "Ports").Elements("Port"))
                _graphControl.AddShape(CreatePort(xport, null));

            XElement xsignals = _architecture.Element("Signals");
            if (xsignals != null)
                foreach (XElement xsignal in xsignals.Elements("Signal"))
                    _graphControl.GetSignals().Add(CreatePort(xsignal, null));

            foreach (XElement xinstance in _architecture.Element(Prefix + "Instances").Elements("EntityInstance"))
            {
                VHDLEntity entity = IsVerilog ? new VerilogModule() : new VHDLEntity();
                SetBounds(entity, xinstance);
                // InstanceName and EntityName are required, since Value on a missing element
                // throws; ArchitectureName and Library default to "".
                entity.InstanceName = xinstance.Element("InstanceName").Value;
                entity.EntityName = xinstance.Element("EntityName").Value;
                entity.ArchitectureName = (string)xinstance.Element("ArchitectureName") ?? "";
                entity.Library = (string)xinstance.Element("Library") ?? "";
                entity.Project = this;
                // The block is added before its ports, and each port goes both into the block's
                // inner shapes and onto the control.
                _graphControl.AddShape(entity);
                foreach (XElement xport in xinstance.Element(Prefix + "Ports").Elements("Port"))
                {
                    VHDLPort port = CreatePort(xport, entity);
                    entity.InnerShapesCollection.Add(port);
                    _graphControl.AddShape(port);
                }
            }

            XElement xposition = _architecture.Element("Position");
            if (xposition != null)
            {
                // A Position element alone causes the behavioural block, which is named after this
                // architecture.
                VHDLBehEntity behaviour = new VHDLBehEntity();
                SetBounds(behaviour, xposition);
                behaviour.EntityName = EntityName;
                behaviour.ArchitectureName = ArchitectureName;
                behaviour.Library = Library;
                _graphControl.AddShape(behaviour);
            }

            foreach (XElement xconnection in _architecture.Element(Prefix + "Connections").Elements(Prefix + "Connection"))
            {
                XElement from = xconnection.Element("PortFrom");
                XElement to = xconnection.Element("PortTo");
                // FindConnector returns null when no port matches, and that null becomes the
                // wire's end.
                Connector fromConnector = FindConnector(from);
                Connector toConnector = FindConnector(to);
                VHDLConnection connection = IsVerilog ? new VerilogConnection(fromConnector, toConnector) : new VHDLConnection(fromConnector, toConnector);
                // The names are copied from the XML as written, not taken from the ports that were
                // found.
                connection.ConFromInstanceName = from.Attribute("InstanceEntityName").Value;
                connection.ConFromPortName = from.Attribute("portName").Value;
                connection.ConToInstanceName = to.Attribute("InstanceEntityName").Value;
                connection.ConToPortName = to.Attribute("portName").Value;
                XElement xpoints = xconnection.Element("Points");
                if (xpoints != null)
                    foreach (XElement xpoint in xpoints.Elements("Point"))
                        connection.AddConnectionPoint(new PointF(float.Parse(xpoint.Attribute("x").Value), float.Parse(xpoint.Attribute("y").Value)));
                _graphControl.AddConnection(connection);
            }

            XElement xgraphics = _architecture.Element("Graphics");
            if (xgraphics != null)
                foreach (XElement xgraphic in xgraphics.Elements("Graphic"))
                    _graphControl.AddShape(CreateGraphic(xgraphic));
        }

        /// <summary>
        /// A Port or Signal element: name, mode, type, pin count, position and the values by
        /// index.
        /// </summary>
        private VHDLPort CreatePort(XElement xport, VHDLEntity parent)
        {
            VHDLPort port = IsVerilog ? new VerilogPort() : new VHDLPort();
            port.PortName = xport.Element("PortName").Value;
            port.PortType = (string)xport.Element("Type") ?? "";
            // PinCount defaults to 1 and Mode to "in" when the element is absent.
            port.pinCount = int.Parse((string)xport.Element("PinCount") ?? "1");
            port.ParentShape = parent;
            string mode = (string)xport.Element("Mode") ?? "in";
            // Keeps the last enum value whose ToMyString equals the text; with no match PortMode
            // is left as it was.
            foreach (VHDLPortMode m in Enum.GetValues(typeof(VHDLPortMode)))
                if (m.ToMyString() == mode)
                    port.PortMode = m;
            if (port is VerilogPort)
                ((VerilogPort)port).PortMode = port.PortMode == VHDLPortMode.Out ? VerilogPortMode.Output : port.PortMode == VHDLPortMode.InOut ? VerilogPortMode.InOut : VerilogPortMode.Input;
            // Only elements with an anchor get a side and bounds; any anchor text other than
            // Right's string gives Left.
            if (xport.Attribute("anchor") != null)
            {
                port.ParentAnchor = xport.Attribute("anchor").Value == VHDLPortAnchor.Right.ToMyString() ? VHDLPortAnchor.Right : VHDLPortAnchor.Left;
                SetBounds(port, xport);
            }
            foreach (XElement xvalue in xport.Elements("Value"))
                port.SetValue(int.Parse(xvalue.Attribute("index").Value), xvalue.Value);
            return port;
        }

        private Connector FindConnector(XElement end)
        {
            string instance = end.Attribute("InstanceEntityName").Value;
            string portName = end.Attribute("portName").Value;
            foreach (Shape shape in _graphControl.Shapes)
            {
                VHDLPort port = shape as VHDLPort;
                // An empty instance matches only parentless ports; otherwise the parent must be a
                // VHDLEntity with that InstanceName. Example: instance "u1" and port "a" return
                // the connector of port a on block u1, the first such port in shape order.
                if (port != null && port.PortName == portName && (instance == "" ? port.ParentShape == null : port.ParentShape is VHDLEntity && ((VHDLEntity)port.ParentShape).InstanceName == instance))
                    return port.PortConnector;
            }
            return null;
        }

        /// <summary>
        /// Restores a saved label or node by its type name, as the form's save wrote it.
        /// </summary>
        private Shape CreateGraphic(XElement xgraphic)
        {
            // The type attribute must name a Shape type with a parameterless constructor that
            // Type.GetType can resolve.
            Shape shape = (Shape)Activator.CreateInstance(Type.GetType(xgraphic.Attribute("type").Value));
            SetBounds(shape, xgraphic);
            shape.Name = xgraphic.Attribute("name").Value;
            shape.CanMove = bool.Parse(xgraphic.Attribute("canmove").Value);
            shape.IsResizable = bool.Parse(xgraphic.Attribute("isresizable").Value);
            shape.IsSquare = bool.Parse(xgraphic.Attribute("issquare").Value);
            shape.ZOrder = int.Parse(xgraphic.Attribute("zorder").Value);
            shape.ShapeColor = ParseColor(xgraphic.Attribute("shapecolor").Value);
            shape.TextColor = ParseColor(xgraphic.Attribute("textcolor").Value);
            // Only TextLabel shapes read showpage and pinlabel, so other graphics need not carry
            // them.
            if (shape is TextLabel)
            {
                ((TextLabel)shape).ShowPage = bool.Parse(xgraphic.Attribute("showpage").Value);
                ((TextLabel)shape).PinLabel = bool.Parse(xgraphic.Attribute("pinlabel").Value);
            }
            shape.Text = xgraphic.Element("text").Value;
            // The font was written as the comma-separated bytes of its binary serialization.
            byte[] font = xgraphic.Element("font").Value.Split(',').Select(b => byte.Parse(b)).ToArray();
            shape.Font = (Font)new BinaryFormatter().Deserialize(new MemoryStream(font));
            return shape;
        }

        private static Color ParseColor(string rgb)
        {
            string[] parts = rgb.Split(',');
            // Expects at least three comma-separated integers for red, green and blue; alpha is
            // always 255 with this overload. Example: "255,0,0" gives opaque red.
            return Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
        }

        private static void SetBounds(Shape shape, XElement element)
        {
            // All four attributes are required; ports, blocks and graphics share this helper.
            shape.X = float.Parse(element.Attribute("x").Value);
            shape.Y = float.Parse(element.Attribute("y").Value);
            shape.Width = float.Parse(element.Attribute("width").Value);
            shape.Height = float.Parse(element.Attribute("height").Value);
        }
    }
}
