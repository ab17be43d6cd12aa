using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VHDLVisualizerClient
{
    /// <summary>
    /// Progress window shown while the main window does long work on the UI thread. It lists the
    /// finished steps and shows the current one. The caller blocks the message loop, so every
    /// change is drawn at once.
    /// </summary>
    public partial class frmprocessing : Form
    {
        private string _processingLabel = "";
        private string _processingLabelAdd = "";

        public frmprocessing()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The finished steps, one a line. Each value set is added as a new line.
        /// </summary>
        public string ProcessingLabel
        {
            get { return _processingLabel; }
            set
            {
                if (_processingLabel == "") _processingLabel = value;
                else _processingLabel += Environment.NewLine + value;
                lblDone.Text = _processingLabel;
                Redraw();
            }
        }

        /// <summary>
        /// The step being worked on now.
        /// </summary>
        public string ProcessingLabelAdd
        {
            get { return _processingLabelAdd; }
            set
            {
                _processingLabelAdd = value;
                lblCurrent.Text = value;
                Redraw();
            }
        }

        /// <summary>
        /// Paints the window and both labels now. Mono's Refresh of a form does not paint its
        /// child controls, so the labels are refreshed as well, and under X11 the drawing stays
        /// queued until it is flushed.
        /// </summary>
        private void Redraw()
        {
            Refresh();
            lblDone.Refresh();
            lblCurrent.Refresh();
            using (Graphics g = CreateGraphics())
            {
                g.Flush(FlushIntention.Sync);
            }
        }
    }
}
