/*
 * Saves a stock document and supports the form around it. SaveStockDocAsync checks the input and
 * calls H to look up the float account. Only if that lookup matches does it total the detail costs
 * and save through acD.SaveStockAsync on a new DbContext. Database constraint failures are turned
 * into messages by DbConstraintRule entries, and other exceptions are shown and logged. DataLoader
 * sets ach, which the next save copies into StockOpTypeId, and floatAccountMatched carries H's
 * result back to the save.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmStockDoc : BaseForm
    {
        /// <summary>
        /// H sets this on every call and SaveStockDocAsync reads it right after, because H returns
        /// only a Task.
        /// </summary>
        private bool floatAccountMatched;

        /// <summary>
        /// Returns (true, stored id) only after every check and the save succeed; every failure
        /// path returns (false, 0) and no exception leaves this method.
        /// </summary>
        private async Task<(bool success, long currentId)> SaveStockDocAsync()
        {
            try
            {
                // A false result from q stops the save before any account lookup or database work.
                if (!q())
                    return (false, 0L);

                g();
                await H();
                // When no account code matched, H has already warned the user, so this returns
                // without another message.
                if (!floatAccountMatched)
                    return (false, 0L);

                // The header total is rebuilt from the details on each save: details of 10.5 and
                // 4.5 give 15, and an empty list gives 0.
                acB.TotalCostPrice = acB.StockDocDetails.Sum(x => x.TotalCostPrice);
                // An ach of 0, meaning nothing has been picked in DataLoader, keeps the existing
                // StockOpTypeId.
                if (ach > 0L)
                    acB.StockOpTypeId = ach;

                DBContext? dbContext = null;
                try
                {
                    // A new context is made for each save and disposed in the finally block even
                    // when SaveStockAsync throws; the exception then reaches the catches below.
                    dbContext = await acc.CreateDbContextAsync();
                    var (success, stockDocId, error) = await acD.SaveStockAsync(dbContext, acB, !ace);
                    if (success)
                    {
                        this.InvokeSafe(() => AppMessageBox.ShowSuccess(ela.jZy() + acg + ela.jZz()));
                        // The document in memory takes the stored id, which the failure context
                        // string also reads.
                        acB.Id = stockDocId;
                        return (true, stockDocId);
                    }
                    else
                    {
                        this.InvokeSafe(() => AppMessageBox.ShowError(error));
                        return (false, 0L);
                    }
                }
                finally
                {
                    if (dbContext != null) await dbContext.DisposeAsync();
                }
            }
            catch (DbUpdateException ex)
            {
                // Each rule pairs constraint details with two messages, an optional control (acs,
                // acN, acO, aDi or none) and an icon; DbExceptionHelper.Handle gets the whole list
                // with the exception.
                var rules = new DbConstraintRule[]
                {
                    DbConstraintRuleBuilder.For(ela.jfo.bim(), ela.jfo.bbG(), ela.jfo.bbg(), acs, MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For(ela.jfo.biN(), ela.jfo.BXS(), ela.jfo.BXs(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bin(), ela.jfo.BXt(), ela.jfo.BXU(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biO(), ela.jfo.BXV(), ela.jfo.BXv(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bio(), ela.jfo.BXw(), ela.jfo.BXX(), acN, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biP(), ela.jfo.BXY(), ela.jfo.BXy(), acO, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bip(), ela.jfo.biQ(), ela.jfo.biq(), aDi, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biR(), ela.jfo.Bxc(), ela.jfo.bir(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biS(), ela.jfo.Bxz(), ela.jfo.Bxe(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bis(), ela.jfo.biT(), ela.jfo.bit(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biU(), ela.jfo.biu(), ela.jfo.biV(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biv(), ela.jfo.biW(), ela.jfo.biw(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.biX(), ela.jfo.Bxf(), ela.jfo.BxG(), null, MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(ela.jfo.bix(), ela.jfo.BxH(), ela.jfo.BxG(), null, MessageBoxIcon.Error)
                };

                // Joins form values, including acs.Text, acg, acH, ach, the acb count, ace and
                // acB.Id, into one context string for the handler.
                var context = $"{ela.jfo.biY()}{acs.Text}{ela.jfo.gN()}{ela.jfo.BYb()}{acg}{ela.jfo.api()}{acH}{ela.jfo.gN()}{ela.jfo.biy()}{ach}{ela.jfo.Bxj()}{acb.Count}{ela.jfo.gN()}{ela.jfo.bbw()}{ace}{ela.jfo.Bxk()}{acB.Id}";
                DbExceptionHelper.Handle(ex, rules, null, context);
                return (false, 0L);
            }
            catch (Exception ex)
            {
                this.InvokeSafe(() => AppMessageBox.ShowError(ex.Message));
                // The log entry is tagged with acs.Text.
                AppLogger.LogError(ex, ela.jfo.biY() + acs.Text);
                return (false, 0L);
            }
        }

        private async Task H()
        {
            // The using declaration keeps this context alive until H ends, after F and G have
            // finished.
            using var dbContext = acc.CreateDbContext();
            // FirstOrDefaultAsync yields null when no account has this code. ConfigureAwait(false)
            // lets the rest of H run off the UI thread, so UI work below goes through InvokeSafe.
            var account = await dbContext.FloatAccounts
               .Where(p => p.Code == acP.Text)
               .Select(p => new { p.Id, p.Name })
               .FirstOrDefaultAsync()
               .ConfigureAwait(false);

            // When no account matches, the user gets a warning and SaveStockDocAsync stops
            // without saving.
            floatAccountMatched = account != null;
            if (account != null)
            {
                acH = account.Id;
                acB.PersonFloatAccountId = acH;
                this.InvokeSafe(() => acP.Text);
                // F and then G run only after a match, in this order, once the account id is set.
                await F();
                await G();
            }
            else
                this.InvokeSafe(() => AppMessageBox.ShowWarning(ela.jZA()));
        }

        public async Task DataLoader()
        {
            // aDi stays disabled while the selector is open, and the finally block enables it
            // again even if the selector throws.
            aDi.Enabled = false;
            try
            {
                // Only operation types whose flow type equals acG are offered, sorted by Id.
                var flowType = (StockFlowType)acG;
                var result = await SelectorService.ShowSelectorAsync(
                    AppEnumHelper.GetEnumItems<StockOpType>()
                        .Where(x => ((StockOpType)x.Id).GetStockFlowType() == flowType)
                        .OrderBy(x => x.Id)
                        .ToList(),
                    ela.jfo.biZ(),
                    x => x.Name,
                    x => x.Description,
                    x => x.Id
                );
                // A null result leaves aDI and ach unchanged.
                if (result != null)
                {
                    // The Description is shown, or the Name when the Description is null.
                    aDI.Text = result.Description ?? result.Name;
                    ach = result.Id;
                }
            }
            finally
            {
                aDi.Enabled = true;
            }
        }

        private Task e()
        {
            acK.AddClicked += I;
            acK.DeleteClicked += i;
            acK.EditClicked += J;
            acK.SaveClicked += j;
            acK.QuickPrintClicked += K;
            acK.PrintInTemplateClicked += k;
            acK.ProfileViewClicked += L;
            acK.ToExcelClicked += l;
            acK.ToPDFClicked += M;
            acK.ExitClicked += m;

            // All ten toolbar events are subscribed before the buttons are hidden, and that hiding
            // task is returned to the caller.
            return acK.AutoHideUnusedButtonsAsync();
        }

        private async Task ResetFormAsync()
        {
            // Y runs through InvokeSafe, as the other UI updates in this class do.
            this.InvokeSafe(Y);
        }
    }
}
