using System.Linq.Expressions;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// What the product list's pieces call and none of them holds: the names its designer piece
    /// reads, the permission keys, the grid's set-up with the toolbars' handlers (the upper toolbar
    /// for the products, the one over the details for the selected product's attributes), the
    /// search and the forms the list opens.
    /// </summary>
    public partial class FrmProdutcList : BaseForm
    {
        // Names of the designer piece (FrmProdutcList.Designer.cs); each is its own name, as the hidden strings (ela.jfo) are.
        private const string aW = nameof(aW);
        private const string az = nameof(az);
        private const string lD = nameof(lD);
        private const string lE = nameof(lE);
        private const string lRP = nameof(lRP);
        private const string l2a = nameof(l2a);
        private const string lr = nameof(lr);
        private const string lS = nameof(lS);
        private const string lt = nameof(lt);
        private const string l10 = nameof(l10);
        private const string a9 = nameof(a9);

        /// <summary>Permission keys of the list's toolbar buttons.</summary>
        private static class PermissionActions
        {
            public const string Create = "FrmProdutcList.BtnAdd";
            public const string Delete = "FrmProdutcList.BtnDelete";
            public const string View = "FrmProdutcList.BtnView";
            public const string Edit = "FrmProdutcList.BtnEdit";
            public const string Pdf = "FrmProdutcList.BtnToPDF";
            public const string ToExcel = "FrmProdutcList.BtnToExcel";
            public const string ProfileView = "FrmProdutcList.BtnProfileView";
        }

        /// <summary>Set while the search box is cleared in code, so that clearing does not search.</summary>
        private bool _isReloadingGrid;

        /// <summary>The list's columns and its toolbars' handlers, then the products.</summary>
        private async Task ConfigureGridColumnsAsync()
        {
            ConfigureGridColumns();
            bottomToolbar.AddClicked += (_, _) => EventHandlerExtensions.RunSafe(AddNewProduct);
            bottomToolbar.EditClicked += (_, _) => OpenProductFormOrEdit();
            bottomToolbar.ViewClicked += (_, _) => OpenProductFormOrEdit();
            bottomToolbar.DeleteClicked += (_, _) => EventHandlerExtensions.RunSafe(DeleteAndReloadAsync);
            bottomToolbar.RefreshClicked += (_, _) => EventHandlerExtensions.RunSafe(SearchAsync);
            bottomToolbar.LiveSearchChanged += (_, _) =>
            {
                if (!_isReloadingGrid)
                    EventHandlerExtensions.RunSafe(SearchAsync);
            };
            bottomToolbar.CancelSearchClicked += (_, _) => EventHandlerExtensions.RunSafe(TxtLiveSearch_UserTextChangedAsync);
            bottomToolbar.ToPDFClicked += (_, _) => ExportToPdf();
            bottomToolbar.ToExcelClicked += (_, _) => ExportToExcel();
            bottomToolbar.ProfileViewClicked += (_, _) => OpenProfile();
            bottomToolbar.ExitClicked += (_, _) => CloseForm();
            topToolbar.AddClicked += (_, _) => EventHandlerExtensions.RunSafe(AddAttributeAsync);
            dataGridView.SelectionChanged += DataGridView_SelectionChanged;
            dataGridView.CellClick += DataGridView_CellClick;
            dataGridView.CellDoubleClick += DataGridView_CellDoubleClick;
            await bottomToolbar.AutoHideUnusedButtonsAsync();
            await topToolbar.AutoHideUnusedButtonsAsync();
            // The toolbar shows the buttons that have a handler; the permissions then hide those the
            // user may not use.
            ApplyPermissionsToToolbar();
            await FillDataGridView();
        }

        private Task SearchAsync() => FillDataGridView(bottomToolbar.TxtLiveSearch.Text.Trim(), ReplaceCancellationTokenSource(ref _searchCts));

        private async Task DeleteAndReloadAsync()
        {
            await DeleteRecordAsync();
            await SearchAsync();
        }

        /// <summary>Cancels the request still running on this source and starts a new one.</summary>
        private static CancellationToken ReplaceCancellationTokenSource(ref CancellationTokenSource? source)
        {
            source?.Cancel();
            source?.Dispose();
            source = new CancellationTokenSource();
            return source.Token;
        }

        private Task OpenProductFormOrEditAsync()
        {
            OpenProductFormOrEdit();
            return Task.CompletedTask;
        }

        /// <summary>The product form of a listed product, read-only when the user may not edit.</summary>
        private Form CreateProductForm(int productId, bool canEdit)
        {
            using var db = _dbContextFactory.CreateDbContext();
            var product = db.Products.AsNoTracking().First(p => p.Id == productId);
            return FormFactory.CreateProductForm(product, false, !canEdit);
        }

        private void OpenProfile()
        {
            if (dataGridView.CurrentRow?.DataBoundItem is not Products product)
                return;
            TabManager.OpenTab("گزارش جامع کالا", () => new FrmPrdProfileReport(_dbContextFactory, product.Id), true);
        }
    }

    /// <summary>The list's query filters: a navigation to load and text filters on member paths.</summary>
    internal static class ProductListQueryExtensions
    {
        public static IQueryable<T> InitFilters<T>(this IQueryable<T> query, string navigationPath) where T : class =>
            query.Include(navigationPath);

        /// <summary>Keeps the rows whose member at each path ("Navigation.Member") contains the text; an empty text filters nothing.</summary>
        public static IQueryable<T> ApplyFilters<T>(this IQueryable<T> query, Dictionary<string, string> filters)
        {
            foreach (var filter in filters.Where(f => !string.IsNullOrWhiteSpace(f.Value)))
            {
                var row = Expression.Parameter(typeof(T), "x");
                Expression member = row;
                Expression notNull = null;
                foreach (var name in filter.Key.Split('.'))
                {
                    member = Expression.PropertyOrField(member, name);
                    var check = Expression.NotEqual(member, Expression.Constant(null, member.Type));
                    notNull = notNull == null ? check : Expression.AndAlso(notNull, check);
                }
                var contains = Expression.Call(member, typeof(string).GetMethod(nameof(string.Contains), new[] { typeof(string) })!, Expression.Constant(filter.Value.Trim()));
                query = query.Where(Expression.Lambda<Func<T, bool>>(Expression.AndAlso(notNull!, contains), row));
            }
            return query;
        }
    }
}
