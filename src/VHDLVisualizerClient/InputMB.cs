using System;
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

        public InputMB(frmVVSVisualizer parent)
        {
            InitializeComponent();
            _parent = parent;
            // Owned by the main window, so it stays in front of it while the list is disabled.
            Owner = parent;
        }

        /// <summary>
        /// Each showing starts with the value box focused, so a value can be typed at once.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) ActiveControl = textBox1;
        }

        /// <summary>
        /// Hides the window and hands the value to the main window. When the window is already
        /// hidden nothing happens, so one showing gives exactly one PostDoubleClick.
        /// </summary>
        private void Finish()
        {
            if (!Visible) return;
            Hide();
            if (_parent != null) _parent.PostDoubleClick(textBox1.Text);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// The window is only hidden, so it can be shown again.
        /// </summary>
        private void InputMB_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Finish();
            }
        }
    }
}
