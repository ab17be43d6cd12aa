// Stand-in for Netron GraphLib: a small working replacement written from the members
// VVS Visualizer uses. Holds Connection and ConnectionExtension.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Netron.GraphLib
{
    /// <summary>Extra per-connection state; records whether the connection has been painted.</summary>
    public class ConnectionExtension
    {
        public bool IsPainted { get; set; }
    }

    /// <summary>
    /// A wire between two connectors, drawn as a polyline through its bends.
    /// </summary>
    public class Connection
    {
        private const float HitTolerance = 4f;
        private const float BranchDotRadius = 3f;

        private readonly List<PointF> _bends = new List<PointF>();

        public Connection(Connector from, Connector to)
        {
            From = from;
            To = to;
        }

        public Connector From { get; }

        public Connector To { get; }

        public ConnectionExtension Extension { get; set; } = new ConnectionExtension();

        /// <summary>Points where wires from one connector part; each gets a filled dot.</summary>
        public List<PointF> BranchPoints { get; } = new List<PointF>();

        /// <summary>A copy of the bends, in order from <see cref="From"/> to <see cref="To"/>.</summary>
        public List<PointF> GetIntersectionPoints()
        {
            return new List<PointF>(_bends);
        }

        /// <summary>Appends a bend at the end of the path (just before <see cref="To"/>).</summary>
        public void AddConnectionPoint(PointF p)
        {
            _bends.Add(p);
        }

        /// <summary>Removes the first bend equal to <paramref name="p"/>; does nothing when absent.</summary>
        public void RemoveConnectionPoint(PointF p)
        {
            _bends.Remove(p);
        }

        /// <summary>The full polyline: From.Point, the bends, To.Point.</summary>
        public List<PointF> GetPath()
        {
            var path = new List<PointF>(_bends.Count + 2);
            path.Add(From.Point);
            path.AddRange(_bends);
            path.Add(To.Point);
            return path;
        }

        /// <summary>True when <paramref name="p"/> lies within 4 units of the polyline.</summary>
        public bool Hit(PointF p)
        {
            List<PointF> path = GetPath();
            for (int i = 0; i + 1 < path.Count; i++)
            {
                if (DistanceToSegment(p, path[i], path[i + 1]) <= HitTolerance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Draws the path in black and the branch dots, then marks the extension painted.</summary>
        public virtual void Paint(Graphics g)
        {
            g.DrawLines(Pens.Black, GetPath().ToArray());
            foreach (PointF b in BranchPoints)
            {
                g.FillEllipse(Brushes.Black, b.X - BranchDotRadius, b.Y - BranchDotRadius,
                    2 * BranchDotRadius, 2 * BranchDotRadius);
            }
            Extension.IsPainted = true;
        }

        private static float DistanceToSegment(PointF p, PointF a, PointF b)
        {
            float dx = b.X - a.X;
            float dy = b.Y - a.Y;
            float lengthSquared = dx * dx + dy * dy;
            float t = 0f;
            if (lengthSquared > 0f)
            {
                t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared;
                t = Math.Max(0f, Math.Min(1f, t));
            }
            float cx = a.X + t * dx - p.X;
            float cy = a.Y + t * dy - p.Y;
            return (float)Math.Sqrt(cx * cx + cy * cy);
        }
    }
}
