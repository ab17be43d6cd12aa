using System;
using System.Collections.Generic;
using System.Drawing;
using Netron.GraphLib;
using Netron.GraphLib.UI;

namespace VHDLShapesLibrary
{
    /// <summary>
    /// Wire routing: every wire leaves its port horizontally, runs vertically in a channel of its
    /// own and enters the other port horizontally. Wires from one port share their channel, and
    /// a dot marks where they part. Spacing and Offset are edited in the Settings dialog and used
    /// by the next routing.
    /// </summary>
    public class DominoExtensionMethods
    {
        private float _spacing = 10;
        private float _offset = 20;

        /// <summary>
        /// Distance between two vertical runs of different wires.
        /// </summary>
        public float Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        /// <summary>
        /// Shortest horizontal run out of a port before the first bend.
        /// </summary>
        public float Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// Reroutes every wire of the control, each around those routed before it, then marks the
        /// branch points.
        /// </summary>
        public void optimalize(GraphControl control)
        {
            List<Connection> routed = new List<Connection>();
            foreach (Connection connection in control.Connections)
            {
                DCreateConnectionPath(connection, control, 0f, routed);
                routed.Add(connection);
            }
            branchPoints(control);
        }

        /// <summary>
        /// Replaces the bends of one wire. Its vertical run goes in the first channel, from shift
        /// past the source's offset onwards, that no other wire's vertical run and no block
        /// occupies over the same height; a wire from the same port reuses that port's channel.
        /// A wire that runs backwards goes around below the whole diagram.
        /// </summary>
        public void DCreateConnectionPath(Connection connection, GraphControl control, float shift, List<Connection> others)
        {
            foreach (PointF point in connection.GetIntersectionPoints())
                connection.RemoveConnectionPoint(point);
            PointF start = connection.From.Point;
            PointF end = connection.To.Point;
            if (Math.Abs(start.Y - end.Y) < 0.5f && end.X > start.X)
                return;

            if (end.X - start.X >= 2 * _offset)
            {
                float x = Channel(connection, control, start.X + _offset + shift, end.X - _offset, start.Y, end.Y, others);
                connection.AddConnectionPoint(new PointF(x, start.Y));
                connection.AddConnectionPoint(new PointF(x, end.Y));
                return;
            }

            float bottom = 0;
            foreach (Shape shape in control.Shapes)
                bottom = Math.Max(bottom, shape.Y + shape.Height);
            foreach (Connection other in others)
                if (other != connection)
                    foreach (PointF point in other.GetIntersectionPoints())
                        bottom = Math.Max(bottom, point.Y);
            bottom += _spacing;
            float x1 = Channel(connection, control, start.X + _offset + shift, float.MaxValue, start.Y, bottom, others);
            float x2 = Channel(connection, control, end.X - _offset, float.MinValue, bottom, end.Y, others);
            connection.AddConnectionPoint(new PointF(x1, start.Y));
            connection.AddConnectionPoint(new PointF(x1, bottom));
            connection.AddConnectionPoint(new PointF(x2, bottom));
            connection.AddConnectionPoint(new PointF(x2, end.Y));
        }

        /// <summary>
        /// The x of a free vertical run from y1 to y2, searched from first towards last in steps
        /// of Spacing; last itself when none is free.
        /// </summary>
        private float Channel(Connection connection, GraphControl control, float first, float last, float y1, float y2, List<Connection> others)
        {
            foreach (Connection other in others)
                if (other != connection && other.From == connection.From && other.GetIntersectionPoints().Count == 2)
                {
                    float shared = other.GetIntersectionPoints()[0].X;
                    if ((shared - first) * (last - shared) >= 0 && IsFree(connection, control, shared, y1, y2, others))
                        return shared;
                }
            float step = last >= first ? _spacing : -_spacing;
            for (float x = first; step > 0 ? x <= last : x >= last; x += step)
                if (IsFree(connection, control, x, y1, y2, others))
                    return x;
            return Math.Abs(last) == float.MaxValue ? first : last;
        }

        private bool IsFree(Connection connection, GraphControl control, float x, float y1, float y2, List<Connection> others)
        {
            float top = Math.Min(y1, y2), bottom = Math.Max(y1, y2);
            foreach (Shape shape in control.Shapes)
                if (shape is VHDLEntity)
                    if (x >= shape.X - 1 && x <= shape.X + shape.Width + 1 && shape.Y <= bottom && shape.Y + shape.Height >= top)
                        return false;
            foreach (Connection other in others)
            {
                if (other == connection || other.From == connection.From)
                    continue;
                List<PointF> path = other.GetPath();
                for (int i = 1; i < path.Count; i++)
                    if (Math.Abs(path[i].X - path[i - 1].X) < 0.5f && Math.Abs(path[i].X - x) < _spacing / 2
                        && Math.Min(path[i].Y, path[i - 1].Y) <= bottom + _spacing / 2 && Math.Max(path[i].Y, path[i - 1].Y) >= top - _spacing / 2)
                        return false;
            }
            return true;
        }

        /// <summary>
        /// For two wires from one port, marks on the first the point where they part: the point
        /// farthest along the first wire that lies on both.
        /// </summary>
        public void BranchPoints(Connection first, Connection second)
        {
            if (first == second || first.From != second.From)
                return;
            List<PointF> a = first.GetPath();
            List<PointF> b = second.GetPath();
            PointF branch = a[0];
            float best = 0;
            List<PointF> candidates = new List<PointF>();
            foreach (PointF point in a)
                if (OnPath(b, point))
                    candidates.Add(point);
            foreach (PointF point in b)
                if (OnPath(a, point))
                    candidates.Add(point);
            foreach (PointF point in candidates)
            {
                float along = Along(a, point);
                if (along > best && point != a[a.Count - 1] && point != b[b.Count - 1])
                {
                    best = along;
                    branch = point;
                }
            }
            if (best > 0 && !first.BranchPoints.Contains(branch))
                first.BranchPoints.Add(branch);
        }

        /// <summary>
        /// Marks the branch points of every pair of wires of the control afresh.
        /// </summary>
        public void branchPoints(GraphControl control)
        {
            foreach (Connection connection in control.Connections)
                connection.BranchPoints.Clear();
            for (int i = 0; i < control.Connections.Count; i++)
                for (int j = i + 1; j < control.Connections.Count; j++)
                    BranchPoints(control.Connections[i], control.Connections[j]);
        }

        /// <summary>
        /// Prepares a reopened diagram: the saved bends are kept and only the branch points, which
        /// are not saved, are marked again.
        /// </summary>
        public void Things(GraphControl control)
        {
            branchPoints(control);
        }

        private static bool OnPath(List<PointF> path, PointF point)
        {
            return Along(path, point) >= 0;
        }

        /// <summary>
        /// Length along the polyline up to the point, or -1 when the point is not on it.
        /// </summary>
        private static float Along(List<PointF> path, PointF point)
        {
            float length = 0;
            for (int i = 1; i < path.Count; i++)
            {
                PointF p = path[i - 1], q = path[i];
                float segment = Distance(p, q);
                if (Math.Abs(Distance(p, point) + Distance(point, q) - segment) < 0.5f)
                    return length + Distance(p, point);
                length += segment;
            }
            return -1;
        }

        private static float Distance(PointF p, PointF q)
        {
            return (float)Math.Sqrt((p.X - q.X) * (p.X - q.X) + (p.Y - q.Y) * (p.Y - q.Y));
        }
    }
}
