// Stand-in for Netron GraphLib: a small working replacement written from the members
// VVS Visualizer uses. Holds the ready-made shapes.
using System.Drawing;

namespace Netron.GraphLib.BasicShapes
{
    /// <summary>Free text without a frame or fill; may span several lines. Default size 100x20.</summary>
    public class TextLabel : Shape
    {
        public TextLabel()
        {
            Width = 100f;
            Height = 20f;
        }

        public bool ShowPage { get; set; }

        public bool PinLabel { get; set; }

        /// <summary>Draws only the text, in TextColor and Font, inside the label's rectangle.</summary>
        public override void Paint(Graphics g)
        {
            using (var brush = new SolidBrush(TextColor))
            {
                g.DrawString(Text, Font, brush, Rectangle);
            }
        }
    }

    /// <summary>An ellipse with centred text.</summary>
    public class BasicNode : Shape
    {
        public override void Paint(Graphics g)
        {
            RectangleF r = Rectangle;
            using (var brush = new SolidBrush(ShapeColor))
            {
                g.FillEllipse(brush, r);
            }
            g.DrawEllipse(Pens.Black, r);
            DrawCentredText(g, this);
        }
    }

    /// <summary>A rectangle with centred text (the default <see cref="Shape.Paint"/> look).</summary>
    public class SimpleNode : Shape
    {
    }
}
