/*
 * Lets the user pick the target bank account and the check format for a check record through the
 * shared selector dialog. Each choice writes its id into _mainEntity and a readable summary into a
 * text box. Each picker disables its button while the dialog is open and re-enables it in finally,
 * so the button comes back even if the selector throws. Form initialization also attaches the
 * bottom action bar's handlers.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Utilities;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : BaseForm
    {
        private async Task SetSelectBankAccount()
        {
            try
            {
                BtnSelectBankAccount.Enabled = false;
                // The context lives until the method returns, so the queryable stays usable while
                // the awaited selector reads it.
                using var dbContext = _dbContextFactory.CreateDbContext();

                // Only active accounts are offered.
                var queryable =
                    dbContext.Set<BankAccounts>().Where(x => x.IsActive == true).AsQueryable();

                // Rows show "Name (BranchName)" keyed by Code, and the extra columns show "-" for
                // missing values.
                var selected = await SelectorService.ShowSelectorAsync(
                    queryable,
                    Application.ProductName,
                    x => string.Format("{0} ({1})", x.Name, x.BranchName),
                    x => x.Code,
                    initialIsShrink: true,
                    extraProperties:
                    [
                        new() { ColumnName = Translate.AccountNumber, ColumnWidth = 120, Expression = x => x.AccountNumber ?? "-" },
                        new() { ColumnName = Translate.AccountOwner, ColumnWidth = 120, Expression = x => x.AccountOwnerName ?? "-" },
                        new() { ColumnName = Translate.Description, ColumnWidth = 190, Expression = x => x.Description ?? "-" },
                    ],
                    size: new Size(700, 500)
                    );


                // A cancelled dialog returns null and leaves the id and text unchanged.
                if (selected != null)
                {
                    _mainEntity.TargetBankAccountId = selected.Id;

                    // Builds a four-line summary of name, branch, account number and owner, each
                    // "-" when null.
                    TBxTargetBankAccount.Text = $"{selected.Name ?? "-"}{Environment.NewLine}{selected.BranchName ?? "-"}{Environment.NewLine}{selected.AccountNumber ?? "-"}{Environment.NewLine}{selected.AccountOwnerName ?? "-"}";
                }
            }
            finally
            {
                BtnSelectBankAccount.Enabled = true;
            }
        }


        protected override async Task InitFormMore()
        {
            BottomActions.DeleteClicked += BottomActions_DeleteClicked;
            BottomActions.EditClicked += BottomActions_EditClicked;
            BottomActions.QuickPrintClicked += BottomActions_QuickPrintClicked;
            BottomActions.PrintInTemplateClicked += BottomActions_PrintInTemplateClicked;
            BottomActions.ExitClicked += BottomActions_ExitClicked;

            await BottomActions.AutoHideUnusedButtonsAsync();
        }


        private async Task BtnSelectCheckFormat_Click()
        {
            try
            {
                BtnSelectCheckFormat.Enabled = false;

                // The enum's integer value becomes Id and its display name serves as both label
                // and key.
                var dto = await SelectorService.ShowSelectorAsync(AppEnumHelper.GetEnumItems<AppEnums.CheckFormat>().Select(x => new CheckFormatDto() { Id = (int)x.Value, Name = x.DisplayName }).ToList(),
                    Translate.ChooseCheckFormat,
                    X => X.Name,
                    X => X.Name,
                    x => x,
                    false,
                    null,
                    new Size(300, 400)
                    );

                if (dto != null)
                {
                    TBxCheckFormat.Text = dto.Name;

                    _mainEntity.CheckFormatId = (int)dto.Id;
                }
            }
            finally
            {
                BtnSelectCheckFormat.Enabled = true;
                // Focus moves to the date picker whether or not a format was chosen.
                DtpDoDate.Focus();
            }
        }
    }
}
