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
        private const int Tries = 100;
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
        /// past the source's offset onwards, where neither it nor the horizontal runs to it meet a
        /// block or another wire; a wire from the same port reuses that port's channel. When there
        /// is no such channel (or the wire runs backwards) it goes down a channel after the
        /// source, along a free lane below the blocks in its way and up a channel before the
        /// target.
        /// </summary>
        public void DCreateConnectionPath(Connection connection, GraphControl control, float shift, List<Connection> others)
        {
            foreach (PointF point in connection.GetIntersectionPoints())
                connection.RemoveConnectionPoint(point);
            PointF start = connection.From.Point;
            PointF end = connection.To.Point;
            if (Math.Abs(start.Y - end.Y) < 0.5f && end.X > start.X && IsFree(connection, control, start, end, others))
                return;

            List<float> channels = new List<float>();
            foreach (Connection other in others)
                if (other != connection && other.From == connection.From && other.GetIntersectionPoints().Count > 0)
                    channels.Add(other.GetIntersectionPoints()[0].X);
            for (float x = start.X + _offset + shift; x <= end.X - _offset; x += _spacing)
                channels.Add(x);
            foreach (float x in channels)
            {
                PointF first = new PointF(x, start.Y), second = new PointF(x, end.Y);
                if (x > start.X && x < end.X && IsFree(connection, control, start, first, others) && IsFree(connection, control, first, second, others) && IsFree(connection, control, second, end, others))
                {
                    connection.AddConnectionPoint(first);
                    connection.AddConnectionPoint(second);
                    return;
                }
            }

            // Each search gives up after Tries steps and takes the last place tried, so a wire
            // that no free place exists for still gets a path.
            float x1 = start.X + _offset + shift, x2 = end.X - _offset;
            for (int i = 0; i < Tries && (!IsFree(connection, control, start, new PointF(x1, start.Y), others) || !IsFree(connection, control, new PointF(x1, start.Y), new PointF(x1, start.Y + _spacing), others)); i++)
                x1 += _spacing;
            for (int i = 0; i < Tries && (!IsFree(connection, control, new PointF(x2, end.Y), end, others) || !IsFree(connection, control, new PointF(x2, end.Y), new PointF(x2, end.Y + _spacing), others)); i++)
                x2 -= _spacing;
            float lane = Math.Max(start.Y, end.Y);
            foreach (Shape shape in control.Shapes)
                if (shape is VHDLEntity && shape.X <= Math.Max(x1, x2) && shape.X + shape.Width >= Math.Min(x1, x2))
                    lane = Math.Max(lane, shape.Y + shape.Height);
            lane += _spacing;
            for (int i = 0; i < Tries && (!IsFree(connection, control, new PointF(x1, start.Y), new PointF(x1, lane), others) || !IsFree(connection, control, new PointF(x1, lane), new PointF(x2, lane), others) || !IsFree(connection, control, new PointF(x2, lane), new PointF(x2, end.Y), others)); i++)
                lane += _spacing;
            connection.AddConnectionPoint(new PointF(x1, start.Y));
            connection.AddConnectionPoint(new PointF(x1, lane));
            connection.AddConnectionPoint(new PointF(x2, lane));
            connection.AddConnectionPoint(new PointF(x2, end.Y));
        }

        /// <summary>
        /// True when the straight run from p to q crosses no block and runs along no run of a
        /// wire from another port closer than Spacing.
        /// </summary>
        private bool IsFree(Connection connection, GraphControl control, PointF p, PointF q, List<Connection> others)
        {
            RectangleF run = RectangleF.FromLTRB(Math.Min(p.X, q.X), Math.Min(p.Y, q.Y), Math.Max(p.X, q.X), Math.Max(p.Y, q.Y));
            foreach (Shape shape in control.Shapes)
                if (shape is VHDLEntity && RectangleF.FromLTRB(shape.X + 6, shape.Y, shape.X + shape.Width - 6, shape.Y + shape.Height).IntersectsWith(run))
                    return false;
            bool vertical = Math.Abs(p.X - q.X) < 0.5f;
            run.Inflate(vertical ? _spacing / 2 : 0, vertical ? 0 : _spacing / 2);
            foreach (Connection other in others)
            {
                if (other == connection || other.From == connection.From)
                    continue;
                List<PointF> path = other.GetPath();
                for (int i = 1; i < path.Count; i++)
                    if ((Math.Abs(path[i].X - path[i - 1].X) < 0.5f) == vertical
                        && RectangleF.FromLTRB(Math.Min(path[i].X, path[i - 1].X), Math.Min(path[i].Y, path[i - 1].Y), Math.Max(path[i].X, path[i - 1].X) + 0.1f, Math.Max(path[i].Y, path[i - 1].Y) + 0.1f).IntersectsWith(run))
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
