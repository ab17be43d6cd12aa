/*
 * Builds the simulation values for one design and, recursively, for each component instance inside
 * it. Hodnoty finds the Design whose architecture name matches, then walks its graph shapes in a
 * fixed order: the design's own ports (top level only), its signals with any delayed waveform
 * values, the ports of instantiated entities, and last the appended results of nested Hodnoty
 * calls. In a nested call, names and value expressions get the instance path as prefix, so entries
 * from different levels stay distinct. GetPortType supplies the type name stored with each entry.
 */
using System;
using System.Collections.Generic;

namespace VHDLVisualizerClient
{
    class SimulationThings
    {
        /// <summary>
        /// Searched by architecture name on every Hodnoty call, nested ones included; the caller's
        /// list object is kept, so later changes to it are seen here.
        /// </summary>
        List<Design> designs;

        public SimulationThings(List<Design> d)
        {
            designs = d;
        }

        /// <summary>
        /// Returns the entries for the design named ae, or null when no design has that name. inst
        /// is the instance path: empty at top level, otherwise dotted like "u1" or "u1.u2". Each
        /// port or signal adds one whole-value entry at index -1 and, when pinCount &gt; 1, one
        /// entry per pin from 0 to pinCount - 1.
        /// </summary>
        public SimulationVal Hodnoty(string inst, string ae)
        {
            // If several designs share the name, the last one in the list wins, because the loop
            // keeps overwriting design.
            Design design = null;

            foreach (Design d in designs)
                if (d.Architecture.GetEntityArchitectureName() == ae)
                    design = d;

            if (design == null) return null;

            SimulationVal val = new SimulationVal();

            // The inst == "" test makes this loop add nothing in nested calls; there the caller's
            // third loop has already added the instance's ports as Instance.Port. Ports whose
            // parent is a VHDLEntity belong to instantiated components and are handled in that
            // third loop.
            foreach (Netron.GraphLib.Shape shape in design.VhdlProject.graphControl.Shapes)
                if (inst == "" && shape is VHDLShapesLibrary.VHDLPort && (!(((VHDLShapesLibrary.VHDLPort)shape).ParentShape is VHDLShapesLibrary.VHDLEntity))) //pre entity porty
                {
                    bool vstupny = false;

                    if (((VHDLShapesLibrary.VHDLPort)shape).PortMode == VHDLShapesLibrary.VHDLPortMode.In) vstupny = true;

                    bool instance = false;

                    string portname = ((VHDLShapesLibrary.VHDLPort)shape).PortName;

                    string archinst = "";

                    // Whole-port entry: index -1, the full pinCount, and downto set when the type
                    // text contains "downto", e.g. "std_logic_vector(7 downto 0)".
                    val.AddVal(design.Architecture.GetEntityArchitectureName(), portname, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1),-1, design.Architecture.IsStructure, vstupny, ((VHDLShapesLibrary.VHDLPort)shape).pinCount, ((VHDLShapesLibrary.VHDLPort)shape).PortType.Contains("downto"), instance, archinst, GetPortType(shape,-1));

                    // Per-pin entries have pin count 1 and downto false; pinCount 8 adds indices 0
                    // to 7, nine entries counting the whole-port one, while pinCount 1 adds none.
                    if (((VHDLShapesLibrary.VHDLPort)shape).pinCount > 1)
                        for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)shape).pinCount; i++)
                            val.AddVal(design.Architecture.GetEntityArchitectureName(), portname, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i),i, design.Architecture.IsStructure, vstupny, 1, false, instance, archinst, GetPortType(shape,i));
                }

            //signaly
            foreach (Netron.GraphLib.Shape shape in design.VhdlProject.graphControl.GetSignals())
            {
                // Every shape from GetSignals is cast to VHDLPort, so each must be one or the cast
                // throws InvalidCastException. In a nested call a signal s under inst "u1" is
                // stored as "u1.s".
                bool instance = false;
                string name = ((VHDLShapesLibrary.VHDLPort)shape).PortName;
                if (inst != "")
                {
                    instance = true;
                    name = inst + "." + name;

                    string hodnota = ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1);

                    foreach (Netron.GraphLib.Shape ss in design.VhdlProject.graphControl.Shapes)
                        if (ss is VHDLShapesLibrary.VHDLPort && (!(((VHDLShapesLibrary.VHDLPort)ss).ParentShape is VHDLShapesLibrary.VHDLEntity)))
                        {
                            // A name matches only with one space on each side, so " x and y "
                            // under inst "u1" becomes " u1.x and u1.y ", while "x and y" without
                            // outer spaces keeps both names. A name already prefixed is preceded
                            // by '.', not a space, so a later pass for the same name does not
                            // prefix it twice.
                            hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                            // Indexed references are matched one pin at a time, e.g. " d(3) "
                            // becomes " u1.d(3) "; an index outside 0 to pinCount - 1 is left as
                            // is.
                            for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; i++)
                                hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ");
                        }

                    var sigs = design.VhdlProject.graphControl.GetSignals();

                    if (sigs != null)
                        foreach (Netron.GraphLib.Shape ss in sigs)
                        {
                            hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                            for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; i++)
                                hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ");
                        }

                    // Fallback for a value no rewrite changed: one space-wrapped token splits into
                    // three parts (empty, token, empty) and is prefixed anyway, so " clk " becomes
                    // " u1.clk ". Longer expressions, or a token missing an outer space, stay
                    // unchanged.
                    if (hodnota == ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1))
                        if (hodnota.Split(' ').Length == 3)
                            hodnota = " " + inst + "." + hodnota.Trim() + " ";

                    // Signals are never flagged as inputs and get an empty archinst; nested
                    // signals record no delayed values.
                    val.AddVal(design.Architecture.GetEntityArchitectureName(), name, hodnota,-1, design.Architecture.IsStructure, false, ((VHDLShapesLibrary.VHDLPort)shape).pinCount, ((VHDLShapesLibrary.VHDLPort)shape).PortType.Contains("downto"), instance, "", GetPortType(shape,-1));

                    if (((VHDLShapesLibrary.VHDLPort)shape).pinCount > 1)
                    {
                        for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)shape).pinCount; i++)
                        {
                            // Each pin value is rewritten afresh from GetValue(i); this pass
                            // renames every VHDLPort in Shapes, entity ports included, then the
                            // signals, and the fallback compares against GetValue(i).
                            hodnota = ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i);
                            foreach (Netron.GraphLib.Shape ss in design.VhdlProject.graphControl.Shapes)
                                if (ss is VHDLShapesLibrary.VHDLPort)
                                {
                                    hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                                    for (int j = 0; j < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; j++)
                                        hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ");

                                }

                            if (sigs != null)
                                foreach (Netron.GraphLib.Shape ss in sigs)
                                {
                                    hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                                    for (int j = 0; j < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; j++)
                                        hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ");

                                }

                            if (hodnota == ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i))
                                if (hodnota.Split(' ').Length == 3)
                                    hodnota = " " + inst + "." + hodnota.Trim() + " ";

                            val.AddVal(design.Architecture.GetEntityArchitectureName(), name, hodnota,i, design.Architecture.IsStructure, false, 1,false, instance, "", GetPortType(shape,i));
                        }
                    }
                }
                else
                {
                    val.AddVal(design.Architecture.GetEntityArchitectureName(), name, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1),-1, design.Architecture.IsStructure, false, ((VHDLShapesLibrary.VHDLPort)shape).pinCount, ((VHDLShapesLibrary.VHDLPort)shape).PortType.Contains("downto"), instance, "", GetPortType(shape,-1));

                    if (((VHDLShapesLibrary.VHDLPort)shape).pinCount > 1)
                        for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)shape).pinCount; i++)
                            val.AddVal(design.Architecture.GetEntityArchitectureName(), name, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i),i, design.Architecture.IsStructure, false, 1,false, instance, "", GetPortType(shape,i));

                    // GetValue(-2) is stored under time -2 with outer spaces and all single and
                    // double quotes removed, so '1' becomes 1.
                    val.AddAfter(-2, name, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-2).Trim().Replace("'", "").Replace("\"", ""), "");
                    
                    if (((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1).Contains("after"))
                    {
                        var after = VHDL2XML.VHDLToXML.waveform(((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1));

                        foreach (string a in after)
                        {
                            double time = -1;
                            string value = "";
                            string CAS = a.Trim();

                            // A piece with "after" past its start is split into value and delay; a
                            // piece without it, or starting with it, is stored whole as the value
                            // at time -1.
                            int index = CAS.IndexOf("after");

                            if (index > 0)
                            {
                                // For '1' after 5 ns the value is 1 and CAS becomes "5 ns"; index
                                // + 5 skips the five letters of "after".
                                value = CAS.Substring(0, index).Trim().Replace("'", "").Replace("\"", "");
                                CAS = CAS.Substring(index + 5).Trim();
                                // Times are normalised to nanoseconds, e.g. "5 us" gives 5000 and
                                // "2 ps" gives 0.002. A unit not listed, including ns, leaves the
                                // number as is. The number is read with a decimal point in every
                                // culture; double.Parse throws on text it cannot read.
                                time = double.Parse(CAS.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);

                                if (CAS.EndsWith("sec"))
                                    time *= 1000000000;
                                else if (CAS.EndsWith("ms"))
                                    time *= 1000000;
                                else if (CAS.EndsWith("us"))
                                    time *= 1000;
                                else if (CAS.EndsWith("ps"))
                                    time /= 1000;
                                else if (CAS.EndsWith("fs"))
                                    time /= 1000000;
                                else if (CAS.EndsWith("min"))
                                    time = (time * 1000000000) * 60;
                                else if (CAS.EndsWith("hr"))
                                    time = (time * 1000000000) * 60 * 60;
                            }
                            else
                                value = CAS.Trim().Replace("'", "").Replace("\"", "");

                            // Convert.ToInt32 rounds to the nearest nanosecond, halves to even, so
                            // 0.002 gives 0 and 2.5 gives 2; a time above int.MaxValue
                            // nanoseconds, about 2.1 seconds, throws OverflowException.
                            val.AddAfter(Convert.ToInt32(time), name, value, "");
                        }
                    }
                }
            }

            //pripojene porty v architekture
            foreach (Netron.GraphLib.Shape shape in design.VhdlProject.graphControl.Shapes)
                if (shape is VHDLShapesLibrary.VHDLPort && ((VHDLShapesLibrary.VHDLPort)shape).ParentShape is VHDLShapesLibrary.VHDLEntity)
                {
                    bool vstupny = false;

                    if (((VHDLShapesLibrary.VHDLPort)shape).PortMode == VHDLShapesLibrary.VHDLPortMode.In) vstupny = true;

                    bool instance = true;

                    // Ports of instantiated components are named Instance.Port and, in a nested
                    // call, get inst in front, so port a of instance u2 under inst "u1" becomes
                    // "u1.u2.a".
                    string portname = ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)shape).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)shape).PortName;

                    // The same name the final loop passes as ae when it descends into this
                    // instance.
                    string archinst = ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)shape).ParentShape).GetEntityArchitectureName();

                    if (inst != "")
                        portname = inst + "." + portname;

                    if (inst != "")
                    {
                        string hodnota = ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1);

                        // Each inner shape is cast to VHDLPort and its parent to VHDLEntity, so
                        // the collection must hold only entity ports or the cast throws.
                        // References like " u2.a " become " u1.u2.a " under inst "u1".
                        foreach (Netron.GraphLib.Shape ss in ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)shape).ParentShape).InnerShapesCollection)
                        {
                            hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                            for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; i++)
                                hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ");

                        }

                        // Signals of the design matching the instance's architecture, the last
                        // match if several; null when none matches, which skips the signal pass.
                        // These names get only inst as prefix, not the instance name.
                        List<Netron.GraphLib.Shape> pom = null;

                        foreach (Design d in designs)
                            if (((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)shape).ParentShape).GetEntityArchitectureName() == d.Architecture.GetEntityArchitectureName())
                                pom = d.VhdlProject.graphControl.GetSignals();

                        if (pom != null)
                            foreach (Netron.GraphLib.Shape ss in pom)
                            {
                                hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                                for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; i++)
                                    hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + i + ") ");

                            }

                        if (hodnota == ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1))
                            if (hodnota.Split(' ').Length == 3)
                                hodnota = " " + inst + "." + hodnota.Trim() + " ";

                        val.AddVal(design.Architecture.GetEntityArchitectureName(), portname, hodnota, -1, design.Architecture.IsStructure, vstupny, ((VHDLShapesLibrary.VHDLPort)shape).pinCount, ((VHDLShapesLibrary.VHDLPort)shape).PortType.Contains("downto"), instance, archinst, GetPortType(shape,-1));

                        if (((VHDLShapesLibrary.VHDLPort)shape).pinCount > 1)
                        {
                            for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)shape).pinCount; i++)
                            {
                                hodnota = ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i);

                                foreach (Netron.GraphLib.Shape ss in ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)shape).ParentShape).InnerShapesCollection)
                                {
                                    hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                                    for (int j = 0; j < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; j++)
                                        hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLEntity)((VHDLShapesLibrary.VHDLPort)ss).ParentShape).InstanceName + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ");

                                }

                                if (pom != null)
                                    foreach (Netron.GraphLib.Shape ss in pom)
                                    {
                                        hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + " ");

                                        for (int j = 0; j < ((VHDLShapesLibrary.VHDLPort)ss).pinCount; j++)
                                            hodnota = hodnota.Replace(" " + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ", " " + inst + "." + ((VHDLShapesLibrary.VHDLPort)ss).PortName + "(" + j + ") ");

                                    }

                                if (hodnota == ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i))
                                    if (hodnota.Split(' ').Length == 3)
                                        hodnota = " " + inst + "." + hodnota.Trim() + " ";

                                val.AddVal(design.Architecture.GetEntityArchitectureName(), portname, hodnota, i, design.Architecture.IsStructure, vstupny, 1, false, instance, archinst, GetPortType(shape,i));
                            }
                        }
                    }
                    else
                    {
                        val.AddVal(design.Architecture.GetEntityArchitectureName(), portname, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(-1),-1, design.Architecture.IsStructure, vstupny, ((VHDLShapesLibrary.VHDLPort)shape).pinCount, ((VHDLShapesLibrary.VHDLPort)shape).PortType.Contains("downto"), instance, archinst, GetPortType(shape,-1));

                        if (((VHDLShapesLibrary.VHDLPort)shape).pinCount > 1)
                            for (int i = 0; i < ((VHDLShapesLibrary.VHDLPort)shape).pinCount; i++)
                                val.AddVal(design.Architecture.GetEntityArchitectureName(), portname, ((VHDLShapesLibrary.VHDLPort)shape).GetValue(i),i, design.Architecture.IsStructure, vstupny, 1,false, instance, archinst, GetPortType(shape,i));
                    }
                }
            // Recursion runs last, so sub-design entries follow all entries of this level.
            // Entities with architecture name ae are skipped, so a design never calls itself with
            // the same ae; under inst "u1" an instance u2 is visited as "u1.u2".
            foreach (Netron.GraphLib.Shape shape in design.VhdlProject.graphControl.Shapes)
                if (shape is VHDLShapesLibrary.VHDLEntity && ((VHDLShapesLibrary.VHDLEntity)shape).GetEntityArchitectureName() != ae)
                {
                    SimulationVal pom = null;

                    if (inst == "")
                        pom = Hodnoty(((VHDLShapesLibrary.VHDLEntity)shape).InstanceName, ((VHDLShapesLibrary.VHDLEntity)shape).GetEntityArchitectureName());
                    else
                        pom = Hodnoty(inst + "." + ((VHDLShapesLibrary.VHDLEntity)shape).InstanceName, ((VHDLShapesLibrary.VHDLEntity)shape).GetEntityArchitectureName());

                    // A null result, from an architecture name no design has, adds nothing.
                    if (pom != null)
                        val.SimVal.AddRange(pom.SimVal);
                }
            return val;
        }

        /// <summary>
        /// Maps port type text to the stored type name. A vector type gives its element type for a
        /// pin (i != -1) and the vector name for the whole port: "std_logic_vector(7 downto 0)"
        /// gives std_logic_vector at -1 and std_logic at 3. Matching is case-sensitive, so
        /// "STD_LOGIC" or "integer" give null.
        /// </summary>
        private string GetPortType(Netron.GraphLib.Shape shape, int i)
        {
            if(((VHDLShapesLibrary.VHDLPort)shape).PortType == "bit" || ((((VHDLShapesLibrary.VHDLPort)shape).PortType.StartsWith("bit_vector")) && i != -1))
                return "bit";
            else if (((VHDLShapesLibrary.VHDLPort)shape).PortType.StartsWith("bit_vector"))
                return "bit_vector";

            if (((VHDLShapesLibrary.VHDLPort)shape).PortType == "std_logic" || ((((VHDLShapesLibrary.VHDLPort)shape).PortType.StartsWith("std_logic_vector")) && i != -1))
                return "std_logic";
            else if (((VHDLShapesLibrary.VHDLPort)shape).PortType.StartsWith("std_logic_vector"))
                return "std_logic_vector";

            // boolean has no vector form here, so a pin and the whole port get the same name.
            if (((VHDLShapesLibrary.VHDLPort)shape).PortType == "boolean")
                return "boolean";


            return null;
        }

    }
}
