using System;
using System.Xml.Linq;
using Netron.GraphLib.UI;
using VHDLShapesLibrary;
using VHDLVisualizerClient;
using VisualizationClient;

namespace HDLProjectExample
{
    /// <summary>
    /// Does the caller's part for HDLProject: opens a saved VHDL project, builds its designs,
    /// writes their layout back and saves it; then opens Verilog sources, compiles them, writes
    /// the layout into the new XML, lists the source files, removes the second and lists them again.
    /// Usage: HDLProjectExample saved.xvhdl first.v second.v
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            HDLProject project = new HDLProject();

            project.Open(ProjectType.XMLVHDL, args[0]);
            BuildDesigns(project);
            project.UpdateXML();
            project.XHDLProject.Save(project.XFileName);
            Console.WriteLine(project.XHDLProject);

            project.Open(ProjectType.Verilog, args[1]);
            project.ProgressChanged += (sender, e) => Console.WriteLine("progress");
            project.AddVerilogSource(args[2]);
            project.Compile();
            BuildDesigns(project);
            project.UpdateXML();
            Console.WriteLine(project.XHDLProject);
            Console.WriteLine("Files: " + String.Join(", ", project.GetVerilogFilesNames()));
            project.DeleteVerilogSource(args[2]);
            Console.WriteLine("Files: " + String.Join(", ", project.GetVerilogFilesNames()));
        }

        /// <summary>
        /// One design per Architecture element, drawn on its own control, as the main window does.
        /// </summary>
        static void BuildDesigns(HDLProject project)
        {
            foreach (XElement item in project.XHDLProject.Element("VHDLProject").Element("Architectures").Elements("Architecture"))
            {
                VHDLProject vhdlproj = new VHDLProject(item.ToString(), new GraphControl());
                vhdlproj.CreateDesign();
                project.Designs.Add(new Design(vhdlproj, item));
            }
        }
    }
}
