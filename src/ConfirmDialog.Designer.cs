namespace WelraLix.ExcelAddIn
{
    partial class ConfirmDialog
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
            this.lblQuestion = new System.Windows.Forms.Label();
            this.btnCurrentChanges = new System.Windows.Forms.Button();
            this.btnWholeSheet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblQuestion.Location = new System.Drawing.Point(16, 16);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(320, 40);
            this.lblQuestion.TabIndex = 0;
            this.lblQuestion.Text = "Do you want to validate only the current changes or the whole sheet?";
            this.btnCurrentChanges.Location = new System.Drawing.Point(56, 68);
            this.btnCurrentChanges.Margin = new System.Windows.Forms.Padding(4);
            this.btnCurrentChanges.Name = "btnCurrentChanges";
            this.btnCurrentChanges.Size = new System.Drawing.Size(136, 32);
            this.btnCurrentChanges.TabIndex = 1;
            this.btnCurrentChanges.Text = "Current Changes";
            this.btnCurrentChanges.UseVisualStyleBackColor = true;
            this.btnCurrentChanges.Click += new System.EventHandler(this.btnCurrentChanges_Click);
            this.btnWholeSheet.Location = new System.Drawing.Point(200, 68);
            this.btnWholeSheet.Margin = new System.Windows.Forms.Padding(4);
            this.btnWholeSheet.Name = "btnWholeSheet";
            this.btnWholeSheet.Size = new System.Drawing.Size(136, 32);
            this.btnWholeSheet.TabIndex = 2;
            this.btnWholeSheet.Text = "Whole Sheet";
            this.btnWholeSheet.UseVisualStyleBackColor = true;
            this.btnWholeSheet.Click += new System.EventHandler(this.btnWholeSheet_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 116);
            this.ControlBox = false;
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.btnCurrentChanges);
            this.Controls.Add(this.btnWholeSheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Confirm";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.Button btnCurrentChanges;
        private System.Windows.Forms.Button btnWholeSheet;
    }
}
