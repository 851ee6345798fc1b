/*
 * Holds text keys as properties that each return their own identifier through nameof, so
 * grid_hdr_RowId yields "grid_hdr_RowId". Prefixes such as grid_hdr_, btn_tip_, Msg_ and Confirm_
 * are part of the names and therefore of the values. Entries are in ordinal order, so names
 * starting with uppercase letters come before the lowercase btn_, grid_ and tooltip_ ones.
 */
namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Text table of FrmAccDocTemplatesList; each entry returns its own name.
/// </summary>
internal static class ResKeys
{
    public static string CBItemActiveCheckBoxText => nameof(CBItemActiveCheckBoxText);
    public static string CaptionError => nameof(CaptionError);
    public static string CaptionWarning => nameof(CaptionWarning);
    public static string Confirm_DeleteQuestion => nameof(Confirm_DeleteQuestion);
    public static string Confirm_Title => nameof(Confirm_Title);
    public static string ErrorEditingRecord => nameof(ErrorEditingRecord);
    public static string ErrorLoadingData => nameof(ErrorLoadingData);
    public static string ErrorLoadingForm => nameof(ErrorLoadingForm);
    public static string ErrorOpeningNewForm => nameof(ErrorOpeningNewForm);
    public static string Form_Title_AccDocTempList => nameof(Form_Title_AccDocTempList);
    public static string Msg_CannotDelete_LinkedToOtherTables => nameof(Msg_CannotDelete_LinkedToOtherTables);
    public static string Msg_DeleteError => nameof(Msg_DeleteError);
    public static string Msg_DeleteSuccessful => nameof(Msg_DeleteSuccessful);
    public static string Msg_DoubleClickDetailError => nameof(Msg_DoubleClickDetailError);
    public static string Msg_ErrCloseTS => nameof(Msg_ErrCloseTS);
    public static string Msg_ExcelExportError => nameof(Msg_ExcelExportError);
    /// <summary>
    /// Returns "Msg_NRNF" exactly, since the text is the identifier letter for letter.
    /// </summary>
    public static string Msg_NRNF => nameof(Msg_NRNF);
    public static string Msg_NoDataToExport => nameof(Msg_NoDataToExport);
    public static string Msg_PdfExportError => nameof(Msg_PdfExportError);
    /// <summary>
    /// Short keys like OK and Question sit in the same table as prefixed ones, and nothing groups
    /// them apart except their names.
    /// </summary>
    public static string OK => nameof(OK);
    public static string Question => nameof(Question);
    public static string Validation_SelectRowFirst => nameof(Validation_SelectRowFirst);
    /// <summary>
    /// The btn_tip_ keys start with lowercase letters, so their values do too: btn_tip_Add yields
    /// "btn_tip_Add".
    /// </summary>
    public static string btn_tip_Add => nameof(btn_tip_Add);
    public static string btn_tip_Delete => nameof(btn_tip_Delete);
    public static string btn_tip_Edit => nameof(btn_tip_Edit);
    public static string grid_hdr_IsActive => nameof(grid_hdr_IsActive);
    public static string grid_hdr_Remarks => nameof(grid_hdr_Remarks);
    public static string grid_hdr_RowId => nameof(grid_hdr_RowId);
    public static string grid_hdr_TempDetailCount => nameof(grid_hdr_TempDetailCount);
    public static string grid_hdr_TemplateAccDocTypeName => nameof(grid_hdr_TemplateAccDocTypeName);
    public static string grid_hdr_TemplateName => nameof(grid_hdr_TemplateName);
    /// <summary>
    /// This is the last entry; tooltip_ sorts after grid_hdr_ because t follows g.
    /// </summary>
    public static string tooltip_CBItemActiveCheckBox => nameof(tooltip_CBItemActiveCheckBox);
}
