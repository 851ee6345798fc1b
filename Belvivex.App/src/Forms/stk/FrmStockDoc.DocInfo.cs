/*
 * Fills the stock document form's labels, text boxes, combo box and grid from loaded data, and
 * deletes or saves the document. Most methods wrap their control updates in InvokeSafe, so async
 * code can call them without touching controls directly. The form's fields _stockDoc, _isEditMode,
 * _warehouseId and _personFloatAccountId are shared with the rest of the partial class: some
 * methods only read them, while ShowWarehouse and ResetPersonAccount write them. DeleteDocAsync
 * opens its own database context, and SaveDocAsync delegates to SaveChangesAsync.
 */
using System.ComponentModel;
using System.Reflection;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using jfo = ela.jfo;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmStockDoc : BaseForm
    {
        /// <summary>
        /// Built once per type instead of on every copy: each readable and writable StockDocs
        /// property except the one whose name jfo.biG() returns.
        /// </summary>
        private static readonly PropertyInfo[] CopyableProperties = typeof(StockDocs).GetProperties()
            .Where(p => p.CanRead && p.CanWrite && p.Name != jfo.biG())
            .ToArray();

        /// <summary>
        /// When v is null, a fixed fallback text is shown in its place.
        /// </summary>
        private void ErrorLoadSelectedStockFlow(string v)
        {
            this.InvokeSafe(() =>
                Belvivex.App.Utilities.Helpers.DialogHelper.ShowError(v ?? jfo.biL(), jfo.Fu()));
        }


        /// <summary>
        /// Uses a fresh context that is disposed when the method exits, and passes the current
        /// document id to _docManager. On success it confirms, closes the form and returns true;
        /// any failure, whether reported or thrown, returns false.
        /// </summary>
        private async Task<bool> DeleteDocAsync()
        {
            try
            {
                await using var db = await DbContextFactory.CreateDbContextAsync();
                {
                    var (success, errorMessage) = await _docManager.DeleteStockDocAsync(db, _stockDoc.Id, false);

                    if (success)
                    {
                        this.InvokeSafe(() => DialogHelper.ShowInfo(jfo.biH(), jfo.abp()));
                        Close();
                        return true;
                    }

                    this.InvokeSafe(() => DialogHelper.ShowError(errorMessage ?? jfo.biL(), jfo.Fu()));

                    return false;
                }
            }
            catch (DbUpdateException dbEx)
            {
                // Database constraint errors are matched against a single rule, and the message
                // context includes the document's Id and DocNo.
                DbExceptionHelper.Handle(dbEx,
                    new DbConstraintRule[]
                    {
                        DbConstraintRuleBuilder.For(jfo.biF(), jfo.bhF(), jfo.BXL(), null, MessageBoxIcon.Error)
                    },
                    null,
                    $"{jfo.bif()}{_stockDoc.Id}{jfo.bbV()}{_stockDoc.DocNo}");
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception is both shown to the user and logged, and the method then
                // returns false so callers do not continue.
                this.InvokeSafe(() => DialogHelper.ShowError(jfo.bDK() + ex.Message, jfo.Fu()));
                AppLogger.LogError(ex, $"{jfo.bif()}{_stockDoc.Id}");
                return false;
            }
        }

        private async Task<bool> SaveDocAsync()
        {
            // The returned id is discarded; only the success flag reaches the caller.
            var (success, id) = await SaveChangesAsync();
            return success;
        }

        private void ShowDocInfo(StockDocs docInfo)
        {
            this.InvokeSafe(() => ShowDoc(docInfo));
            // The title prefix depends on _isEditMode and is followed by the document number.
            this.InvokeSafe(() =>
            {
                if (_isEditMode)
                    this.Text = jfo.bih() + docInfo.DocNo;
                else
                    this.Text = jfo.biI() + docInfo.DocNo;
            });
        }

        private void ShowFloatAccount(FloatAccounts fa)
        {
            this.InvokeSafe(() =>
            {
                TxtAccountCode.Text = fa.Code ?? jfo.Y();
                TxtAccountName.Text = fa.Name ?? jfo.Y();
                // Person is dereferenced without a check, so it must be loaded; a null County
                // instead falls back to the default text.
                LblAccountMobile.Text = jfo.Bgs() + MobileNumberFormatter.Format(fa.Person.MobileNumber ?? jfo.Y()) + jfo.Bgs();
                LblAccountCounty.Text = fa.Person.County?.Name ?? jfo.Y();
            });
        }

        private void ShowWarehouse(DBContext db, Warehouses warehouse)
        {
            this.InvokeSafe(() =>
            {
                TxtWarehouse.Text = $"{warehouse.Id}{jfo.gt()}{warehouse.Name}";
                // _warehouseId is set before the query because the filter reads the field.
                _warehouseId = warehouse.Id;
                // Runs the count query with the caller's context inside the UI callback, counting
                // only rows with a positive quantity; for quantities 5, 0 and 2 the count is 2.
                int count = db.Inventory
                    .Count(i => i.WarehouseId == _warehouseId && i.Quantity > 0);

                LblInventoryCount.Text = $"{jfo.biJ()}{count}";
            });
        }

        private void ShowBalanceStatus(decimal balance)
        {
            this.InvokeSafe(() =>
            {
                // The amount is shown without its sign, and a suffix states the direction; for
                // example, -150 shows 150 with the negative-case suffix.
                CtrlStatus.LblStatus.Text =
                    $"{Math.Abs(balance).ToString(jfo.fF())}{jfo.Z()}{AppSettingsHolder.GetCurrencyName()}{jfo.Z()}" +
                    $"{(balance > 0 ? jfo.bik() : balance < 0 ? jfo.biK() : jfo.bij())}";
                // Only a positive balance uses the danger colour, while zero and negative balances
                // use the success colour.
                CtrlStatus.LblStatus.BackColor = balance > 0
                    ? CurrentTheme.DangerBackColor
                    : CurrentTheme.SuccessBackColor;
            });
        }

        private void LoadStockOpTypes(AppEnums.StockFlowType flow)
        {
            // Returns without changes unless the combo box's current value is already a long.
            if (CtrlISFDocHeader.CbxStockTransactionType.SelectedValue is not long) return;

            // Keeps only operation types whose flow type equals flow.
            var sotList = AppEnumHelper.ToList<AppEnums.StockOpType>()
                .Where(y => AppEnumHelper.GetStockFlowType(y.Value) == flow)
                .ToList();

            CtrlISFDocHeader.CbxStockTransactionType.DataSource =
                new BindingList<EnumItem<AppEnums.StockOpType>>(sotList);

            var selected = sotList.FirstOrDefault();

            // Selects the first matching type, or 0 when no type matches.
            CtrlISFDocHeader.CbxStockTransactionType.SelectedValue =
                selected?.Id ?? 0L;
        }

        private void ShowOperationType(long opTypeId)
        {
            this.InvokeSafe(() =>
                LblOperationType.Text = AppEnumHelper.GetName<AppEnums.StockOpType>(opTypeId));
        }

        private void ResetPersonAccount()
        {
            this.InvokeSafe(() =>
            {
                TxtAccountCode.Text = jfo.Y();
                TxtAccountName.Text = jfo.Y();
                _personFloatAccountId = 0L;
                // Clears the id on both the form field and the document, so a later save does not
                // keep the old account.
                _stockDoc.PersonFloatAccountId = 0L;
            });
        }

        private void UpdateRowInventory(StockDetailViewModel detail, int rowIndex, decimal quantity)
        {
            this.InvokeSafe(() =>
            {
                // Updates the view model first, because both cells are read back from it.
                detail.UpdateInventory(quantity);
                // Skips the grid when the row no longer exists, so the view model update still
                // applies.
                if (rowIndex < DgvDetails.Rows.Count)
                {
                    DgvDetails.Rows[rowIndex].Cells[jfo.aV()].Value = detail.CurrentInventory;
                    DgvDetails.Rows[rowIndex].Cells[jfo.BC()].Value = detail.InventoryAfterTransaction;
                }
            });
        }
    }
}
