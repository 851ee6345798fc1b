/*
 * Opens pickers for a bank account, a check book and a check page, and copies the chosen row into
 * the form's text boxes and id properties. Each method creates its own database context from the
 * factory, and the context is disposed when the method ends. Picking a check book or a check page
 * also looks up its bank account, overwrites the bank account fields, and fills branch and account
 * number into _payeeInfo when it exists. Picking a bank account that differs from the current
 * check book's account clears the check book selection.
 */
#nullable disable

using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPay : BaseForm
    {
        private async Task OpenBankAccountSelectorAsync()
        {
            using var db = _contextFactory.CreateDbContext();

            // This call passes the context and an IsActive predicate rather than a prebuilt query,
            // so inactive accounts never appear. The three extra columns add branch, account
            // number and description.
            var selected = await SelectorService.ShowSelectorAsync<BankAccounts>(
                db,
                Messages.Select_BankAccount,
                x => x.IsActive,
                x => x.Name,
                x => x.Code,
                x => x.Name,
                false,
                new List<ExtraProperty<BankAccounts>>
                {
                    new() {
                        // Null column values are shown as Messages.Empty rather than left blank.
                        ColumnName = Messages.BranchName,
                        Expression = x => x.BranchName ?? Messages.Empty,
                        ColumnWidth = 100
                    },
                    new() {
                        ColumnName = Messages.AccountNumber,
                        Expression = x => x.AccountNumber ?? Messages.Empty,
                        ColumnWidth = 120
                    },
                    new() {
                        ColumnName = Messages.BankAccountDescription,
                        Expression = x => x.Description ?? Messages.Empty,
                        ColumnWidth = 200
                    }
                },
                null
            );

            // A null result means the user closed the picker without choosing, and every field
            // keeps its old value.
            if (selected is not null)
            {
                textEdit2.Text = selected.Name;
                // A missing Code shows the BicIsEmpty text instead of an empty box.
                textEdit3.Text = selected.Code ?? Messages.BicIsEmpty;
                BankAccountId = selected.Id;

                // Keeps the check book tied to the chosen account. For example, if the current
                // book belongs to account 5 and account 7 is picked, the book is cleared. With no
                // book chosen there is nothing to clear.
                if (CheckBooks is not null && selected.Id != CheckBooks.BankAccountId)
                    ClearCheckBookSelection();
            }
        }

        private async Task OpenCheckBookSelectorAsync()
        {
            CheckBooks? selected = null;

            using var db = _contextFactory.CreateDbContext();

            // The Include is needed because the extra column reads x.BankAccount.Name. Without it,
            // this query would not load the navigation.
            var query = db.Set<CheckBooks>()
                .Include(x => x.BankAccount)
                .Where(x => x.IsActive)
                .AsQueryable();

            selected = await SelectorService.ShowSelectorAsync<CheckBooks>(
                query: query,
                title:  Messages.Select_CheckBook,                    // "انتخاب دسته چک"
                displayByFunc: x => x.Name,
                valueByFunc: x => x.Id.ToString(),
                valueMemberSelector: x => x.Name,     // نامی که در Textbox ریخته می‌شود
                forceOpen: false,
                extraProperties: new List<ExtraProperty<CheckBooks>>
                {
                    new() {
                        ColumnName = Messages.BankAccountName, // "نام حساب بانکی"
                        Expression = x => x.BankAccount.Name ?? Messages.Empty,
                        ColumnWidth = 100
                    },
                    new() {
                        ColumnName = Messages.Description, // "توضیحات"
                        Expression = x => x.Description ?? Messages.Empty,
                        ColumnWidth = 200
                    }
                }
            );

            if (selected is not null)
            {
                // The entity itself is kept so OpenBankAccountSelectorAsync can later compare its
                // BankAccountId.
                CheckBooks = selected;
                textEdit1.Text = CheckBooks.Name;
                CheckBookId = selected.Id;
                // Reloads the book's bank account with only the columns the form needs.
                var bankData = await db.BankAccounts
                    .Where(x => x.Id == CheckBooks.BankAccountId)
                    .Select(x => new
                    {
                        x.Id,
                        x.Name,
                        x.Code,
                        x.AccountNumber,
                        BranchName = x.BranchName
                    })
                    .FirstOrDefaultAsync();

                // If no account row matches, the bank text boxes and BankAccountId keep their
                // previous values.
                if (bankData is not null)
                {
                    textEdit2.Text = bankData.Name ?? Messages.Empty;
                    textEdit3.Text = bankData.Code ?? Messages.BicIsEmpty;
                    BankAccountId = bankData.Id;

                    // The payee fields are only updated when a payee object already exists.
                    // Nothing is created here.
                    if (_payeeInfo is not null)
                    {
                        _payeeInfo.BranchInfo = bankData.BranchName;
                        _payeeInfo.BankAccountNumber = bankData.AccountNumber;
                    }
                }
            }
        }
        private async Task OpenCheckSelectorAsync()
        {
            CheckPages? selected = null;
            using var db = _contextFactory.CreateDbContext();

            // Only pages whose book exists, is active, and whose status is Nabshode are offered.
            // ThenInclude loads the account because displayByFunc reads
            // x.CheckBook.BankAccount.Name.
            var query = db.Set<CheckPages>()
                .Include(x => x.CheckBook)
                    .ThenInclude(b => b.BankAccount)
                .Where(x =>
                    x.CheckBook != null &&
                    x.CheckBook.IsActive &&
                    x.StatusCheckPageEnumId == (int)CheckPageStatusEnum.Nabshode)
                .AsQueryable();

            // انتخاب چک
            selected = await SelectorService.ShowSelectorAsync(
                query,
                Messages.Select_Check, // عنوان
                displayByFunc: x => x.CheckBook.BankAccount.Name!,
                valueByFunc: x => x.Id.ToString(),
                valueMemberSelector: x => x.Id.ToString()
            );

            if (selected is not null)
            {
                // Only the page is recorded. CheckBooks and CheckBookId are left as they were.
                CheckPage = selected;
                CheckPagesId = selected.Id;


                // The page selection above is already stored, so a failed lookup leaves the page
                // chosen but the bank fields unchanged.
                try
                {
                    var bankData = await db.BankAccounts
                        .Where(x => x.Id == selected.CheckBook.BankAccountId)
                        .Select(x => new
                        {
                            x.Id,
                            x.Name,
                            x.Code,
                            x.AccountNumber,
                            BranchName = x.BranchName
                        })
                        .FirstOrDefaultAsync();

                    if (bankData is not null)
                    {
                        textEdit2.Text = bankData.Name ?? Messages.Empty;
                        textEdit3.Text = bankData.Code ?? Messages.BicIsEmpty;
                        BankAccountId = bankData.Id;

                        if (_payeeInfo is not null)
                        {
                            _payeeInfo.BranchInfo = bankData.BranchName;
                            _payeeInfo.BankAccountNumber = bankData.AccountNumber;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is appended to the localized message shown to the user.
                    ShowError($"{Messages.FailedToLoadBankAccountInfo} {ex.Message}");
                }

            }
        }
    }
}
