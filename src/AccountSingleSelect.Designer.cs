namespace WelraLix.ExcelAddIn
{
    partial class AccountSingleSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSingleSelect));
            this.lblAccountPage2 = new System.Windows.Forms.Label();
            this.lblAccountPage1 = new System.Windows.Forms.Label();
            this.lblOf1 = new System.Windows.Forms.Label();
            this.btnAccNext = new System.Windows.Forms.Button();
            this.btnAccPrev = new System.Windows.Forms.Button();
            this.btnAccountSearch = new System.Windows.Forms.Button();
            this.lbAccounts = new System.Windows.Forms.ListBox();
            this.txtAccountsSearchTerm = new System.Windows.Forms.TextBox();
            this.gbAccounts = new System.Windows.Forms.GroupBox();
            this.lblStatusBar = new System.Windows.Forms.Label();
            this.btnDone = new System.Windows.Forms.Button();
            this.lblStatusLabel1 = new System.Windows.Forms.Label();
            this.accountsLoadStatusBar = new System.Windows.Forms.ProgressBar();
            this.gbAccounts.SuspendLayout();
            this.SuspendLayout();
            this.lblAccountPage2.AutoSize = true;
            this.lblAccountPage2.Location = new System.Drawing.Point(246, 68);
            this.lblAccountPage2.Name = "lblAccountPage2";
            this.lblAccountPage2.Size = new System.Drawing.Size(16, 17);
            this.lblAccountPage2.TabIndex = 38;
            this.lblAccountPage2.Text = "0";
            this.lblAccountPage2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAccountPage1.AutoSize = true;
            this.lblAccountPage1.Location = new System.Drawing.Point(76, 68);
            this.lblAccountPage1.Name = "lblAccountPage1";
            this.lblAccountPage1.Size = new System.Drawing.Size(16, 17);
            this.lblAccountPage1.TabIndex = 37;
            this.lblAccountPage1.Text = "0";
            this.lblAccountPage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOf1.AutoSize = true;
            this.lblOf1.Location = new System.Drawing.Point(155, 69);
            this.lblOf1.Name = "lblOf1";
            this.lblOf1.Size = new System.Drawing.Size(20, 17);
            this.lblOf1.TabIndex = 36;
            this.lblOf1.Text = "of";
            this.lblOf1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAccNext.Location = new System.Drawing.Point(279, 66);
            this.btnAccNext.Margin = new System.Windows.Forms.Padding(4);
            this.btnAccNext.Name = "btnAccNext";
            this.btnAccNext.Size = new System.Drawing.Size(48, 23);
            this.btnAccNext.TabIndex = 21;
            this.btnAccNext.Text = ">>";
            this.btnAccNext.UseVisualStyleBackColor = true;
            this.btnAccNext.Click += new System.EventHandler(this.btnAccNext_Click);
            this.btnAccPrev.Location = new System.Drawing.Point(21, 66);
            this.btnAccPrev.Margin = new System.Windows.Forms.Padding(4);
            this.btnAccPrev.Name = "btnAccPrev";
            this.btnAccPrev.Size = new System.Drawing.Size(48, 23);
            this.btnAccPrev.TabIndex = 22;
            this.btnAccPrev.Text = "<<";
            this.btnAccPrev.UseVisualStyleBackColor = true;
            this.btnAccPrev.Click += new System.EventHandler(this.btnAccPrev_Click);
            this.btnAccountSearch.Location = new System.Drawing.Point(249, 22);
            this.btnAccountSearch.Margin = new System.Windows.Forms.Padding(4);
            this.btnAccountSearch.Name = "btnAccountSearch";
            this.btnAccountSearch.Size = new System.Drawing.Size(78, 36);
            this.btnAccountSearch.TabIndex = 20;
            this.btnAccountSearch.Text = "Search";
            this.btnAccountSearch.UseVisualStyleBackColor = true;
            this.btnAccountSearch.Click += new System.EventHandler(this.btnAccountSearch_Click);
            this.lbAccounts.FormattingEnabled = true;
            this.lbAccounts.ItemHeight = 16;
            this.lbAccounts.Location = new System.Drawing.Point(17, 96);
            this.lbAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.lbAccounts.Name = "lbAccounts";
            this.lbAccounts.Size = new System.Drawing.Size(310, 164);
            this.lbAccounts.TabIndex = 8;
            this.lbAccounts.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbAccounts_DrawItem);
            this.lbAccounts.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbAccounts_MeasureItem);
            this.txtAccountsSearchTerm.Location = new System.Drawing.Point(21, 29);
            this.txtAccountsSearchTerm.Margin = new System.Windows.Forms.Padding(4);
            this.txtAccountsSearchTerm.Name = "txtAccountsSearchTerm";
            this.txtAccountsSearchTerm.Size = new System.Drawing.Size(223, 22);
            this.txtAccountsSearchTerm.TabIndex = 10;
            this.gbAccounts.Controls.Add(this.lblStatusBar);
            this.gbAccounts.Controls.Add(this.btnDone);
            this.gbAccounts.Controls.Add(this.lblStatusLabel1);
            this.gbAccounts.Controls.Add(this.lblAccountPage2);
            this.gbAccounts.Controls.Add(this.accountsLoadStatusBar);
            this.gbAccounts.Controls.Add(this.lblAccountPage1);
            this.gbAccounts.Controls.Add(this.lblOf1);
            this.gbAccounts.Controls.Add(this.btnAccNext);
            this.gbAccounts.Controls.Add(this.btnAccPrev);
            this.gbAccounts.Controls.Add(this.btnAccountSearch);
            this.gbAccounts.Controls.Add(this.lbAccounts);
            this.gbAccounts.Controls.Add(this.txtAccountsSearchTerm);
            this.gbAccounts.Location = new System.Drawing.Point(13, 13);
            this.gbAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.gbAccounts.Name = "gbAccounts";
            this.gbAccounts.Padding = new System.Windows.Forms.Padding(4);
            this.gbAccounts.Size = new System.Drawing.Size(346, 388);
            this.gbAccounts.TabIndex = 26;
            this.gbAccounts.TabStop = false;
            this.gbAccounts.Text = "Account search";
            this.lblStatusBar.AutoSize = true;
            this.lblStatusBar.Location = new System.Drawing.Point(53, 324);
            this.lblStatusBar.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatusBar.Name = "lblStatusBar";
            this.lblStatusBar.Size = new System.Drawing.Size(49, 17);
            this.lblStatusBar.TabIndex = 40;
            this.lblStatusBar.Text = "Ready";
            this.lblStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.btnDone.Location = new System.Drawing.Point(110, 280);
            this.btnDone.Margin = new System.Windows.Forms.Padding(4);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(100, 34);
            this.btnDone.TabIndex = 39;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            this.lblStatusLabel1.AutoSize = true;
            this.lblStatusLabel1.Location = new System.Drawing.Point(-1, 324);
            this.lblStatusLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatusLabel1.Name = "lblStatusLabel1";
            this.lblStatusLabel1.Size = new System.Drawing.Size(56, 17);
            this.lblStatusLabel1.TabIndex = 39;
            this.lblStatusLabel1.Text = "Status :";
            this.lblStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.accountsLoadStatusBar.Location = new System.Drawing.Point(0, 354);
            this.accountsLoadStatusBar.Margin = new System.Windows.Forms.Padding(4);
            this.accountsLoadStatusBar.Name = "accountsLoadStatusBar";
            this.accountsLoadStatusBar.Size = new System.Drawing.Size(343, 28);
            this.accountsLoadStatusBar.TabIndex = 38;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(371, 410);
            this.Controls.Add(this.gbAccounts);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountSingleSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Account";
            this.gbAccounts.ResumeLayout(false);
            this.gbAccounts.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblAccountPage2;
        private System.Windows.Forms.Label lblAccountPage1;
        private System.Windows.Forms.Label lblOf1;
        private System.Windows.Forms.Button btnAccNext;
        private System.Windows.Forms.Button btnAccPrev;
        private System.Windows.Forms.Button btnAccountSearch;
        private System.Windows.Forms.ListBox lbAccounts;
        private System.Windows.Forms.TextBox txtAccountsSearchTerm;
        private System.Windows.Forms.GroupBox gbAccounts;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Label lblStatusBar;
        private System.Windows.Forms.Label lblStatusLabel1;
        private System.Windows.Forms.ProgressBar accountsLoadStatusBar;
    }
}
