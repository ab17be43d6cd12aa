using System.Xml.Linq;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// One diagram of an open project: the drawn project and the XML element it was built from.
    /// The same objects serve VHDL and Verilog; the property names only say which one the caller
    /// means.
    /// </summary>
    public class Design
    {
        private VHDLShapesLibrary.VHDLProject _project;
        private XElement _element;

        public Design(VHDLShapesLibrary.VHDLProject project, XElement element)
        {
            _project = project;
            _element = element;
        }

        public VHDLShapesLibrary.VHDLProject VhdlProject
        {
            get { return _project; }
        }

        public VHDLShapesLibrary.VHDLProject VerilogProject
        {
            get { return _project; }
        }

        public VHDLShapesLibrary.VHDLProject Architecture
        {
            get { return _project; }
        }

        /// <summary>
        /// The architecture element of a VHDL design.
        /// </summary>
        public XElement XMLArchitecture
        {
            get { return _element; }
        }

        /// <summary>
        /// The module element of a Verilog design; the same element as XMLArchitecture.
        /// </summary>
        public XElement XMLModule
        {
            get { return _element; }
        }
    }
}
