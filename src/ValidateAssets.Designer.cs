namespace WelraLix.ExcelAddIn
{
    partial class ValidateAssets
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
            this.lblStatusLabel1 = new System.Windows.Forms.Label();
            this.lblStatusBar = new System.Windows.Forms.Label();
            this.validateStatusBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            this.lblStatusLabel1.AutoSize = true;
            this.lblStatusLabel1.Location = new System.Drawing.Point(12, 16);
            this.lblStatusLabel1.Name = "lblStatusLabel1";
            this.lblStatusLabel1.Size = new System.Drawing.Size(56, 17);
            this.lblStatusLabel1.TabIndex = 0;
            this.lblStatusLabel1.Text = "Status :";
            this.lblStatusBar.AutoSize = true;
            this.lblStatusBar.Location = new System.Drawing.Point(76, 16);
            this.lblStatusBar.Name = "lblStatusBar";
            this.lblStatusBar.Size = new System.Drawing.Size(49, 17);
            this.lblStatusBar.TabIndex = 1;
            this.lblStatusBar.Text = "Ready";
            this.validateStatusBar.Location = new System.Drawing.Point(15, 44);
            this.validateStatusBar.Margin = new System.Windows.Forms.Padding(4);
            this.validateStatusBar.Name = "validateStatusBar";
            this.validateStatusBar.Size = new System.Drawing.Size(400, 28);
            this.validateStatusBar.TabIndex = 2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 88);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatusLabel1);
            this.Controls.Add(this.lblStatusBar);
            this.Controls.Add(this.validateStatusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValidateAssets";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Validate Assets";
            this.Shown += new System.EventHandler(this.ValidateAssets_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblStatusLabel1;
        private System.Windows.Forms.Label lblStatusBar;
        private System.Windows.Forms.ProgressBar validateStatusBar;
    }
}
