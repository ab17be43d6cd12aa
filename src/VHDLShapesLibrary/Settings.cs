using System;
using System.Windows.Forms;

namespace VHDLShapesLibrary
{
    /// <summary>
    /// Edits the routing parameters of a DominoExtensionMethods; OK stores them for the next
    /// routing.
    /// </summary>
    public partial class Settings : Form
    {
        private DominoExtensionMethods _dem;

        public Settings(DominoExtensionMethods dem)
        {
            InitializeComponent();
            _dem = dem;
            numSpacing.Value = (decimal)dem.Spacing;
            numOffset.Value = (decimal)dem.Offset;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _dem.Spacing = (float)numSpacing.Value;
            _dem.Offset = (float)numOffset.Value;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
