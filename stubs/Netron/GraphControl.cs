// Stand-in for Netron GraphLib: a small working replacement written from the members
// VVS Visualizer uses. Holds the diagram canvas control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Netron.GraphLib.BasicShapes;

namespace Netron.GraphLib.UI
{
    /// <summary>
    /// Canvas that paints shapes and connections scaled by <see cref="Zoom"/> and lets the user
    /// select, drag, double-click and right-click them.
    /// </summary>
    public class GraphControl : ScrollableControl
    {
        private const float ImageMargin = 10f;

        private readonly List<Shape> _signals = new List<Shape>();
        private float _zoom = 1f;
        private bool _showGrid;
        private int _gridSize = 20;
        private Shape _dragShape;
        private bool _dragged;
        private PointF _lastMouse;
        private Shape _hoverShape;
        private ContextMenuStrip _menu;

        public GraphControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        public event EventHandler OnZoomChanged;
        /// <summary>Raised from the connection menu; sender is the connection.</summary>
        public event EventHandler OnResetConnectionPath;
        /// <summary>Raised from the connection menu; sender is the connection.</summary>
        public event EventHandler OnOptimalizePath;
        /// <summary>Raised from the port menu; sender is the port shape.</summary>
        public event EventHandler OnShowGTKwave;
        /// <summary>Raised when the shape under the pointer changes; sender is that shape or null.</summary>
        public event EventHandler OnHoverShape;
        /// <summary>Raised after each paint of the control.</summary>
        public event EventHandler OnIsPainted;

        // Stored settings; of these the stand-in reads only AllowAddShape (for the canvas menu).
        public bool AllowAddConnection { get; set; }
        public bool AllowAddShape { get; set; }
        public bool AllowDeleteShape { get; set; }
        public bool AllowMoveShape { get; set; }
        public bool DoTrack { get; set; }
        public bool EnableContextMenu { get; set; }
        public bool EnableLayout { get; set; }
        public bool EnableToolTip { get; set; }
        public bool RestrictToCanvas { get; set; }
        public bool ShowAutomataController { get; set; }
        public bool IsTestBench { get; set; }
        public int AutomataPulse { get; set; }
        public string BackgroundImagePath { get; set; }
        public string DefaultConnectionPath { get; set; }
        public string FileName { get; set; }
        public CanvasBackgroundType BackgroundType { get; set; }
        public ConnectionEnd DefaultConnectionEnd { get; set; }
        public Color GradientBottom { get; set; }
        public Color GradientTop { get; set; }
        public LinearGradientMode GradientMode { get; set; }
        public GraphLayoutAlgorithms GraphLayoutAlgorithm { get; set; }
        public float MaxConY { get; set; }
        public float MaxHeight { get; set; }

        /// <summary>Colour the diagram background is filled with.</summary>
        public Color BackgroundColor { get; set; } = Color.White;

        /// <summary>Grid spacing in diagram units, used for drawing and snapping.</summary>
        public int GridSize { get { return _gridSize; } set { _gridSize = value; Invalidate(); } }
        public bool ShowGrid { get { return _showGrid; } set { _showGrid = value; Invalidate(); } }

        /// <summary>When true, a dragged shape's X/Y snap to multiples of GridSize on drop.</summary>
        public bool Snap { get; set; }

