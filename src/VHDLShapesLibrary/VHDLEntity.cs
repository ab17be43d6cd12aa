using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Netron.GraphLib;

namespace VHDLShapesLibrary
{
    /// <summary>
    /// An instance block: the instance name, the entity and the architecture bound to it, and its
    /// ports, which move with it.
    /// </summary>
    public class VHDLEntity : Shape
    {
        private string _instanceName = "";
        private string _entityName = "";
        private string _architectureName = "";
        private string _library = "";
        private List<Shape> _innerShapesCollection = new List<Shape>();
        private VHDLProject _project;

        public VHDLEntity()
        {
            ShapeColor = Color.LightYellow;
            ZOrder = 1;
        }

        public string InstanceName
        {
            get { return _instanceName; }
            set { _instanceName = value; }
        }

        public string EntityName
        {
            get { return _entityName; }
            set { _entityName = value; }
        }

        /// <summary>
        /// "" when the entity has no architecture.
        /// </summary>
        public string ArchitectureName
        {
            get { return _architectureName; }
            set { _architectureName = value; }
        }

        public string Library
        {
            get { return _library; }
            set { _library = value; }
        }

        public List<Shape> InnerShapesCollection
        {
            get { return _innerShapesCollection; }
        }

        internal VHDLProject Project
        {
            get { return _project; }
            set { _project = value; }
        }

        /// <summary>
        /// Equals GetEntityArchitectureName of the design this instance is bound to.
        /// </summary>
        public string GetEntityArchitectureName()
        {
            return VHDLProject.EntityArchitectureName(EntityName, ArchitectureName);
        }

        /// <summary>
        /// Equals FullName of the design this instance is bound to.
        /// </summary>
        public string GetFullArchitectureName()
        {
            return VHDLProject.FullArchitectureName(Library, ArchitectureName);
        }

        public override void Move(float dx, float dy)
        {
            base.Move(dx, dy);
            foreach (Shape shape in _innerShapesCollection)
                shape.Move(dx, dy);
        }

        public override void OnDoubleClick(MouseEventArgs e)
        {
            if (_project != null)
                _project.RaiseEntityDoubleClick(this, e);
        }

        /// <summary>
        /// The block with its instance name on top and the bound entity and architecture below.
        /// </summary>
        public override void Paint(Graphics g)
        {
            using (Brush fill = new SolidBrush(ShapeColor), text = new SolidBrush(TextColor))
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                g.FillRectangle(fill, Rectangle);
                g.DrawRectangle(Pens.Black, X, Y, Width, Height);
                StringFormat centre = new StringFormat();
                centre.Alignment = StringAlignment.Center;
                g.DrawString(InstanceName, bold, text, new RectangleF(X, Y + 2, Width, Height), centre);
                g.DrawString(GetEntityArchitectureName(), Font, text, new RectangleF(X, Y + Height - 15, Width, 15), centre);
            }
        }
    }

    /// <summary>
    /// A Verilog module instance; the module name is the entity name.
    /// </summary>
    public class VerilogModule : VHDLEntity
    {
        public string ModuleName
        {
            get { return EntityName; }
            set { EntityName = value; }
        }

        public string GetFullModuleName()
        {
            return ModuleName;
        }
    }

    /// <summary>
    /// The block drawn for an architecture without instances (its behaviour). It bears the names
    /// of its own design, so the simulation, which skips a block of the design's own name, and
    /// the save, which keeps blocks out of the free graphics, treat it as the design itself.
    /// </summary>
    public class VHDLBehEntity : VHDLEntity
    {
        public VHDLBehEntity()
        {
            ShapeColor = Color.LightGoldenrodYellow;
        }
    }
}
