using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Antlr.Runtime;
using VHDL2XML;

namespace VerilogToXML
{
    /// <summary>
    /// Reads Verilog files into the same XML project as VHDL: every module is one design whose
    /// architecture and entity bear the module's name. The layout and the XML come from
    /// VHDLToXML with Verilog element names.
    /// </summary>
    public class VerilogToXML
    {
        private List<string> _files = new List<string>();
        private List<EntityUnit> _modules = new List<EntityUnit>();
        private List<ArchitectureUnit> _architectures = new List<ArchitectureUnit>();

        /// <summary>
        /// Raised after each file is read and after the XML is generated.
        /// </summary>
        public event EventHandler ProgressChanged;

        public void AddVerilogFile(string path)
        {
            _files.Add(path);
        }

        public bool DeleteVerilogFile(string path)
        {
            return _files.Remove(path);
        }

        public List<string> GetVerilogFiles()
        {
            return new List<string>(_files);
        }

        public void Parse()
        {
            _modules.Clear();
            _architectures.Clear();
            foreach (string file in _files)
            {
                try
                {
                    new VerilogParser(File.ReadAllText(file)).Parse(_modules, _architectures);
                }
                catch (RecognitionException e)
                {
                    throw new RecognitionException(Path.GetFileName(file) + ": " + e.Message) { Line = e.Line, CharPositionInLine = e.CharPositionInLine };
                }
                OnProgressChanged();
            }
        }

        /// <summary>
        /// The positioned XML project of every module parsed.
        /// </summary>
        public XDocument GenerateXVerilogXML()
        {
            VHDLToXML generator = new VHDLToXML(_modules, _architectures, "Verilog");
            generator.PositionDesign();
            XDocument xdoc = generator.GenerateXML();
            OnProgressChanged();
            return xdoc;
        }

        private void OnProgressChanged()
        {
            if (ProgressChanged != null)
                ProgressChanged(this, EventArgs.Empty);
        }
    }
}