        /// <summary>Scale factor for painting; raises OnZoomChanged only when the value changes.</summary>
        public float Zoom
        {
            get { return _zoom; }
            set
            {
                if (value == _zoom)
                {
                    return;
                }
                _zoom = value;
                Invalidate();
                OnZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public List<Shape> Shapes { get; } = new List<Shape>();
        public List<Connection> Connections { get; } = new List<Connection>();
        public List<Shape> SelectedShapes { get; } = new List<Shape>();

        /// <summary>The bounds of all shapes and connection paths, in diagram units.</summary>
        public RectangleF DiagramBounds =>
            Union(Shapes.Select(s => s.Rectangle).Concat(Connections.Select(c => BoundsOf(c.GetPath()))));

        /// <summary>Signal shapes the program keeps: always the same list, never painted, not in Shapes.</summary>
        public List<Shape> GetSignals()
        {
            return _signals;
        }

        public void AddShape(Shape s)
        {
            Shapes.Add(s);
            s.Site = this;
            Invalidate();
        }

        /// <summary>Adds the connection and registers it with both of its connectors.</summary>
        public void AddConnection(Connection c)
        {
            Connections.Add(c);
            c.From.Connections.Add(c);
            c.To.Connections.Add(c);
            Invalidate();
        }

        public void Deselect()
        {
            SelectedShapes.Clear();
            Invalidate();
        }

        /// <summary>
        /// Paints background, grid, connections, shapes (ascending ZOrder) and selection marks
        /// scaled by <paramref name="zoom"/> on top of the current transform of <paramref name="g"/>.
        /// </summary>
        public void PaintDiagram(Graphics g, float zoom)
        {
            GraphicsState state = g.Save();
            g.Clear(BackgroundColor);
            g.ScaleTransform(zoom, zoom);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (ShowGrid && GridSize > 0)
            {
                PaintGrid(g);
            }
            foreach (Connection c in Connections)
            {
                c.Paint(g);
            }
            foreach (Shape s in PaintOrder())
            {
                s.Paint(g);
            }
            using (var pen = new Pen(Color.Blue, 1f / zoom))
            {
                pen.DashStyle = DashStyle.Dash;
                foreach (Shape s in SelectedShapes)
                {
                    RectangleF r = RectangleF.Inflate(s.Rectangle, 3f, 3f);
                    g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                }
            }
            g.Restore(state);
        }

        /// <summary>Saves the whole diagram, with a 10-unit margin, as a JPEG at the current Zoom.</summary>
        public void SaveImage(string file, bool b)
        {
            SaveJpeg(file, DiagramBounds);
        }

        /// <summary>Saves only the area of the selected shapes as a JPEG; everything when none is selected.</summary>
        public void DSaveImage(string file, bool b)
        {
            if (SelectedShapes.Count == 0)
            {
                SaveImage(file, b);
                return;
            }
            var rects = new List<RectangleF>();
            foreach (Shape s in SelectedShapes)
            {
                RectangleF outer = s.Rectangle;
                rects.Add(outer);
                rects.AddRange(Shapes.Where(t => outer.Contains(t.Rectangle)).Select(t => t.Rectangle));
            }
            SaveJpeg(file, Union(rects));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            PaintDiagram(e.Graphics, Zoom);
            OnIsPainted?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PointF p = ToDiagram(e.Location);
                Shape hit = ShapeAt(p);
                if (hit == null)
                {
                    Deselect();
                }
                else if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (!SelectedShapes.Remove(hit))
                    {
                        SelectedShapes.Add(hit);
                    }
                }
                else if (!SelectedShapes.Contains(hit))
                {
                    SelectedShapes.Clear();
                    SelectedShapes.Add(hit);
                }
                Invalidate();
                _dragShape = hit != null && hit.CanMove && SelectedShapes.Contains(hit) ? hit : null;
                _dragged = false;
                _lastMouse = p;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            PointF p = ToDiagram(e.Location);
            if (_dragShape != null && e.Button == MouseButtons.Left)
            {
                float dx = p.X - _lastMouse.X;
                float dy = p.Y - _lastMouse.Y;
                if (dx != 0f || dy != 0f)
                {
                    _dragShape.Move(dx, dy);
                    _dragged = true;
                    _lastMouse = p;
                    Invalidate();
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                Shape hover = ShapeAt(p);
                if (hover != _hoverShape)
                {
                    _hoverShape = hover;
                    OnHoverShape?.Invoke(hover, EventArgs.Empty);
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _dragShape != null)
            {
                if (_dragged && Snap && GridSize > 0)
                {
                    float x = (float)Math.Round(_dragShape.X / GridSize) * GridSize;
                    float y = (float)Math.Round(_dragShape.Y / GridSize) * GridSize;
                    _dragShape.Move(x - _dragShape.X, y - _dragShape.Y);
                    Invalidate();
                }
                _dragShape = null;
            }
            else if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu(e.Location);
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            ShapeAt(ToDiagram(e.Location))?.OnDoubleClick(e);
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Offers path commands for a connection, "Show in GTKWave" for a port, or, on the empty
        /// canvas when AllowAddShape is set, a new label or node at that place.
        /// </summary>
        private void ShowContextMenu(Point location)
        {
            PointF p = ToDiagram(location);
            Connection connection = Connections.LastOrDefault(c => c.Hit(p));
            Shape shape = connection == null ? ShapeAt(p) : null;
            if (connection == null && shape == null && AllowAddShape)
            {
                _menu?.Dispose();
                _menu = new ContextMenuStrip();
                _menu.Items.Add("Add text label", null, (s, a) => AddAt(new TextLabel { Text = "Label" }, p));
                _menu.Items.Add("Add basic node", null, (s, a) => AddAt(new BasicNode { Text = "Node" }, p));
                _menu.Items.Add("Add simple node", null, (s, a) => AddAt(new SimpleNode { Text = "Node" }, p));
                _menu.Show(this, location);
                return;
            }
            if (connection == null && (shape == null || shape.Connectors.Count == 0))
            {
                return;
            }
            _menu?.Dispose();
            _menu = new ContextMenuStrip();
            if (connection != null)
            {
                _menu.Items.Add("Reset path", null,
                    (s, a) => OnResetConnectionPath?.Invoke(connection, EventArgs.Empty));
                _menu.Items.Add("Optimalize path", null,
                    (s, a) => OnOptimalizePath?.Invoke(connection, EventArgs.Empty));
            }
            else
            {
                _menu.Items.Add("Show in GTKWave", null,
                    (s, a) => OnShowGTKwave?.Invoke(shape, EventArgs.Empty));
            }
            _menu.Show(this, location);
        }

        private void AddAt(Shape shape, PointF p)
        {
            shape.X = p.X;
            shape.Y = p.Y;
            AddShape(shape);
        }

        private PointF ToDiagram(Point p)
        {
            return new PointF((p.X - AutoScrollPosition.X) / Zoom, (p.Y - AutoScrollPosition.Y) / Zoom);
        }

        /// <summary>Shapes in ascending ZOrder; equal ZOrder keeps insertion order.</summary>
        private IEnumerable<Shape> PaintOrder()
        {
            return Shapes.OrderBy(s => s.ZOrder);
        }

        /// <summary>The topmost shape at <paramref name="p"/>, or null.</summary>
        private Shape ShapeAt(PointF p)
        {
            return PaintOrder().LastOrDefault(s => s.Hit(p));
        }

        private void PaintGrid(Graphics g)
        {
            RectangleF area = g.VisibleClipBounds;
            float step = GridSize;
            float left = (float)Math.Floor(area.Left / step) * step;
            float top = (float)Math.Floor(area.Top / step) * step;
            using (var pen = new Pen(Color.Gainsboro, 0f))
            {
                for (float x = left; x <= area.Right; x += step)
                {
                    g.DrawLine(pen, x, area.Top, x, area.Bottom);
                }
                for (float y = top; y <= area.Bottom; y += step)
                {
                    g.DrawLine(pen, area.Left, y, area.Right, y);
                }
            }
        }

        /// <summary>Renders <paramref name="area"/> plus the margin at the current Zoom and saves a JPEG.</summary>
        private void SaveJpeg(string file, RectangleF area)
        {
            area.Inflate(ImageMargin, ImageMargin);
            int width = Math.Max(1, (int)Math.Ceiling(area.Width * Zoom));
            int height = Math.Max(1, (int)Math.Ceiling(area.Height * Zoom));
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.TranslateTransform(-area.X * Zoom, -area.Y * Zoom);
                    PaintDiagram(g, Zoom);
                }
                bitmap.Save(file, ImageFormat.Jpeg);
            }
        }

        private static RectangleF BoundsOf(List<PointF> points)
        {
            float left = points.Min(p => p.X);
            float top = points.Min(p => p.Y);
            return RectangleF.FromLTRB(left, top, points.Max(p => p.X), points.Max(p => p.Y));
        }

        /// <summary>Union of the rectangles; empty when there are none.</summary>
        private static RectangleF Union(IEnumerable<RectangleF> rects)
        {
            bool any = false;
            RectangleF result = RectangleF.Empty;
            foreach (RectangleF r in rects)
            {
                result = any ? RectangleF.Union(result, r) : r;
                any = true;
            }
            return result;
        }
    }
}
