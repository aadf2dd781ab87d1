/*
 * Drives the filter section of the WorkFlowReports form: a filter dropdown decides which search
 * controls are visible, and the asset class, workflow, account and asset lists are filled from API
 * JSON read with Newtonsoft.Json. LoadFilters seeds the filter choices and applies the "None"
 * layout, and later selection changes go through the same FiltersLoad switch. The account and
 * asset searches parse each response twice, first as ServiceValidateResponse for Success and
 * ErrorMessage, then as the typed result, and add each returned object to a combo box. The asset
 * search box shows a "Search term" placeholder that the Enter and Leave handlers swap in and out,
 * and the asset search rejects it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using WelraLix.ExcelAddIn.Models;
using Newtonsoft.Json;
using Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    public partial class WorkFlowReports : Form
    {
        #region Load Actions
        /// <summary>
        /// Load the Drop down with filter option values
        /// </summary>
        private void LoadFilters()
        {
            cbFilters.Items.Clear();
            cbFilters.Items.Add("None");
            cbFilters.Items.Add("Asset Class");
            cbFilters.Items.Add("Asset");
            cbFilters.Items.Add("WorkFlow Report");
            // The item set here must match one of the strings added above, because FiltersLoad
            // compares against these exact literals.
            cbFilters.SelectedItem = "None";
            // Calling FiltersLoad directly applies the "None" layout, so every filter-specific
            // control starts hidden.
            this.FiltersLoad("None");
        }
        /// <summary>
        /// Load the Drop down with WorkFlow types
        /// </summary>
        private void LoadWorkFlows()
        {
            this.cbWorkFlows.DropDownStyle = ComboBoxStyle.DropDownList;

            //List all work flows
            String fullUrl = Constants.Environment + "workflow/getworkflows";

            // The stored token is passed with the request, and the raw JSON string is deserialized
            // into a list of ID/Value pairs.
            var response = AddInManager.APIGetInvoke(fullUrl, Properties.Settings.Default.Token);
            List<ClassObject> apiResponse = JsonConvert.DeserializeObject<List<ClassObject>>(response);
            List<ClassObject> workFLowResult = new List<ClassObject>();
            // A "None" entry with ID 0 goes in first so it sits at index 0. For example, two
            // workflows from the API give a three-item list with "None" on top.
            workFLowResult.Add(new ClassObject() { ID = 0, Value = "None" });
            workFLowResult.AddRange(apiResponse);
            this.cbWorkFlows.Items.Clear();
            // The list is bound through a BindingSource, and DisplayMember and ValueMember then
            // make the combo show Value while SelectedValue returns ID.
            this.cbWorkFlows.DataSource = new BindingSource(workFLowResult, null);
            this.cbWorkFlows.DisplayMember = "Value";
            this.cbWorkFlows.ValueMember = "ID";
        }
        /// <summary>
        /// Limit the account checkbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbLimitAccount_CheckedChanged(object sender, EventArgs e)
        {
            // The search box, picker and search button are enabled only while the checkbox is
            // checked.
            this.txtAccountSearchTerm.Enabled = cbLimitAccount.Checked;
            this.cbAccountPicker.Enabled = cbLimitAccount.Checked;
            this.btnAccountSearch.Enabled = cbLimitAccount.Checked;

            // Unchecking clears the picker so no earlier results remain, but the typed search term
            // is kept.
            if (!cbLimitAccount.Checked)
            {
                // Clear the search box of all results
                this.cbAccountPicker.Items.Clear();
            }
        }
        #endregion
        /// <summary>
        /// Filter changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbFilters_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast works because LoadFilters adds only strings to cbFilters.
            this.FiltersLoad((string)cbFilters.SelectedItem);
        }
        /// <summary>
        /// To load the filter controls
        /// </summary>
        /// <param name="filterSelection"></param>
        public void FiltersLoad(string filterSelection)
        {
            // Every case sets the visibility of the same group of controls, so moving between
            // filters never leaves a control from the previous filter on screen. The default case
            // covers "None" and any other value.
            switch (filterSelection)
            {
                case "Asset Class":
                    txtAssetSearchTerm.Visible = false;
                    btnSearch.Visible = false;
                    // DataSource is set to null before Items.Clear because WinForms does not allow
                    // the item list of a data-bound combo box to be changed.
                    cbAssetResults.DataSource = null;
                    cbAssetResults.Items.Clear();
                    cbAssetResults.Visible = false;
                    txtWorkFlowReport.Visible = false;
                    txtAssetSearchTerm.Text = string.Empty;
                    // The asset class list is fetched again each time this filter is chosen.
                    LoadAssetClass();
                    cbAssetClass.Visible = true;
                    lblAssetByName.Visible = false;
                    lblAssetClass.Visible = true;
                    lblWorkFlowReport.Visible = false;
                    break;
                case "Asset":
                    txtAssetSearchTerm.Visible = true;
                    btnSearch.Visible = true;
                    txtWorkFlowReport.Visible = false;
                    cbAssetResults.DataSource = null;
                    cbAssetResults.Items.Clear();
                    cbAssetResults.Visible = true;
                    // The placeholder text is set here and is cleared by txtSearchTerm_Enter when
                    // the box gets focus.
                    txtAssetSearchTerm.Text = "Search term";
                    cbAssetClass.Visible = false;
                    lblAssetByName.Visible = true;
                    lblAssetClass.Visible = false;
                    lblWorkFlowReport.Visible = false;
                    break;
                case "WorkFlow Report":
                    txtAssetSearchTerm.Visible = false;
                    btnSearch.Visible = false;
                    cbAssetResults.DataSource = null;
                    cbAssetResults.Items.Clear();
                    cbAssetResults.Visible = false;
                    txtWorkFlowReport.Visible = true;
                    txtAssetSearchTerm.Text = string.Empty;
                    cbAssetClass.Visible = false;
                    lblAssetByName.Visible = false;
                    lblAssetClass.Visible = false;
                    lblWorkFlowReport.Visible = true;
                    break;
                default:
                    txtAssetSearchTerm.Visible = false;
                    btnSearch.Visible = false;
                    cbAssetResults.DataSource = null;
                    cbAssetResults.Items.Clear();
                    cbAssetResults.Visible = false;
                    txtWorkFlowReport.Visible = false;
                    txtAssetSearchTerm.Text = string.Empty;
                    cbAssetClass.Visible = false;
                    lblAssetByName.Visible = false;
                    lblAssetClass.Visible = false;
                    lblWorkFlowReport.Visible = false;
                    break;
            }

        }
        /// <summary>
        /// Loading asset class dropdown
        /// </summary>
        private void LoadAssetClass()
        {
            var response = AddInManager.GetAssetClassByBillingAccount();
            List<ClassObject> classObjectResult = new List<ClassObject>();
            // A blank entry with ID 0 goes first so the combo can show no class chosen.
            classObjectResult.Add(new ClassObject() { ID = 0, Value = string.Empty });
            // An empty response leaves cbAssetClass bound as it was before, including the earlier
            // list if there was one.
            if (!string.IsNullOrEmpty(response))
            {
                classObjectResult.AddRange(JsonConvert.DeserializeObject<List<ClassObject>>(response));
                // The old binding is removed before clearing, because items can't be cleared while
                // the combo is data-bound.
                cbAssetClass.DataSource = null;
                cbAssetClass.Items.Clear();
                cbAssetClass.DataSource = new BindingSource(classObjectResult, null);
                cbAssetClass.DisplayMember = "Value";
                cbAssetClass.ValueMember = "ID";
            }
        }
        private void btnAccountSearch_Click(object sender, EventArgs e)
        {
            // Only an empty box is rejected, so a term made only of spaces is still sent.
            if (String.IsNullOrEmpty(txtAccountSearchTerm.Text))
            {
                MessageBox.Show("Please enter some search term.", "Validation", MessageBoxButtons.OK);
                return;
            }
            var response = AddInManager.GetAccountsByTerm(txtAccountSearchTerm.Text, 0, 0, false);
            // The first pass reads only the success flag and error message. The full
            // AccountsResponse is parsed only after Success is true.
            var apiResponse = JsonConvert.DeserializeObject<ServiceValidateResponse>(response);
            if (apiResponse.Success)
            {
                AccountsResponse data = JsonConvert.DeserializeObject<AccountsResponse>(response.ToString());

                // With zero accounts the picker is not cleared, so results from an earlier search
                // stay listed.
                if (data.body.Accounts.Count > 0)
                {
                    cbAccountPicker.Items.Clear();
                    foreach (var account in data.body.Accounts)
                    {
                        // Inserting at Items.Count appends, so accounts keep their response order.
                        // The display and value members are reassigned on each pass with the same
                        // names.
                        this.cbAccountPicker.Items.Insert(this.cbAccountPicker.Items.Count, account);
                        this.cbAccountPicker.DisplayMember = "Name";
                        this.cbAccountPicker.ValueMember = "Key";
                    }
                    System.Windows.Forms.MessageBox.Show("Results Loaded", "Response", MessageBoxButtons.OK);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No results", "Response", MessageBoxButtons.OK);
                }
            }
            else if (!apiResponse.Success)
            {
                System.Windows.Forms.MessageBox.Show(apiResponse.ErrorMessage, "Response", MessageBoxButtons.OK);
            }

        }

        private void txtSearchTerm_Enter(object sender, EventArgs e)
        {
            // Only the exact placeholder is cleared, so text the user typed stays when the box
            // gets focus again.
            if (this.txtAssetSearchTerm.Text == "Search term")
            {
                this.txtAssetSearchTerm.Text = "";
                this.txtAssetSearchTerm.ForeColor = Color.Black;
            }
        }

        private void txtSearchTerm_Leave(object sender, EventArgs e)
        {
            // An empty box gets the placeholder back in light grey when focus leaves it.
            if (txtAssetSearchTerm.Text == "")
            {
                txtAssetSearchTerm.Text = "Search term";
                this.txtAssetSearchTerm.ForeColor = Color.LightGray;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Empty text and the placeholder "Search term" (the box never got focus) are both
            // rejected.
            if (String.IsNullOrEmpty(txtAssetSearchTerm.Text) || txtAssetSearchTerm.Text == "Search term")
            {
                MessageBox.Show("Please enter some search term.", "Validation", MessageBoxButtons.OK);
                return;
            }
            // The search runs only under the "Asset" filter, which is also the only layout where
            // btnSearch is visible.
            if ((string)cbFilters.SelectedItem == "Asset")
            {
                // The search uses the ALL_CLIENTS scope. The raw JSON is then checked and parsed
                // the same way as the account search.
                var response = AddInManager.APIGetAssetsByTerm(txtAssetSearchTerm.Text, 50, 1, null, false, Constants.AssetSearchScopeTypes.ALL_CLIENTS, true, true);
                var apiResponse = JsonConvert.DeserializeObject<ServiceValidateResponse>(response);
                if (apiResponse.Success)
                {
                    AssetSearchResponse data = JsonConvert.DeserializeObject<AssetSearchResponse>(response.ToString());

                    // An empty result list leaves any earlier assets in cbAssetResults.
                    if (data.body.assets.Count > 0)
                    {
                        // The combo is enabled and unbound before results go in, because items
                        // can't be added while DataSource is set.
                        this.cbAssetResults.Enabled = true;
                        this.cbAssetResults.DataSource = null;
                        this.cbAssetResults.Items.Clear();

                        foreach (var asset in data.body.assets)
                        {
                            // Each asset object is appended in response order, and the combo shows
                            // its Description with UCAssetId as its value.
                            this.cbAssetResults.Items.Insert(this.cbAssetResults.Items.Count, asset);
                            this.cbAssetResults.DisplayMember = "Description";
                            this.cbAssetResults.ValueMember = "UCAssetId";
                        }
                        System.Windows.Forms.MessageBox.Show("Results Loaded", "Response", MessageBoxButtons.OK);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("No results", "Response", MessageBoxButtons.OK);
                    }
                }
                else if (!apiResponse.Success)
                {
                    System.Windows.Forms.MessageBox.Show(apiResponse.ErrorMessage, "Response", MessageBoxButtons.OK);
                }
            }
        }
    }
}
