namespace VHDLShapesLibrary
{
    /// <summary>
    /// Direction of a VHDL port. Variable marks a global (shared) object whose value cannot be
    /// set.
    /// </summary>
    public enum VHDLPortMode
    {
        In = 0,
        Out,
        InOut,
        Buffer,
        Variable
    }

    public enum VerilogPortMode
    {
        Input = 0,
        Output,
        InOut,
        Variable
    }

    /// <summary>
    /// The side of its block a port sits on. For the architecture's own ports it is the side of
    /// the diagram.
    /// </summary>
    public enum VHDLPortAnchor
    {
        Left,
        Right
    }

    public static class ExtensionMethods
    {
        /// <summary>
        /// The VHDL keyword of the mode, as written in a port clause ("in", "out", ...).
        /// </summary>
        public static string ToMyString(this VHDLPortMode mode)
        {
            switch (mode)
            {
                case VHDLPortMode.Out: return "out";
                case VHDLPortMode.InOut: return "inout";
                case VHDLPortMode.Buffer: return "buffer";
                case VHDLPortMode.Variable: return "variable";
                default: return "in";
            }
        }

        /// <summary>
        /// The text stored in the XML anchor attribute; it is read back by comparing with it.
        /// </summary>
        public static string ToMyString(this VHDLPortAnchor anchor)
        {
            return anchor == VHDLPortAnchor.Right ? "right" : "left";
        }
    }
}
