using System;
using System.Windows.Forms;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// The About box, shown modally from the Help menu.
    /// </summary>
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();
        }
    }
}
