namespace VHDLShapesLibrary
{
    partial class Settings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblSpacing = new System.Windows.Forms.Label();
            this.numSpacing = new System.Windows.Forms.NumericUpDown();
            this.lblOffset = new System.Windows.Forms.Label();
            this.numOffset = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numSpacing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).BeginInit();
            this.SuspendLayout();
            this.lblSpacing.AutoSize = true;
            this.lblSpacing.Location = new System.Drawing.Point(12, 14);
            this.lblSpacing.Name = "lblSpacing";
            this.lblSpacing.Text = "Wire spacing:";
            this.numSpacing.Location = new System.Drawing.Point(130, 12);
            this.numSpacing.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numSpacing.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numSpacing.Name = "numSpacing";
            this.numSpacing.Size = new System.Drawing.Size(80, 20);
            this.numSpacing.TabIndex = 0;
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(12, 42);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Text = "Offset from port:";
            this.numOffset.Location = new System.Drawing.Point(130, 40);
            this.numOffset.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numOffset.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.numOffset.Name = "numOffset";
            this.numOffset.Size = new System.Drawing.Size(80, 20);
            this.numOffset.TabIndex = 1;
            this.btnOK.Location = new System.Drawing.Point(54, 74);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new System.Drawing.Point(135, 74);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(224, 108);
            this.Controls.Add(this.lblSpacing);
            this.Controls.Add(this.numSpacing);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.numOffset);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.ShowInTaskbar = false;
            this.Text = "Routing Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numSpacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblSpacing;
        private System.Windows.Forms.NumericUpDown numSpacing;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.NumericUpDown numOffset;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
