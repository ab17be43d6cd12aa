/*
 * Runs the GHDL executable on VHDL files to write a value change dump, then parses that dump into
 * signal declarations and time-stamped value changes that callers can query. Simulate only starts
 * the process, and the finished run is reported through proc_exit, which is raised from the
 * Process.Exited handler. After that, LoadVCD reads tmp.vcd next to ghdl.exe, filling signaly
 * through Scope and values through Waves. GetValues, GetSignalValues and GetSigValIn then read
 * those two lists. Every path is cut from ghdl at "ghdl.exe", so a ghdl without that text makes
 * String.Remove throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace VHDLVisualizerClient
{
    class GhdlSim
    {
        /// <summary>
        /// Simulate reuses this one Process and overwrites its StartInfo on each call.
        /// </summary>
        public Process proc;
        /// <summary>
        /// Full path of ghdl.exe. The dump location, the working directory and the library prefix
        /// are all derived from it.
        /// </summary>
        public string ghdl
        {
            get { return _ghdl; }
            set { _ghdl = value; }
        }
        private string _ghdl="";
        /// <summary>
        /// Text of the dump's $timescale block, such as "10 ns". Waves multiplies each time stamp
        /// by its first number.
        /// </summary>
        public string casovanie = "";
        private Form parent;
        private List<Signal> signaly = new List<Signal>();

        public GhdlSim(Form p)
        {
            parent = p;
            proc = new Process();
            // Exited is raised only when EnableRaisingEvents is set.
            proc.EnableRaisingEvents = true;
            proc.Exited += new EventHandler(proc_Exited);
        }

        public event EventHandler proc_exit;

        private void Raise_proc_exit(object sender, EventArgs e)
        {
            if (proc_exit != null)
                proc_exit(sender, e);
        }
        void proc_Exited(object sender, EventArgs e)
        {
            Raise_proc_exit(sender, e);
        }

        /// <summary>
        /// Returns the value unchanged when it has no space, tab or quote. Otherwise it wraps the
        /// value in quotes, doubles backslashes that precede a quote and escapes the quote. It also
        /// doubles trailing backslashes so the closing quote stays literal; C:\my dir\ becomes
        /// "C:\my dir\\".
        /// </summary>
        private static string QuoteArg(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;
            string escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Starts GHDL and returns true; false when there is nothing to simulate or the process
        /// could not be started, whose error is shown.
        /// </summary>
        public bool Simulate(string[] files, string entity, string architecture, string worklib, string time)
        {
            try
            {
                // Removes the previous dump first, so a run that writes none leaves no old file
                // for LoadVCD to read. Every exception here is swallowed.
                File.Delete(ghdl.Remove(ghdl.IndexOf("ghdl.exe")) + "tmp.vcd");
            }
            catch (Exception) { }
            // An empty entity returns false after the old dump is already gone.
            if (entity == "")
                return false;

            string tmp = "";
            foreach (string s in files)
                tmp += QuoteArg(s) + " ";

                try
                {
                    // With ghdl C:\ghdl\bin\ghdl.exe the prefix becomes C:\ghdl\lib. The full
                    // command line is -c, prefix, optional --work, files, -r entity architecture,
                    // then the dump and stop-time options.
                    proc.StartInfo.Arguments = " -c --PREFIX=" + ghdl.Remove(ghdl.IndexOf("bin\\ghdl.exe")) + "lib ";
                    if (worklib.Trim() != "")
                        proc.StartInfo.Arguments += "--work=" + QuoteArg(worklib) + " ";
                    proc.StartInfo.Arguments += tmp.Trim() +
                    " -r " + QuoteArg(entity) + " " + QuoteArg(architecture) + " --vcd=tmp.vcd --stop-time=" + QuoteArg(time.Replace(" ",""));
                    proc.StartInfo.FileName = ghdl;
                    proc.StartInfo.CreateNoWindow = true;
                    // The bin folder is the working directory, so the relative --vcd=tmp.vcd lands
                    // where LoadVCD and InsertComment look.
                    proc.StartInfo.WorkingDirectory = ghdl.Remove(ghdl.IndexOf("ghdl.exe"));
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.RedirectStandardOutput = true;
                    // Start returns while GHDL is still running, so true means only that the
                    // process began.
                    proc.Start();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "GHDL Report");
                    return false;
                }
                return true;
        }

        /// <summary>
        /// Prepends a $comment line by reading the whole dump, closing the reader, then rewriting
        /// the file. Nothing happens when no dump exists.
        /// </summary>
        public void InsertComment(string comment)
        {
            if (File.Exists(ghdl.Remove(ghdl.IndexOf("ghdl.exe")) + "tmp.vcd"))
            {
                TextReader tr = new StreamReader(ghdl.Remove(ghdl.IndexOf("ghdl.exe")) + "tmp.vcd");
                string content = tr.ReadToEnd();
                tr.Close();
                TextWriter tw = new StreamWriter(ghdl.Remove(ghdl.IndexOf("ghdl.exe")) + "tmp.vcd");
                tw.WriteLine("$comment " + comment + " $end");
                tw.Write(content);
                tw.Close();
            }
        }
        string[] riadky;

        /// <summary>
        /// A missing dump clears signaly but leaves values and casovanie untouched.
        /// </summary>
        public void LoadVCD()
        {
            TextReader tr = null;
            try
            {
                tr = new StreamReader(ghdl.Remove(ghdl.IndexOf("ghdl.exe")) + "tmp.vcd");
            }
            catch (FileNotFoundException)
            {
                signaly.Clear();
                return;
            }
            string content = tr.ReadToEnd().Replace("\r", "");
            // A dump loaded before is replaced, not added to.
            signaly.Clear();
            values.Clear();

            riadky = content.Split('\n');

            tr.Close();

            for (int i = 0; i < riadky.Length; i++)
            {
                riadky[i] = riadky[i].Trim();
                // These headers are expected as three lines: keyword, text, $end. Adding 2 plus
                // the loop's increment moves past $end. Index i + 2 must exist.
                if (riadky[i] == "$date" && riadky[i + 2] == "$end")
                {
                    i += 2;
                    continue;
                }
                if (riadky[i] == "$version" && riadky[i + 2] == "$end")
                {
                    i += 2;
                    continue;
                }
                if (riadky[i] == "$timescale" && riadky[i + 2] == "$end")
                {
                    casovanie = riadky[i + 1].Trim();
                    i += 2;
                    continue;
                }
                // Scope returns the index just past the matching $upscope, so consecutive
                // top-level scopes are read one after another.
                while (riadky[i].StartsWith("$scope"))
                    i = Scope(i,"");

                // Top-level $var lines are only taken when the text "ghdlc" appears nowhere in the
                // dump. For "$var reg 8 ! data[7:0] $end" the result is typ reg, range 8, kod !,
                // signal data and downto true, since 7 > 0.
                if (riadky[i].StartsWith("$var") && !content.Contains("ghdlc"))
                {
                    string[] cast = riadky[i].Split(' ');

                    Signal r = new Signal();
                    r.typ = cast[1].Trim();
                    r.range = int.Parse(cast[2]);
                    r.kod = cast[3].Trim();
                    if (!cast[4].Contains("["))
                        r.signal = cast[4].Trim();
                    else
                    {
                        r.signal = cast[4].Split('[')[0].Trim();
                        string[] index = cast[4].Trim().Split('[')[1].Replace("]","").Split(':');
                        if (int.Parse(index[0])>int.Parse(index[1]))
                            r.downto=true;
                    }

                       signaly.Add(r);
                }

                // Value changes are read from the next line on, and the outer loop stops here.
                if (riadky[i].StartsWith("$enddefinitions"))
                {
                    Waves(i + 1);
                    break;
                }
            }
        }

        public List<Signal> Signals
        {
            get { return signaly; }
        }

        /// <summary>
        /// Names the scope by the third space-separated token of its $scope line and joins nested
        /// names with dots. With top and then u1, a clk inside becomes top.u1.clk. Children of a
        /// scope named ghdlc restart with an empty path. Returns -1 when the line after the nested
        /// scopes is not $upscope.
        /// </summary>
        private int Scope(int i,string inst)
        {
            if (inst == "")
            {
                inst = riadky[i].Split(' ')[2];
            }
            else
            {
                inst = inst + "." + riadky[i].Split(' ')[2];
            }
            i++;
            // Only $var lines directly after the $scope line are collected. Any that follow a
            // nested scope are not read.
            while (riadky[i].StartsWith("$var"))
            {
                string[] cast = riadky[i].Split(' ');

                Signal r = new Signal();
                r.typ = cast[1].Trim();
                r.range = int.Parse(cast[2]);
                r.kod = cast[3].Trim();
                if (!cast[4].Contains("["))
                    r.signal = inst + "." + cast[4].Trim();
                else
                {
                    r.signal = inst + "." + cast[4].Split('[')[0].Trim();
                    string[] index = cast[4].Trim().Split('[')[1].Replace("]", "").Split(':');
                    if (int.Parse(index[0]) > int.Parse(index[1]))
                        r.downto = true;
                }
                // Removes the "ghdlc." prefix, so variables in that scope keep only their own
                // name.
                if (r.signal.StartsWith("ghdlc."))
                    r.signal = r.signal.Replace("ghdlc.", "");
 
                signaly.Add(r);
                i++;                
            }
            while (riadky[i].StartsWith("$scope"))
            {
                if (inst == "ghdlc")
                    i = Scope(i, "");
                else
                    i = Scope(i,inst);
            }
            if (riadky[i].StartsWith("$upscope"))
                return i + 1;
            else
                return -1;
        }

        List<SignalVal> values = new List<SignalVal>();

        public List<SignalVal> Values
        {
            get { return values; }
        }

        /// <summary>
        /// Each "#t" line opens one SignalVal with time t times the timescale number; with "10 ns",
        /// #5 gives 50. A "b1010 !" line gives value 1010 for code !, and a "1!" line gives value
        /// "1". Lines starting with r or R and blank lines are skipped. A change takes its fields
        /// from the first declaration with the same kod, and changes with unknown codes are
        /// dropped. Reading stops at the first line before a time stamp that does not start with
        /// "#".
        /// </summary>
        private void Waves(int i)
        {
            while (i < riadky.Length && riadky[i].StartsWith("#"))
            {
                SignalVal sv = new SignalVal();
                sv.time = int.Parse(riadky[i].Replace("#", ""));
                sv.time *= int.Parse(casovanie.Split(' ')[0]);
                i++;
                while (i < riadky.Length && !riadky[i].StartsWith("#"))
                {
                    if (riadky[i].StartsWith("b") || riadky[i].StartsWith("B"))
                    {
                        string bits = riadky[i].Substring(1);
                        foreach (Signal sig in signaly)
                            if (sig.kod == bits.Split(' ')[1])
                            {
                                Signal signal = new Signal();
                                signal.hodnota = bits.Split(' ')[0].Trim();
                                signal.kod = sig.kod;
                                signal.range = sig.range;
                                signal.signal = sig.signal;
                                signal.typ = sig.typ;
                                sv.Signals.Add(signal);
                                break;
                            }
                    }
                    else if (!riadky[i].StartsWith("r") && !riadky[i].StartsWith("R") && riadky[i].Trim() != "")
                    {
                        foreach (Signal sig in signaly)
                            if (sig.kod == riadky[i].Substring(1))
                            {
                                Signal s = new Signal();
                                s.hodnota = riadky[i][0] + "";
                                s.kod = sig.kod;
                                s.range = sig.range;
                                s.signal = sig.signal;
                                s.typ = sig.typ;
                                sv.Signals.Add(s);
                                break;
                            }
                    }
                    i++;                    
                }        
                values.Add(sv);
            }
        }

        /// <summary>
        /// Used both as a declaration from the header and as a single change that carries hodnota.
        /// The change copies in Waves do not set downto, and hodnoty is not filled in this class.
        /// </summary>
        public class Signal
        {
            public bool downto = false;
            public string typ="";
            public int range = -1;
            public string signal="";
            public string kod="";
            public string hodnota="";
            public List<string> hodnoty = new List<string>();
        }

        /// <summary>
        /// All changes recorded at one time stamp.
        /// </summary>
        public class SignalVal
        {
            public List<Signal> Signals = new List<Signal>();
            public int time = -1;
        }

        /// <summary>
        /// Goes through the steps in stored order and, for each step at or before the given time,
        /// overwrites hodnota on the declaration with the same name. With ascending steps, the
        /// latest change at or before time wins. Signals with no such change keep their earlier
        /// hodnota.
        /// </summary>
        public void GetValues(int time)
        {
            foreach (SignalVal sv in values)
                if (sv.time <= time)
                    foreach (Signal s in sv.Signals)
                        foreach (Signal sig in signaly)
                            if (s.signal == sig.signal)
                            {
                                sig.hodnota = s.hodnota;
                                break;
                            }
        }

        /// <summary>
        /// Each entry is "time value", for example "20 1010", in dump order.
        /// </summary>
        public List<string> GetSignalValues(string signal)
        {
            List<string> ret = new List<string>();
            foreach (SignalVal sv in values)
                foreach (Signal s in sv.Signals)
                    if (s.signal == signal)
                    {
                        ret.Add(sv.time.ToString() + " " + s.hodnota);
                    }
            return ret;
        }
        /// <summary>
        /// Returns up to three entries around the last change at or before time: the one before it,
        /// the change itself, and the one after. With changes at 0, 10, 20 and 30 and time 25, last
        /// is 2, giving 10, 20 and 30. When there is no such change or it is the first, the first
        /// three entries are returned instead.
        /// </summary>
        public List<string> GetSigValIn(string signal, int time)
        {
            List<string> ret = new List<string>();
            List<string> sigvals = GetSignalValues(signal);
            int last = -1;
            if (sigvals.Count == 0)
                return ret;
            foreach (string s in sigvals)
                if (int.Parse(s.Split(' ')[0]) <= time)
                    last = sigvals.IndexOf(s);
            if (last == -1 || last == 0)
            {
                for (int i = 0; i < 3; i++)
                    if (i < sigvals.Count)
                        ret.Add(sigvals[i]);
            }
            else
            {
                ret.Add(sigvals[last - 1]);
                ret.Add(sigvals[last]);
                if (sigvals.Count > last + 1)
                    ret.Add(sigvals[last + 1]);
            }
            return ret;
        }
    }
}
