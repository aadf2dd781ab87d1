using WelraLix.ExcelAddIn;
using WelraLix.ExcelAddIn.Models;

namespace UserControls.ExcelAddIn
{
    public partial class AccountsMultiselectUC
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

        public delegate void StatusBarChanged(string message);
        public event StatusBarChanged OnStatusBarChanged = null;

        public delegate void ProgressBarChanged(int max, int? value = null);
        public event ProgressBarChanged OnProgressBarChanged = null;

        public delegate void AccountSearchFinished();
        public event AccountSearchFinished OnAccountSearchFinished = null;

        private int _accountpage = 1;
        private int _accountPages = 0;
        
        public System.Windows.Forms.CheckBox CbIncludeChild { get => cbIncludeChild;}
        public System.Windows.Forms.ListBox LbAssignedAccounts { get => lbAssignedAccounts;}

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbAccounts = new System.Windows.Forms.GroupBox();
            this.lblAccountPage2 = new System.Windows.Forms.Label();
            this.lblAccountPage1 = new System.Windows.Forms.Label();
            this.lblOf1 = new System.Windows.Forms.Label();
            this.btnAccNext = new System.Windows.Forms.Button();
            this.btnAccPrev = new System.Windows.Forms.Button();
            this.btnAccountSearch = new System.Windows.Forms.Button();
            this.cbIncludeChild = new System.Windows.Forms.CheckBox();
            this.lbAssignableAccounts = new System.Windows.Forms.ListBox();
            this.txtAccountsSearchTerm = new System.Windows.Forms.TextBox();
            this.lbAssignedAccounts = new System.Windows.Forms.ListBox();
            this.btnAddAssignedAccount = new System.Windows.Forms.Button();
            this.btnRemoveAssignedAccount = new System.Windows.Forms.Button();
            this.gbAccounts.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAccounts
            // 
            this.gbAccounts.Controls.Add(this.lblAccountPage2);
            this.gbAccounts.Controls.Add(this.lblAccountPage1);
            this.gbAccounts.Controls.Add(this.lblOf1);
            this.gbAccounts.Controls.Add(this.btnAccNext);
            this.gbAccounts.Controls.Add(this.btnAccPrev);
            this.gbAccounts.Controls.Add(this.btnAccountSearch);
            this.gbAccounts.Controls.Add(this.cbIncludeChild);
            this.gbAccounts.Controls.Add(this.lbAssignableAccounts);
            this.gbAccounts.Controls.Add(this.txtAccountsSearchTerm);
            this.gbAccounts.Controls.Add(this.lbAssignedAccounts);
            this.gbAccounts.Controls.Add(this.btnAddAssignedAccount);
            this.gbAccounts.Controls.Add(this.btnRemoveAssignedAccount);
            this.gbAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAccounts.Location = new System.Drawing.Point(0, 0);
            this.gbAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.gbAccounts.Name = "gbAccounts";
            this.gbAccounts.Padding = new System.Windows.Forms.Padding(4);
            this.gbAccounts.Size = new System.Drawing.Size(728, 275);
            this.gbAccounts.TabIndex = 25;
            this.gbAccounts.TabStop = false;
            this.gbAccounts.Text = "Accounts";
            // 
            // lblAccountPage2
            // 
            this.lblAccountPage2.AutoSize = true;
            this.lblAccountPage2.Location = new System.Drawing.Point(246, 68);
            this.lblAccountPage2.Name = "lblAccountPage2";
            this.lblAccountPage2.Size = new System.Drawing.Size(16, 17);
            this.lblAccountPage2.TabIndex = 38;
            this.lblAccountPage2.Text = "0";
            this.lblAccountPage2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAccountPage1
            // 
            this.lblAccountPage1.AutoSize = true;
            this.lblAccountPage1.Location = new System.Drawing.Point(76, 68);
            this.lblAccountPage1.Name = "lblAccountPage1";
            this.lblAccountPage1.Size = new System.Drawing.Size(16, 17);
            this.lblAccountPage1.TabIndex = 37;
            this.lblAccountPage1.Text = "0";
            this.lblAccountPage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOf1
            // 
            this.lblOf1.AutoSize = true;
            this.lblOf1.Location = new System.Drawing.Point(155, 69);
            this.lblOf1.Name = "lblOf1";
            this.lblOf1.Size = new System.Drawing.Size(20, 17);
            this.lblOf1.TabIndex = 36;
            this.lblOf1.Text = "of";
            this.lblOf1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAccNext
            // 
            this.btnAccNext.Location = new System.Drawing.Point(279, 66);
            this.btnAccNext.Margin = new System.Windows.Forms.Padding(4);
            this.btnAccNext.Name = "btnAccNext";
            this.btnAccNext.Size = new System.Drawing.Size(48, 23);
            this.btnAccNext.TabIndex = 21;
            this.btnAccNext.Text = ">>";
            this.btnAccNext.UseVisualStyleBackColor = true;
            this.btnAccNext.Click += new System.EventHandler(this.btnAccNext_Click);
            // 
            // btnAccPrev
            // 
            this.btnAccPrev.Location = new System.Drawing.Point(21, 66);
            this.btnAccPrev.Margin = new System.Windows.Forms.Padding(4);
            this.btnAccPrev.Name = "btnAccPrev";
            this.btnAccPrev.Size = new System.Drawing.Size(48, 23);
            this.btnAccPrev.TabIndex = 22;
            this.btnAccPrev.Text = "<<";
            this.btnAccPrev.UseVisualStyleBackColor = true;
            this.btnAccPrev.Click += new System.EventHandler(this.btnAccPrev_Click);
            // 
            // btnAccountSearch
            // 
            this.btnAccountSearch.Location = new System.Drawing.Point(249, 22);
            this.btnAccountSearch.Margin = new System.Windows.Forms.Padding(4);
            this.btnAccountSearch.Name = "btnAccountSearch";
            this.btnAccountSearch.Size = new System.Drawing.Size(78, 36);
            this.btnAccountSearch.TabIndex = 20;
            this.btnAccountSearch.Text = "Search";
            this.btnAccountSearch.UseVisualStyleBackColor = true;
            this.btnAccountSearch.Click += new System.EventHandler(this.btnAccountSearch_Click);
            // 
            // cbIncludeChild
            // 
            this.cbIncludeChild.AutoSize = true;
            this.cbIncludeChild.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.cbIncludeChild.Location = new System.Drawing.Point(395, 31);
            this.cbIncludeChild.Margin = new System.Windows.Forms.Padding(4);
            this.cbIncludeChild.Name = "cbIncludeChild";
            this.cbIncludeChild.Size = new System.Drawing.Size(169, 21);
            this.cbIncludeChild.TabIndex = 5;
            this.cbIncludeChild.Text = "Include child accounts";
            this.cbIncludeChild.UseVisualStyleBackColor = true;
            // 
            // lbAssignableAccounts
            // 
            this.lbAssignableAccounts.FormattingEnabled = true;
            this.lbAssignableAccounts.ItemHeight = 16;
            this.lbAssignableAccounts.Location = new System.Drawing.Point(17, 96);
            this.lbAssignableAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.lbAssignableAccounts.Name = "lbAssignableAccounts";
            this.lbAssignableAccounts.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbAssignableAccounts.Size = new System.Drawing.Size(310, 164);
            this.lbAssignableAccounts.TabIndex = 8;
            this.lbAssignableAccounts.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbAssignableAccounts_DrawItem);
            this.lbAssignableAccounts.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbAssignableAccounts_MeasureItem);
            // 
            // txtAccountsSearchTerm
            // 
            this.txtAccountsSearchTerm.Location = new System.Drawing.Point(21, 29);
            this.txtAccountsSearchTerm.Margin = new System.Windows.Forms.Padding(4);
            this.txtAccountsSearchTerm.Name = "txtAccountsSearchTerm";
            this.txtAccountsSearchTerm.Size = new System.Drawing.Size(223, 22);
            this.txtAccountsSearchTerm.TabIndex = 10;
            this.txtAccountsSearchTerm.Enter += new System.EventHandler(this.txtAccountsSearchTerm_Enter);
            this.txtAccountsSearchTerm.Leave += new System.EventHandler(this.txtAccountsSearchTerm_Leave);
            // 
            // lbAssignedAccounts
            // 
            this.lbAssignedAccounts.DisplayMember = "CustomText";
            this.lbAssignedAccounts.FormattingEnabled = true;
            this.lbAssignedAccounts.ItemHeight = 16;
            this.lbAssignedAccounts.Location = new System.Drawing.Point(395, 96);
            this.lbAssignedAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.lbAssignedAccounts.Name = "lbAssignedAccounts";
            this.lbAssignedAccounts.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbAssignedAccounts.Size = new System.Drawing.Size(310, 164);
            this.lbAssignedAccounts.TabIndex = 9;
            this.lbAssignedAccounts.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbAssignedAccounts_DrawItem);
            this.lbAssignedAccounts.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbAssignedAccounts_MeasureItem);
            // 
            // btnAddAssignedAccount
            // 
            this.btnAddAssignedAccount.Location = new System.Drawing.Point(339, 116);
            this.btnAddAssignedAccount.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddAssignedAccount.Name = "btnAddAssignedAccount";
            this.btnAddAssignedAccount.Size = new System.Drawing.Size(48, 43);
            this.btnAddAssignedAccount.TabIndex = 14;
            this.btnAddAssignedAccount.Text = ">>";
            this.btnAddAssignedAccount.UseVisualStyleBackColor = true;
            this.btnAddAssignedAccount.Click += new System.EventHandler(this.btnAddAssignedAccount_Click);
            // 
            // btnRemoveAssignedAccount
            // 
            this.btnRemoveAssignedAccount.Location = new System.Drawing.Point(339, 211);
            this.btnRemoveAssignedAccount.Margin = new System.Windows.Forms.Padding(4);
            this.btnRemoveAssignedAccount.Name = "btnRemoveAssignedAccount";
            this.btnRemoveAssignedAccount.Size = new System.Drawing.Size(48, 46);
            this.btnRemoveAssignedAccount.TabIndex = 15;
            this.btnRemoveAssignedAccount.Text = "<<";
            this.btnRemoveAssignedAccount.UseVisualStyleBackColor = true;
            this.btnRemoveAssignedAccount.Click += new System.EventHandler(this.btnRemoveAssignedAccount_Click);
            // 
            // AccountsMultiselectUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbAccounts);
            this.Name = "AccountsMultiselectUC";
            this.Size = new System.Drawing.Size(728, 275);
            this.gbAccounts.ResumeLayout(false);
            this.gbAccounts.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbAccounts;
        private System.Windows.Forms.Label lblAccountPage2;
        private System.Windows.Forms.Label lblAccountPage1;
        private System.Windows.Forms.Label lblOf1;
        private System.Windows.Forms.Button btnAccNext;
        private System.Windows.Forms.Button btnAccPrev;
        private System.Windows.Forms.Button btnAccountSearch;
        private System.Windows.Forms.ListBox lbAssignableAccounts;
        private System.Windows.Forms.TextBox txtAccountsSearchTerm;private System.Windows.Forms.ListBox lbAssignedAccounts;
        private System.Windows.Forms.Button btnAddAssignedAccount;
        private System.Windows.Forms.Button btnRemoveAssignedAccount;
        private System.Windows.Forms.CheckBox cbIncludeChild;
    }
}
