namespace VHDLVisualizerClient
{
    /// <summary>
    /// One step of the path into nested instances: the architecture shown, the instance name
    /// used in the breadcrumb, and the index of its design in listBox1.
    /// </summary>
    class ArchVnorenie
    {
        private VHDLShapesLibrary.VHDLProject _architecture;
        private string _instanceName = "";
        private int _archindex;

        public ArchVnorenie(VHDLShapesLibrary.VHDLProject architecture, string instanceName, int archindex)
        {
            _architecture = architecture;
            _instanceName = instanceName;
            _archindex = archindex;
        }

        public VHDLShapesLibrary.VHDLProject Architecture
        {
            get { return _architecture; }
        }

        public string InstanceName
        {
            get { return _instanceName; }
        }

        public int Archindex
        {
            get { return _archindex; }
        }
    }
}
