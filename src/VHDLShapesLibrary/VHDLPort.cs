using System.Collections.Generic;
using System.Drawing;
using Netron.GraphLib;

namespace VHDLShapesLibrary
{
    /// <summary>
    /// A port of the architecture (ParentShape null), a port of an instance block (ParentShape
    /// is its VHDLEntity) or a signal (kept in GetSignals, never drawn). Its values are the
    /// expressions the simulation substitutes: GetValue(-1) for the whole port, GetValue(i) for
    /// bit i and GetValue(-2) for a signal's initial value.
    /// </summary>
    public class VHDLPort : Shape
    {
        private string _portName = "";
        private VHDLPortMode _portMode = VHDLPortMode.In;
        private string _portType = "";
        private int _pinCount = 1;
        private Shape _parentShape;
        private VHDLPortAnchor _parentAnchor = VHDLPortAnchor.Left;
        private bool _isSimulation;
        private Connector _portConnector;
        private Dictionary<int, string> _values = new Dictionary<int, string>();

        public VHDLPort()
        {
            _portConnector = new Connector(this);
            Connectors.Add(_portConnector);
            CanMove = false;
            ZOrder = 2;
        }

        public string PortName
        {
            get { return _portName; }
            set { _portName = value; Text = value; }
        }

        public VHDLPortMode PortMode
        {
            get { return _portMode; }
            set { _portMode = value; }
        }

        public string PortType
        {
            get { return _portType; }
            set { _portType = value; }
        }

        public int pinCount
        {
            get { return _pinCount; }
            set { _pinCount = value; }
        }

        public Shape ParentShape
        {
            get { return _parentShape; }
            set { _parentShape = value; }
        }

        public VHDLPortAnchor ParentAnchor
        {
            get { return _parentAnchor; }
            set { _parentAnchor = value; }
        }

        /// <summary>
        /// Set while Simulate is checked; the hover pop-up shows the port's GHDL values then.
        /// </summary>
        public bool IsSimulation
        {
            get { return _isSimulation; }
            set { _isSimulation = value; }
        }

        public Connector PortConnector
        {
            get { return _portConnector; }
        }

        public string GetValue(int i)
        {
            string value;
            return _values.TryGetValue(i, out value) ? value : "";
        }

        public void SetValue(int i, string value)
        {
            _values[i] = value;
        }

        /// <summary>
        /// Wires leave a block's port on the outer side of the block, and the architecture's own
        /// ports on the side facing the diagram.
        /// </summary>
        public override PointF ConnectorPoint(Connector c)
        {
            bool right = (ParentAnchor == VHDLPortAnchor.Right) != (ParentShape == null);
            return new PointF(right ? X + Width : X, Y + Height / 2);
        }

        /// <summary>
        /// An architecture port is a box with its name; a block's port is a small square with the
        /// name written inside the block.
        /// </summary>
        public override void Paint(Graphics g)
        {
            if (ParentShape == null)
            {
                base.Paint(g);
                return;
            }
            g.FillRectangle(Brushes.SteelBlue, Rectangle);
            g.DrawRectangle(Pens.Black, X, Y, Width, Height);
            using (Brush brush = new SolidBrush(TextColor))
            {
                SizeF size = g.MeasureString(PortName, Font);
                float textX = ParentAnchor == VHDLPortAnchor.Left ? X + Width + 2 : X - size.Width - 2;
                g.DrawString(PortName, Font, brush, textX, Y + Height / 2 - size.Height / 2);
            }
        }
    }

    /// <summary>
    /// A Verilog port. Its mode is kept in step with the base VHDL mode, which the simulation
    /// reads through VHDLPort.
    /// </summary>
    public class VerilogPort : VHDLPort
    {
        private VerilogPortMode _portMode = VerilogPortMode.Input;

        public new VerilogPortMode PortMode
        {
            get { return _portMode; }
            set
            {
                _portMode = value;
                base.PortMode = value == VerilogPortMode.Output ? VHDLPortMode.Out : value == VerilogPortMode.InOut ? VHDLPortMode.InOut : value == VerilogPortMode.Variable ? VHDLPortMode.Variable : VHDLPortMode.In;
            }
        }
    }
}
