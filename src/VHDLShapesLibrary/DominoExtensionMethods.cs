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
        /// Replaces the bends of one wire. It leaves its source horizontally, runs vertically in a
        /// channel from Offset (plus shift) past the source onwards and enters its target
        /// horizontally; a wire from the same port first tries that port's channel. When no channel
        /// reaches the target's row it runs from a channel beside the source along a lane (between,
        /// above or below the blocks) to a channel beside the target. Every run keeps clear of the
        /// blocks and of the runs of wires from other ports; when no such path exists, the first
        /// path clear of the blocks is taken.
        /// </summary>
        public void DCreateConnectionPath(Connection connection, GraphControl control, float shift, List<Connection> others)
        {
            foreach (PointF point in connection.GetIntersectionPoints())
                connection.RemoveConnectionPoint(point);
            List<PointF> bends = Route(connection, control, shift, others) ?? Route(connection, control, shift, null);
            foreach (PointF point in bends ?? new List<PointF>())
                connection.AddConnectionPoint(point);
        }

        /// <summary>
        /// The bends of the shortest free path of the wire with at most four bends, or null; with
        /// others null only the obstacles count. The lanes lie at most 80 above and 120 below the
        /// ports and blocks, the channels at most 80 beside them, and none off the canvas.
        /// </summary>
        private List<PointF> Route(Connection connection, GraphControl control, float shift, List<Connection> others)
        {
            PointF start = connection.From.Point;
            PointF end = connection.To.Point;
            float outward = Side(connection.From), inward = Side(connection.To);
            List<RectangleF> obstacles = new List<RectangleF>(), runs = new List<RectangleF>();
            RectangleF bounds = RectangleF.Empty;
            foreach (Shape shape in control.Shapes)
            {
                if (shape is VHDLEntity)
                    obstacles.Add(RectangleF.Inflate(shape.Rectangle, 5, 5));
                else if (shape is VHDLPort && shape != connection.From.Parent && shape != connection.To.Parent)
                    obstacles.Add(((VHDLPort)shape).ParentShape == null ? shape.Rectangle : RectangleF.Inflate(shape.Rectangle, 4, 4));
                if (shape is VHDLPort || shape is VHDLEntity)
                    bounds = bounds.IsEmpty ? shape.Rectangle : RectangleF.Union(bounds, shape.Rectangle);
                // The stub of a port of another net, so that no run lies along it.
                foreach (Connector connector in shape.Connectors)
                    if (others != null && connector.Connections.Count > 0 && !connector.Connections.Exists(c => c.From == connection.From))
                        runs.Add(Run(connector.Point, new PointF(connector.Point.X + Side(connector) * _offset, connector.Point.Y)));
            }
            bounds = RectangleF.FromLTRB(Math.Max(bounds.Left - 80, 0), Math.Max(bounds.Top - 80, 0), bounds.Right + 80, bounds.Bottom + 120);
            foreach (Connection other in others ?? new List<Connection>())
                if (other.From != connection.From)
                {
                    List<PointF> path = other.GetPath();
                    for (int i = 1; i < path.Count; i++)
                        runs.Add(Run(path[i - 1], path[i]));
                }
            if (Math.Abs(start.Y - end.Y) < 0.5f && (end.X - start.X) * outward > 0 && (start.X - end.X) * inward > 0 && IsFree(obstacles, runs, start, end))
                return new List<PointF>();

            List<float> outs = Channels(obstacles, runs, start, outward, _offset + shift, bounds);
            List<float> ins = Channels(obstacles, runs, end, inward, _offset, bounds);
            foreach (Connection other in others ?? new List<Connection>())
                if (other != connection && other.From == connection.From && other.GetIntersectionPoints().Count > 0)
                {
                    float shared = other.GetIntersectionPoints()[0].X;
                    if ((shared - start.X) * outward > 0 && IsFree(obstacles, runs, start, new PointF(shared, start.Y)))
                        outs.Insert(0, shared);
                    break;
                }

            foreach (float x in outs)
            {
                PointF first = new PointF(x, start.Y), second = new PointF(x, end.Y);
                if ((x - end.X) * inward >= _spacing / 2 && IsFree(obstacles, runs, first, second) && IsFree(obstacles, runs, second, end))
                    return new List<PointF> { first, second };
            }

            List<float> lanes = new List<float>();
            for (float y = (float)Math.Ceiling(bounds.Top / _spacing) * _spacing; y <= bounds.Bottom; y += _spacing)
                if (Math.Abs(y - start.Y) >= 0.5f && Math.Abs(y - end.Y) >= 0.5f)
                    lanes.Add(y);
            lanes.Sort((a, b) => (Math.Abs(start.Y - a) + Math.Abs(a - end.Y)).CompareTo(Math.Abs(start.Y - b) + Math.Abs(b - end.Y)));
            foreach (float lane in lanes)
            {
                List<float> downs = ins.FindAll(x2 => IsFree(obstacles, runs, new PointF(x2, lane), new PointF(x2, end.Y)));
                foreach (float x1 in outs)
                    if (downs.Count > 0 && IsFree(obstacles, runs, new PointF(x1, start.Y), new PointF(x1, lane)))
                        foreach (float x2 in downs)
                            if (Math.Abs(x1 - x2) >= 0.5f && IsFree(obstacles, runs, new PointF(x1, lane), new PointF(x2, lane)))
                                return new List<PointF> { new PointF(x1, start.Y), new PointF(x1, lane), new PointF(x2, lane), new PointF(x2, end.Y) };
            }
            return null;
        }

        /// <summary>
        /// The places for a vertical run beside a port, in the order tried: from offset (or as far
        /// as the room before the next obstacle allows) outwards, then back towards the port, as
        /// far as the run from the port is free.
        /// </summary>
        private List<float> Channels(List<RectangleF> obstacles, List<RectangleF> runs, PointF port, float direction, float offset, RectangleF bounds)
        {
            float room = direction > 0 ? bounds.Right - port.X : port.X - bounds.Left;
            foreach (RectangleF obstacle in obstacles)
                if (obstacle.Top < port.Y && port.Y < obstacle.Bottom && (direction > 0 ? obstacle.Left >= port.X : obstacle.Right <= port.X))
                    room = Math.Min(room, direction > 0 ? obstacle.Left - port.X : port.X - obstacle.Right);
            offset = Math.Min(offset, room - _spacing / 2);
            List<float> channels = new List<float>();
            for (float d = offset; d <= room - _spacing / 2 && IsFree(obstacles, runs, port, new PointF(port.X + direction * d, port.Y)); d += _spacing)
                channels.Add(port.X + direction * d);
            for (float d = offset - _spacing; d >= _spacing / 2; d -= _spacing)
                if (IsFree(obstacles, runs, port, new PointF(port.X + direction * d, port.Y)))
                    channels.Add(port.X + direction * d);
            return channels;
        }

        /// <summary>
        /// 1 when wires leave or enter the connector's port on its right side, -1 on its left.
        /// </summary>
        private static float Side(Connector connector)
        {
            return connector.Point.X >= connector.Parent.X + connector.Parent.Width / 2 ? 1 : -1;
        }

        private static RectangleF Run(PointF p, PointF q)
        {
            return RectangleF.FromLTRB(Math.Min(p.X, q.X), Math.Min(p.Y, q.Y), Math.Max(p.X, q.X), Math.Max(p.Y, q.Y));
        }

        /// <summary>
        /// True when the straight run from p to q enters no obstacle (the blocks with the room up
        /// to the ends of their port stubs, the blocks' ports with a little room and the own ports,
        /// but the wire's two ports) and no other run lies along it closer than Spacing.
        /// </summary>
        private bool IsFree(List<RectangleF> obstacles, List<RectangleF> runs, PointF p, PointF q)
        {
            RectangleF run = Run(p, q);
            foreach (RectangleF obstacle in obstacles)
                if (obstacle.IntersectsWith(run))
                    return false;
            bool vertical = run.Width < 0.5f;
            RectangleF near = RectangleF.Inflate(run, _spacing - 0.5f, _spacing - 0.5f);
            foreach (RectangleF other in runs)
                if ((other.Width < 0.5f) == vertical && (other.Width >= 0.5f || other.Height >= 0.5f) && near.IntersectsWith(other))
                    return false;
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
