// Stand-in for Netron GraphLib: a small working replacement written from the members
// VVS Visualizer uses. Holds the overview (thumbnail) control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Netron.GraphLib.UI
{
    /// <summary>
    /// Small overview of a <see cref="UI.GraphControl"/>, painted at its own zoom and repainted
    /// whenever the graph control paints.
    /// </summary>
    public class Stamper : ScrollableControl
    {
        private GraphControl _graphControl;
        private float _zoom = 0.2f;

        public Stamper()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        /// <summary>The control shown; setting it moves the repaint subscription. May be null.</summary>
        public GraphControl GraphControl
        {
            get { return _graphControl; }
            set
            {
                if (_graphControl != null)
                {
                    _graphControl.OnIsPainted -= GraphControlPainted;
                }
                _graphControl = value;
                if (_graphControl != null)
                {
                    _graphControl.OnIsPainted += GraphControlPainted;
                }
                Invalidate();
            }
        }

        public float Zoom { get { return _zoom; } set { _zoom = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            _graphControl?.PaintDiagram(e.Graphics, Zoom);
        }

        private void GraphControlPainted(object sender, EventArgs e)
        {
            Invalidate();
        }
    }
}
