using System.Collections.Generic;

namespace VHDL2XML
{
    /// <summary>
    /// One port of an entity (VHDL) or module (Verilog). Names are lower case for VHDL and as
    /// written for Verilog.
    /// </summary>
    public class PortItem
    {
        public string Name = "";
        /// <summary>
        /// "in", "out", "inout", "buffer" or "linkage".
        /// </summary>
        public string Mode = "in";
        /// <summary>
        /// Declared type text, e.g. "std_logic" or "std_logic_vector(3 downto 0)".
        /// </summary>
        public string Type = "";
    }

    /// <summary>
    /// A signal (VHDL) or wire/reg (Verilog) declared inside an architecture.
    /// </summary>
    public class SignalItem
    {
        public string Name = "";
        public string Type = "";
        /// <summary>
        /// The ":=" initial value in the value format (" '0' "), "" when none.
        /// </summary>
        public string Init = "";
    }

    /// <summary>
    /// One association of a port map; Formal is "" for a positional association.
    /// </summary>
    public class PortMapItem
    {
        public string Formal = "";
        /// <summary>
        /// The actual in the value format (" a ", " s(2) ", " '1' "); " open " for open.
        /// </summary>
        public string Actual = "";
    }

    public class InstanceItem
    {
        public string Name = "";
        public string EntityName = "";
        /// <summary>
        /// "" when the instance names no library (component instantiation).
        /// </summary>
        public string Library = "";
        /// <summary>
        /// "" when the instance names no architecture.
        /// </summary>
        public string ArchitectureName = "";
        public List<PortMapItem> PortMap = new List<PortMapItem>();
        public int Line;
    }

    /// <summary>
    /// A concurrent assignment: "y &lt;= a and b;" gives Target "y", Index -1, Value " a and b ".
    /// "y(2) &lt;= a;" gives Index 2.
    /// </summary>
    public class AssignmentItem
    {
        public string Target = "";
        public int Index = -1;
        public string Value = "";
    }

    public class EntityUnit
    {
        public string Name = "";
        public string Library = "";
        public List<PortItem> Ports = new List<PortItem>();
    }

    public class ArchitectureUnit
    {
        public string Name = "";
        public string EntityName = "";
        public string Library = "";
        public List<SignalItem> Signals = new List<SignalItem>();
        public List<InstanceItem> Instances = new List<InstanceItem>();
        public List<AssignmentItem> Assignments = new List<AssignmentItem>();
    }
}
