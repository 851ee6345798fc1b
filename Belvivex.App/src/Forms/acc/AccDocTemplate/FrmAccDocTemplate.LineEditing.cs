/*
 * Adds, deletes and edits the detail lines of an accounting document template shown in the
 * dgDetails grid. Each operation keeps two collections in step: _notMarkedDetails, the working
 * list of lines, and BindingDetails, the list the grid rows are bound to. Add and Edit open
 * FrmAccDocTemplateDetail as a dialog and turn the returned entity into a view model with
 * BuildDetailViewModelAsync. Delete removes the selected view models from both lists and then
 * redraws the grid. When a view model is not found by reference, lookups fall back to matching its
 * Id, but only when that Id is positive.
 */
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Extensions;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Acc;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

public partial class FrmAccDocTemplate : BaseForm
{

    private async Task Add()
    {
        try
        {
            // Zero stands for "no template loaded yet" when TemplateDetail is null.
            long templateId = TemplateDetail?.Id ?? 0;
            // Suggests the next sort position as one past the highest existing one, so indexes 1,
            // 2 and 5 give 6, and an empty list gives 1.
            long nextSortIndex = _notMarkedDetails.Count > 0 ? _notMarkedDetails.Max(t => t.SortIndex) + 1 : 1;

            var detailForm = new FrmAccDocTemplateDetail(DbContextFactory, null, templateId, nextSortIndex);
            DialogResult result = await FormDialogHelper.ShowDialogAsync(detailForm, this);

            if (result == DialogResult.OK)
            {
                AccDocTemplateDetails newTemplateDetail = detailForm.TemplateDetail!;

                // إنشاء ViewModel الجديد من TemplateDetail
                var newViewModel = await BuildDetailViewModelAsync(newTemplateDetail);

                // The sort index is computed again from the list as it stands after the dialog
                // closes, replacing whatever value the returned entity carried.
                newViewModel.SortIndex = _notMarkedDetails.Count > 0 ? _notMarkedDetails.Max(t => t.SortIndex) + 1 : 1;

                AppendDetail(newViewModel);
            }
        }
        catch (Exception ex)
        {
            // Failures are logged, and the message box appears only if the form still exists,
            // because the awaited dialog may finish after the form is disposed.
            AppLogger.LogError(ex, AppStrings.FailedToAddTemplateDetail);

            if (!IsDisposed)
            {
                CustomMessageBox.Show(AppStrings.ErrorOccurredDuringAddDetail + ex.Message,
                    AppStrings.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private async Task Delete()
    {
        // Deletion is refused while the template itself is still being created.
        if (FormMode == AppEnums.FormMode.New)
        {
            CustomMessageBox.Show(AppStrings.CantDeleteDetailsInAddMode, AppStrings.AttentionTitle, icon: MessageBoxIcon.Warning);
            return;
        }

        if (dgDetails.SelectedRows.Count == 0)
        {
            CustomMessageBox.Show(AppStrings.MustSelectRowsToDelete, AppStrings.AttentionTitle, icon: MessageBoxIcon.Warning);
            return;
        }

        // جمع الـ ViewModels المختارة
        var selectedViewModels = dgDetails.SelectedRows.Cast<DataGridViewRow>()
                                                       .Select(i => i.DataBoundItem as AccDocTemplateDetailEditViewModel)
                                                       .Where(t => t != null)
                                                       .Cast<AccDocTemplateDetailEditViewModel>()
                                                       .ToList();

        // If none of the selected rows is bound to a detail view model, nothing is removed and no
        // message is shown.
        if (selectedViewModels.Count == 0)
        {
            return;
        }

        // التأكيد من المستخدم
        if (selectedViewModels.Count > 1)
        {
            // Only multi-row deletes ask for confirmation; a single row is removed at once. The
            // {0} placeholder receives the count formatted with N0, so 1500 appears with a group
            // separator, such as 1,500, depending on culture.
            string confirmMsg = AppStrings.SureToDeleteSelectedRows.Replace("{0}", selectedViewModels.Count.ToString("N0"));

            if (CustomMessageBox.Show(confirmMsg, AppStrings.ConfirmDeleteTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
        }

        // The removal runs through ButtonHelper.RunSingleLockAsync, tied to the toolbar delete
        // button, and the lambda reports true when done.
        await ButtonHelper.RunSingleLockAsync(ActionToolbar.BtnDelete, async () =>
        {
            foreach (var viewModel in selectedViewModels)
            {
                // حذف من قائمة غير مُعلمة للحذف (حالات الإضافة والتعديل)
                bool removed = _notMarkedDetails.Remove(viewModel);

                // إذا لم يُحذف بالمقارنة المباشرة، ابحث في القائمة والمقارنة بالـ Id
                if (!removed && viewModel.Id > 0)
                {
                    // The Id fallback removes only the first entry whose Id matches.
                    var itemToRemove = _notMarkedDetails.FirstOrDefault(t => t.Id == viewModel.Id);
                    if (itemToRemove != null)
                    {
                        _notMarkedDetails.Remove(itemToRemove);
                    }
                }
            }

            foreach (var viewModel in selectedViewModels)
            {
                int index = BindingDetails.IndexOf(viewModel);
                if (index >= 0)
                {
                    BindingDetails.RemoveAt(index);
                }
                else if (viewModel.Id > 0)
                {
                    // The scan runs from the end and stops after one removal, so at most one entry
                    // with that Id is removed, the last one in the list.
                    for (int i = BindingDetails.Count - 1; i >= 0; i--)
                    {
                        if (BindingDetails[i].Id == viewModel.Id)
                        {
                            BindingDetails.RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            RefreshDetailsDisplay();

            // The currency rate is reloaded only when a currency code has been set.
            if (!string.IsNullOrEmpty(_currencyCode))
            {
                await LoadCurrencyRateAsync();
            }

            return true;
        });
    }

    private async Task Edit()
    {
        if (dgDetails.SelectedRows.Count == 0)
        {
            CustomMessageBox.Show(AppStrings.MustSelectRowsToEdit, AppStrings.AttentionTitle, icon: MessageBoxIcon.Warning);
            return;
        }

        // الحصول على العرض المُختار
        int selectedIndex = dgDetails.SelectedRows[0].Index;
        // Only the first selected row is edited. Its grid index is used directly as a position in
        // BindingDetails, and the edit stops if that position is outside the list.
        if (selectedIndex < 0 || selectedIndex >= BindingDetails.Count)
        {
            return;
        }

        try
        {
            var viewModel = BindingDetails[selectedIndex];

            // بناء الـ TemplateDetail من الـ ViewModel
            var templateDetailToEdit = viewModel.OriginalDetail;
            // The sort index is saved before the dialog opens so the replacement line keeps the
            // same position.
            var viewModelSortIndex = viewModel.SortIndex;

            // إذا لم يكن هناك OriginalDetail، ابنِ واحد من الـ ViewModel
            if (templateDetailToEdit is null)
            {
                // Lines without an OriginalDetail get a fresh entity built from the view model's
                // fields, so the dialog always receives something to edit.
                templateDetailToEdit = new AccDocTemplateDetails
                {
                    Id = viewModel.Id,
                    TemplateId = viewModel.TemplateId,
                    ChartOfAccountId = viewModel.ChartOfAccountId,
                    FloatAccountId = viewModel.FloatAccountId,
                    DepartmentAccountId = viewModel.DepartmentAccountId,
                    ProjectAccountId = viewModel.ProjectAccountId,
                    Description = viewModel.Description,
                    SortIndex = viewModel.SortIndex
                };
            }

            // Zero is passed for the template id and sort index arguments, which Add fills in,
            // because the entity being edited already carries its own values.
            var detailForm = new FrmAccDocTemplateDetail(DbContextFactory, templateDetailToEdit, 0, 0);
            DialogResult result = await FormDialogHelper.ShowDialogAsync(detailForm, this);

            if (result == DialogResult.OK)
            {
                // الحصول على TemplateDetail المحدثة من النموذج
                AccDocTemplateDetails updatedTemplateDetail = detailForm.TemplateDetail!;

                // إنشاء ViewModel الجديد من TemplateDetail
                var newViewModel = await BuildDetailViewModelAsync(updatedTemplateDetail);

                // قبل تبديل الـ ViewModel، احفظ الـ SortIndex الأصلي
                newViewModel.SortIndex = viewModelSortIndex;

                // استبدال الـ ViewModel في القائمة غير المُعلمة للحذف
                int viewModelIndex = _notMarkedDetails.IndexOf(viewModel);
                // The same Id fallback as in Delete applies when the reference is not in the
                // working list.
                if (viewModelIndex < 0 && viewModel.Id > 0)
                {
                    viewModelIndex = _notMarkedDetails.FindIndex(t => t.Id == viewModel.Id);
                }

                if (viewModelIndex >= 0)
                {
                    // The new view model replaces the old one in place, so its position in
                    // _notMarkedDetails is kept.
                    _notMarkedDetails[viewModelIndex] = newViewModel;
                }
                else
                {
                    // إذا لم توجد، أضفها (حالة نادرة)
                    _notMarkedDetails.Add(newViewModel);
                }

                // استبدال الـ ViewModel في BindingDetails
                // إذا كانت العناصر نفس الكائن، اعمل استبدال في الفهرس مباشرة (لحفظ الترتيب)
                if (selectedIndex < BindingDetails.Count && BindingDetails[selectedIndex] == viewModel)
                {
                    // This is the common case, where the selected index still holds the same
                    // object, and the replacement keeps the row in place.
                    BindingDetails[selectedIndex] = newViewModel;
                }
                else
                {
                    // Otherwise the old view model is searched for by reference and then by Id,
                    // scanning forward and taking the first match.
                    int bindingIndex = BindingDetails.IndexOf(viewModel);
                    if (bindingIndex < 0 && viewModel.Id > 0)
                    {
                        for (int i = 0; i < BindingDetails.Count; i++)
                        {
                            if (BindingDetails[i].Id == viewModel.Id)
                            {
                                bindingIndex = i;
                                break;
                            }
                        }
                    }

                    if (bindingIndex >= 0)
                    {
                        BindingDetails[bindingIndex] = newViewModel;
                    }
                    else
                    {
                        // If the old line cannot be found at all, the new one is appended at the
                        // end of the grid list.
                        BindingDetails.Add(newViewModel);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The error handling matches Add: the failure is logged, and a message is shown only
            // if the form is not disposed.
            AppLogger.LogError(ex, AppStrings.FailedToEditTemplateDetail);

            if (!IsDisposed)
            {
                CustomMessageBox.Show(AppStrings.ErrorOccurredDuringEditDetail + ex.Message,
                    AppStrings.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
