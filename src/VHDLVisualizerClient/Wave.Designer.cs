namespace VHDLVisualizerClient
{
    partial class Wave
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblT0 = new System.Windows.Forms.Label();
            this.lblV0 = new System.Windows.Forms.Label();
            this.lblT1 = new System.Windows.Forms.Label();
            this.lblV1 = new System.Windows.Forms.Label();
            this.lblT2 = new System.Windows.Forms.Label();
            this.lblV2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblName.Location = new System.Drawing.Point(4, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(172, 15);
            this.lblName.TabIndex = 0;
            // 
            // lblT0
            // 
            this.lblT0.Location = new System.Drawing.Point(4, 21);
            this.lblT0.Name = "lblT0";
            this.lblT0.Size = new System.Drawing.Size(78, 15);
            this.lblT0.TabIndex = 1;
            // 
            // lblV0
            // 
            this.lblV0.Location = new System.Drawing.Point(84, 21);
            this.lblV0.Name = "lblV0";
            this.lblV0.Size = new System.Drawing.Size(92, 15);
            this.lblV0.TabIndex = 2;
            // 
            // lblT1
            // 
            this.lblT1.Location = new System.Drawing.Point(4, 38);
            this.lblT1.Name = "lblT1";
            this.lblT1.Size = new System.Drawing.Size(78, 15);
            this.lblT1.TabIndex = 3;
            // 
            // lblV1
            // 
            this.lblV1.Location = new System.Drawing.Point(84, 38);
            this.lblV1.Name = "lblV1";
            this.lblV1.Size = new System.Drawing.Size(92, 15);
            this.lblV1.TabIndex = 4;
            // 
            // lblT2
            // 
            this.lblT2.Location = new System.Drawing.Point(4, 55);
            this.lblT2.Name = "lblT2";
            this.lblT2.Size = new System.Drawing.Size(78, 15);
            this.lblT2.TabIndex = 5;
            // 
            // lblV2
            // 
            this.lblV2.Location = new System.Drawing.Point(84, 55);
            this.lblV2.Name = "lblV2";
            this.lblV2.Size = new System.Drawing.Size(92, 15);
            this.lblV2.TabIndex = 6;
            // 
            // Wave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(180, 74);
            this.Controls.Add(this.lblV2);
            this.Controls.Add(this.lblT2);
            this.Controls.Add(this.lblV1);
            this.Controls.Add(this.lblT1);
            this.Controls.Add(this.lblV0);
            this.Controls.Add(this.lblT0);
            this.Controls.Add(this.lblName);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Wave";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Wave";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Wave_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblT0;
        private System.Windows.Forms.Label lblV0;
        private System.Windows.Forms.Label lblT1;
        private System.Windows.Forms.Label lblV1;
        private System.Windows.Forms.Label lblT2;
        private System.Windows.Forms.Label lblV2;
    }
}
