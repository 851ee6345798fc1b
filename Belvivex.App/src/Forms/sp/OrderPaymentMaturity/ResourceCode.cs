/*
 * Gathers the strings one selector form needs. Most are self-named entries for titles, toolbar
 * items, menu items and columns, while a few hold real literal values. Column entries come in
 * pairs of an FCol and an SCol entry. The format code and the two font family names are literals,
 * not self-named values.
 */
namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

/// <summary>
/// Text table of FrmOrderMaturitySelector.cs; each entry returns its own name, except the FCol column names of
/// bound columns, which name the CalculationViewModel property each column binds to.
/// </summary>
internal static class ResourceCode
{
    public const string Loading = nameof(Loading);
    public const string OrderMaturitySelectorTitle = nameof(OrderMaturitySelectorTitle);
    public const string OrderPaymentMaturityNew = nameof(OrderPaymentMaturityNew);
    public const string OrderPaymentMaturityDelete = nameof(OrderPaymentMaturityDelete);
    public const string OrderPaymentMaturityReview = nameof(OrderPaymentMaturityReview);
    public const string OrderPaymentMaturityEdit = nameof(OrderPaymentMaturityEdit);
    public const string OrderPaymentMaturityPreview = nameof(OrderPaymentMaturityPreview);
    /// <summary>
    /// FCol values are written as literals, so they keep matching the bound property names even if
    /// a constant is renamed; editing a value makes it name a different property.
    /// </summary>
    public const string FColId = "Id";
    public const string FColRowNumber = "RowNumber";
    public const string SColRowNumber = nameof(SColRowNumber);
    public const string SColId = nameof(SColId);
    public const string FColMaturityDate = "MaturityDate";
    public const string SColMaturityDate = nameof(SColMaturityDate);
    public const string FColMaturityDays = "MaturityDays";
    public const string SColMaturityDays = nameof(SColMaturityDays);
    /// <summary>
    /// Here the name and the value differ: FColAmount holds "TotalAmount", so that column goes with
    /// TotalAmount and not with Amount.
    /// </summary>
    public const string FColAmount = "TotalAmount";
    public const string SColAmount = nameof(SColAmount);
    /// <summary>
    /// YSzN holds the standard .NET numeric format N0, which adds group separators and no decimals;
    /// 1234567.8 shows as 1,234,568 under a culture that groups with commas.
    /// </summary>
    public const string YSzN = "N0";
    public const string FColIsActive = "IsActive";
    public const string SColIsActive = nameof(SColIsActive);
    public const string FColInsertDate = "InsertDate";
    public const string SColInsertDate = nameof(SColInsertDate);
    /// <summary>
    /// FColUpdateDate holds "UpdatedDate", with a d that the constant's own name lacks.
    /// </summary>
    public const string FColUpdateDate = "UpdatedDate";
    public const string SColUpdateDate = nameof(SColUpdateDate);
    public const string FColInsertedBy = "InsertedBy";
    public const string SColInsertedBy = nameof(SColInsertedBy);
    public const string FColUpdatedBy = "UpdatedBy";
    public const string SColUpdatedBy = nameof(SColUpdatedBy);
    /// <summary>
    /// FColDetailCount has no SCol partner in this table.
    /// </summary>
    public const string FColDetailCount = "DetailCount";
    /// <summary>
    /// FColPrint, FColGrid, FColIcon and FColIcon1 use nameof, so, unlike the bound FCol entries,
    /// their values follow the identifiers.
    /// </summary>
    public const string FColPrint = nameof(FColPrint);
    public const string SColPrint = nameof(SColPrint);
    public const string YesRes = nameof(YesRes);
    public const string NoRes = nameof(NoRes);
    public const string NoValue = nameof(NoValue);
    public const string PrintRow = nameof(PrintRow);
    public const string Print = nameof(Print);
    public const string AddMaturity = nameof(AddMaturity);
    public const string ReviewMaturity = nameof(ReviewMaturity);
    public const string EditMaturity = nameof(EditMaturity);
    public const string DeleteMaturity = nameof(DeleteMaturity);
    public const string PrintClick = nameof(PrintClick);
    public const string PrintVouchers = nameof(PrintVouchers);
    public const string Refresh = nameof(Refresh);
    public const string SearchMaturity = nameof(SearchMaturity);
    /// <summary>
    /// These two hold font family names as literal values; the second keeps spaces that its
    /// identifier drops.
    /// </summary>
    public const string Calibri = "Calibri";
    public const string ArialUnicodeMS = "Arial Unicode MS";
    public const string FColGrid = nameof(FColGrid);
    public const string CmsCell = nameof(CmsCell);
    public const string TsmiCopyRowId = nameof(TsmiCopyRowId);
    public const string ContextMenuCopyRowId = nameof(ContextMenuCopyRowId);
    public const string FColIcon = nameof(FColIcon);
    public const string TsMain = nameof(TsMain);
    public const string ConsoleMenu = nameof(ConsoleMenu);
    public const string TsbBankBranchNewImage = nameof(TsbBankBranchNewImage);
    public const string TsbBankBranchNew = nameof(TsbBankBranchNew);
    public const string TsbClose = nameof(TsbClose);
    public const string Close = nameof(Close);
    public const string ToolTipClose = nameof(ToolTipClose);
    public const string TsbDelete = nameof(TsbDelete);
    public const string TsbReview = nameof(TsbReview);
    public const string TsbEdit = nameof(TsbEdit);
    public const string TsbPreview = nameof(TsbPreview);
    public const string PreviewText = nameof(PreviewText);
    public const string ToolTipPreview = nameof(ToolTipPreview);
    public const string TsbRefresh = nameof(TsbRefresh);
    public const string RefreshText = nameof(RefreshText);
    public const string TslSearch = nameof(TslSearch);
    public const string Search = nameof(Search);
    public const string TstbSearch = nameof(TstbSearch);
    public const string FColIcon1 = nameof(FColIcon1);
    public const string FrmOrderMaturitySelector = nameof(FrmOrderMaturitySelector);
    public const string FrmParentOrderMaturityDialog = nameof(FrmParentOrderMaturityDialog);
}
