using System;
using System.Windows.Forms;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// Window for setting the paths of GHDL and GTKWave. The main window creates it once, fills
    /// the stored paths and shows it. OK hands both paths to AfterPath; Cancel and the window's X
    /// only hide it. Closing never disposes it.
    /// </summary>
    public partial class GHDL : Form
    {
        private frmVVSVisualizer _parent;

        public GHDL(frmVVSVisualizer parent)
        {
            InitializeComponent();
            _parent = parent;
            Owner = parent;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Hide();
            if (_parent != null) _parent.AfterPath(textBox1.Text, textBox2.Text);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void GHDL_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
