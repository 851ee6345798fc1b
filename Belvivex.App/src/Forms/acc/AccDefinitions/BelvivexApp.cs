/*
 * Supplies the float account list's texts as static properties. Most return nameof of themselves,
 * so the key equals the identifier. The Grid_Header_ group instead returns literal property names
 * of the row. A grid column's DataPropertyName or a combo's ValueMember must match that name
 * exactly, case included.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of FrmFloatAccountList.cs; each entry returns its own name, except the Grid_Header_ column names of the row's
/// properties, which name the property each column (and the type combo) binds to.
/// </summary>
internal static class BelvivexApp
{
    public static string Combo_All_Item => nameof(Combo_All_Item);
    /// <summary>
    /// Date_Hyphen and Date_Slash return their own names, not the separator characters they name.
    /// </summary>
    public static string Date_Hyphen => nameof(Date_Hyphen);
    public static string Date_Slash => nameof(Date_Slash);
    public static string Form_Text_FloatAccountList => nameof(Form_Text_FloatAccountList);
    public static string Grid_DefaultCellStyle_Aligmen_center => nameof(Grid_DefaultCellStyle_Aligmen_center);
    public static string Grid_DefaultCellStyle_Aligmen_left => nameof(Grid_DefaultCellStyle_Aligmen_left);
    public static string Grid_DefaultCellStyle_Aligmen_right => nameof(Grid_DefaultCellStyle_Aligmen_right);
    public static string Grid_Excel_Export_Order_sheetName => nameof(Grid_Excel_Export_Order_sheetName);
    public static string Grid_Excel_Export_XLSXName => nameof(Grid_Excel_Export_XLSXName);
    public static string Grid_HeaderText_Code => nameof(Grid_HeaderText_Code);
    public static string Grid_HeaderText_Description => nameof(Grid_HeaderText_Description);
    public static string Grid_HeaderText_FloatAccountParent => nameof(Grid_HeaderText_FloatAccountParent);
    public static string Grid_HeaderText_FullPath => nameof(Grid_HeaderText_FullPath);
    public static string Grid_HeaderText_IsActive => nameof(Grid_HeaderText_IsActive);
    public static string Grid_HeaderText_Level => nameof(Grid_HeaderText_Level);
    public static string Grid_HeaderText_Name => nameof(Grid_HeaderText_Name);
    public static string Grid_HeaderText_ReceiptDate => nameof(Grid_HeaderText_ReceiptDate);
    public static string Grid_HeaderText_RowNumber => nameof(Grid_HeaderText_RowNumber);
    /// <summary>
    /// The Grid_HeaderText_ entries above return their own full names, while these return short
    /// literals, so the two groups never share a value.
    /// </summary>
    public static string Grid_Header_Code => "Code";
    /// <summary>
    /// Grid_Header_Conditional is the only Grid_Header_ entry that returns its own full name
    /// instead of a short property name.
    /// </summary>
    public static string Grid_Header_Conditional => nameof(Grid_Header_Conditional);
    public static string Grid_Header_Description => "Description";
    public static string Grid_Header_FloatAccountParent => "FloatAccountParent";
    /// <summary>
    /// Grid_Header_FullPath returns FloatAccount, not FullPath, so anything binding through this
    /// entry reaches the FloatAccount property.
    /// </summary>
    public static string Grid_Header_FullPath => "FloatAccount";
    /// <summary>
    /// Id and Conditional have no Grid_HeaderText_ partner above, unlike Code, Name, Level and the
    /// other bound names.
    /// </summary>
    public static string Grid_Header_Id => "Id";
    public static string Grid_Header_IsActive => "IsActive";
    public static string Grid_Header_Level => "Level";
    public static string Grid_Header_Name => "Name";
    public static string Grid_Header_ReceiptDate => "ReceiptDate";
    public static string Grid_Header_RowNumber => "RowNumber";
    /// <summary>
    /// Delete message keys come as a base key plus _1 and _2 variants, and each returns exactly its
    /// own identifier.
    /// </summary>
    public static string MessageBox_Delete_ErrorMessage => nameof(MessageBox_Delete_ErrorMessage);
    public static string MessageBox_Delete_ErrorMessage_1 => nameof(MessageBox_Delete_ErrorMessage_1);
    public static string MessageBox_Delete_ErrorMessage_2 => nameof(MessageBox_Delete_ErrorMessage_2);
    public static string MessageBox_Delete_QuestionTitle => nameof(MessageBox_Delete_QuestionTitle);
    public static string MessageBox_Delete_Succese => nameof(MessageBox_Delete_Succese);
    public static string MessageBox_ExcelExport_ErrorMessage => nameof(MessageBox_ExcelExport_ErrorMessage);
    public static string MessageBox_ExcelExport_WarningMessage => nameof(MessageBox_ExcelExport_WarningMessage);
    public static string MessageBox_Excel_Title => nameof(MessageBox_Excel_Title);
    public static string MessageBox_FilterLoading_ErrorMessage_1 => nameof(MessageBox_FilterLoading_ErrorMessage_1);
    public static string MessageBox_IndexSelectChange_ErrorMessage => nameof(MessageBox_IndexSelectChange_ErrorMessage);
    public static string MessageBox_Information => nameof(MessageBox_Information);
    public static string MessageBox_LoadOperation_ErrorMessage => nameof(MessageBox_LoadOperation_ErrorMessage);
    public static string MessageBox_LoadOperation_ErrorMessage_1 => nameof(MessageBox_LoadOperation_ErrorMessage_1);
    public static string MessageBox_PDFExport_ErrorMessage => nameof(MessageBox_PDFExport_ErrorMessage);
    public static string MessageBox_Title => nameof(MessageBox_Title);
    /// <summary>
    /// The lower-case rpt prefix is kept as it stands in the returned text.
    /// </summary>
    public static string rptFloatAccountList => nameof(rptFloatAccountList);
}
