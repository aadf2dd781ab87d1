namespace WelraLix.ExcelAddIn
{
    partial class CreateAsset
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
            this.accountsMultiselectUC = new global::UserControls.ExcelAddIn.AccountsMultiselectUC();
            this.lblAssetClasses = new System.Windows.Forms.Label();
            this.clbAssetClasses = new System.Windows.Forms.CheckedListBox();
            this.btnGetAssetClasses = new System.Windows.Forms.Button();
            this.lblStatusLabel1 = new System.Windows.Forms.Label();
            this.lblStatusBar = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.accountsMultiselectUC.Location = new System.Drawing.Point(12, 12);
            this.accountsMultiselectUC.Name = "accountsMultiselectUC";
            this.accountsMultiselectUC.Size = new System.Drawing.Size(733, 289);
            this.accountsMultiselectUC.TabIndex = 0;
            this.lblAssetClasses.AutoSize = true;
            this.lblAssetClasses.Location = new System.Drawing.Point(16, 310);
            this.lblAssetClasses.Name = "lblAssetClasses";
            this.lblAssetClasses.Size = new System.Drawing.Size(98, 17);
            this.lblAssetClasses.TabIndex = 1;
            this.lblAssetClasses.Text = "Asset Classes";
            this.clbAssetClasses.CheckOnClick = true;
            this.clbAssetClasses.FormattingEnabled = true;
            this.clbAssetClasses.Location = new System.Drawing.Point(19, 332);
            this.clbAssetClasses.Margin = new System.Windows.Forms.Padding(4);
            this.clbAssetClasses.Name = "clbAssetClasses";
            this.clbAssetClasses.Size = new System.Drawing.Size(470, 124);
            this.clbAssetClasses.TabIndex = 2;
            this.btnGetAssetClasses.Location = new System.Drawing.Point(505, 332);
            this.btnGetAssetClasses.Margin = new System.Windows.Forms.Padding(4);
            this.btnGetAssetClasses.Name = "btnGetAssetClasses";
            this.btnGetAssetClasses.Size = new System.Drawing.Size(160, 32);
            this.btnGetAssetClasses.TabIndex = 3;
            this.btnGetAssetClasses.Text = "Get Asset Classes";
            this.btnGetAssetClasses.UseVisualStyleBackColor = true;
            this.btnGetAssetClasses.Click += new System.EventHandler(this.btnGetAssetClasses_Click);
            this.lblStatusLabel1.AutoSize = true;
            this.lblStatusLabel1.Location = new System.Drawing.Point(16, 474);
            this.lblStatusLabel1.Name = "lblStatusLabel1";
            this.lblStatusLabel1.Size = new System.Drawing.Size(56, 17);
            this.lblStatusLabel1.TabIndex = 4;
            this.lblStatusLabel1.Text = "Status :";
            this.lblStatusBar.AutoSize = true;
            this.lblStatusBar.Location = new System.Drawing.Point(80, 474);
            this.lblStatusBar.Name = "lblStatusBar";
            this.lblStatusBar.Size = new System.Drawing.Size(49, 17);
            this.lblStatusBar.TabIndex = 5;
            this.lblStatusBar.Text = "Ready";
            this.btnCreate.Location = new System.Drawing.Point(537, 466);
            this.btnCreate.Margin = new System.Windows.Forms.Padding(4);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(100, 32);
            this.btnCreate.TabIndex = 6;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            this.btnCancel.Location = new System.Drawing.Point(645, 466);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(758, 512);
            this.Controls.Add(this.accountsMultiselectUC);
            this.Controls.Add(this.lblAssetClasses);
            this.Controls.Add(this.clbAssetClasses);
            this.Controls.Add(this.btnGetAssetClasses);
            this.Controls.Add(this.lblStatusLabel1);
            this.Controls.Add(this.lblStatusBar);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateAsset";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Asset";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private global::UserControls.ExcelAddIn.AccountsMultiselectUC accountsMultiselectUC;
        private System.Windows.Forms.Label lblAssetClasses;
        private System.Windows.Forms.CheckedListBox clbAssetClasses;
        private System.Windows.Forms.Button btnGetAssetClasses;
        private System.Windows.Forms.Label lblStatusLabel1;
        private System.Windows.Forms.Label lblStatusBar;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnCancel;
    }
}
