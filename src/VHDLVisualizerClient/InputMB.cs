using System;
using System.Drawing;
using System.Windows.Forms;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// Small window for typing the value of a port. The main window creates it once, fills
    /// textBox1 and shows it with its port list disabled. Every way out hides it and calls
    /// PostDoubleClick exactly once, which re-enables the list; closing never disposes it.
    /// </summary>
    public partial class InputMB : Form
    {
        private frmVVSVisualizer _parent;

        /// <summary>
        /// The text textBox1 had when the window was shown. Cancel, Esc and the window's X put it
        /// back, so only OK and Enter apply a typed value.
        /// </summary>
        private string _original = "";

        public InputMB(frmVVSVisualizer parent)
        {
            InitializeComponent();
            _parent = parent;
            // Owned by the main window, so it stays in front of it while the list is disabled.
            Owner = parent;
        }

        /// <summary>
        /// Centres the window over the main window and selects the value each time it is shown.
        /// Show is called again while it is already visible, which changes nothing.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value && !Visible)
            {
                if (_parent != null)
                {
                    Location = new Point(_parent.Left + (_parent.Width - Width) / 2, _parent.Top + (_parent.Height - Height) / 2);
                }
                _original = textBox1.Text;
                textBox1.SelectAll();
                ActiveControl = textBox1;
            }
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// Hides the window and hands the value to the main window. When the window is already
        /// hidden nothing happens, so one showing gives exactly one PostDoubleClick.
        /// </summary>
        private void Finish(bool accept)
        {
            if (!Visible) return;
            if (!accept) textBox1.Text = _original;
            Hide();
            if (_parent != null) _parent.PostDoubleClick(textBox1.Text);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Finish(true);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Finish(false);
        }

        /// <summary>
        /// The window's X counts as Cancel. The window is only hidden, so it can be shown again.
        /// </summary>
        private void InputMB_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Finish(false);
            }
        }
    }
}
