/*
 * Loads products from the database into the list form's grid. It filters by search text, sorts by
 * code, numbers the rows and binds them, reporting each stage through FrmMain's progress status. A
 * call without a token cancels any earlier self-started load and registers its own source in
 * _loadProductsCts, while a call with a caller token leaves that field untouched. The finally
 * block re-enables the grid and hides the marquee, unless a newer self-started load has since
 * taken over the field.
 */
using System.Data;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {
        private async Task LoadProductsAsync(string searchText = null, CancellationToken cancellationToken = default)
        {
            CancellationTokenSource loadProductsCts = null;

            var ownsCancellationSource = false;
            // CancellationToken.None also equals default, so passing it explicitly still makes
            // this call create and own its cancellation source.
            if (cancellationToken == default)
            {
                // Cancels the previous load so its results cannot be bound over this newer one.
                _loadProductsCts?.Cancel();
                loadProductsCts = new CancellationTokenSource();
                _loadProductsCts = loadProductsCts;
                cancellationToken = loadProductsCts.Token;
                ownsCancellationSource = true;
            }

            // Only null falls back to the live search box; an explicit empty string stays empty
            // and means no filter.
            searchText ??= TxtLiveSearch.Text;

            if (!IsDisposed)
            {
                DgvMain.Enabled = false;
                DgvMain.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, AppTexts.Product_List_Load_Running);

            // Yielding first lets the cleared grid and marquee get painted before the database
            // work begins.
            await Task.Yield();

            try
            {
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    await using var context = await DbContextFactory.CreateDbContextAsync(cancellationToken);

                    FrmMain.SetProgressStatus(AppTexts.Product_List_Load_StatusDatabase);

                    var query = context.Products
                        .AsNoTracking()
                        .AsQueryable();

                    // Whitespace-only text adds no filter, so every product is loaded.
                    if (!string.IsNullOrWhiteSpace(searchText))
                    {
                        // A product matches if any one of these six fields contains the text; the
                        // filter runs as part of the database query.
                        query = query.Where(x =>
                            x.Name.Contains(searchText) ||
                            x.Code.Contains(searchText) ||
                            x.NameEnglish.Contains(searchText) ||
                            x.NameAlias.Contains(searchText) ||
                            x.Unit.Name.Contains(searchText) ||
                            x.DefaultUnit.Name.Contains(searchText));
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    FrmMain.SetProgressStatus(AppTexts.Product_List_Load_StatusFetch);

                    // The projection pulls only the grid columns, and a missing Unit or
                    // DefaultUnit becomes AppTexts.TextEmpty instead of failing.
                    var list = await query
                        .Select(x => new
                        {
                            x.Code,
                            x.Barcode,
                            x.Name,
                            x.Brand,
                            x.DocDate,
                            UnitName = x.Unit != null ? x.Unit.Name : AppTexts.TextEmpty,
                            DefaultUnitName = x.DefaultUnit != null ? x.DefaultUnit.Name : AppTexts.TextEmpty,
                            x.NameAlias,
                            x.NameEnglish,
                            x.CodeInTaxSystem,
                            x.IsActive,
                            x.Id
                        })
                        .ToListAsync(cancellationToken);

                    cancellationToken.ThrowIfCancellationRequested();

                    if (!IsDisposed)
                    {
                        FrmMain.SetProgressStatus(AppTexts.Product_List_Load_StatusData);

                        // Sorting runs in memory after the fetch, using the custom code comparer.
                        // _stt is the 1-based position after sorting, so the first sorted row gets
                        // 1 and the third gets 3.
                        var sortedList = list
                            .OrderBy(x => x.Code, new DashSeparatedNumberComparer())
                            .Select((x, i) => new
                            {
                                _stt = i + 1,
                                x.Code,
                                x.Barcode,
                                x.Name,
                                x.Brand,
                                x.DocDate,
                                x.UnitName,
                                x.DefaultUnitName,
                                x.NameAlias,
                                x.NameEnglish,
                                x.CodeInTaxSystem,
                                x.IsActive,
                                x.Id
                            })
                            .ToList();

                        cancellationToken.ThrowIfCancellationRequested();

                        if (!IsDisposed)
                        {
                            FrmMain.SetProgressStatus(AppTexts.Product_List_Load_StatusBind);

                            // The sorted anonymous rows are wrapped as objects so the grid can
                            // bind to them.
                            DgvMain.DataSource = new SortableBindingList<object>(sortedList);

                            ThemeManager.SetupAlternatingRows(DgvMain, CurrentTheme);
                            DgvMain.ClearSelection();
                        }
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    // The error box needs a live form, but the exception is logged either way.
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show($"{AppTexts.Product_List_Load_LoadError}{ex.Message}", AppTexts.TextWarning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    AppLogger.LogError(ex);
                }
            }
            finally
            {
                if (ownsCancellationSource)
                {
                    // If a newer load has replaced the field, that load owns the disabled grid and
                    // the marquee, so this one leaves both as they are.
                    if (ReferenceEquals(_loadProductsCts, loadProductsCts))
                    {
                        _loadProductsCts = null;
                        if (!IsDisposed)
                        {
                            DgvMain.Enabled = true;
                        }
                        FrmMain.ShowMarqueeProgress(false, AppTexts.TextEmpty);
                    }
                    // The source this call created is disposed even when it was superseded.
                    loadProductsCts?.Dispose();
                }
                else
                {
                    // With a caller-supplied token, the UI is always restored when this call ends.
                    if (!IsDisposed)
                    {
                        DgvMain.Enabled = true;
                    }
                    FrmMain.ShowMarqueeProgress(false, AppTexts.TextEmpty);
                }
            }
        }
    }
}
