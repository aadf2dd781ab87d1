/*
 * Lets the user search accounts through AddInManager, page through the results 20 at a time, and
 * write the chosen account's name into the Excel cell the form was opened for. The constructor
 * fills the search box from the cell, or with grey placeholder text when the cell is empty. The
 * Search button resets to page 1, while Next and Prev move `_accountpage` and call
 * `AccountsSearch`. `AccountsSearch` replaces the list, the page labels and the paging buttons
 * after a successful response.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public partial class AccountSingleSelect : Form
    {
        /// <summary>
        /// Target cell; Done writes the selected account's Name here.
        /// </summary>
        private readonly Range _cell;
        /// <summary>
        /// Current 1-based page; `_accountPages` stays 0 until a search succeeds.
        /// </summary>
        private int _accountpage = 1;
        private int _accountPages = 0;
        public AccountSingleSelect(Range cell)
        {
            InitializeComponent();
            _cell = cell;
            txtAccountsSearchTerm.Text = Convert.ToString(cell.Value2);
            LoadTranslation();
            // At construction the page is 1 and the page count is 0, so both paging buttons start
            // disabled.
            btnAccPrev.Enabled = _accountpage > 1 && _accountpage < _accountPages;
            btnAccNext.Enabled = _accountpage > 1 && _accountpage < _accountPages;
            // `AccountsSearch` sends the placeholder text as an empty term.
            if (txtAccountsSearchTerm.Text == "")
            {
                txtAccountsSearchTerm.Text = AddInManager.GetTranslated("Search Accounts");
                txtAccountsSearchTerm.ForeColor = Color.LightGray;
            }
        }

        private void LoadTranslation()
        {
            // Without a valid token, the designer texts stay untranslated.
            if (AddInManager.HaveValidateToken())
            {
                this.btnAccountSearch.Text = AddInManager.GetTranslated("Search");

                //Accounts
                this.gbAccounts.Text = AddInManager.GetTranslated("Accounts");
                // An empty label gets "Ready"; otherwise its current text is translated.
                this.lblStatusBar.Text = AddInManager.GetTranslated(lblStatusBar.Text == "" ? "Ready" : lblStatusBar.Text);
                this.lblStatusLabel1.Text = AddInManager.GetTranslated("Status");

            }
        }

        private void AccountsSearch(int page)
        {
            // Only empty text is rejected here; the placeholder and whitespace pass.
            if (string.IsNullOrEmpty(txtAccountsSearchTerm.Text))
            {
                System.Windows.Forms.MessageBox.Show(AddInManager.GetTranslated("Please enter some search term") + ".",
                                AddInManager.GetTranslated("Validation"),
                                System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }
            var term = txtAccountsSearchTerm.Text == AddInManager.GetTranslated("Search Accounts") ? string.Empty : txtAccountsSearchTerm.Text;
            // The same JSON string is parsed twice: first for Success and ErrorMessage, then as
            // `AccountsResponse` for the body.
            var result = AddInManager.GetAccountsByTerm(term,
                             page, 20, false);
            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Accounts loading") + "..";
            this.lblStatusBar.Text = AddInManager.GetTranslated("Accounts loading") + "..";
            ServiceValidateResponse response = JsonConvert.DeserializeObject<ServiceValidateResponse>(result);

            if (response.Success)
            {
                AccountsResponse ar = JsonConvert.DeserializeObject<AccountsResponse>(result.ToString());
                // The list and the page count always follow this page, so an empty page shows no
                // accounts; the progress bar changes only when the page has accounts.
                lbAccounts.Items.Clear();
                _accountPages = ar.body.Pages;
                if (ar.body.Accounts.Count > 0)
                {
                    // The bar's Value runs from 1 to Count. For example, 20 accounts end with
                    // Value 20 of Maximum 20.
                    accountsLoadStatusBar.Maximum = ar.body.Accounts.Count;

                    DateTime startRun = DateTime.UtcNow;
                    int i = 1;
                    foreach (Account account in ar.body.Accounts)
                    {
                        // Owner-draw mode makes the MeasureItem and DrawItem handlers render
                        // `CustomText`.
                        lbAccounts.DrawMode = DrawMode.OwnerDrawVariable;
                        // For example, AccountID 42 and Name "North" give "42_North".
                        account.CustomText =
                            account.AccountID + "_" +
                            account.Name;
                        lbAccounts.Items.Insert(lbAccounts.Items.Count, account);
                        lbAccounts.DisplayMember = "CustomText";
                        lbAccounts.ValueMember = "Key";
                        accountsLoadStatusBar.Value = i;
                        i++;
                    }
                    double executionTime = (DateTime.UtcNow - startRun).TotalMilliseconds;
                    this.lblStatusBar.Text = $"{AddInManager.GetTranslated("Search complete with")} { accountsLoadStatusBar.Maximum} { AddInManager.GetTranslated("results in")} {executionTime} ms";
                    AddInManager.Wait(2000);
                }
                lblAccountPage1.Text = page.ToString();
                lblAccountPage2.Text = _accountPages.ToString();
                // Next is disabled on the last page and when there is a single page. For example,
                // page 3 of 3, or page 1 of 1.
                btnAccNext.Enabled = page != _accountPages && _accountPages > 1;
                btnAccPrev.Enabled = page > 1;

            }
            else
            {
                // On failure the list and page labels keep their previous contents.
                this.lblStatusBar.Text = AddInManager.GetTranslated("Ready");
                System.Windows.Forms.MessageBox.Show(response.ErrorMessage, "Response", System.Windows.Forms.MessageBoxButtons.OK);
            }
            // Excel's status bar is reset on both branches, but not after the empty-term return.
            Globals.ThisAddIn.Application.StatusBar = (AddInManager.GetTranslated("Ready") ?? "");
        }

        private void btnAccountSearch_Click(object sender, EventArgs e)
        {
            // A new search always starts from the first page.
            _accountpage = 1;
            AccountsSearch(_accountpage);
        }

        private void lbAccounts_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // The item text is drawn from `CustomText` using the state's foreground colour, so
            // selected items stay readable.
            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(((Account)lbAccounts.Items[e.Index]).CustomText, e.Font, brush, e.Bounds);
        }

        private void lbAccounts_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // The text is measured at the list's width, so a long `CustomText` wraps and its item
            // grows taller.
            e.ItemHeight = (int)e.Graphics.MeasureString(((Account)lbAccounts.Items[e.Index]).CustomText, this.lbAccounts.Font, this.lbAccounts.Width).Height;
        }

        private void btnAccNext_Click(object sender, EventArgs e)
        {
            HandleSearchButtons("Next");
        }

        private void btnAccPrev_Click(object sender, EventArgs e)
        {
            HandleSearchButtons("Prev");
        }

        private void HandleSearchButtons(string action)
        {
            // These states use the page before the move; a successful `AccountsSearch` recomputes
            // them afterwards.
            btnAccNext.Enabled = _accountpage != _accountPages && _accountpage < _accountPages;
            btnAccPrev.Enabled = _accountpage > 1;
            if (action == "Prev")
            {
                // This guard keeps the page at 1 or above.
                if (_accountpage > 1)
                {
                    _accountpage--;
                    AccountsSearch(_accountpage);
                }
            }
            else
            {
                // This guard keeps the page at or below the last known page count.
                if (_accountpage < _accountPages)
                {
                    _accountpage++;
                    AccountsSearch(_accountpage);
                }
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Done needs a selected item and writes the account's Name, not `CustomText`, into the
            // cell.
            if (lbAccounts.SelectedItem != null)
            {
                _cell.Value2 = ((Account)lbAccounts.SelectedItem).Name;
                this.Close();
            }
            else
                System.Windows.Forms.MessageBox.Show($"Please, use search to select account");
        }
    }
}
