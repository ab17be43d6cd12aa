/*
 * Holds one HDL project, opened either from Verilog source files fed to a converter or from a
 * saved XML document of VHDL or Verilog kind, together with the Design diagrams drawn from it.
 * Open resets all shared state (_type, _xdoc, _designs, _verilogtoxml, the file name and the
 * unsaved flag) and then loads according to the requested kind. For source projects,
 * AddVerilogSource queues more files and Compile parses them into the XML document, which leaves
 * _xdoc null until then. UpdateXML copies the layout from each Design's graph control back into
 * that design's XML element and then rebuilds the project's Architectures element from Designs, so
 * it needs a loaded or compiled document.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Netron.GraphLib;
using System.Windows.Forms;
using System.IO;
using VHDLShapesLibrary;
using VerilogToXML;
using VHDLVisualizerClient;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace VisualizationClient
{
    public class HDLProject
    {
        /// <summary>
        /// Project XML; null after Open on Verilog sources until Compile runs, or when Open throws
        /// while loading.
        /// </summary>
        private XDocument _xdoc;
        /// <summary>
        /// Diagrams whose XML elements UpdateXML writes back, in list order; Open and Compile empty
        /// it and neither fills it.
        /// </summary>
        private List<Design> _designs = new List<Design>();
        /// <summary>
        /// Converter that exists only after Open with ProjectType.Verilog; for XML-opened projects
        /// it stays null, so the source-file methods depend on it.
        /// </summary>
        private VerilogToXML.VerilogToXML _verilogtoxml;
        /// <summary>
        /// Path of the loaded XML document; empty for projects opened from Verilog sources.
        /// </summary>
        private string _xfilename;
        /// <summary>
        /// These three values are only stored and returned here; nothing in this class reads them.
        /// </summary>
        private string _iverilog;
        private string _vvp;
        private string _workspace;
        /// <summary>
        /// Set true by Compile and cleared by Open and by assigning XFileName; UpdateXML does not
        /// touch it.
        /// </summary>
        private bool _unsavedchanges;
        private ProjectType _type;

        /// <summary>
        /// Raised only while converting Verilog sources, relayed from the converter.
        /// </summary>
        public event EventHandler ProgressChanged;

        public XDocument XHDLProject
        {
            get { return _xdoc; }
            set { _xdoc = value; }
        }

        public ProjectType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string XFileName
        {
            get { return _xfilename; }
            // Assigning a file name also clears the unsaved flag.
            set { _xfilename = value; _unsavedchanges = false; }
        }

        public string IVerilog
        {
            get { return _iverilog; }
            set { _iverilog = value; }
        }

        public string VVP
        {
            get { return _vvp; }
            set { _vvp = value; }
        }

        public string Workspace
        {
            get { return _workspace; }
            set { _workspace = value; }
        }

        public bool UnsavedChanges
        {
            get { return _unsavedchanges; }
            set { _unsavedchanges = value; }
        }

        /// <summary>
        /// The setter swaps the whole list; UpdateXML then writes back whichever list is current.
        /// </summary>
        public List<Design> Designs
        {
            get { return _designs; }
            set { _designs = value; }
        }

        public bool DeleteVerilogSource(string filename)
        {
           // Delegates to the converter, which is only created by Open with ProjectType.Verilog;
           // for any other project the field is null and this call dereferences null.
           return _verilogtoxml.DeleteVerilogFile(filename);
        }

        //open a project for view in the shapesdiagram
        public void Open(ProjectType type, string filename)
        {
            // Every field is reset before the switch, so a failed or unknown open leaves an empty
            // project rather than pieces of the previous one.
            _type = ProjectType.none;
            _designs.Clear();
            _xfilename = "";
            _xdoc = null;
            _unsavedchanges = false;  
            _verilogtoxml = null;
            try
            {
                switch (type)
                {
                    case ProjectType.Verilog:
                        _type = ProjectType.Verilog;
                        _verilogtoxml = new VerilogToXML.VerilogToXML();
                        // The relay checks for subscribers at each event and passes the converter
                        // as sender, so handlers attached after Open still receive progress.
                        _verilogtoxml.ProgressChanged += new EventHandler((sender, e) =>
                            {
                                if (ProgressChanged != null)
                                    ProgressChanged(sender, e);
                            });
                        // Only the first source file is added here; further files go through
                        // AddVerilogSource.
                        _verilogtoxml.AddVerilogFile(filename);
                        _xfilename = "";
                        break;
                    case ProjectType.XMLVHDL:
                        // The XML kinds collapse to the plain VHDL or Verilog type, which
                        // UpdateXML uses to pick its writer. The type is assigned before Load, so
                        // if Load throws the project keeps this type with a null document.
                        _type = ProjectType.VHDL;
                        XHDLProject = XDocument.Load(filename);
                        _unsavedchanges = false;
                        _xfilename = filename;
                        break;

                    case ProjectType.XMLVerilog:
                        _type = ProjectType.Verilog;
                        // An XML Verilog project has no converter, so Compile and the source-file
                        // methods do nothing useful for it.
                        XHDLProject = XDocument.Load(filename);
                        _unsavedchanges = false;
                        _xfilename = filename;
                        break;
  
                    // Any other kind, including none, leaves the project reset with type none.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex; 
            }
        }

        /// <summary>
        /// Files are queued only for a project opened from Verilog sources; for any other project
        /// the call does nothing.
        /// </summary>
        public void AddVerilogSource(string filename)
        {
            // Adding a source leaves the unsaved flag as it is: the XML changes only at Compile.
            try
            {
                if ((_type == ProjectType.Verilog) && (_verilogtoxml != null))    //add another verilog file
                {
                    // Open has already forwarded the converter's progress.
                    _type = ProjectType.Verilog;
                    _verilogtoxml.AddVerilogFile(filename);
                }
              
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //only for verilog projects
        public XDocument Compile()
        {
            // A project that was never opened, or whose open failed on the kind, yields null.
            if (_type == ProjectType.none)
                return null;

            // Only source-opened Verilog projects are recompiled; XML-opened projects fall through
            // and return the loaded document unchanged.
            if ((_type == ProjectType.Verilog) && (_verilogtoxml != null))   
            {
                // Parse must run before GenerateXVerilogXML so the generated XML reflects every
                // file added so far.
                _verilogtoxml.Parse();
                _xdoc = _verilogtoxml.GenerateXVerilogXML();
                // The old diagrams refer to elements of the previous document, so they are dropped
                // and the project is flagged as changed.
                _designs.Clear();
                _unsavedchanges = true;
                return _xdoc;
            }

            return _xdoc;
            
        }

        /// <summary>
        /// Writes the Verilog diagram layout into each design's XMLModule and then into the project
        /// document; every matched XML element must already carry x, y, width, height (and anchor
        /// for ports), because only existing attribute values are overwritten.
        /// </summary>
        private void UpdateXMLVerilog()
        {
            try
            {
                foreach (Design d in Designs)
                {
                    //update the instances
                    IEnumerable<XElement> allinstances = d.XMLModule.Element("VerilogInstances").Elements("EntityInstance");
                    // Each EntityInstance is matched to a VerilogModule shape by instance and
                    // module name, ignoring case; unmatched instances keep their stored values.
                    foreach (XElement e in allinstances)
                    {
                        string instancename = e.Element("InstanceName").Value;
                        string modulename = e.Element("EntityName").Value;

                        foreach (Shape s in d.VerilogProject.graphControl.Shapes)
                        {
                            if (s is VerilogModule)
                            {
                                // The break below makes the first matching shape win when two
                                // shapes share both names.
                                if (String.Compare(((VerilogModule)s).InstanceName, instancename, true) == 0 && String.Compare(((VerilogModule)s).ModuleName, modulename, true) == 0)
                                {
                                    e.Attribute("x").Value = s.X.ToString();
                                    e.Attribute("y").Value = s.Y.ToString();
                                    e.Attribute("width").Value = s.Width.ToString();
                                    e.Attribute("height").Value = s.Height.ToString();

                                    //update the ports of the instance
                                    IEnumerable<XElement> allports = e.Element("VerilogPorts").Elements("Port");
                                    foreach (XElement p in allports)
                                    {
                                        string portname = p.Element("PortName").Value;
                                        // Instance ports are looked up only among that module's
                                        // inner shapes, again by case-insensitive port name.
                                        foreach (Shape ss in ((VerilogModule)s).InnerShapesCollection)
                                        {
                                            if ((ss is VerilogPort) && (String.Compare(((VerilogPort)ss).PortName, portname, true) == 0))
                                            {
                                                p.Attribute("anchor").Value = ((VerilogPort)ss).ParentAnchor.ToMyString();
                                                p.Attribute("x").Value = ss.X.ToString();
                                                p.Attribute("y").Value = ss.Y.ToString();
                                                p.Attribute("width").Value = ss.Width.ToString();
                                                p.Attribute("height").Value = ss.Height.ToString();
                                                break;
                                            }
                                        }
                                    }
                                    // Rewriting the container with only its Port children drops
                                    // any other child nodes it held; the edited values survive
                                    // because they were set on the elements themselves.
                                    e.Element("VerilogPorts").ReplaceNodes(allports);
                                    break;
                                }
                            }
                        }
                    }
                    // Same here: any child of VerilogInstances that is not an EntityInstance is
                    // removed.
                    d.XMLModule.Element("VerilogInstances").ReplaceNodes(allinstances);

                    //update the ports of the main module
                    IEnumerable<XElement> allmoduleports = d.XMLModule.Element("VerilogPorts").Elements("Port");
                    foreach (XElement p in allmoduleports)
                    {
                        string portname = p.Element("PortName").Value;

                        // Main-module ports are the top-level VerilogPort shapes whose ParentShape
                        // is null, which keeps instance ports with the same name from matching.
                        foreach (Shape s in d.VerilogProject.graphControl.Shapes)
                        {
                            //the ports are the module ports (with a NULL parent)
                            if ((s is VerilogPort)&&(((VerilogPort)s).ParentShape == null)&&(String.Compare(((VerilogPort)s).PortName, portname, true) == 0))
                            {
                                p.Attribute("anchor").Value = ((VerilogPort)s).ParentAnchor.ToMyString();
                                p.Attribute("x").Value = s.X.ToString();
                                p.Attribute("y").Value = s.Y.ToString();
                                p.Attribute("width").Value = s.Width.ToString();
                                p.Attribute("height").Value = s.Height.ToString();
                                break;
                            }
                        }
                    }
                    d.XMLModule.Element("VerilogPorts").ReplaceNodes(allmoduleports);

                    //update connections
                    IEnumerable<XElement> allconnections = d.XMLModule.Element("VerilogConnections").Elements("VerilogConnection");
                    foreach (XElement c in allconnections)
                    {
                        // A connection is identified by the four names on its two ends; all four
                        // must match the graph connection, ignoring case.
                        string con_from_instancemodulename = c.Element("PortFrom").Attribute("InstanceEntityName").Value;
                        string con_from_portname = c.Element("PortFrom").Attribute("portName").Value;
                        string con_to_instancemodulename = c.Element("PortTo").Attribute("InstanceEntityName").Value;
                        string con_to_portname = c.Element("PortTo").Attribute("portName").Value;

                        foreach (Connection con in d.VerilogProject.graphControl.Connections)
                        {
                            if ((con is VerilogConnection) &&
                                (String.Compare(((VerilogConnection)con).ConFromInstanceName, con_from_instancemodulename, true) == 0) &&
                                (String.Compare(((VerilogConnection)con).ConFromPortName, con_from_portname, true) == 0) &&
                                (String.Compare(((VerilogConnection)con).ConToInstanceName, con_to_instancemodulename, true) == 0) &&
                                (String.Compare(((VerilogConnection)con).ConToPortName, con_to_portname, true) == 0))
                            {
                                // Any previous Points element is replaced by the current
                                // intersection points, written with the current culture's number
                                // format; unmatched connections keep their old Points.
                                List<System.Drawing.PointF> points = con.GetIntersectionPoints();
                                XElement old = c.Element("Points");
                                if (old != null)
                                    old.Remove();
                                List<XElement> allpoints = new List<XElement>();
                                foreach (System.Drawing.PointF p in points)
                                {
                                    allpoints.Add(new XElement("Point", new XAttribute("x", p.X.ToString()), new XAttribute("y", p.Y.ToString())));
                                }
                                c.Add(new XElement("Points", allpoints));
                                break;
                            }
                        }
                    }
                  
                    //update graphics
                    XElement oldgraphics = d.XMLModule.Element("Graphics");
                    // Graphics is rebuilt from scratch on each update, so shapes deleted from the
                    // diagram also disappear from the XML.
                    if (oldgraphics != null)
                        oldgraphics.Remove();

                    List<XElement> graphics = new List<XElement>();
                    foreach (Shape shape in d.VerilogProject.graphControl.Shapes)
                    {
                
                        // Ports and modules are already stored above, so only the remaining
                        // shapes, such as text labels, go into Graphics.
                        if (!(shape is VerilogPort || shape is VerilogModule))
                        {
                            // The font is binary-serialized into a growing stream and written as
                            // a comma-separated decimal list of its bytes. For example, bytes
                            // 0,1,0 give "0,1,0".
                            IFormatter formatter = new BinaryFormatter();
                            MemoryStream stream = new MemoryStream();
                            formatter.Serialize(stream, shape.Font);
                            stream.Close();
                            byte[] buffer = stream.ToArray();
                            string fontvalue = "";
                            for (int x = 0; x < buffer.Length; x++)
                            {
                                fontvalue += buffer[x].ToString();
                                if (x != (buffer.Length - 1))
                                    fontvalue += ",";
                            }
                            // The full assembly-qualified type name is stored so the shape class
                            // can be found again; colors keep only R,G,B, so pure red is written
                            // as "255,0,0" and alpha is not stored.
                            graphics.Add(new XElement("Graphic", new XAttribute("name", shape.Name),
                                new XAttribute("x", shape.X.ToString()),
                                new XAttribute("y", shape.Y.ToString()),
                                new XAttribute("width", shape.Width.ToString()),
                                new XAttribute("height", shape.Height.ToString()),
                                new XAttribute("type", shape.GetType().AssemblyQualifiedName),
                                new XAttribute("canmove", shape.CanMove.ToString()),
                                new XAttribute("isresizable", shape.IsResizable.ToString()),
                                new XAttribute("issquare", shape.IsSquare.ToString()),
                                new XAttribute("zorder", shape.ZOrder.ToString()),
                                new XAttribute("shapecolor", shape.ShapeColor.R.ToString() + "," + shape.ShapeColor.G.ToString() + "," + shape.ShapeColor.B.ToString()),
                                new XAttribute("textcolor", shape.TextColor.R.ToString() + "," + shape.TextColor.G.ToString() + "," + shape.TextColor.B.ToString()),
                                new XAttribute("showpage", (shape is Netron.GraphLib.BasicShapes.TextLabel) ? ((Netron.GraphLib.BasicShapes.TextLabel)shape).ShowPage.ToString() : ""),
                                new XAttribute("pinlabel", (shape is Netron.GraphLib.BasicShapes.TextLabel) ? ((Netron.GraphLib.BasicShapes.TextLabel)shape).PinLabel.ToString() : ""),
                                new XElement("text", shape.Text),
                                new XElement("font", fontvalue)));
                        }
                    }
                    // The new Graphics element is appended as the last child of the module.
                    d.XMLModule.Add(new XElement("Graphics", graphics));
                }

                //now update everything
                XElement mymodules = XHDLProject.Element("VHDLProject").Element("Architectures");
                // The project root must be VHDLProject with an Architectures child for Verilog
                // projects too. Removing all children first means only elements in Designs remain,
                // ordered as in the list.
                mymodules.RemoveNodes();
                foreach (Design d in Designs)
                {
                    // A module already under this element was detached by RemoveNodes and is
                    // reattached as is; an element still parented elsewhere is added as a copy by
                    // LINQ to XML.
                    mymodules.Add(d.XMLModule);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Mirror of the Verilog writer over XMLArchitecture, using VHDLEntity, VHDLPort and
        /// VHDLConnection shapes and VHDL-named containers; the same attribute preconditions apply.
        /// </summary>
        private void UpdateXMLVHDL()
        {

            try
            {
                foreach (Design d in Designs)
                {
                    //update the instances
                    IEnumerable<XElement> allinstances = d.XMLArchitecture.Element("VHDLInstances").Elements("EntityInstance");
                    // Instances are matched to VHDLEntity shapes by instance and entity name,
                    // ignoring case, with the first match taken.
                    foreach (XElement e in allinstances)
                    {
                        string instancename = e.Element("InstanceName").Value;
                        string entityname = e.Element("EntityName").Value;

                        foreach (Shape s in d.VhdlProject.graphControl.Shapes)
                        {
                            if (s is VHDLEntity)
                            {
                                if (String.Compare(((VHDLEntity)s).InstanceName, instancename, true) == 0 && String.Compare(((VHDLEntity)s).EntityName, entityname, true) == 0)
                                {
                                    e.Attribute("x").Value = s.X.ToString();
                                    e.Attribute("y").Value = s.Y.ToString();
                                    e.Attribute("width").Value = s.Width.ToString();
                                    e.Attribute("height").Value = s.Height.ToString();

                                    //update the ports of the instance
                                    IEnumerable<XElement> allports = e.Element("VHDLPorts").Elements("Port");
                                    foreach (XElement p in allports)
                                    {
                                        string portname = p.Element("PortName").Value;
                                        foreach (Shape ss in ((VHDLEntity)s).InnerShapesCollection)
                                        {
                                            if ((ss is VHDLPort) && (String.Compare(((VHDLPort)ss).PortName, portname, true) == 0))
                                            {
                                                p.Attribute("anchor").Value = ((VHDLPort)ss).ParentAnchor.ToMyString();
                                                p.Attribute("x").Value = ss.X.ToString();
                                                p.Attribute("y").Value = ss.Y.ToString();
                                                p.Attribute("width").Value = ss.Width.ToString();
                                                p.Attribute("height").Value = ss.Height.ToString();
                                                break;
                                            }
                                        }
                                    }
                                    // Keeps only Port children under VHDLPorts; edited values are
                                    // on the elements themselves.
                                    e.Element("VHDLPorts").ReplaceNodes(allports);
                                    break;
                                }
                            }
                        }
                    }
                    // Any child of VHDLInstances that is not an EntityInstance is dropped here.
                    d.XMLArchitecture.Element("VHDLInstances").ReplaceNodes(allinstances);

                    //update the ports of the main architecture
                    IEnumerable<XElement> allmoduleports = d.XMLArchitecture.Element("VHDLPorts").Elements("Port");
                    foreach (XElement p in allmoduleports)
                    {
                        string portname = p.Element("PortName").Value;

                        // Architecture ports are the top-level VHDLPort shapes with no parent
                        // shape.
                        foreach (Shape s in d.VhdlProject.graphControl.Shapes)
                        {
                            //the ports are the module ports (with a NULL parent)
                            if ((s is VHDLPort) && (((VHDLPort)s).ParentShape == null) && (String.Compare(((VHDLPort)s).PortName, portname, true) == 0))
                            {
                                p.Attribute("anchor").Value = ((VHDLPort)s).ParentAnchor.ToMyString();
                                p.Attribute("x").Value = s.X.ToString();
                                p.Attribute("y").Value = s.Y.ToString();
                                p.Attribute("width").Value = s.Width.ToString();
                                p.Attribute("height").Value = s.Height.ToString();
                                break;
                            }
                        }
                    }
                    d.XMLArchitecture.Element("VHDLPorts").ReplaceNodes(allmoduleports);

                    //update connections
                    IEnumerable<XElement> allconnections = d.XMLArchitecture.Element("VHDLConnections").Elements("VHDLConnection");
                    // Matched on all four end names, ignoring case; unmatched connections keep
                    // their stored Points.
                    foreach (XElement c in allconnections)
                    {
                        string con_from_instancename = c.Element("PortFrom").Attribute("InstanceEntityName").Value;
                        string con_from_portname = c.Element("PortFrom").Attribute("portName").Value;
                        string con_to_instancename = c.Element("PortTo").Attribute("InstanceEntityName").Value;
                        string con_to_portname = c.Element("PortTo").Attribute("portName").Value;

                        foreach (Connection con in d.VhdlProject.graphControl.Connections)
                        {
                            if ((con is VHDLConnection) &&
                                (String.Compare(((VHDLConnection)con).ConFromInstanceName, con_from_instancename, true) == 0) &&
                                (String.Compare(((VHDLConnection)con).ConFromPortName, con_from_portname, true) == 0) &&
                                (String.Compare(((VHDLConnection)con).ConToInstanceName, con_to_instancename, true) == 0) &&
                                (String.Compare(((VHDLConnection)con).ConToPortName, con_to_portname, true) == 0))
                            {
                                // Old points are removed before the new list is added, so each
                                // connection carries at most one Points element written by this
                                // loop.
                                List<System.Drawing.PointF> points = con.GetIntersectionPoints();
                                XElement old = c.Element("Points");
                                if (old != null)
                                    old.Remove();
                                List<XElement> allpoints = new List<XElement>();
                                foreach (System.Drawing.PointF p in points)
                                {
                                    allpoints.Add(new XElement("Point", new XAttribute("x", p.X.ToString()), new XAttribute("y", p.Y.ToString())));
                                }
                                c.Add(new XElement("Points", allpoints));
                                break;
                            }
                        }
                    }

                    //remove the old graphics element (...if it exists)
                    XElement graphics = d.XMLArchitecture.Element("Graphics");
                    // Graphics is rebuilt each time, so removed shapes vanish from the XML as
                    // well.
                    if (graphics != null)
                        graphics.Remove();

                    List<XElement> graphic = new List<XElement>();
                    foreach (Shape shape in d.VhdlProject.graphControl.Shapes)
                    {
                        
                        // Entities and ports are written above; everything else on the canvas is
                        // stored as a Graphic.
                        if (!(shape is VHDLPort || shape is VHDLEntity))
                        {
                            // Same font encoding as the Verilog writer, so both project kinds load
                            // fonts the same way.
                            IFormatter formatter = new BinaryFormatter();
                            MemoryStream stream = new MemoryStream();
                            formatter.Serialize(stream, shape.Font);
                            stream.Close();
                            byte[] buffer = stream.ToArray();
                            string fontvalue = "";
                            for (int x = 0; x < buffer.Length;x++)
                            {
                                fontvalue += buffer[x].ToString();
                                if (x != (buffer.Length - 1))
                                    fontvalue += ",";
                            }
                            // Same attribute set and encodings as the Verilog writer; showpage and
                            // pinlabel are empty strings for shapes that are not TextLabel.
                            graphic.Add(new XElement("Graphic", new XAttribute("name", shape.Name), 
                                new XAttribute("x", shape.X.ToString()),
                                new XAttribute("y", shape.Y.ToString()),
                                new XAttribute("width", shape.Width.ToString()),
                                new XAttribute("height", shape.Height.ToString()),
                                new XAttribute("type", shape.GetType().AssemblyQualifiedName),
                                new XAttribute("canmove", shape.CanMove.ToString()),
                                new XAttribute("isresizable", shape.IsResizable.ToString()),
                                new XAttribute("issquare", shape.IsSquare.ToString()),
                                new XAttribute("zorder", shape.ZOrder.ToString()),
                                new XAttribute("shapecolor", shape.ShapeColor.R.ToString() + "," + shape.ShapeColor.G.ToString() + "," + shape.ShapeColor.B.ToString()),
                                new XAttribute("textcolor", shape.TextColor.R.ToString() + "," + shape.TextColor.G.ToString() + "," + shape.TextColor.B.ToString()),
                                new XAttribute("showpage", (shape is Netron.GraphLib.BasicShapes.TextLabel) ? ((Netron.GraphLib.BasicShapes.TextLabel)shape).ShowPage.ToString() : ""),
                                new XAttribute("pinlabel", (shape is Netron.GraphLib.BasicShapes.TextLabel) ? ((Netron.GraphLib.BasicShapes.TextLabel)shape).PinLabel.ToString() : ""),
                                new XElement("text", shape.Text), 
                                new XElement("font", fontvalue)));
                        }
                      
                    }
                    // The rebuilt Graphics element is appended as the last child of the
                    // architecture.
                    d.XMLArchitecture.Add(new XElement("Graphics", graphic));                
                 }

                //update everything

                XElement myarchitectures = XHDLProject.Element("VHDLProject").Element("Architectures");
                // All existing architecture nodes are cleared, so the document ends up with
                // exactly the elements listed in Designs.
                myarchitectures.RemoveNodes();
                foreach (Design d in Designs)
                {
                    myarchitectures.Add(d.XMLArchitecture);
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Dispatches on the collapsed project type; a project of type none is left untouched.
        /// </summary>
        public void UpdateXML()
        {
            try
            {
                if (Type == ProjectType.VHDL)
                    UpdateXMLVHDL();
                else if (Type == ProjectType.Verilog)
                    UpdateXMLVerilog();
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the converter's file list for source-opened Verilog projects.
        /// </summary>
        public List<string> GetVerilogFilesNames()
        {
            if (_verilogtoxml != null)
                return _verilogtoxml.GetVerilogFiles();

            // Null, not an empty list, when the project has no converter, so callers must check
            // before iterating.
            return null;
        }
    }

}
