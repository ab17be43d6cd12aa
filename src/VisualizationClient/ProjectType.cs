/*
 * Lists project source kinds, each pinned to an explicit integer value.
 */
namespace VisualizationClient
{
    public enum ProjectType
    {
        Verilog = 0,
        XMLVerilog = 1,
        VHDL = 2,
        XMLVHDL = 3,
        VCD = 4,
        none = 5,
    }
}
