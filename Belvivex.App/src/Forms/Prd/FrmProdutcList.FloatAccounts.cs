/*
 * Creates a float account for each selected product row that lacks one and links the new account
 * to the product, reporting progress per row and warning about any failures at the end. One
 * database context is shared by every row, but each row's account insert and product update run in
 * their own transaction, so a failure only undoes that row. Rows that are not dictionaries or have
 * no Id are skipped.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Prd;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.prd;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {
        /// <summary>
        /// Each entry in products is expected to be a Dictionary&lt;string, object&gt; grid row
        /// keyed by Products property names; other entries are only counted for progress.
        /// </summary>
        private async Task SaveFloatAccountsFomGridAsync(List<object> products)
        {
            // A null or empty list does nothing and shows no dialog.
            if (products != null && products.Any())
            {
                try
                {
                    await using var context = await _dbContextFactory.CreateDbContextAsync();
                    var floatAccountService = new FloatAccountService(_dbContextFactory);
                    // successCount counts linked and already-linked products, failedProducts holds
                    // one "name: error" line per failure, and count drives the progress bar
                    // against total.
                    int successCount = 0;
                    var failedProducts = new List<string>();
                    int total = products.Count;
                    int count = 0;
                    foreach (var product in products)
                    {
                        try
                        {
                            // Rows that fail this check count toward progress but toward neither
                            // success nor failure, so success plus failures can be less than
                            // total.
                            var drv = product as Dictionary<string, object>;
                            if (drv == null || !drv.ContainsKey(nameof(Products.Id)))
                            {
                                count++;
                                FrmMain.UpdateProgressWithPercent(count, total, $"Progress {count}/{total}...");
                                continue;
                            }
                            long productId = Convert.ToInt64(drv[nameof(Products.Id)]);

                            // اگر قبلاً حساب شناوری دارد، از آن عبور کن
                            var productObj = await context.Products.FindAsync(productId);
                            // A product that already has an account counts as a success without
                            // changes, while an Id with no matching product is silently skipped.
                            if (productObj == null || productObj.FloatAccountId > 0)
                            {
                                // اگر قبلاً دارد
                                if (productObj != null)
                                    successCount++;
                                count++;
                                FrmMain.UpdateProgressWithPercent(count, total, $"Progress {count}/{total}...");
                                continue;
                            }
                            // A zero type is filled from the row's FloatAccountTypeId column if
                            // present, else from the app-wide default, and the generated code
                            // depends on this type.
                            if (productObj.FloatAccountTypeId == 0)
                                productObj.FloatAccountTypeId = drv.ContainsKey(nameof(Products.FloatAccountTypeId)) ? Convert.ToInt64(drv[nameof(Products.FloatAccountTypeId)]) : AppSettingsHolder.CurrentSettings.DefaultProductFloatAccountTypeId;

                            // تولید کد خودکار
                            var code = await floatAccountService.GenerateFloatAccountCodeAsync(productObj.FloatAccountTypeId);

                            // ایجاد حساب شناوری جدید
                            var floatAccount = new FloatAccounts
                            {
                                CompanyId = Belvivex.App.Dtos.Session.Current.CompanyId,
                                BranchId = Belvivex.App.Dtos.Session.Current.BranchId,
                                FloatAccountTypeId = productObj.FloatAccountTypeId,
                                Code = code,
                                Name = productObj.Name ?? "No Name",
                                Description = "ایجاد شده خودکار برای کالای " + (productObj.Name ?? ""),
                                IsActive = true,
                                InsertedBy = Belvivex.App.Dtos.Session.Current.UserId,
                                InsertServerDateTime = Belvivex.App.Utilities.Helpers.DateTimeHelper.GetServerDateTime(context)
                            };
                            floatAccount.UpdateVersion = 1;
                            floatAccount.UniqueId = Guid.NewGuid();

                            // The account is saved first so the Id it receives on insert can be
                            // written into the product, and both saves commit together.
                            await using var transaction = await context.Database.BeginTransactionAsync();
                            context.FloatAccounts.Add(floatAccount);
                            await context.SaveChangesAsync();


                            // بروزرسانی کالا با FloatAccountId جدید
                            productObj.FloatAccountId = floatAccount.Id;
                            // If either save throws, the transaction is disposed uncommitted by
                            // the await using, which rolls back this row's insert.
                            context.Products.Update(productObj);
                            await context.SaveChangesAsync();
                            await transaction.CommitAsync();

                            successCount++;
                            count++;
                            FrmMain.UpdateProgressWithPercent(count, total, $"Progress {count}/{total}...");
                        }
                        catch (Exception ex)
                        {
                            count++;
                            // Clearing the tracker drops the failed row's pending entities so the
                            // next row's SaveChanges does not try to save them again.
                            context.ChangeTracker.Clear();
                            var rowDict = product as Dictionary<string, object>;
                            // The name comes from the grid row, not the database, so it is empty
                            // when the row has no Name column.
                            var productName = rowDict?.ContainsKey(nameof(Products.Name)) == true ? rowDict[nameof(Products.Name)]?.ToString() : "";
                            failedProducts.Add($"{productName}: {ex.Message}");
                            AppLogger.LogError(ex);
                            FrmMain.UpdateProgressWithPercent(count, total, $"Progress {count}/{total}...");
                        }
                    }

                    // نمایش نتیجه
                    if (failedProducts.Any())
                    {
                        // The summary appears only when something failed; a fully successful run
                        // ends without a message.
                        var message = $"Operation complete.\n" +
                            $"Total {products.Count} Product, Successfully completed: {successCount}, Faild: {failedProducts.Count}\n\n" +
                            $"Faild:\n" +
                            string.Join("\n", failedProducts.Take(10)); // نمایش 10 خطای اول

                        // Only the first 10 errors are listed; with 13 failures the tail reads
                        // "... And 3 Another fault."
                        if (failedProducts.Count > 10)
                        {
                            message += $"\n... And {failedProducts.Count - 10} Another fault.";
                        }

                        DialogHelper.ShowWarning(message, "Failed");
                    }
                }
                catch (Exception ex)
                {
                    // Reached when creating the context or service fails, as each row's own errors
                    // are caught inside the loop.
                    AppLogger.LogError(ex);
                    DialogHelper.ShowError("Failed on registration Float account for product:\n" + ex.Message, "Error");
                }
            }
        }
    }
}
