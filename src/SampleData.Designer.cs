namespace WelraLix.ExcelAddIn
{
    partial class SampleData
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleData));
            this.pbData = new System.Windows.Forms.ProgressBar();
            this.cbIncludeData = new System.Windows.Forms.CheckBox();
            this.gbAssets = new System.Windows.Forms.GroupBox();
            this.lblAssetPage2 = new System.Windows.Forms.Label();
            this.lblOf2 = new System.Windows.Forms.Label();
            this.lblAssetPage1 = new System.Windows.Forms.Label();
            this.btnAssetNext = new System.Windows.Forms.Button();
            this.btnAssetsSearch = new System.Windows.Forms.Button();
            this.btnAssetPrev = new System.Windows.Forms.Button();
            this.lbAssignableAssets = new System.Windows.Forms.ListBox();
            this.lbAssignedAssets = new System.Windows.Forms.ListBox();
            this.txtAssetsSearchTerm = new System.Windows.Forms.TextBox();
            this.btnAddAssetAssigned = new System.Windows.Forms.Button();
            this.btnRemoveAssignedAsset = new System.Windows.Forms.Button();
            this.btnGetData = new System.Windows.Forms.Button();
            this.lblStatusLabel2 = new System.Windows.Forms.Label();
            this.lblEnd = new System.Windows.Forms.Label();
            this.lblLubricant = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.txtLubricant = new System.Windows.Forms.TextBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.lblAssetClass = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.lbAssetClass = new System.Windows.Forms.ListBox();
            this.lbStatus = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbDateReported = new System.Windows.Forms.GroupBox();
            this.gbAdvancedCriteria = new System.Windows.Forms.GroupBox();
            this.cblIncludeComments = new System.Windows.Forms.CheckBox();
            this.lblStatusBar = new System.Windows.Forms.Label();
            this.lblStatusLabel1 = new System.Windows.Forms.Label();
            this.accountsMultiselectUC = new UserControls.ExcelAddIn.AccountsMultiselectUC();
            this.gbAssets.SuspendLayout();
            this.gbDateReported.SuspendLayout();
            this.gbAdvancedCriteria.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbData
            // 
            this.pbData.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbData.Location = new System.Drawing.Point(0, 644);
            this.pbData.Margin = new System.Windows.Forms.Padding(4);
            this.pbData.Name = "pbData";
            this.pbData.Size = new System.Drawing.Size(1020, 22);
            this.pbData.TabIndex = 22;
            // 
            // cbIncludeData
            // 
            this.cbIncludeData.AutoSize = true;
            this.cbIncludeData.Location = new System.Drawing.Point(18, 336);
            this.cbIncludeData.Margin = new System.Windows.Forms.Padding(4);
            this.cbIncludeData.Name = "cbIncludeData";
            this.cbIncludeData.Size = new System.Drawing.Size(184, 24);
            this.cbIncludeData.TabIndex = 7;
            this.cbIncludeData.Text = "Include Test Results";
            this.cbIncludeData.UseVisualStyleBackColor = true;
            // 
            // gbAssets
            // 
            this.gbAssets.Controls.Add(this.lblAssetPage2);
            this.gbAssets.Controls.Add(this.lblOf2);
            this.gbAssets.Controls.Add(this.lblAssetPage1);
            this.gbAssets.Controls.Add(this.btnAssetNext);
            this.gbAssets.Controls.Add(this.btnAssetsSearch);
            this.gbAssets.Controls.Add(this.btnAssetPrev);
            this.gbAssets.Controls.Add(this.lbAssignableAssets);
            this.gbAssets.Controls.Add(this.lbAssignedAssets);
            this.gbAssets.Controls.Add(this.txtAssetsSearchTerm);
            this.gbAssets.Controls.Add(this.btnAddAssetAssigned);
            this.gbAssets.Controls.Add(this.btnRemoveAssignedAsset);
            this.gbAssets.Location = new System.Drawing.Point(13, 328);
            this.gbAssets.Margin = new System.Windows.Forms.Padding(4);
            this.gbAssets.Name = "gbAssets";
            this.gbAssets.Padding = new System.Windows.Forms.Padding(4);
            this.gbAssets.Size = new System.Drawing.Size(725, 283);
            this.gbAssets.TabIndex = 24;
            this.gbAssets.TabStop = false;
            this.gbAssets.Text = "Assets";
            // 
            // lblAssetPage2
            // 
            this.lblAssetPage2.AutoSize = true;
            this.lblAssetPage2.Location = new System.Drawing.Point(246, 67);
            this.lblAssetPage2.Name = "lblAssetPage2";
            this.lblAssetPage2.Size = new System.Drawing.Size(18, 20);
            this.lblAssetPage2.TabIndex = 40;
            this.lblAssetPage2.Text = "0";
            this.lblAssetPage2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOf2
            // 
            this.lblOf2.AutoSize = true;
            this.lblOf2.Location = new System.Drawing.Point(155, 67);
            this.lblOf2.Name = "lblOf2";
            this.lblOf2.Size = new System.Drawing.Size(23, 20);
            this.lblOf2.TabIndex = 37;
            this.lblOf2.Text = "of";
            this.lblOf2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAssetPage1
            // 
            this.lblAssetPage1.AutoSize = true;
            this.lblAssetPage1.Location = new System.Drawing.Point(76, 67);
            this.lblAssetPage1.Name = "lblAssetPage1";
            this.lblAssetPage1.Size = new System.Drawing.Size(18, 20);
            this.lblAssetPage1.TabIndex = 39;
            this.lblAssetPage1.Text = "0";
            this.lblAssetPage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAssetNext
            // 
            this.btnAssetNext.Location = new System.Drawing.Point(279, 64);
            this.btnAssetNext.Margin = new System.Windows.Forms.Padding(4);
            this.btnAssetNext.Name = "btnAssetNext";
            this.btnAssetNext.Size = new System.Drawing.Size(48, 23);
            this.btnAssetNext.TabIndex = 23;
            this.btnAssetNext.Text = ">>";
            this.btnAssetNext.UseVisualStyleBackColor = true;
            this.btnAssetNext.Click += new System.EventHandler(this.btnAssetNext_Click);
            // 
            // btnAssetsSearch
            // 
            this.btnAssetsSearch.Location = new System.Drawing.Point(249, 17);
            this.btnAssetsSearch.Margin = new System.Windows.Forms.Padding(4);
            this.btnAssetsSearch.Name = "btnAssetsSearch";
            this.btnAssetsSearch.Size = new System.Drawing.Size(78, 36);
            this.btnAssetsSearch.TabIndex = 21;
            this.btnAssetsSearch.Text = "Search";
            this.btnAssetsSearch.UseVisualStyleBackColor = true;
            this.btnAssetsSearch.Click += new System.EventHandler(this.btnAssetsSearch_Click);
            // 
            // btnAssetPrev
            // 
            this.btnAssetPrev.Location = new System.Drawing.Point(21, 64);
            this.btnAssetPrev.Margin = new System.Windows.Forms.Padding(4);
            this.btnAssetPrev.Name = "btnAssetPrev";
            this.btnAssetPrev.Size = new System.Drawing.Size(48, 23);
            this.btnAssetPrev.TabIndex = 24;
            this.btnAssetPrev.Text = "<<";
            this.btnAssetPrev.UseVisualStyleBackColor = true;
            this.btnAssetPrev.Click += new System.EventHandler(this.btnAssetPrev_Click);
            // 
            // lbAssignableAssets
            // 
            this.lbAssignableAssets.DisplayMember = "CustomText";
            this.lbAssignableAssets.FormattingEnabled = true;
            this.lbAssignableAssets.ItemHeight = 20;
            this.lbAssignableAssets.Location = new System.Drawing.Point(17, 91);
            this.lbAssignableAssets.Margin = new System.Windows.Forms.Padding(4);
            this.lbAssignableAssets.Name = "lbAssignableAssets";
            this.lbAssignableAssets.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbAssignableAssets.Size = new System.Drawing.Size(306, 164);
            this.lbAssignableAssets.TabIndex = 11;
            this.lbAssignableAssets.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbAssignableAssets_DrawItem);
            this.lbAssignableAssets.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbAssignableAssets_MeasureItem);
            // 
            // lbAssignedAssets
            // 
            this.lbAssignedAssets.DisplayMember = "CustomText";
            this.lbAssignedAssets.FormattingEnabled = true;
            this.lbAssignedAssets.ItemHeight = 20;
            this.lbAssignedAssets.Location = new System.Drawing.Point(395, 91);
            this.lbAssignedAssets.Margin = new System.Windows.Forms.Padding(4);
            this.lbAssignedAssets.Name = "lbAssignedAssets";
            this.lbAssignedAssets.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbAssignedAssets.Size = new System.Drawing.Size(310, 164);
            this.lbAssignedAssets.TabIndex = 12;
            this.lbAssignedAssets.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbAssignedAssets_DrawItem);
            this.lbAssignedAssets.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbAssignedAssets_MeasureItem);
            // 
            // txtAssetsSearchTerm
            // 
            this.txtAssetsSearchTerm.Location = new System.Drawing.Point(21, 24);
            this.txtAssetsSearchTerm.Margin = new System.Windows.Forms.Padding(4);
            this.txtAssetsSearchTerm.Name = "txtAssetsSearchTerm";
            this.txtAssetsSearchTerm.Size = new System.Drawing.Size(223, 26);
            this.txtAssetsSearchTerm.TabIndex = 13;
            this.txtAssetsSearchTerm.Enter += new System.EventHandler(this.txtAssetsSearchTerm_Enter);
            this.txtAssetsSearchTerm.Leave += new System.EventHandler(this.txtAssetsSearchTerm_Leave);
            // 
            // btnAddAssetAssigned
            // 
            this.btnAddAssetAssigned.Location = new System.Drawing.Point(339, 120);
            this.btnAddAssetAssigned.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddAssetAssigned.Name = "btnAddAssetAssigned";
            this.btnAddAssetAssigned.Size = new System.Drawing.Size(48, 43);
            this.btnAddAssetAssigned.TabIndex = 16;
            this.btnAddAssetAssigned.Text = ">>";
            this.btnAddAssetAssigned.UseVisualStyleBackColor = true;
            this.btnAddAssetAssigned.Click += new System.EventHandler(this.btnAddAssetAssigned_Click);
            // 
            // btnRemoveAssignedAsset
            // 
            this.btnRemoveAssignedAsset.Location = new System.Drawing.Point(339, 200);
            this.btnRemoveAssignedAsset.Margin = new System.Windows.Forms.Padding(4);
            this.btnRemoveAssignedAsset.Name = "btnRemoveAssignedAsset";
            this.btnRemoveAssignedAsset.Size = new System.Drawing.Size(48, 44);
            this.btnRemoveAssignedAsset.TabIndex = 17;
            this.btnRemoveAssignedAsset.Text = "<<";
            this.btnRemoveAssignedAsset.UseVisualStyleBackColor = true;
            this.btnRemoveAssignedAsset.Click += new System.EventHandler(this.btnRemoveAssignedAsset_Click);
            // 
            // btnGetData
            // 
            this.btnGetData.Location = new System.Drawing.Point(763, 579);
            this.btnGetData.Margin = new System.Windows.Forms.Padding(4);
            this.btnGetData.Name = "btnGetData";
            this.btnGetData.Size = new System.Drawing.Size(106, 44);
            this.btnGetData.TabIndex = 6;
            this.btnGetData.Text = "Get Data";
            this.btnGetData.UseVisualStyleBackColor = true;
            this.btnGetData.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // lblStatusLabel2
            // 
            this.lblStatusLabel2.AutoSize = true;
            this.lblStatusLabel2.Location = new System.Drawing.Point(15, 28);
            this.lblStatusLabel2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatusLabel2.Name = "lblStatusLabel2";
            this.lblStatusLabel2.Size = new System.Drawing.Size(57, 20);
            this.lblStatusLabel2.TabIndex = 25;
            this.lblStatusLabel2.Text = "Status";
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(15, 96);
            this.lblEnd.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(38, 20);
            this.lblEnd.TabIndex = 4;
            this.lblEnd.Text = "End";
            // 
            // lblLubricant
            // 
            this.lblLubricant.AutoSize = true;
            this.lblLubricant.Location = new System.Drawing.Point(15, 122);
            this.lblLubricant.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLubricant.Name = "lblLubricant";
            this.lblLubricant.Size = new System.Drawing.Size(135, 20);
            this.lblLubricant.TabIndex = 26;
            this.lblLubricant.Text = "Tested Lubricant";
            // 
            // dtpEnd
            // 
            this.dtpEnd.CustomFormat = "MMMMdd, yyyy";
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(18, 117);
            this.dtpEnd.Margin = new System.Windows.Forms.Padding(4);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(220, 26);
            this.dtpEnd.TabIndex = 3;
            // 
            // txtLubricant
            // 
            this.txtLubricant.Location = new System.Drawing.Point(18, 143);
            this.txtLubricant.Margin = new System.Windows.Forms.Padding(4);
            this.txtLubricant.Name = "txtLubricant";
            this.txtLubricant.Size = new System.Drawing.Size(220, 26);
            this.txtLubricant.TabIndex = 22;
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(15, 32);
            this.lblStart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(45, 20);
            this.lblStart.TabIndex = 2;
            this.lblStart.Text = "Start";
            // 
            // lblAssetClass
            // 
            this.lblAssetClass.AutoSize = true;
            this.lblAssetClass.Location = new System.Drawing.Point(15, 175);
            this.lblAssetClass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAssetClass.Name = "lblAssetClass";
            this.lblAssetClass.Size = new System.Drawing.Size(100, 20);
            this.lblAssetClass.TabIndex = 27;
            this.lblAssetClass.Text = "Asset Class";
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "MMMMdd, yyyy";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(18, 53);
            this.dtpStart.Margin = new System.Windows.Forms.Padding(4);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(220, 26);
            this.dtpStart.TabIndex = 1;
            // 
            // lbAssetClass
            // 
            this.lbAssetClass.FormattingEnabled = true;
            this.lbAssetClass.ItemHeight = 20;
            this.lbAssetClass.Location = new System.Drawing.Point(18, 196);
            this.lbAssetClass.Margin = new System.Windows.Forms.Padding(4);
            this.lbAssetClass.Name = "lbAssetClass";
            this.lbAssetClass.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbAssetClass.Size = new System.Drawing.Size(220, 124);
            this.lbAssetClass.TabIndex = 22;
            // 
            // lbStatus
            // 
            this.lbStatus.FormattingEnabled = true;
            this.lbStatus.ItemHeight = 20;
            this.lbStatus.Location = new System.Drawing.Point(18, 49);
            this.lbStatus.Margin = new System.Windows.Forms.Padding(4);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbStatus.Size = new System.Drawing.Size(220, 44);
            this.lbStatus.TabIndex = 30;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(877, 579);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(106, 44);
            this.btnCancel.TabIndex = 31;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbDateReported
            // 
            this.gbDateReported.Controls.Add(this.lblStart);
            this.gbDateReported.Controls.Add(this.lblEnd);
            this.gbDateReported.Controls.Add(this.dtpEnd);
            this.gbDateReported.Controls.Add(this.dtpStart);
            this.gbDateReported.Location = new System.Drawing.Point(745, 16);
            this.gbDateReported.Name = "gbDateReported";
            this.gbDateReported.Size = new System.Drawing.Size(259, 156);
            this.gbDateReported.TabIndex = 32;
            this.gbDateReported.TabStop = false;
            this.gbDateReported.Text = "Date Reported";
            // 
            // gbAdvancedCriteria
            // 
            this.gbAdvancedCriteria.Controls.Add(this.cblIncludeComments);
            this.gbAdvancedCriteria.Controls.Add(this.lbAssetClass);
            this.gbAdvancedCriteria.Controls.Add(this.lblLubricant);
            this.gbAdvancedCriteria.Controls.Add(this.lblStatusLabel2);
            this.gbAdvancedCriteria.Controls.Add(this.txtLubricant);
            this.gbAdvancedCriteria.Controls.Add(this.lbStatus);
            this.gbAdvancedCriteria.Controls.Add(this.cbIncludeData);
            this.gbAdvancedCriteria.Controls.Add(this.lblAssetClass);
            this.gbAdvancedCriteria.Location = new System.Drawing.Point(745, 181);
            this.gbAdvancedCriteria.Name = "gbAdvancedCriteria";
            this.gbAdvancedCriteria.Size = new System.Drawing.Size(259, 391);
            this.gbAdvancedCriteria.TabIndex = 33;
            this.gbAdvancedCriteria.TabStop = false;
            this.gbAdvancedCriteria.Text = "Advanced Criteria";
            // 
            // cblIncludeComments
            // 
            this.cblIncludeComments.AutoSize = true;
            this.cblIncludeComments.Location = new System.Drawing.Point(18, 365);
            this.cblIncludeComments.Margin = new System.Windows.Forms.Padding(4);
            this.cblIncludeComments.Name = "cblIncludeComments";
            this.cblIncludeComments.Size = new System.Drawing.Size(170, 24);
            this.cblIncludeComments.TabIndex = 31;
            this.cblIncludeComments.Text = "Include Comments";
            this.cblIncludeComments.UseVisualStyleBackColor = true;
            // 
            // lblStatusBar
            // 
            this.lblStatusBar.AutoSize = true;
            this.lblStatusBar.Location = new System.Drawing.Point(93, 618);
            this.lblStatusBar.Name = "lblStatusBar";
            this.lblStatusBar.Size = new System.Drawing.Size(56, 20);
            this.lblStatusBar.TabIndex = 34;
            this.lblStatusBar.Text = "Ready";
            this.lblStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStatusLabel1
            // 
            this.lblStatusLabel1.AutoSize = true;
            this.lblStatusLabel1.Location = new System.Drawing.Point(31, 618);
            this.lblStatusLabel1.Name = "lblStatusLabel1";
            this.lblStatusLabel1.Size = new System.Drawing.Size(67, 20);
            this.lblStatusLabel1.TabIndex = 35;
            this.lblStatusLabel1.Text = "Status :";
            this.lblStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // accountsMultiselectUC
            // 
            this.accountsMultiselectUC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.accountsMultiselectUC.Location = new System.Drawing.Point(13, 16);
            this.accountsMultiselectUC.Name = "accountsMultiselectUC";
            this.accountsMultiselectUC.Size = new System.Drawing.Size(726, 305);
            this.accountsMultiselectUC.TabIndex = 36;
            // 
            // SampleData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1020, 666);
            this.Controls.Add(this.accountsMultiselectUC);
            this.Controls.Add(this.lblStatusLabel1);
            this.Controls.Add(this.lblStatusBar);
            this.Controls.Add(this.gbAdvancedCriteria);
            this.Controls.Add(this.gbDateReported);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pbData);
            this.Controls.Add(this.gbAssets);
            this.Controls.Add(this.btnGetData);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SampleData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SampleData";
            this.gbAssets.ResumeLayout(false);
            this.gbAssets.PerformLayout();
            this.gbDateReported.ResumeLayout(false);
            this.gbDateReported.PerformLayout();
            this.gbAdvancedCriteria.ResumeLayout(false);
            this.gbAdvancedCriteria.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ProgressBar pbData;
        private System.Windows.Forms.CheckBox cbIncludeData;
        private System.Windows.Forms.GroupBox gbAssets;
        private System.Windows.Forms.Button btnAssetsSearch;
        private System.Windows.Forms.TextBox txtAssetsSearchTerm;
        private System.Windows.Forms.ListBox lbAssignableAssets;
        private System.Windows.Forms.ListBox lbAssignedAssets;
        private System.Windows.Forms.Button btnAddAssetAssigned;
        private System.Windows.Forms.Button btnRemoveAssignedAsset;
        private System.Windows.Forms.Button btnGetData;
        private System.Windows.Forms.Label lblStatusLabel2;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.Label lblLubricant;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.TextBox txtLubricant;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.Label lblAssetClass;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.ListBox lbAssetClass;
        private System.Windows.Forms.ListBox lbStatus;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbDateReported;
        private System.Windows.Forms.GroupBox gbAdvancedCriteria;
        private System.Windows.Forms.Label lblStatusBar;
        private System.Windows.Forms.Button btnAssetNext;
        private System.Windows.Forms.Button btnAssetPrev;
        private System.Windows.Forms.Label lblStatusLabel1;
        private System.Windows.Forms.CheckBox cblIncludeComments;
        private System.Windows.Forms.Label lblOf2;
        private System.Windows.Forms.Label lblAssetPage2;
        private System.Windows.Forms.Label lblAssetPage1;
        private UserControls.ExcelAddIn.AccountsMultiselectUC accountsMultiselectUC;
    }
}
