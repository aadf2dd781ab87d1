/*
 * A Windows Forms dialog lets the user pick an account and an asset class for two Excel cells. The
 * constructor binds each combo box to its option list and preselects the entry whose Value matches
 * the cell's current text. It then wires the Done button through a lambda that carries both cells.
 * On Done, each selected option's Value is written back to its cell and the form closes. The two
 * option classes supply the shown text and the ID bound as each combo's value member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    public class PickAccountAssetClass : Form
    {
        private Label lblAccount;
        private Label lblAssetClass;
        private ComboBox cmbPickAccount;
        private ComboBox cmbPickAssetClass;
        private Button btnDone;
        /// <summary>
        /// Nothing in this form assigns a container here, so Dispose skips it while it stays null.
        /// </summary>
        private IContainer components = null;

        public PickAccountAssetClass(Excel.Range Accountcell, Excel.Range AssetClasscell, List<AccountDropDownOptions> accountOptions, List<AssetClassDropDownOptions> assetclassOptions)
        {
            InitializeComponent();
            this.Text = "Choose AssetClass and Account";

            cmbPickAccount.DataSource = accountOptions;
            cmbPickAccount.DisplayMember = "Value";
            cmbPickAccount.ValueMember = "ID";
            cmbPickAccount.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

            // Value2 is turned into a string so an empty or blank cell takes the first branch.
            dynamic cellText = Convert.ToString(Accountcell.Value2);
            if (string.IsNullOrEmpty(cellText))
            {
                // Index 0 needs a non-empty option list, because setting it on an empty list
                // throws.
                cmbPickAccount.SelectedIndex = 0;
            }
            else
            {
                for (int i = 0; i < accountOptions.Count; i++)
                {
                    // The match is exact and case-sensitive. If no option matches, the selection
                    // left by binding the list stays in place.
                    if (cellText == accountOptions[i].Value)
                    {
                        cmbPickAccount.SelectedIndex = i;
                        break;
                    }
                        
                }

            }
            int AccountIndex = cmbPickAccount.SelectedIndex;

            cmbPickAssetClass.DataSource = assetclassOptions;
            cmbPickAssetClass.DisplayMember = "Value";
            cmbPickAssetClass.ValueMember = "ID";

            // cellText is reused here, with the same matching rules as the account cell.
            cellText = Convert.ToString(AssetClasscell.Value2);
            if (string.IsNullOrEmpty(cellText))
            {
                cmbPickAssetClass.SelectedIndex = 0;
            }
            else
            {
                for(int i = 0; i < assetclassOptions.Count; i++)
                {
                    if(cellText == assetclassOptions[i].Value)
                    {
                        cmbPickAssetClass.SelectedIndex = i;
                        break;
                    }
                }
            }
            int AssetClassindex = cmbPickAssetClass.SelectedIndex;

            // The lambda captures both ranges, so Done writes to the same cells the dialog was
            // opened for.
            btnDone.Click += (sender, e) => btnDone_Click(sender, e, Accountcell, AssetClasscell, AccountIndex, AssetClassindex);
        }

        void btnDone_Click(object sender, EventArgs e, Excel.Range accountcell, Excel.Range assetClasscell, int accountIndex, int assetClassindex)
        {
            AccountDropDownOptions selacc = (AccountDropDownOptions)cmbPickAccount.SelectedItem;
            if (selacc != null)
            {
                // The cell is written only when this comparison reports a difference.
                if(accountcell.Value2 != selacc.Value)
                { 
                accountcell.Value2 = selacc.Value;
                }
            }

            AssetClassDropDownOptions selac = (AssetClassDropDownOptions)cmbPickAssetClass.SelectedItem;
            if(selac != null)
            {
                if(assetClasscell.Value2 != selac.Value)
                {
                    assetClasscell.Value2 = selac.Value;
                }
            }
            // Closing comes after both writes, so every chosen value reaches its cell before the
            // dialog goes away.
            this.Close();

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
        /// This sets up fixed positions, tab order and a form with no control box, which leaves
        /// Done as the only button that closes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAccount = new Label();
            this.lblAssetClass = new Label();
            this.cmbPickAccount = new ComboBox();
            this.cmbPickAssetClass = new ComboBox();
            this.btnDone = new Button();
            this.SuspendLayout();

            this.lblAccount.AutoSize = true;
            this.lblAccount.Location = new Point(21, 23);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new Size(50, 13);
            this.lblAccount.TabIndex = 0;
            this.lblAccount.Text = "Account:";

            this.lblAssetClass.AutoSize = true;
            this.lblAssetClass.Location = new Point(21, 73);
            this.lblAssetClass.Name = "lblAssetClass";
            this.lblAssetClass.Size = new Size(61, 13);
            this.lblAssetClass.TabIndex = 2;
            this.lblAssetClass.Text = "AssetClass:";

            this.cmbPickAccount.FormattingEnabled = true;
            this.cmbPickAccount.Location = new Point(24, 39);
            this.cmbPickAccount.Name = "cmbPickAccount";
            this.cmbPickAccount.Size = new Size(196, 21);
            this.cmbPickAccount.TabIndex = 4;

            this.cmbPickAssetClass.FormattingEnabled = true;
            this.cmbPickAssetClass.Location = new Point(24, 89);
            this.cmbPickAssetClass.Name = "cmbPickAssetClass";
            this.cmbPickAssetClass.Size = new Size(196, 21);
            this.cmbPickAssetClass.TabIndex = 5;

            this.btnDone.Location = new Point(145, 128);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new Size(75, 23);
            this.btnDone.TabIndex = 6;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(267, 161);
            this.ControlBox = false;
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.cmbPickAssetClass);
            this.Controls.Add(this.cmbPickAccount);
            this.Controls.Add(this.lblAssetClass);
            this.Controls.Add(this.lblAccount);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PickAccountAssetClass";
            this.Text = "PickAccountAssetClass";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// ID is an int here but a Guid for accounts; each combo reads it as its value member.
    /// </summary>
    public class AssetClassDropDownOptions
    {
        public string Value { get; set; }
        public int ID { get; set; }
    }
    public class AccountDropDownOptions
    {
        public string Value { get; set; }
        public Guid ID { get; set; }
    }
}
