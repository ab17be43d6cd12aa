/*
 * Groups assignments under one time, fixed by the constructor and read-only; Add appends a
 * Priradenie built from its name, value and condition.
 */
using System.Collections.Generic;

namespace VHDLVisualizerClient
{
    class Zmeny
    {
        private int _cas = -1;
        /// <summary>
        /// Created once and never replaced, so every reader of priradenia sees one list, in Add
        /// order.
        /// </summary>
        private List<Priradenie> _priradenia = new List<Priradenie>();

        public Zmeny(int time)
        {
            _cas = time;
        }

        public int cas
        {
            get { return _cas; }
        }

        public List<Priradenie> priradenia
        {
            get { return _priradenia; }
        }

        public void Add(string name, string value, string condition)
        {
            Priradenie p = new Priradenie();
            p.port = name;
            p.hodnota = value;
            p.podmienka = condition;

            _priradenia.Add(p);
        }
    }
}
