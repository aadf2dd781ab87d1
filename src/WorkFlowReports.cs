/*
 * Declares the controls of a Windows Forms dialog as private fields of a partial Form class, so
 * every declaration of that class reaches the same control instances. The fields only hold
 * references and start as null until assigned.
 */
namespace WelraLix.ExcelAddIn
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using Newtonsoft.Json;


    public partial class WorkFlowReports : System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts as null, so any code that uses this container has to check for null before using
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblWorkFlows;
        private System.Windows.Forms.ComboBox cbWorkFlows;

        private System.Windows.Forms.GroupBox gbfields;
        private System.Windows.Forms.Label lblFilterOptions;
        private System.Windows.Forms.ComboBox cbFilters;

        private System.Windows.Forms.Label lblAssetByName;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtAssetSearchTerm;
        private System.Windows.Forms.CheckBox cbLimitAccount;
        private System.Windows.Forms.ComboBox cbAssetResults;
        private System.Windows.Forms.Button btnAccountSearch;
        private System.Windows.Forms.TextBox txtAccountSearchTerm;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbAccountPicker;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblStart;

        private System.Windows.Forms.Button btnSaveConfig;

        private System.Windows.Forms.Label lblWorkFlowReport;
        private System.Windows.Forms.TextBox txtWorkFlowReport;

        private System.Windows.Forms.Label lblAssetClass;
        private System.Windows.Forms.ComboBox cbAssetClass;

        /// <summary>
        /// Start and end dates sit in separate pickers, and these declarations put no order between
        /// them.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.DateTimePicker dtpEndDate;

        /// <summary>
        /// Unlike the other controls this label is public, so code outside the class can reach it
        /// directly.
        /// </summary>
        public System.Windows.Forms.Label labelWait;
    }
}
