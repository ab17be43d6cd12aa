/*
 * Checks that a vector input given as a bit string is split into bits in downto order. After
 * SetVal with "1000" and Prirad, y <= a(3) reads 1 and z <= a(0) reads 0, both padded with spaces.
 */
using VHDLVisualizerClient;
using Xunit;

namespace VHDLVisualizer.Tests
{
    public class SimulationTests
    {
        [Fact]
        public void AVectorInputIsSplitIntoItsBitsInDowntoOrder()
        {
            var designs = Fixtures.Open(Fixtures.Vhdl(@"
entity v is port (a : in bit_vector(3 downto 0); y, z : out bit); end v;
architecture rtl of v is begin y <= a(3); z <= a(0); end rtl;"));
            // The SimulationVal is taken for the design named v(rtl).
            SimulationVal simul = new SimulationThings(designs).Hodnoty("", "v(rtl)");

            simul.SetVal("v(rtl)", "a", -1, "1000", true);
            simul.Prirad("v(rtl)");

            Assert.Equal(new[] { " 1 ", " 0 " }, new[] { simul.GetVal("v(rtl)", "y", -1), simul.GetVal("v(rtl)", "z", -1) });
        }
    }
}
