using Microsoft.Office.Tools.Excel;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    public partial class WorkFlowReports : Form
    {
        /// <summary>
        /// Checks only the input tied to the selected filter; any other filter text, including
        /// none, passes silently.
        /// </summary>
        private bool ValidateSetup()
        {
            switch (cbFilters.Text)
            {
                case "Asset Class":
                    if (string.IsNullOrEmpty(cbAssetClass.Text))
                    {
                        MessageBox.Show("Please select assetclass.", "Validation", MessageBoxButtons.OK);
                        return false;
                    }
                    break;
                case "Asset":
                    if (string.IsNullOrEmpty(cbAssetResults.Text))
                    {
                        MessageBox.Show("Please select asset.", "Validation", MessageBoxButtons.OK);
                        return false;
                    }
                    break;
                case "WorkFlow Report":
                    if (string.IsNullOrEmpty(txtWorkFlowReport.Text))
                    {
                        MessageBox.Show("Please enter workflow report key.", "Validation", MessageBoxButtons.OK);
                        return false;
                    }
                    break;
            }
            return true;
        }


        public void ShowWaitingLabel()
        {
            // From a worker thread this re-enters itself via Invoke, which blocks the caller until
            // the UI thread shows the label.
            if (this.InvokeRequired)
            {
                // Marshal the call to the UI thread
                this.Invoke(new Action(ShowWaitingLabel));
                return;
            }

            labelWait.Visible = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The report key box, asset search box and asset class list overlap near (24,125); three
        /// labels share (21,100).
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkFlowReports));
            this.lblWorkFlows = new Label();
            this.cbWorkFlows = new ComboBox();
            this.gbfields = new GroupBox();
            this.cbAccountPicker = new ComboBox();
            this.btnAccountSearch = new Button();
            this.txtAccountSearchTerm = new TextBox();
            this.label1 = new Label();
            this.cbLimitAccount = new CheckBox();
            this.cbFilters = new ComboBox();
            this.lblFilterOptions = new Label();
            this.txtWorkFlowReport = new TextBox();
            this.lblAssetClass = new Label();
            this.btnSearch = new Button();
            this.txtAssetSearchTerm = new TextBox();
            this.cbAssetClass = new ComboBox();
            this.cbAssetResults = new ComboBox();
            this.lblWorkFlowReport = new Label();
            this.lblAssetByName = new Label();
            this.label2 = new Label();
            this.lblStart = new Label();
            this.btnSaveConfig = new Button();
            this.dtpStartDate = new DateTimePicker();
            this.dtpEndDate = new DateTimePicker();
            this.labelWait = new Label();
            this.gbfields.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWorkFlows
            // 
            this.lblWorkFlows.AutoSize = true;
            this.lblWorkFlows.Location = new Point(34, 21);
            this.lblWorkFlows.Margin = new Padding(4, 0, 4, 0);
            this.lblWorkFlows.Name = "lblWorkFlows";
            this.lblWorkFlows.Size = new Size(111, 17);
            this.lblWorkFlows.TabIndex = 0;
            this.lblWorkFlows.Text = "Work Flow Class";
            // 
            // cbWorkFlows
            // 
            this.cbWorkFlows.BackColor = Color.White;
            this.cbWorkFlows.FormattingEnabled = true;
            this.cbWorkFlows.Location = new Point(37, 42);
            this.cbWorkFlows.Margin = new Padding(4);
            this.cbWorkFlows.Name = "cbWorkFlows";
            this.cbWorkFlows.Size = new Size(247, 24);
            this.cbWorkFlows.TabIndex = 1;
            // 
            // gbfields
            // 
            this.gbfields.Controls.Add(this.cbAccountPicker);
            this.gbfields.Controls.Add(this.btnAccountSearch);
            this.gbfields.Controls.Add(this.txtAccountSearchTerm);
            this.gbfields.Controls.Add(this.label1);
            this.gbfields.Controls.Add(this.cbLimitAccount);
            this.gbfields.Controls.Add(this.cbFilters);
            this.gbfields.Controls.Add(this.lblFilterOptions);
            this.gbfields.Controls.Add(this.txtWorkFlowReport);
            this.gbfields.Controls.Add(this.lblAssetClass);
            this.gbfields.Controls.Add(this.btnSearch);
            this.gbfields.Controls.Add(this.txtAssetSearchTerm);
            this.gbfields.Controls.Add(this.cbAssetClass);
            this.gbfields.Controls.Add(this.cbAssetResults);
            this.gbfields.Controls.Add(this.lblWorkFlowReport);
            this.gbfields.Controls.Add(this.lblAssetByName);
            this.gbfields.Location = new Point(13, 93);
            this.gbfields.Margin = new Padding(4);
            this.gbfields.Name = "gbfields";
            this.gbfields.Padding = new Padding(4);
            this.gbfields.Size = new Size(290, 328);
            this.gbfields.TabIndex = 2;
            this.gbfields.TabStop = false;
            this.gbfields.Text = "Filter work by";
            // 
            // cbAccountPicker
            // 
            this.cbAccountPicker.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAccountPicker.Enabled = false;
            this.cbAccountPicker.FormattingEnabled = true;
            this.cbAccountPicker.Location = new Point(24, 289);
            this.cbAccountPicker.Margin = new Padding(4);
            this.cbAccountPicker.Name = "cbAccountPicker";
            this.cbAccountPicker.Size = new Size(247, 24);
            this.cbAccountPicker.TabIndex = 27;
            // 
            // btnAccountSearch
            // 
            this.btnAccountSearch.Enabled = false;
            this.btnAccountSearch.Image = (Image)resources.GetObject("btnAccountSearch.Image");
            this.btnAccountSearch.Location = new Point(239, 245);
            this.btnAccountSearch.Margin = new Padding(4);
            this.btnAccountSearch.Name = "btnAccountSearch";
            this.btnAccountSearch.Size = new Size(33, 36);
            this.btnAccountSearch.TabIndex = 26;
            this.btnAccountSearch.UseVisualStyleBackColor = true;
            this.btnAccountSearch.Click += new EventHandler(this.btnAccountSearch_Click);
            // 
            // txtAccountSearchTerm
            // 
            this.txtAccountSearchTerm.Enabled = false;
            this.txtAccountSearchTerm.Location = new Point(24, 251);
            this.txtAccountSearchTerm.Margin = new Padding(4);
            this.txtAccountSearchTerm.Name = "txtAccountSearchTerm";
            this.txtAccountSearchTerm.Size = new Size(220, 23);
            this.txtAccountSearchTerm.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(21, 230);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(108, 17);
            this.label1.TabIndex = 24;
            this.label1.Text = "Account Search";
            // 
            // cbLimitAccount
            // 
            this.cbLimitAccount.AutoSize = true;
            this.cbLimitAccount.Location = new Point(24, 198);
            this.cbLimitAccount.Margin = new Padding(4);
            this.cbLimitAccount.Name = "cbLimitAccount";
            this.cbLimitAccount.Size = new Size(221, 21);
            this.cbLimitAccount.TabIndex = 23;
            this.cbLimitAccount.Text = "Limit data to a specific account";
            this.cbLimitAccount.UseVisualStyleBackColor = true;
            this.cbLimitAccount.CheckedChanged += new EventHandler(this.cbLimitAccount_CheckedChanged);
            // 
            // cbFilters
            // 
            this.cbFilters.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFilters.FormattingEnabled = true;
            this.cbFilters.Location = new Point(24, 51);
            this.cbFilters.Margin = new Padding(4);
            this.cbFilters.Name = "cbFilters";
            this.cbFilters.Size = new Size(247, 24);
            this.cbFilters.TabIndex = 3;
            this.cbFilters.SelectedIndexChanged += new EventHandler(this.cbFilters_SelectedIndexChanged);
            // 
            // lblFilterOptions
            // 
            this.lblFilterOptions.AutoSize = true;
            this.lblFilterOptions.Location = new Point(21, 30);
            this.lblFilterOptions.Margin = new Padding(4, 0, 4, 0);
            this.lblFilterOptions.Name = "lblFilterOptions";
            this.lblFilterOptions.Size = new Size(57, 17);
            this.lblFilterOptions.TabIndex = 0;
            this.lblFilterOptions.Text = "Options";
            // 
            // txtWorkFlowReport
            // 
            this.txtWorkFlowReport.Location = new Point(24, 125);
            this.txtWorkFlowReport.Name = "txtWorkFlowReport";
            this.txtWorkFlowReport.Size = new Size(247, 23);
            this.txtWorkFlowReport.TabIndex = 29;
            // 
            // lblAssetClass
            // 
            this.lblAssetClass.AutoSize = true;
            this.lblAssetClass.Location = new Point(21, 100);
            this.lblAssetClass.Margin = new Padding(4, 0, 4, 0);
            this.lblAssetClass.Name = "lblAssetClass";
            this.lblAssetClass.Size = new Size(81, 17);
            this.lblAssetClass.TabIndex = 30;
            this.lblAssetClass.Text = "Asset Class";
            // 
            // btnSearch
            // 
            this.btnSearch.Image = (Image)resources.GetObject("btnSearch.Image");
            this.btnSearch.Location = new Point(239, 118);
            this.btnSearch.Margin = new Padding(4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(33, 36);
            this.btnSearch.TabIndex = 21;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // txtAssetSearchTerm
            // 
            this.txtAssetSearchTerm.Location = new Point(24, 125);
            this.txtAssetSearchTerm.Margin = new Padding(4);
            this.txtAssetSearchTerm.Name = "txtAssetSearchTerm";
            this.txtAssetSearchTerm.Size = new Size(220, 23);
            this.txtAssetSearchTerm.TabIndex = 13;
            this.txtAssetSearchTerm.Enter += new EventHandler(this.txtSearchTerm_Enter);
            this.txtAssetSearchTerm.Leave += new EventHandler(this.txtSearchTerm_Leave);
            // 
            // cbAssetClass
            // 
            this.cbAssetClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAssetClass.FormattingEnabled = true;
            this.cbAssetClass.Location = new Point(24, 121);
            this.cbAssetClass.Margin = new Padding(4);
            this.cbAssetClass.Name = "cbAssetClass";
            this.cbAssetClass.Size = new Size(247, 24);
            this.cbAssetClass.TabIndex = 31;
            // 
            // cbAssetResults
            // 
            this.cbAssetResults.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAssetResults.FormattingEnabled = true;
            this.cbAssetResults.Location = new Point(24, 162);
            this.cbAssetResults.Margin = new Padding(4);
            this.cbAssetResults.Name = "cbAssetResults";
            this.cbAssetResults.Size = new Size(247, 24);
            this.cbAssetResults.TabIndex = 22;
            // 
            // lblWorkFlowReport
            // 
            this.lblWorkFlowReport.AutoSize = true;
            this.lblWorkFlowReport.Location = new Point(21, 100);
            this.lblWorkFlowReport.Name = "lblWorkFlowReport";
            this.lblWorkFlowReport.Size = new Size(116, 17);
            this.lblWorkFlowReport.TabIndex = 28;
            this.lblWorkFlowReport.Text = "WorkFlow Report";
            // 
            // lblAssetByName
            // 
            this.lblAssetByName.AutoSize = true;
            this.lblAssetByName.Location = new Point(21, 100);
            this.lblAssetByName.Margin = new Padding(4, 0, 4, 0);
            this.lblAssetByName.Name = "lblAssetByName";
            this.lblAssetByName.Size = new Size(92, 17);
            this.lblAssetByName.TabIndex = 4;
            this.lblAssetByName.Text = "Asset Search";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(320, 200);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(67, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "End Date";
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new Point(320, 123);
            this.lblStart.Margin = new Padding(4, 0, 4, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new Size(72, 17);
            this.lblStart.TabIndex = 6;
            this.lblStart.Text = "Start Date";
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new Point(323, 270);
            this.btnSaveConfig.Margin = new Padding(4);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new Size(167, 49);
            this.btnSaveConfig.TabIndex = 9;
            this.btnSaveConfig.Text = "Save Config";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new EventHandler(this.btnGetData_Click);
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.CustomFormat = "MM'/'dd'/'yyyy hh':'mm tt";
            this.dtpStartDate.Format = DateTimePickerFormat.Custom;
            this.dtpStartDate.Location = new Point(323, 149);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new Size(167, 23);
            this.dtpStartDate.TabIndex = 12;
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.CustomFormat = "MM'/'dd'/'yyyy hh':'mm tt";
            this.dtpEndDate.Format = DateTimePickerFormat.Custom;
            this.dtpEndDate.Location = new Point(324, 220);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new Size(167, 23);
            this.dtpEndDate.TabIndex = 13;
            // 
            // labelWait
            // 
            this.labelWait.AutoSize = true;
            this.labelWait.Location = new Point(23, 433);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new Size(501, 17);
            this.labelWait.TabIndex = 14;
            this.labelWait.Text = "It is taking longer than expected to retreive your workflow reports.  Please wait.";
            this.labelWait.TextAlign = ContentAlignment.MiddleCenter;
            this.labelWait.Visible = false;
            // 
            // WorkFlowReports
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(527, 459);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.btnSaveConfig);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.gbfields);
            this.Controls.Add(this.cbWorkFlows);
            this.Controls.Add(this.lblWorkFlows);
            this.Font = new Font("Microsoft Sans Serif", 10F);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkFlowReports";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "WelraLix API";
            this.gbfields.ResumeLayout(false);
            this.gbfields.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
