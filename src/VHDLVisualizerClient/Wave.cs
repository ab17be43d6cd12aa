using System;
using System.Windows.Forms;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// Pop-up shown while the mouse hovers a simulation port: the port name and up to three recent
    /// time/value pairs, the newest in the last row. The main window moves it, shows and hides it;
    /// it never takes the focus and closing only hides it.
    /// </summary>
    public partial class Wave : Form
    {
        private string _name = "";
        private string _t0 = "";
        private string _v0 = "";
        private string _t1 = "";
        private string _v1 = "";
        private string _t2 = "";
        private string _v2 = "";

        public Wave()
        {
            InitializeComponent();
            // The labels cover the window, so their mouse events are passed on as the window's.
            // The main window hides the pop-up on MouseEnter and MouseHover.
            foreach (Control control in Controls)
            {
                control.MouseEnter += new EventHandler(label_MouseEnter);
                control.MouseHover += new EventHandler(label_MouseHover);
            }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; lblName.Text = value; }
        }

        public string t0
        {
            get { return _t0; }
            set { _t0 = value; lblT0.Text = value; }
        }

        public string v0
        {
            get { return _v0; }
            set { _v0 = value; lblV0.Text = value; }
        }

        public string t1
        {
            get { return _t1; }
            set { _t1 = value; lblT1.Text = value; }
        }

        public string v1
        {
            get { return _v1; }
            set { _v1 = value; lblV1.Text = value; }
        }

        public string t2
        {
            get { return _t2; }
            set { _t2 = value; lblT2.Text = value; }
        }

        public string v2
        {
            get { return _v2; }
            set { _v2 = value; lblV2.Text = value; }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// The window has no border of its own, so a thin frame is drawn around it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, System.Drawing.SystemColors.WindowFrame, ButtonBorderStyle.Solid);
        }

        private void label_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void label_MouseHover(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        private void Wave_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
