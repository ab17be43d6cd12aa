/*
 * Holds one assignment as three strings, a port, a value and a condition, each starting empty and
 * read or replaced through plain properties without checks.
 */
namespace VHDLVisualizerClient
{
    class Priradenie
    {
        private string _port = "";
        private string _hodnota = "";
        private string _podmienka = "";

        public string port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string hodnota
        {
            get { return _hodnota; }
            set { _hodnota = value; }
        }

        public string podmienka
        {
            get { return _podmienka; }
            set { _podmienka = value; }
        }
    }
}
