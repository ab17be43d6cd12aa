// Stand-in for Netron GraphLib: a small working replacement written from the members
// VVS Visualizer uses. Holds the enums, Shape and Connector.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Netron.GraphLib.UI;

namespace Netron.GraphLib
{
    /// <summary>How the canvas background is filled. Only a solid colour is supported.</summary>
    public enum CanvasBackgroundType { Solid }

    /// <summary>Decoration at the end of a connection. Stored only, never drawn.</summary>
    public enum ConnectionEnd { Arrow }

    /// <summary>Layout algorithm choice. Stored only, no layout is performed.</summary>
    public enum GraphLayoutAlgorithms { Hierarchical }

    /// <summary>
    /// A rectangular item on a <see cref="GraphControl"/>. Changing position, size, text,
    /// font or colours repaints the owning control. A shape with connectors is a "port".
    /// </summary>
    public class Shape
    {
        private float _x;
        private float _y;
        private float _width = 100f;
        private float _height = 50f;
        private string _text = string.Empty;
        private Font _font = new Font("Microsoft Sans Serif", 8.25f);
        private Color _shapeColor = Color.White;
        private Color _textColor = Color.Black;

        public string Name { get; set; } = string.Empty;
        public float X { get { return _x; } set { _x = value; Changed(); } }
        public float Y { get { return _y; } set { _y = value; Changed(); } }
        public float Width { get { return _width; } set { _width = value; Changed(); } }
        public float Height { get { return _height; } set { _height = value; Changed(); } }
        public string Text { get { return _text; } set { _text = value; Changed(); } }
        public Font Font { get { return _font; } set { _font = value; Changed(); } }
        public Color ShapeColor { get { return _shapeColor; } set { _shapeColor = value; Changed(); } }
        public Color TextColor { get { return _textColor; } set { _textColor = value; Changed(); } }

        /// <summary>Whether the user may drag the shape with the mouse.</summary>
        public bool CanMove { get; set; } = true;

        public bool IsResizable { get; set; }
        public bool IsSquare { get; set; }

        /// <summary>Paint order: higher values are painted later, i.e. on top.</summary>
        public int ZOrder { get; set; }

        /// <summary>The control the shape was added to; set by <see cref="GraphControl.AddShape"/>.</summary>
        [Browsable(false)]
        public GraphControl Site { get; internal set; }

        /// <summary>Connection points of the shape; empty unless the shape is a port.</summary>
        [Browsable(false)]
        public List<Connector> Connectors { get; } = new List<Connector>();

        /// <summary>The bounds of the shape in diagram units.</summary>
        [Browsable(false)]
        public RectangleF Rectangle => new RectangleF(_x, _y, _width, _height);

        /// <summary>True when <paramref name="p"/> (diagram units) lies on the shape.</summary>
        public virtual bool Hit(PointF p)
        {
            return Rectangle.Contains(p);
        }

        /// <summary>Moves the shape by the given offset; subclasses move their inner shapes too.</summary>
        public virtual void Move(float dx, float dy)
        {
            _x += dx;
            _y += dy;
            Changed();
        }

        /// <summary>Draws a filled rectangle with a black border and the centred text.</summary>
        public virtual void Paint(Graphics g)
        {
            RectangleF r = Rectangle;
            using (var brush = new SolidBrush(ShapeColor))
            {
                g.FillRectangle(brush, r);
            }
            g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
            DrawCentredText(g, this);
        }

        /// <summary>Where a connection attaches to <paramref name="c"/>; the centre by default.</summary>
        public virtual PointF ConnectorPoint(Connector c)
        {
            return new PointF(_x + _width / 2f, _y + _height / 2f);
        }

        /// <summary>Called by the control when the shape is double-clicked. Does nothing by default.</summary>
        public virtual void OnDoubleClick(MouseEventArgs e)
        {
        }

        internal static void DrawCentredText(Graphics g, Shape s)
        {
            if (string.IsNullOrEmpty(s.Text))
            {
                return;
            }
            using (var brush = new SolidBrush(s.TextColor))
            using (var format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(s.Text, s.Font, brush, s.Rectangle, format);
            }
        }

        private void Changed()
        {
            Site?.Invalidate();
        }
    }

    /// <summary>A point on a shape that connections attach to.</summary>
    public class Connector
    {
        public Connector(Shape parent)
        {
            Parent = parent;
        }

        public Shape Parent { get; }

        /// <summary>Connections attached here; filled by <see cref="GraphControl.AddConnection"/>.</summary>
        public List<Connection> Connections { get; } = new List<Connection>();

        /// <summary>The attachment point in diagram units, as reported by the parent shape.</summary>
        public PointF Point => Parent.ConnectorPoint(this);
    }
}
