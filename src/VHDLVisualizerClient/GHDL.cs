using System;
using System.Drawing;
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

        /// <summary>
        /// Centres the window over the main window each time it is shown, with the GHDL path
        /// focused so Enter means OK.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value && !Visible)
            {
                if (_parent != null)
                {
                    Location = new Point(_parent.Left + (_parent.Width - Width) / 2, _parent.Top + (_parent.Height - Height) / 2);
                }
                ActiveControl = textBox1;
            }
            base.SetVisibleCore(value);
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
