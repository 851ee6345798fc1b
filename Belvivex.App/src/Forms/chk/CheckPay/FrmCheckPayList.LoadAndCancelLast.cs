/*
 * Shows payable checks in a grid and lets the user reload the list, add a check, open a person's
 * profile, and cancel the last operation recorded on a check. Each load opens a fresh database
 * context. It reads the status chosen in the search bar's combo box, asks the form services for
 * the matching checks, and binds them to the grid as numbered view-model rows. The add dialog's
 * close, this form's close, a successful cancel, a refresh, typing in the search box, and a status
 * change all lead back to that same load. `_isFiltering` stops the search box, when it is cleared
 * by a status change, from starting a second load.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Chk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.chk.CheckPay;

/// <summary>
/// فرم لیست چک‌های پرداختنی
/// </summary>
public partial class FrmCheckPayList : BaseForm
{
    /// <summary>
    /// Id of the row that was current at the last refresh or double-click; a refresh passes it to
    /// the load as `selectedId`.
    /// </summary>
    private long? _lastSelectedId;
    /// <summary>
    /// True only while the status-change handler clears the search text, so that the `TextChanged`
    /// this causes does not start a load of its own.
    /// </summary>
    private bool _isFiltering;

    #region Constructors

    public FrmCheckPayList()
    {
        InitializeComponent();
    }

    #endregion

    #region Private Methods

    private async Task LoadCheckPayListAsync(
        string? liveSearch = null,
        long? selectedId = null)
    {
        try
        {
            using var dBContext = await _formServices.CreateDbContextAsync();

            // Null when the combo box item is not a `CheckStatusDto`; the last argument below is
            // then true.
            var searchStatus = (SearchBar.CmbSelectType.SelectedItem as CheckStatusDto)?.Id;

            await ExecuteGridOperationAsync(async () =>
            {
                var list = await _formServices.GetFilteredCheckPayListAsync(
                    dBContext,
                    liveSearch,
                    searchStatus,
                    searchStatus == null);

                // The row number is the zero-based index plus one, so the third check gets 3. A
                // missing `PersonId` becomes 0.
                var result = list.Select((x, y) => new CheckPayListItemViewModel
                {
                    RowNumber = y + 1,
                    Id = x.Id,
                    PersonFloatAccountId = x.PersonFloatAccountId,
                    PersonId = x.PersonId ?? 0,
                    PersonFloatAccountName = x.PersonFloatAccountName,
                    PersonFloatAccountCode = x.PersonFloatAccountCode,
                    DocDate = ((DateTime?)x.DocDate).ToPersianDate(),
                    DueDate = ((DateTime?)x.DueDate).ToPersianDate(),
                    Amount = x.Amount,
                    PageSerialNo = x.PageSerialNo,
                    SayyadiId = x.SayyadiId,
                    CheckPayStatusTypeName = AppEnumHelper
                                                .GetName<AppEnums.CheckPayStatusEnum>(
                                                    x.CheckPayStatusTypeId),
                    DocReason = x.DocReason,
                    Description = x.Description,
                    CustomField1 = x.CustomField1,
                    CustomField2 = x.CustomField2,
                    CustomField3 = x.CustomField3
                }).ToList();

                OdataGrid.ItemsSource = result;

                return true;
            });
        }
        catch (Exception ex)
        {
            // Failures in creating the context, querying or mapping reach the user as an error box
            // and are not rethrown.
            CustomMessageBox.Show(
                ex.Message,
                "خطا",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }

    private async Task AddAsync()
    {
        // Id 0 is passed to the factory when opening the form for a new check.
        FrmCheckPay frmCheckPay =
            FormFactory.CreateCheckPayForm(
                0,
                isCreateByReportExport: true);

        // When the dialog closes, the grid reloads so that a newly saved check appears.
        frmCheckPay.FormClosed += FrmCheckPay_FormClosed;

        await frmCheckPay.ShowDialogAsync(this);
    }

    /// <summary>
    /// لغو آخرین عملکرد چک پرداختنی
    /// </summary>
    private async Task CancelLastOperationAsync()
    {
        // Nothing can be cancelled without a current grid row, so the user is warned and the
        // method stops.
        if (OdataGrid.CurrentRow is not DataGridViewRow currentRow)
        {
            CustomMessageBox.Show("لطفاً یک ردیف را انتخاب کنید.",
                                        "توجه",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
            return;
        }

        var selectedItem = currentRow.DataBoundItem as CheckPayListItemViewModel;
        if (selectedItem == null)
            return;

        var id = selectedItem.Id;

        // The same context loads the check and is then handed to the cancel service, so the
        // service works on the entity this context loaded, with its details, page and account
        // already included.
        await using var dbContext =
            await _formServices.CreateDbContextAsync();

        var checkPay =
            await dbContext.CheckPays
                .Include(x => x.CheckPayDetails)
                .Include(x => x.CheckPage)
                .Include(x => x.FloatAccount)
                .FirstOrDefaultAsync(x => x.Id == id);

        if (checkPay is null)
        {
            CustomMessageBox.Show("اطلاعات یافت نشد.",
                                        "خطا",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
            return;
        }

        var status = (AppEnums.CheckPayStatusEnum)checkPay.CheckPayStatusTypeId;

        // The last operation can be cancelled only for a check that is certified, collected or
        // paid, or rejected. Any other status is named in a warning and the method stops.
        if (status is not (AppEnums.CheckPayStatusEnum.Certification
            or AppEnums.CheckPayStatusEnum.CollectionOrPayment
            or AppEnums.CheckPayStatusEnum.Rejection))
        {
            var statusName = AppEnumHelper.GetName(status);

            CustomMessageBox.Show(
                $"چک در وضعیت « {statusName} » قرار ندارد و امکان لغو آخرین عملکرد آن وجود ندارد.",
                "توجه",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

            return;
        }

        // The detail with the highest Id counts as the last operation. With no details this is
        // null, and the description shown is empty.
        var lastCheckPayDetails =
            checkPay.CheckPayDetails?
                .OrderByDescending(x => x.Id)
                .FirstOrDefault();

        // The default arm cannot be reached after the status check above.
        var operationName = status switch
        {
            AppEnums.CheckPayStatusEnum.Certification => "تأیید",
            AppEnums.CheckPayStatusEnum.CollectionOrPayment => "پرداخت",
            AppEnums.CheckPayStatusEnum.Rejection => "برگشت",
            _ => string.Empty
        };

        // N0 gives a whole number with group separators that follow the current culture, for
        // example 1500000 as "1,500,000".
        var amount = checkPay.Amount.ToString("N0");

        var statusDisplayName = AppEnumHelper.GetName(status);

        var description = lastCheckPayDetails?.Description ?? "";

        var result = CustomMessageBox.Show(
            $"آیا از " +
            $"{operationName} چک با مشخصات:\n" +
            $"شماره صفحه: {checkPay.CheckPage?.PageSerialNo}" +
            $"\nمبلغ: {amount} {AppSettingsHolder.GetCurrencyName()}" +
            $"\nوضعیت فعلی: {statusDisplayName}" +
            $"\nتوضیحات آخرین عملکرد: {description}" +
            $"\n\nچک « حذف » می شود بطوریکه دیگر در لیست نمایش داده نشود و قابل بازگردانی نیست." +
            "\n\nآیا اطمینان دارید؟",
            title: $"لغو {operationName}",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning);

        // Any answer other than Yes leaves the check unchanged.
        if (result != DialogResult.Yes)
            return;

        try
        {
            Cursor.Current = Cursors.WaitCursor;

            var success = await _checkPayService.CancelCheckPayLastOperationAsync(
                dbContext, checkPay);

            // The form may have been closed while the service call was running, so a disposed form
            // shows no message and does not reload.
            if (success && !IsDisposed)
            {
                CustomMessageBox.Show($"آخرین {operationName} چک " +
                    "با موفقیت لغو شد.",
                    "عملیات موفق",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                await LoadCheckPayListAsync();
            }
        }
        finally
        {
            // The cursor is reset even when the service throws. The exception still goes up to the
            // `RunSafe` wrapper of the caller.
            Cursor.Current = Cursors.Default;
        }
    }

    private async Task FilterDataAsync()
    {
        // No load runs while the status handler is clearing the text, or when the combo box item
        // is not a status.
        if (!_isFiltering &&
            SearchBar.CmbSelectType.SelectedItem is CheckStatusDto)
        {
            await LoadCheckPayListAsync(
                SearchBar.TxtLiveSearch.Text);
        }
    }

    /// <summary>
    /// گزارش پروفایل شخص
    /// </summary>
    private void ViewPersonProfile()
    {
        // Does nothing unless the current row is bound to a check view model; the row's `PersonId`
        // may be 0 when no person was set.
        if (OdataGrid.CurrentRow?.DataBoundItem is not CheckPayListItemViewModel item)
            return;

        var form = new FrmPersonProfileReport(_formServices, item.PersonId);
        form.ShowDialogAsync(this);
    }

    #endregion

    #region Event Handlers

    private void guna2DataGridView1_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        // The selected Id is recorded after the edit handler has run.
        BtnEdit_Click(sender, e);
        _lastSelectedId = GetSelectedId();
    }

    private void CheckPayList_KeyUp(object sender, KeyEventArgs e)
    {
        // F5 refreshes, F9 opens a new check, and F3 moves the focus to the live search box.
        switch (e.KeyCode)
        {
            case Keys.F5:
                BtnRefresh_Click(sender, new EventArgs());
                break;

            case Keys.F9:
                BtnNew_Click(sender, new EventArgs());
                break;

            case Keys.F3:
                SearchBar.TxtLiveSearch.Focus();
                break;
        }
    }

    private void BtnRefresh_Click(object sender, EventArgs e)
    {
        // The selected Id is saved before the grid is rebound, then passed to the load.
        this.RunSafe(async () =>
        {
            _lastSelectedId = GetSelectedId();

            await LoadCheckPayListAsync(
                selectedId: _lastSelectedId);
        });
    }

    private void BtnDelete_Click(object sender, EventArgs e)
    {
        this.RunSafe(async () =>
        {
            await CancelLastOperationAsync();
        });
    }

    private void BtnNew_Click(object sender, EventArgs e)
    {
        this.RunSafe(async () =>
        {
            await AddAsync();
        });
    }

    private void BtnPersonProfileReport_Click(object sender, EventArgs e)
    {
        ViewPersonProfile();
    }

    private void CheckPayList_FormClosed(object sender, FormClosedEventArgs e)
    {
        this.RunSafe(async () =>
        {
            await LoadCheckPayListAsync();
        });
    }

    private void FrmCheckPay_FormClosed(object? sender, FormClosedEventArgs e)
    {
        this.RunSafe(async () =>
        {
            await LoadCheckPayListAsync();
        });
    }
    #endregion

    #region Event Handlers

    private void TxtLiveSearch_TextChanged(object sender, EventArgs e)
    {
        this.RunSafe(async () =>
        {
            await FilterDataAsync();
        });
    }

    private void CmbSelectType_SelectedValueChanged(object sender, EventArgs e)
    {
        this.RunSafe(async () =>
        {
            // Clearing the text fires `TextChanged`, and the flag makes `FilterDataAsync` ignore
            // it. A status change therefore causes one load instead of two.
            _isFiltering = true;

            try
            {
                SearchBar.TxtLiveSearch.Text = string.Empty;
            }
            finally
            {
                // The flag is reset in `finally`, so a failure while clearing the text cannot
                // leave live search turned off.
                _isFiltering = false;
            }

            // The search box is empty at this point, so the new status is loaded with no text
            // filter.
            await LoadCheckPayListAsync(
                SearchBar.TxtLiveSearch.Text);
        });
    }
    #endregion
}
