namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Form names of FrmAccDocTemplateDetail; each entry returns its own name.
/// </summary>
internal static class EnumForms
{
    public static string IDC_ACC_DOC_TEMPLATE_DETAIL_EDIT => nameof(IDC_ACC_DOC_TEMPLATE_DETAIL_EDIT);
    public static string IDC_ACC_DOC_TEMPLATE_DETAIL_INSERT => nameof(IDC_ACC_DOC_TEMPLATE_DETAIL_INSERT);
}
