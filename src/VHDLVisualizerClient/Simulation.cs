/*
 * Carries one simulation entry as settable properties: names of an entity, a port and an
 * architecture instance, a value and a type, an element index, a pin count and several flags.
 * Nothing is checked or derived; each getter returns what its setter last stored.
 */
namespace VHDLVisualizerClient
{
    class Simulation
    {
        /// <summary>
        /// The string fields start empty rather than null, so a getter called before its setter
        /// returns an empty string.
        /// </summary>
        private string _entita = "";
        private string _port = "";
        private string _hodnota = "";
        /// <summary>
        /// Starts at -1 rather than the int default of 0, so an entry whose index is never set
        /// reads -1.
        /// </summary>
        private int _index = -1;
        private string _val = "";
        private bool _struktura;
        private bool _vstupny;
        private bool _downto;
        private bool _instance;
        private string _archinst = "";

        /// <summary>
        /// _pincount and the bool fields keep the language defaults, 0 and false, until they are
        /// set.
        /// </summary>
        private int _pincount;

        private string _type = "";
        private bool _force;

        public string entita
        {
            get { return _entita; }
            set { _entita = value; }
        }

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

        public string val
        {
            get { return _val; }
            set { _val = value; }
        }

        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        public bool struktura
        {
            get { return _struktura; }
            set { _struktura = value; }
        }

        public bool vstupny
        {
            get { return _vstupny; }
            set { _vstupny = value; }
        }

        public int pincount
        {
            get { return _pincount; }
            set { _pincount = value; }
        }

        public bool downto
        {
            get { return _downto; }
            set { _downto = value; }
        }

        public bool instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public string archinst
        {
            get { return _archinst; }
            set { _archinst = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public bool force
        {
            get { return _force; }
            set { _force = value; }
        }
    }
}
