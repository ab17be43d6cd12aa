namespace VHDLVisualizerClient
{
    /// <summary>
    /// A library folder added on the Libraries tab, with the name its files are registered under.
    /// </summary>
    class Library
    {
        private string _path = "";
        private string _libraryName = "";

        public Library(string path, string name)
        {
            _path = path;
            _libraryName = name;
        }

        public string Path
        {
            get { return _path; }
        }

        public string LibraryName
        {
            get { return _libraryName; }
        }
    }
}
