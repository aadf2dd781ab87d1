/*
 * A Windows Forms control that searches accounts one page at a time and lets the user move chosen
 * accounts from an assignable list into an assigned list. The search term, page number, a page
 * size of 20 and the include-child flag go to AddInManager.GetAccountsByTerm, and a successful
 * JSON reply refills the left list, the page labels and the paging buttons. Progress, status text
 * and completion are raised through the events declared in the designer part, and the host
 * application's status bar is set as well. The fields _accountpage and _accountPages hold the
 * current page and the total page count across searches and paging clicks.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Windows.Forms;
using UserControls.ExcelAddIn;
using WelraLix.ExcelAddIn;
using WelraLix.ExcelAddIn.Models;

namespace UserControls.ExcelAddIn
{
    public partial class AccountsMultiselectUC : UserControl
    {
        public AccountsMultiselectUC()
        {
            InitializeComponent();
            LoadTranslation();

            // With _accountpage at 1 the test _accountpage > 1 is false, so both paging buttons
            // start disabled until a search sets them.
            this.btnAccPrev.Enabled = _accountpage > 1 && _accountpage < _accountPages;
            this.btnAccNext.Enabled = _accountpage > 1 && _accountpage < _accountPages;

            // Fills the empty box with a translated light grey hint; the Enter and Leave handlers
            // swap it for real input and back.
            if(this.txtAccountsSearchTerm.Text == "")
            {
                this.txtAccountsSearchTerm.Text = AddInManager.GetTranslated("Search Accounts");
                this.txtAccountsSearchTerm.ForeColor = Color.LightGray;
            }
        }

        private void LoadTranslation()
        {
            // Texts are translated only when AddInManager reports a valid token; otherwise the
            // designer's English texts stay.
            if (AddInManager.HaveValidateToken())
            {
                this.btnAccountSearch.Text = AddInManager.GetTranslated("Search");
                this.cbIncludeChild.Text = AddInManager.GetTranslated("Include Child Accounts");
                this.gbAccounts.Text = AddInManager.GetTranslated("Accounts");
                OnStatusBarChanged?.Invoke(AddInManager.GetTranslated("Ready"));
            }
        }

        private void AccountsSearch(int page)
        {
            // Call accounts
            if (string.IsNullOrEmpty(txtAccountsSearchTerm.Text))
            {
                MessageBox.Show("Please enter some search term.", "Validation", MessageBoxButtons.OK);
                return;
            }
            // While the box still shows the hint, the search runs with an empty term instead of
            // the hint text.
            string term = txtAccountsSearchTerm.Text == AddInManager.GetTranslated("Search Accounts") ? string.Empty : txtAccountsSearchTerm.Text;
            var json = AddInManager.GetAccountsByTerm(term, page, 20, this.cbIncludeChild.Checked);
            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Accounts loading") + "..";
            OnStatusBarChanged?.Invoke(AddInManager.GetTranslated("Accounts loading") + "..");

            // The reply is read first only for its Success flag; on failure the list and page
            // labels keep their old contents, but the status bar is still reset and the finished
            // event still fires.
            var serviceResponse = JsonConvert.DeserializeObject<ServiceValidateResponse>(json);
            if (serviceResponse.Success)
            {
                var accountsResponse = JsonConvert.DeserializeObject<AccountsResponse>(json.ToString());
                // The list and page count always follow this page, so zero results show an empty
                // list.
                this.lbAssignableAccounts.Items.Clear();
                _accountPages = accountsResponse.body.Pages;
                if (accountsResponse.body.Accounts.Count > 0)
                {
                    // The progress event is raised once with only the maximum, then once per
                    // account with a value counting from 1 up to the maximum.
                    int max = accountsResponse.body.Accounts.Count;
                    OnProgressBarChanged?.Invoke(max);
                    var startTime = DateTime.UtcNow;
                    int value = 1;
                    foreach(Account acc in accountsResponse.body.Accounts)
                    {
                        // Owner-draw variable mode makes the MeasureItem and DrawItem handlers
                        // size and paint each row from CustomText, for example "42_Main" for
                        // account ID 42 named Main.
                        lbAssignableAccounts.DrawMode = DrawMode.OwnerDrawVariable;
                        acc.CustomText = $"{acc.AccountID}_{acc.Name}";
                        lbAssignableAccounts.Items.Insert(lbAssignableAccounts.Items.Count, acc);
                        lbAssignableAccounts.DisplayMember = "CustomText";
                        lbAssignableAccounts.ValueMember = "Key";

                        OnProgressBarChanged?.Invoke(max, value);
                        value++;
                    }

                    var duration = (DateTime.UtcNow - startTime).TotalMilliseconds;
                    OnStatusBarChanged?.Invoke($"{AddInManager.GetTranslated("Search complete with")} {max} {AddInManager.GetTranslated("results in")} {duration} ms");

                    AddInManager.Wait(2000);
                }

                lblAccountPage1.Text = page.ToString();
                lblAccountPage2.Text = _accountPages.ToString();
                // Next is enabled only when pages remain after this one: on page 2 of 3 both
                // buttons are enabled, on page 3 of 3 Next is off, and with 0 or 1 pages Next is
                // always off.
                btnAccNext.Enabled = page == _accountPages || _accountPages <= 1 ? false : true;
                btnAccPrev.Enabled = page <= 1 ? false : true;
            }

            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Ready");
            OnAccountSearchFinished?.Invoke();
        }

        private void btnAccountSearch_Click(object sender, EventArgs e)
        {
            // A new search always restarts at the first page.
            _accountpage = 1;
            AccountsSearch(_accountpage); 
        }

        private void btnAddAssignedAccount_Click(object sender, EventArgs e)
        {
            // Both transfer buttons pass the two lists in the same order to
            // AddInManager.MoveOrRemoveItem; the removal call passes false as the extra argument.
            if (lbAssignableAccounts.SelectedItems.Count > 0)
            {
                AddInManager.MoveOrRemoveItem(lbAssignableAccounts, lbAssignedAccounts);
            }
        }

        private void btnRemoveAssignedAccount_Click(object sender, EventArgs e)
        {
            if (lbAssignedAccounts.SelectedItems.Count > 0)
            {
                AddInManager.MoveOrRemoveItem(lbAssignableAccounts, lbAssignedAccounts, false);
            }
        }

        private void lbAssignableAccounts_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Background and focus are drawn before the index check, so even an index of -1 gets a
            // cleared row.
            e.DrawBackground();

            e.DrawFocusRectangle();

            if (e.Index < 0 || e.Index >= this.lbAssignableAccounts.Items.Count)
                return;

            Account acc = (Account)this.lbAssignableAccounts.Items[e.Index];

            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(acc.CustomText, e.Font, brush, e.Bounds);
        }

        private void lbAssignableAccounts_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            Account acc = (Account)this.lbAssignableAccounts.Items[e.Index];

            // The height comes from the text measured within the list width, so a long CustomText
            // wraps and makes a taller row.
            e.ItemHeight = (int)e.Graphics.MeasureString(acc.CustomText, this.lbAssignableAccounts.Font,
                    lbAssignableAccounts.Width).Height;
        }

        private void lbAssignedAccounts_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            Account acc = (Account)this.lbAssignedAccounts.Items[e.Index];

            e.ItemHeight = (int)e.Graphics.MeasureString(acc.CustomText, this.lbAssignedAccounts.Font,
                    lbAssignedAccounts.Width).Height;
        }

        private void lbAssignedAccounts_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            e.DrawFocusRectangle();

            if (e.Index < 0 || e.Index >= this.lbAssignedAccounts.Items.Count)
                return;

            Account acc = (Account)this.lbAssignedAccounts.Items[e.Index];

            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(acc.CustomText, e.Font, brush, e.Bounds);
        }

        private void txtAccountsSearchTerm_Enter(object sender, EventArgs e)
        {
            // Only the hint is cleared on focus; a term the user typed stays.
            if(txtAccountsSearchTerm.Text == AddInManager.GetTranslated("Search Accounts"))
            {
                txtAccountsSearchTerm.Text = "";
                txtAccountsSearchTerm.ForeColor = Color.Black;
            }
        }

        private void txtAccountsSearchTerm_Leave(object sender, EventArgs e)
        {
            // Leaving the box empty puts the hint back.
            if(txtAccountsSearchTerm.Text == "")
            {
                txtAccountsSearchTerm.Text = AddInManager.GetTranslated("Search Accounts");
                txtAccountsSearchTerm.ForeColor = Color.LightGray;
            }
        }

        private void btnAccNext_Click(object sender, EventArgs e)
        {
            HandleSearchButtons("Next");
        }

        private void btnAccPrev_Click(object sender, EventArgs e)
        {
            HandleSearchButtons("Prev");
        }

        /// <summary>
        /// The buttons are first set from the page before the move, and a successful AccountsSearch
        /// sets them again for the new page. Prev only steps down from page 2 or more and Next only
        /// steps up while below _accountPages, so on page 3 of 3 Next does nothing. _accountpage
        /// changes before the search runs, whether or not the reply succeeds.
        /// </summary>
        private void HandleSearchButtons(string action) 
        {
            btnAccNext.Enabled = _accountpage == _accountPages || _accountpage >= _accountPages ? false : true;
            btnAccPrev.Enabled = _accountpage <= 1 ? false : true;
            if (action == "Prev")
            {
                if (_accountpage > 1)
                {
                    _accountpage--;
                    AccountsSearch(_accountpage);
                }
            }
            else 
            {
                if (_accountpage < _accountPages)
                {
                    _accountpage++;
                    AccountsSearch(_accountpage);
                }
            }
        }
    }
}
