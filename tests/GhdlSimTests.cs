/*
 * Checks how GhdlSim reads a VCD dump. The dump is written as tmp.vcd into a fresh folder, and
 * GhdlSim is pointed at a ghdl.exe path in that folder before LoadVCD. Signals get dotted names
 * from their scopes, values are kept per time stamp, and GetValues and GetSigValIn read them back.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VHDLVisualizerClient;
using Xunit;

namespace VHDLVisualizer.Tests
{
    public class GhdlSimTests
    {
        /// <summary>
        /// A dump as Debian's ghdl writes it for the testbench, with the scope that wraps the top
        /// entity dropped by tools/bin/ghdl.exe.
        /// </summary>
        const string TestbenchDump = @"$date
  Mon Dec 14 20:45:32 2026
$end
$version
  GHDL v0
$end
$timescale
  1 fs
$end
$scope module standard $end
$upscope $end
$var reg 1 ! a $end
$var reg 1 "" c $end
$scope module dut $end
$var reg 1 # a $end
$var reg 4 $ v[3:0] $end
$scope module u1 $end
$var reg 1 % y $end
$upscope $end
$upscope $end
$enddefinitions $end
#0
0!
0""
0#
b0000 $
0%
#10000000
1!
1#
1%
#20000000
1""
b1010 $
#30000000
0""
";

        static GhdlSim Load(string dump)
        {
            // A random folder per load keeps dumps from different tests apart. The ghdl.exe named
            // in it is never created; only its folder is used.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "tmp.vcd", dump);
            GhdlSim gs = new GhdlSim(new Form());
            gs.ghdl = dir + "ghdl.exe";
            gs.LoadVCD();
            return gs;
        }

        [Fact]
        public void LoadVcdNamesSignalsByTheirInstancePathAndGivesValuesAtATime()
        {
            GhdlSim gs = Load(TestbenchDump);

            // The standard scope declares nothing. Variables in dut and dut.u1 get scope prefixes,
            // and the vector's range suffix is dropped from its name.
            Assert.Equal(new[] { "a", "c", "dut.a", "dut.v", "dut.u1.y" }, gs.Signals.Select(s => s.signal));
            // The [3:0] range marks the vector as downto.
            Assert.True(gs.Signals[3].downto);
            // There is one Values entry per time stamp in the dump.
            Assert.Equal(new[] { 0, 10000000, 20000000, 30000000 }, gs.Values.Select(v => v.time));
            gs.GetValues(20000000);
            // At 20000000 each signal shows its last change at or before that time, e.g. a became
            // 1 at 10000000 and keeps it. The vector loses its b prefix.
            Assert.Equal(new[] { "1", "1", "1", "1010", "1" }, gs.Signals.Select(s => s.hodnota));
            // c's changes come back as "time value" strings, here all three, including the change
            // at 30000000.
            Assert.Equal(new[] { "0 0", "20000000 1", "30000000 0" }, gs.GetSigValIn("c", 25000000));

            // A dump loaded again replaces the one before.
            gs.LoadVCD();
            // Loading again leaves 5 signals and 4 times rather than doubling them.
            Assert.Equal(new[] { 5, 4 }, new[] { gs.Signals.Count, gs.Values.Count });
        }

        [Fact]
        public void TheGeneratedTestbenchsOwnSignalsAreLeftOutAndItsInstanceNameDropped()
        {
            // Renaming the dut scope to ghdlc drops the signals a and c outside it and strips the
            // ghdlc prefix from the rest.
            string dump = TestbenchDump.Replace("module dut", "module ghdlc");

            Assert.Equal(new[] { "a", "v", "u1.y" }, Load(dump).Signals.Select(s => s.signal));
        }
    }
}
