/*
 * Supplies the small factory and action methods that FrmMain uses to open its pages. Most of them
 * build a new form over the shared _dbContextFactory, sometimes adding a service resolved from
 * Program.ServiceProvider at call time. The rest return Tasks that run longer workflows: opening a
 * sale invoice through the history stack, and backing up or restoring the database. Both database
 * workflows show marquee progress and a wait cursor, reset them on success and on exception, and
 * rethrow errors so they surface through the returned Task.
 */
using Belvivex.App.Forms.Acc.AccDefinitions;
using Belvivex.App.Forms.Chk.CheckDefinitions;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Forms.Crm;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Forms.Prd;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Forms.Reports.Acc;
using Belvivex.App.Forms.Reports.Chk;
using Belvivex.App.Forms.Reports.SP;
using Belvivex.App.Forms.Reports.Goods;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Forms.Reports.Stk;
using Belvivex.App.Forms.sec;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.Core.Dtos;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.acc;
using Belvivex.App.Forms.acc.AccDocConfig;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Forms.stk;
using Belvivex.App.Modules.AppSettings.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.prs;
using Belvivex.App.Services.stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App
{
    public partial class FrmMain : BaseForm
    {
        #region Back/Forward

        /// <summary>Back button always goes to Dashboard</summary>
        private Task PerformBack() => PerformBack(forceDashboard: true);

        /// <summary>Back button navigates to previous/parent page</summary>
        private Task PerformBackToParent() => PerformBack(forceDashboard: false);

        /// <summary>
        /// Forward navigation takes no mode flag and hands off directly to PerformForwardInternal.
        /// </summary>
        private Task PerformForward() => PerformForwardInternal();
        #endregion

        /// <summary>
        /// Builds the same form with the same arguments as CreateCalendarForm, resolving both
        /// services again on each call, so every shortcut click gets its own FrmCalendar instance.
        /// </summary>
        private Form CreateCalendarShortcutForm() => new FrmCalendar(_dbContextFactory, Program.ServiceProvider.GetRequiredService<ICalendarService>(), Program.ServiceProvider.GetRequiredService<IUserSettingsService>());
        /// <summary>
        /// Constructed exactly like CreateDashboardForm, reusing the _reportService field rather
        /// than resolving a new report service.
        /// </summary>
        private Form CreateDashboardShortcutForm() => new FrmDashboard(_dbContextFactory, _reportService);

        /// <summary>
        /// Each InvokeShortcutN routes through its click handler with this as sender and empty
        /// event args, so triggering a shortcut from code runs the same handler as a button click.
        /// </summary>
        private void InvokeShortcut1() => Shortcut1_Click(this, EventArgs.Empty);
        private void InvokeShortcut2() => Shortcut2_Click(this, EventArgs.Empty);
        private void InvokeShortcut3() => Shortcut3_Click(this, EventArgs.Empty);
        private void InvokeShortcut4() => Shortcut4_Click(this, EventArgs.Empty);
        private void InvokeShortcut5() => Shortcut5_Click(this, EventArgs.Empty);
        private void InvokeShortcut6() => Shortcut6_Click(this, EventArgs.Empty);
        private void InvokeShortcut7() => Shortcut7_Click(this, EventArgs.Empty);
        private void InvokeShortcut8() => Shortcut8_Click(this, EventArgs.Empty);
        private void InvokeShortcut9() => Shortcut9_Click(this, EventArgs.Empty);
        private void InvokeShortcut10() => Shortcut10_Click(this, EventArgs.Empty);

        /// <summary>
        /// Each factory call returns a new form instance that the caller owns; most of these list
        /// forms need only the context factory.
        /// </summary>
        private Form CreateCompanyForm() => new FrmCompany(_dbContextFactory);
		private Form CreateAccDocTypesListForm() => new FrmAccDocTypesList(_dbContextFactory);
		private Form CreateAccDocConfigForm() => new FrmAccDocConfigList(_dbContextFactory);
        private Form CreateFiscalYearForm() => new FrmFiscalYear(_dbContextFactory);
        private Form CreateCashDeskListForm() => new FrmCashDeskList(_dbContextFactory);
        private Form CreateCheckBookListForm() => new FrmCheckBookList(_dbContextFactory);
        private Form CreateChartOfAccountListForm() => new FrmChartOfAccountList(_dbContextFactory);
        private Form CreateFloatAccountListForm() => new FrmFloatAccountList(_dbContextFactory);
        private Form CreateDepartmentAccountListForm() => new FrmDepartmentAccountList(_dbContextFactory);
        private Form CreateProjectAccountListForm() => new FrmProjectAccountList(_dbContextFactory);
        private Form CreateBankAccountListForm() => new FrmBankAccountList(_dbContextFactory);
        private Form CreateUsersListForm() => new FrmUsersList(_dbContextFactory);
        private Form CreateWarehouseListForm() => new FrmWarehouseList(_dbContextFactory);
		private Form CreateRolePermissionsForm() => new FrmRolePermissions(_dbContextFactory);
        /// <summary>
        /// The product list also takes ICustomFieldsService, resolved from the root service
        /// provider each time the form is created.
        /// </summary>
        private Form CreateProductListForm() => new FrmProdutcList(_dbContextFactory, Program.ServiceProvider.GetRequiredService<ICustomFieldsService>());
        private Form CreateProductPriceListForm() => new FrmProductPriceList(_dbContextFactory);
        private Form CreateProductUnitListForm() => new FrmProductUnitList(_dbContextFactory);
        private Form CreateProductUnitConversionListForm() => new FrmProductUnitConversionList(_dbContextFactory);
        /// <summary>
        /// The person list gets both the shared _reportService and a freshly resolved
        /// ICustomFieldsService.
        /// </summary>
        private Form CreatePersonsListForm() => new FrmPersonList(_dbContextFactory, _reportService, Program.ServiceProvider.GetRequiredService<ICustomFieldsService>());
        private Form CreateWorksheetListForm() => new FrmWorksheetList(_dbContextFactory, Program.ServiceProvider.GetRequiredService<IPersonService>());
        private Form CreateDebtorCustomersForm() => new FrmDebtorCustomersList(_dbContextFactory);
        private Form CreateCreditorCustomersForm() => new FrmCreditorCustomersList(_dbContextFactory);

        /// <summary>
        /// Runs on a thread-pool thread via Task.Run and opens the first invoice matching the
        /// filter "Type = 1", or a new empty sale invoice when none is found.
        /// </summary>
        private Task OpenSaleInvoiceForm()
        {
            return Task.Run(async () =>
            {
                // The context is disposed when the lambda finishes, which is after the form has
                // been created and pushed.
                using var db = await _dbContextFactory.CreateDbContextAsync();
                var invoice = await db.GetFirstRecordAsync<Invoices>("Type = 1");

                // A returned record whose Id is 0 or negative is handled like no record, falling
                // through to the new-invoice branch.
                if (invoice != null && invoice.Id > 0)
                {
                    // The existing invoice's Id is passed with false as the second argument; the
                    // else branch passes 0 and true instead.
                    var frm = FormFactory.CreateSaleInvoiceForm(invoice.Id, false);
                    // This branch and the else branch run the same push-then-PopHistory(true)
                    // sequence; only the arguments given to CreateSaleInvoiceForm differ.
                    PushHistory(new FormHistoryItem { RootPage = false, Form = frm, HistoryType = HistoryType.FrmSaleInvoice });
                    PopHistory(true);
                }
                else
                {
                    var frm = FormFactory.CreateSaleInvoiceForm(0, true);
                    PushHistory(new FormHistoryItem { RootPage = false, Form = frm, HistoryType = HistoryType.FrmSaleInvoice });
                    PopHistory(true);
                }
            });
        }

        private Form OpenSettlementAllocationManager()
        {
            // The allocation manager always opens with both numeric arguments at 0, so it is not
            // tied to a specific record when opened from here.
            return new FrmSettlementAllocationManager(_dbContextFactory, 0, 0);
        }

        /// <summary>
        /// Unlike the other factories, this form is resolved from the container, so its
        /// construction and lifetime follow its service registration.
        /// </summary>
        private Form CreateAccHelpersForm() => Program.ServiceProvider.GetRequiredService<FrmAccHelper>();
	    private Form CreateAccDocTemplatesListForm() => new FrmAccDocTemplatesList(_dbContextFactory);
        /// <summary>
        /// The turnover form starts with 0 and two null arguments, and takes an IReportService
        /// resolved at call time instead of the _reportService field.
        /// </summary>
        private Form CreateFloatAccountTurnoverForm() => new FrmFloatAccountTurnover(_dbContextFactory, Program.ServiceProvider.GetRequiredService<IReportService>(), 0, null, null);
        private Form CreateDashboardForm() => new FrmDashboard(_dbContextFactory, _reportService);
        private Form CreateInventoryReportForm() => new FrmInventoryReport(_dbContextFactory, Program.ServiceProvider.GetRequiredService<IStockDocService>());
        private Form CreateMinMaxInventoryReportForm() => new FrmInventoryAmountReport(_dbContextFactory);
        /// <summary>
        /// The cardex report opens with both numeric arguments at 0.
        /// </summary>
        private Form CreateWarehouseCardexReportForm() => new FrmWarehouseCardex(_dbContextFactory, 0, 0);
        /// <summary>
        /// Passes null as the second argument, as CreateProductCategoryListForm does for its
        /// category list.
        /// </summary>
        private Form CreatePersonCategoryListForm() => new FrmPersonCategoryList(_dbContextFactory, null);
        private Form CreateProvinceListForm() => new FrmProvinceList(_dbContextFactory);
        private Form CreateCountyListForm() => new FrmCountyList(_dbContextFactory);
        private Form CreateCityListForm() => new FrmCityList(_dbContextFactory);
        private Form CreateProductCategoryListForm() => new FrmProductCategoryList(_dbContextFactory, null);
        private Form CreateSpReportDetailForm() => new FrmSpReportDetail(_dbContextFactory);
        private Form CreateSpPeriodicReportForm() => new FrmSalePurchasePeriodicReport(_dbContextFactory);
        private Form CreateSpPeriodicReportDetailForm() => new FrmSpPeriodicReportDetail(_dbContextFactory);
        private Form CreateReceiptReportForm() => new FrmCheckReceiptReport(_dbContextFactory);
        private Form CreatePaymentReportForm() => new FrmCheckPaymentReport(_dbContextFactory);
        private Form CreateSpReportPanelForm() => new FrmSpReportPanel(_dbContextFactory, _reportService);
        private Form CreateLastSalePerCustomerReportForm() => new FrmLastSalePerCustomerReport(_dbContextFactory);
        private Form CreateSettlementsMaturityReportForm() => new FrmSettlementsMaturityReport(_dbContextFactory);

        private Form CreateSettlementTypesMaturityReportForm() => new FrmPrsSettleMaturityReport(_dbContextFactory);

        /// <summary>
        /// Profile reports opened from the menu get 0 as their id argument; the product profile
        /// report below is opened the same way.
        /// </summary>
        private Form CreatePersonProfileReportForm() => new FrmPersonProfileReport(_dbContextFactory, 0);
        private Form CreateTodayBirthdaysReportForm() => new FrmTodayBirthdays(_dbContextFactory, _reportService);


        /// <summary>
        /// The overdue invoices form is created with its boolean argument set to false.
        /// </summary>
        private Form CreateOverdueInvoicesForm() => new FrmOverdueInvoices(_dbContextFactory, _reportService, false);
        private Form CreatePrdProfileReportForm() => new FrmPrdProfileReport(_dbContextFactory, 0);
        private Form CreateCalendarForm() => new FrmCalendar(_dbContextFactory, Program.ServiceProvider.GetRequiredService<ICalendarService>(), Program.ServiceProvider.GetRequiredService<IUserSettingsService>());
        private Form CreateAppSettingForm() => new FrmAppSetting(_dbContextFactory);
        /// <summary>
        /// These four return the Task of an existing async workflow rather than a form, so the
        /// caller awaits them instead of showing a page.
        /// </summary>
        private Task CreateBackupDatabaseManuallyForm() => BackupDatabaseManually();
        private Task CreateRestoreDatabaseForm() => RestoreDatabase();
        private Task OpenToDoListForm() => Calendar_ToDoListEvent();
        private Task RunAuxiliaryTask() => AuxiliaryTaskAsync();


        /// <summary>
        /// Manual backup to the folder set in application settings: it stops if no folder is set,
        /// asks for confirmation, calls BackupDatabaseAsync with progress and wait cursor shown,
        /// and reports the result. The whole body runs inside Task.Run.
        /// </summary>
        private Task CreateBackupManuallyForm()
        {
            return Task.Run(async () =>
            {
                var (DatabaseName, serverName) = _databaseService.GetDatabaseInfo();

                string selectedPath = AppSettingsHolder.CurrentSettings.DefaultBackupPath;

                // A null, empty or whitespace-only setting ends the workflow here, before any
                // confirmation or progress display.
                if (string.IsNullOrWhiteSpace(selectedPath))
                {
                    CustomMessageBox.Show(
                        Resources.strings.Backup_Failed + Environment.NewLine + "Default backup folder is not set in application settings.",
                        Resources.strings.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                // The name is the database name, an underscore, an 8-digit date, an underscore and
                // a 6-digit 24-hour time, plus .bak. It only feeds the confirmation text, because
                // BackupDatabaseAsync receives the folder and the success message reports
                // result.BackupPath.
                string defaultFileName = $"{DatabaseName}_{DateTime.Now:yyyyMMdd_HHmmss}.bak";
                string backupFilePath = Path.Combine(selectedPath, defaultFileName);

                DialogResult confirm = CustomMessageBox.Show(
                    $"{Resources.strings.AreYouSureToDo} database backup \non server '{serverName}'?\n\n" +
                    $"{Resources.strings.Save} {Resources.strings.To}:\n{backupFilePath}",
                    Resources.strings.CreateBackup,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                // Only an explicit No aborts; every other dialog result goes on with the backup.
                if (confirm == DialogResult.No)
                    return;

                ShowMarqueeProgress(true, Resources.strings.BackupProgress);

                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // The handler ignores every status string; this Progress instance exists only
                    // to satisfy the service call.
                    var progress = new Progress<string>(status =>
                    {
                    });

                    var result = await _databaseService.BackupDatabaseAsync(selectedPath, progress);

                    // Progress and cursor are reset before the result message appears, so the busy
                    // indicators are cleared while the user reads it.
                    ShowMarqueeProgress(false, Resources.strings.Ready);

                    Cursor.Current = Cursors.Default;

                    // A failed result shows result.Message after the Mistake prefix and does not
                    // throw; only exceptions reach the catch block.
                    if (result.IsSuccess)
                    {
                        CustomMessageBox.Show(
                            $"{Resources.strings.Backup_Operation_Completed_Successfully2}" +
                            $"{Resources.strings.Database}: {result.DatabaseName}{Resources.strings.Pre_Colon}  " +
                            $"{Resources.strings.Save} {Resources.strings.To}: {result.BackupPath}",
                            Resources.strings.Message,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    else
                    {
                        CustomMessageBox.Show(
                            Resources.strings.Mistake + result.Message,
                            Resources.strings.Error,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                catch
                {
                    // An exception from the backup call resets progress and cursor here, then the
                    // bare throw rethrows it with its stack trace and faults the returned Task.
                    ShowMarqueeProgress(false, Resources.strings.Ready);

                    Cursor.Current = Cursors.Default;

                    throw;
                }
            })
            ;
        }
        /// <summary>
        /// The async lambda is invoked directly, not through Task.Run, so the local-server check
        /// and the file dialog run on the calling thread until the first await.
        /// </summary>
        private Task RestoreDatabaseFromBackupForm()
        {
            return ((Func<Task>)(async () =>
            {
                // Restore is refused unless the database server is local; the message shows the
                // upper-cased client machine name and the server display name.
                if (!_databaseService.IsLocalServer())
                {
                    string clientName = Environment.MachineName.ToUpper();
                    string serverDisplayName = _databaseService.GetServerDisplayName();

                    CustomMessageBox.Show(
                        $"{Resources.strings.restorenolocal}\n\n" +
                        $"Client: {clientName}{Resources.strings.Pre_Colon}  " +
                        $"Server: {serverDisplayName}\n\n" +
                        "Please run the restore on the database server.",
                        Resources.strings.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                string backupPath;

                // The dialog is disposed once the chosen path is copied out; cancelling it ends
                // the workflow with nothing changed.
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Title = Resources.strings.SelectBackupFileToRestore;
                    openFileDialog.Filter = "Auto Backup File (*.bak)|*.bak";

                    if (openFileDialog.ShowDialog() != DialogResult.OK)
                        return;

                    backupPath = openFileDialog.FileName;
                }

                // The restore warning uses OK/Cancel, and any result other than OK aborts.
                DialogResult confirm = CustomMessageBox.Show(
                    Resources.strings.WarningMessageToRestoreDatabase,
                    Resources.strings.RestoreDatabase,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning);

                if (confirm != DialogResult.OK)
                    return;

                ShowMarqueeProgress(true, Resources.strings.RestoreProgress);

                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    var progress = new Progress<string>(status =>
                    {
                    });

                    // The restore runs with the selected .bak path, and the same discard-only
                    // Progress handler is used as for backup.
                    var result = await _databaseService.RestoreDatabaseAsync(backupPath, progress);

                    ShowMarqueeProgress(false, Resources.strings.Ready);

                    Cursor.Current = Cursors.Default;

                    if (result.IsSuccess)
                    {
                        CustomMessageBox.Show(
                            Resources.strings.RestoreOperationCompletedSuccessfully +
                            $"{Resources.strings.Database}: {result.DatabaseName}",
                            Resources.strings.Message,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        // On success the application is restarted, and Environment.Exit(0) ends
                        // the current process at once, so no code after this point runs. A failed
                        // restore leaves the app running.
                        Application.Restart();
                        Environment.Exit(0);
                    }
                    else
                    {
                        // A failed restore result only shows a message; the application keeps
                        // running on its current database connection.
                        CustomMessageBox.Show(
                            Resources.strings.Mistake + result.Message,
                            Resources.strings.Error,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                catch
                {
                    // As in backup, an exception restores the progress display and cursor before
                    // being rethrown to the awaiting caller.
                    ShowMarqueeProgress(false, Resources.strings.Ready);

                    Cursor.Current = Cursors.Default;

                    throw;
                }
            }))();
        }
    }
}
