/*
 * Runs the cost helper form's pickers for float accounts and projects, and its save, apply and
 * load entry points. Each picker does nothing in View mode, opens a short-lived database context,
 * shows a selector dialog and, when something is picked, copies its code and name into the form
 * and sets _isChanged. Float account selection is keyed by the clicked button's Tag, which names a
 * binding object. The chosen account is then written into the matching entry of _helperItems.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services.acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : BaseForm
    {
        /// <summary>
        /// The cast of sender to Button sits outside the try block, so a sender of any other type
        /// throws to the caller instead of showing a message.
        /// </summary>
        private async Task SelectFloatAccountAsync(object sender)
        {
            if (_formMode == AppEnums.FormMode.View)
            {
                return;
            }
            Button button = (Button)sender;
            string bindingObject = button.Tag?.ToString();
            if (string.IsNullOrEmpty(bindingObject))
            {
                CustomMessageBox.Show(ela.jfo.BOi());
                return;
            }
            try
            {
                // The service supplies the candidate accounts for this binding object. An empty
                // list ends the method with a message that includes the binding object's display
                // name.
                List<FloatAccounts> floatAccounts = await _accountingHelperService.GetFloatAccountsAsync(bindingObject);
                if (!floatAccounts.Any())
                {
                    CustomMessageBox.Show(ela.jfo.byI() + _accountingHelperService.GetDisplayName(bindingObject) + ela.jfo.IB());
                    return;
                }
                // With await using, the context is disposed only when the method returns, after
                // the selector has been awaited, so the query passed to it can still run while the
                // dialog is open.
                await using DBContext db = await _dbContextFactory.CreateDbContextAsync();
                // The candidate ids are collected in memory and used in Contains, and IsActive is
                // checked again in the database, so inactive candidates are left out of the list.
                List<long> accountIds = floatAccounts.Select((FloatAccounts a) => a.Id).ToList();
                FloatAccounts floatAccount = await SelectorService.ShowSelectorAsync(
                    db.FloatAccounts.Where(q => accountIds.Contains(q.Id) && q.IsActive).OrderBy(q => q.Code),
                    ela.jfo.z() + _accountingHelperService.GetDisplayName(bindingObject),
                    (FloatAccounts q) => q.Code + ela.jfo.bYR() + q.Name,
                    (FloatAccounts q) => q.Id.ToString(),
                    (FloatAccounts q) => q.Code,
                    false, null, new Size(450, 550), null);
                if (floatAccount != null)
                {
                    txtFloatAccountName.Text = floatAccount.Name;
                    txtFloatAccountCode.Text = floatAccount.Code;
                    // Only the first helper item with the same binding object is updated. If none
                    // matches, only the text boxes and the button caption change.
                    AccountingHelperViewModel accountingHelperViewModel = _helperItems.FirstOrDefault((AccountingHelperViewModel d) => d.BindingObject == bindingObject);
                    if (accountingHelperViewModel != null)
                    {
                        accountingHelperViewModel.FloatAccountId = floatAccount.Id;
                        accountingHelperViewModel.FloatAccountName = floatAccount.Name;
                        accountingHelperViewModel.FloatAccountCode = floatAccount.Code;
                    }
                    button.Text = ela.jfo.aB() + _accountingHelperService.GetDisplayName(bindingObject);
                    _isChanged = true;
                }
            }
            catch (Exception ex)
            {
                // Failures from the service, the database or the selector are shown in a message
                // box rather than rethrown, so the form stays open.
                CustomMessageBox.Show(ela.jfo.Gv() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private async Task SelectProjectAsync()
        {
            if (_formMode == AppEnums.FormMode.View)
            {
                return;
            }
            try
            {
                await using DBContext db = await _dbContextFactory.CreateDbContextAsync();
                // This overload takes the context and a filter, so only active projects are
                // offered.
                ProjectAccounts project = await SelectorService.ShowSelectorAsync(
                    db,
                    ela.jfo.bPn(),
                    (ProjectAccounts q) => q.IsActive,
                    (ProjectAccounts q) => q.Code + ela.jfo.bYR() + q.Name,
                    (ProjectAccounts q) => q.Id.ToString(),
                    (ProjectAccounts q) => q.Code,
                    false, null, new Size(450, 550));
                if (project != null)
                {
                    txtProjectName.Text = project.Name;
                    txtProjectCode.Text = project.Code;
                    _projectId = project.Id;
                    // Picking a project also switches the radio choice from cost center to project
                    // and sets _projectChanged, which is a separate flag from _isChanged.
                    rdoProject.Checked = true;
                    rdoCostCenter.Checked = false;
                    _projectChanged = true;
                    _isChanged = true;
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(ela.jfo.Gv() + ex.Message, ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private async Task OnSaveAsync()
        {
            if (_formMode == AppEnums.FormMode.View)
            {
                return;
            }
            // RunFullLockAsync runs SaveAsync with btnSave passed in, and only outside View mode.
            await ButtonHelper.RunFullLockAsync(btnSave, SaveAsync);
        }

        private async Task OnApplyAsync()
        {
            if (_formMode == AppEnums.FormMode.View)
            {
                return;
            }
            await ButtonHelper.RunFullLockAsync(btnApply, ApplyAsync);
        }

        private async Task OnLoadAsync()
        {
            ConfigureForm();
            ConfigureGrid();
            BindEvents();
            // The current Persian date is filled in only in Edit mode, after the form, grid and
            // events have been set up.
            if (_formMode == AppEnums.FormMode.Edit)
            {
                txtDate.Text = DateTimeHelper.GetCurrentPersianDate();
            }
            // Awaiting a completed task keeps the method async without doing any real asynchronous
            // work.
            await Task.CompletedTask;
        }
    }
}
