/*
 * Keeps the instance and port names of both ends of a wire beside the Netron connection that joins
 * their connectors. VHDLProject.CreateDesign fills the four names straight from the saved XML
 * after building the connection, and picks the Verilog subclass when the architecture is Verilog.
 */
using Netron.GraphLib;

namespace VHDLShapesLibrary
{
    /// <summary>
    /// A wire from a driving port to a read port. The instance name is "" for a port of the
    /// architecture itself.
    /// </summary>
    public class VHDLConnection : Connection
    {
        /// <summary>
        /// All four names start as "", so an unset instance name reads as a port of the
        /// architecture itself and never as null.
        /// </summary>
        private string _conFromInstanceName = "";
        private string _conFromPortName = "";
        private string _conToInstanceName = "";
        private string _conToPortName = "";

        public VHDLConnection(Connector from, Connector to) : base(from, to)
        {
        }

        public string ConFromInstanceName
        {
            get { return _conFromInstanceName; }
            set { _conFromInstanceName = value; }
        }

        public string ConFromPortName
        {
            get { return _conFromPortName; }
            set { _conFromPortName = value; }
        }

        public string ConToInstanceName
        {
            get { return _conToInstanceName; }
            set { _conToInstanceName = value; }
        }

        public string ConToPortName
        {
            get { return _conToPortName; }
            set { _conToPortName = value; }
        }
    }

    /// <summary>
    /// Adds no members; only its type marks a wire of a Verilog architecture.
    /// </summary>
    public class VerilogConnection : VHDLConnection
    {
        public VerilogConnection(Connector from, Connector to) : base(from, to)
        {
        }
    }
}
