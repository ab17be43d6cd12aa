using System;
using System.Windows.Forms;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// Entry point of VVS Visualizer.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Starts the application with the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmVVSVisualizer());
        }
    }
}
