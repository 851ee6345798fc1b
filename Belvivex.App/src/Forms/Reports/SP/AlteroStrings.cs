namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; member and column names keep their own names, texts are Persian.
/// </summary>
internal static class AlteroStrings
{
    public const string navigation_menubar_ok = "تایید";
    public const string report_p_l_b0206421 = "ماه";
    public const string report_p_l_ddb753c2 = "سال";
    public const string number_format_0 = "#,0";
    public const string view_base_document_print_button_b99c5eaa = "چاپ";
    public const string report_call_error_d4734b03 = "خطا در فراخوانی گزارش: ";
    public const string custom_date_picker_db506a33 = "_آخرین-فروش";
    public const string view_base_bank_transfer_export_excel_button_a8f5f167 = "خروجی اکسل";
    public const string fiscal_period_1848b311 = "خطا: ";
    public const string online_payment_gateway_callback_show_4e5569bf = "داده‌ای برای نمایش وجود ندارد";
}
