namespace Belvivex.App.Forms.Reports.SP;

/// <summary>
/// Text table of FrmLastSalePerCustomerReport.cs; each entry returns its own name.
/// </summary>
internal static class AlteroStrings
{
    public const string navigation_menubar_ok = nameof(navigation_menubar_ok);
    public const string report_p_l_b0206421 = nameof(report_p_l_b0206421);
    public const string report_p_l_ddb753c2 = nameof(report_p_l_ddb753c2);
    public const string number_format_0 = "#,0";
    public const string view_base_document_print_button_b99c5eaa = nameof(view_base_document_print_button_b99c5eaa);
    public const string report_call_error_d4734b03 = nameof(report_call_error_d4734b03);
    public const string custom_date_picker_db506a33 = nameof(custom_date_picker_db506a33);
    public const string view_base_bank_transfer_export_excel_button_a8f5f167 = nameof(view_base_bank_transfer_export_excel_button_a8f5f167);
    public const string fiscal_period_1848b311 = nameof(fiscal_period_1848b311);
    public const string online_payment_gateway_callback_show_4e5569bf = nameof(online_payment_gateway_callback_show_4e5569bf);
}
