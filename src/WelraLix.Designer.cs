namespace WelraLix.ExcelAddIn
{
    partial class WelraLix : Microsoft.Office.Tools.Ribbon.RibbonBase
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public WelraLix()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelraLix));
            this.tbExcel = this.Factory.CreateRibbonTab();
            this.grpAuth = this.Factory.CreateRibbonGroup();
            this.txtUser = this.Factory.CreateRibbonEditBox();
            this.txtPassword = this.Factory.CreateRibbonEditBox();
            this.btnAuth = this.Factory.CreateRibbonButton();
            this.grpSample = this.Factory.CreateRibbonGroup();
            this.btnSampleAdd = this.Factory.CreateRibbonButton();
            this.grpUcReports = this.Factory.CreateRibbonGroup();
            this.btnUcReports = this.Factory.CreateRibbonButton();
            this.btnCurrentSheet = this.Factory.CreateRibbonButton();
            this.btnRefreshAllReports = this.Factory.CreateRibbonButton();
            this.grpAssets = this.Factory.CreateRibbonGroup();
            this.btnAddUpdateGetAssetData = this.Factory.CreateRibbonButton();
            this.btnAddAsset = this.Factory.CreateRibbonButton();
            this.btnValidate = this.Factory.CreateRibbonButton();
            this.btnSubmitChanges = this.Factory.CreateRibbonButton();
            this.chkTrackChanges = this.Factory.CreateRibbonCheckBox();
            this.grpLogOff = this.Factory.CreateRibbonGroup();
            this.btnLogOut = this.Factory.CreateRibbonButton();
            this.btnCleanSheet = this.Factory.CreateRibbonButton();
            this.gpHelp = this.Factory.CreateRibbonGroup();
            this.btnHelp = this.Factory.CreateRibbonButton();
            this.lbUpdates = this.Factory.CreateRibbonLabel();
            this.tbExcel.SuspendLayout();
            this.grpAuth.SuspendLayout();
            this.grpSample.SuspendLayout();
            this.grpUcReports.SuspendLayout();
            this.grpAssets.SuspendLayout();
            this.grpLogOff.SuspendLayout();
            this.gpHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbExcel
            // 
            this.tbExcel.Groups.Add(this.grpAuth);
            this.tbExcel.Groups.Add(this.grpSample);
            this.tbExcel.Groups.Add(this.grpUcReports);
            this.tbExcel.Groups.Add(this.grpAssets);
            this.tbExcel.Groups.Add(this.grpLogOff);
            this.tbExcel.Groups.Add(this.gpHelp);
            this.tbExcel.Label = "Mobil Serv";
            this.tbExcel.Name = "tbExcel";
            // 
            // grpAuth
            // 
            this.grpAuth.Items.Add(this.txtUser);
            this.grpAuth.Items.Add(this.txtPassword);
            this.grpAuth.Items.Add(this.btnAuth);
            this.grpAuth.Label = "Welcome";
            this.grpAuth.Name = "grpAuth";
            // 
            // txtUser
            // 
            this.txtUser.Label = "Username";
            this.txtUser.Name = "txtUser";
            this.txtUser.SizeString = "WWWWWWWWWWWWW";
            this.txtUser.Text = null;
            this.txtUser.Visible = false;
            // 
            // txtPassword
            // 
            this.txtPassword.Label = "Password";
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.SizeString = "WWWWWWWWWWWWW";
            this.txtPassword.Text = null;
            this.txtPassword.Visible = false;
            this.txtPassword.TextChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.txtPassword_TextChanged);
            // 
            // btnAuth
            // 
            this.btnAuth.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAuth.Image = ((System.Drawing.Image)(resources.GetObject("btnAuth.Image")));
            this.btnAuth.Label = "Login";
            this.btnAuth.Name = "btnAuth";
            this.btnAuth.ShowImage = true;
            this.btnAuth.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAuth_Click);
            // 
            // grpSample
            // 
            this.grpSample.Items.Add(this.btnSampleAdd);
            this.grpSample.Label = "Sample Data";
            this.grpSample.Name = "grpSample";
            this.grpSample.Visible = false;
            // 
            // btnSampleAdd
            // 
            this.btnSampleAdd.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnSampleAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnSampleAdd.Image")));
            this.btnSampleAdd.Label = "Get Data";
            this.btnSampleAdd.Name = "btnSampleAdd";
            this.btnSampleAdd.ShowImage = true;
            this.btnSampleAdd.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnSampleAdd_Click);
            // 
            // grpUcReports
            // 
            this.grpUcReports.Items.Add(this.btnUcReports);
            this.grpUcReports.Items.Add(this.btnCurrentSheet);
            this.grpUcReports.Items.Add(this.btnRefreshAllReports);
            this.grpUcReports.Label = "WorkFlow Reports";
            this.grpUcReports.Name = "grpUcReports";
            this.grpUcReports.Visible = false;
            // 
            // btnUcReports
            // 
            this.btnUcReports.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnUcReports.Image = ((System.Drawing.Image)(resources.GetObject("btnUcReports.Image")));
            this.btnUcReports.Label = "Add Data";
            this.btnUcReports.Name = "btnUcReports";
            this.btnUcReports.ShowImage = true;
            this.btnUcReports.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnUcReports_Click);
            // 
            // btnCurrentSheet
            // 
            this.btnCurrentSheet.Image = ((System.Drawing.Image)(resources.GetObject("btnCurrentSheet.Image")));
            this.btnCurrentSheet.Label = "Refresh Current Sheet";
            this.btnCurrentSheet.Name = "btnCurrentSheet";
            this.btnCurrentSheet.ShowImage = true;
            this.btnCurrentSheet.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCurrentSheet_Click);
            // 
            // btnRefreshAllReports
            // 
            this.btnRefreshAllReports.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshAllReports.Image")));
            this.btnRefreshAllReports.Label = "Refresh all sheets";
            this.btnRefreshAllReports.Name = "btnRefreshAllReports";
            this.btnRefreshAllReports.ShowImage = true;
            this.btnRefreshAllReports.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRefreshAllReports_Click);
            // 
            // grpAssets
            // 
            this.grpAssets.Items.Add(this.btnAddUpdateGetAssetData);
            this.grpAssets.Items.Add(this.btnAddAsset);
            this.grpAssets.Items.Add(this.btnValidate);
            this.grpAssets.Items.Add(this.btnSubmitChanges);
            this.grpAssets.Items.Add(this.chkTrackChanges);
            this.grpAssets.Label = "Assets";
            this.grpAssets.Name = "grpAssets";
            // 
            // btnAddUpdateGetAssetData
            // 
            this.btnAddUpdateGetAssetData.Image = ((System.Drawing.Image)(resources.GetObject("btnAddUpdateGetAssetData.Image")));
            this.btnAddUpdateGetAssetData.Label = "Get Assets";
            this.btnAddUpdateGetAssetData.Name = "btnAddUpdateGetAssetData";
            this.btnAddUpdateGetAssetData.ShowImage = true;
            this.btnAddUpdateGetAssetData.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAddUpdateGetAssetData_Click);
            // 
            // btnAddAsset
            // 
            this.btnAddAsset.Image = global::WelraLix.ExcelAddIn.Properties.Resources.add_asset;
            this.btnAddAsset.Label = "Add Asset";
            this.btnAddAsset.Name = "btnAddAsset";
            this.btnAddAsset.ShowImage = true;
            this.btnAddAsset.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAddAsset_Click);
            // 
            // btnValidate
            // 
            this.btnValidate.Image = ((System.Drawing.Image)(resources.GetObject("btnValidate.Image")));
            this.btnValidate.Label = "Validate";
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.ShowImage = true;
            this.btnValidate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnValidate_Click_1);
            // 
            // btnSubmitChanges
            // 
            this.btnSubmitChanges.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnSubmitChanges.Image = ((System.Drawing.Image)(resources.GetObject("btnSubmitChanges.Image")));
            this.btnSubmitChanges.Label = "Submit";
            this.btnSubmitChanges.Name = "btnSubmitChanges";
            this.btnSubmitChanges.ShowImage = true;
            this.btnSubmitChanges.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnSubmitChanges_Click);
            // 
            // chkTrackChanges
            // 
            this.chkTrackChanges.Enabled = false;
            this.chkTrackChanges.Label = "checkBox1";
            this.chkTrackChanges.Name = "chkTrackChanges";
            this.chkTrackChanges.Visible = false;            
            // 
            // grpLogOff
            // 
            this.grpLogOff.Items.Add(this.btnLogOut);
            this.grpLogOff.Items.Add(this.btnCleanSheet);
            this.grpLogOff.Label = "Log Out";
            this.grpLogOff.Name = "grpLogOff";
            // 
            // btnLogOut
            // 
            this.btnLogOut.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLogOut.Image = ((System.Drawing.Image)(resources.GetObject("btnLogOut.Image")));
            this.btnLogOut.Label = "User Name";
            this.btnLogOut.Name = "btnLogOut";
            this.btnLogOut.ShowImage = true;
            this.btnLogOut.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLogOut_Click);
            // 
            // btnCleanSheet
            // 
            this.btnCleanSheet.Enabled = false;
            this.btnCleanSheet.Image = global::WelraLix.ExcelAddIn.Properties.Resources.filled_trash;
            this.btnCleanSheet.Label = "Clean Current Sheet";
            this.btnCleanSheet.Name = "btnCleanSheet";
            this.btnCleanSheet.ShowImage = true;
            this.btnCleanSheet.Visible = false;
            this.btnCleanSheet.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCleanSheet_Click);
            // 
            // gpHelp
            // 
            this.gpHelp.Items.Add(this.btnHelp);
            this.gpHelp.Items.Add(this.lbUpdates);
            this.gpHelp.Label = "Help";
            this.gpHelp.Name = "gpHelp";
            this.gpHelp.Visible = false;
            // 
            // btnHelp
            // 
            this.btnHelp.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnHelp.Image = global::WelraLix.ExcelAddIn.Properties.Resources.question_mark;
            this.btnHelp.Label = " ";
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.ShowImage = true;
            this.btnHelp.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHelp_Click);
            // 
            // lbUpdates
            // 
            this.lbUpdates.Label = "A new version of the Mobil Serv Excel Add-In is available for download.";
            this.lbUpdates.Name = "lbUpdates";
            this.lbUpdates.Visible = false;
            // 
            // WelraLix
            // 
            this.Name = "WelraLix";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.tbExcel);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.FenriZo_Load);
            this.tbExcel.ResumeLayout(false);
            this.tbExcel.PerformLayout();
            this.grpAuth.ResumeLayout(false);
            this.grpAuth.PerformLayout();
            this.grpSample.ResumeLayout(false);
            this.grpSample.PerformLayout();
            this.grpUcReports.ResumeLayout(false);
            this.grpUcReports.PerformLayout();
            this.grpAssets.ResumeLayout(false);
            this.grpAssets.PerformLayout();
            this.grpLogOff.ResumeLayout(false);
            this.grpLogOff.PerformLayout();
            this.gpHelp.ResumeLayout(false);
            this.gpHelp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpAuth;
        internal Microsoft.Office.Tools.Ribbon.RibbonEditBox txtUser;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpSample;
        internal Microsoft.Office.Tools.Ribbon.RibbonEditBox txtPassword;
        public Microsoft.Office.Tools.Ribbon.RibbonTab tbExcel;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpUcReports;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpAssets;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpLogOff;
        public string passwordValue;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkTrackChanges;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup gpHelp;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lbUpdates;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAuth;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSampleAdd;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnUcReports;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCurrentSheet;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRefreshAllReports;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAddUpdateGetAssetData;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAddAsset;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnValidate;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSubmitChanges;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLogOut;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCleanSheet;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHelp;
    }

    partial class ThisRibbonCollection
    {
        internal WelraLix WelraLix
        {
            get { return this.GetRibbon<WelraLix>(); }
        }
    }
}
