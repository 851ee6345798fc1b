/*
 * A modal dialog that asks how much of one settlement source (a check, a bank account, a cash desk
 * or another titled object) to allocate to an invoice. The constructor caps the amount at the
 * smaller of the invoice's and the source's remaining amounts and pre-fills the box with that cap.
 * SetupData fills the labels and seeds the description. On OK, Validation checks the typed amount
 * before SettlementAmount, Description and DialogResult.OK are set, so callers should read both
 * values only after an OK result. Enter and Escape act as OK and Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements;

public partial class FrmSettlementAllocationAmount : BaseForm
{
    private decimal settlementAmount;
    public decimal SettlementAmount
    {
        get => settlementAmount;
        private set => settlementAmount = value;
    }
    private string description = string.Empty;
    public string Description
    {
        get => description; 
        private set => description = value;
    }

    private readonly Invoices invoice;
    private readonly object sourceObject;
    private readonly string sourceTitle;
    private readonly decimal invoiceRemainingAmount;
    private readonly decimal sourceRemainingAmount;
    private decimal maxAllowedAmount;
    public FrmSettlementAllocationAmount(
        Invoices invoice,
        object sourceObject, 
        string sourceTitle,
        decimal invoiceRemainingAmount,
        decimal sourceRemainingAmount)
    {
		InitializeComponent();
		this.invoice = invoice;
		this.sourceObject = sourceObject;
		this.sourceTitle = sourceTitle;
        this.sourceRemainingAmount = sourceRemainingAmount;
		this.invoiceRemainingAmount = invoiceRemainingAmount;
		// For example, an invoice remaining of 500,000 and a source remaining of 300,000 give a
		// cap of 300,000, which becomes both the default text and the upper bound checked in
		// Validation.
		maxAllowedAmount = Math.Min(invoiceRemainingAmount, sourceRemainingAmount);
		txtAmount.Text = maxAllowedAmount.ToString(Header.DecimalPattern);
		SetupData();
        ApplyLanguageTexts();
    }
    private void SetupData()
    {
        ThreeDigitFormatter.EnableThreeDigitGrouping(txtAmount);
		Text = QueryString.Get("SettlementAllocationAmountTitle");
		lblTitle.Text = QueryString.Get("SettlementAllocationAmountTitle");
		// A null DocNo falls back to the localized no-number text, so the label is still built.
		string invoiceLabel = 
			QueryString.Get("SettlementAllocationInvoiceNo") +
			(invoice.DocNo?.ToString() ?? QueryString.Get("SettlementAllocationNoNumber")) +
			QueryString.Get("SettlementAllocationDatePrefix") +
			DateTimeHelper.ToPersianDate(invoice.DocDate);
        lblInvoice.Text = invoiceLabel;
		lblInvoiceAmount.Text = invoice.PayableAmount.ToString(Header.DecimalPattern);
		string sourceValue = BuildSourceText();
		lblSource.Text = sourceValue;
		// The description starts as the source text, so accepting without edits still records
		// where the money came from.
		txtDescription.Text = sourceValue;
		lblSourceAmount.Text = sourceRemainingAmount.ToString(Header.DecimalPattern);
		lblMax.Text = $"{QueryString.Get("SettlementAllocationMaxAllowedPrefix")}{maxAllowedAmount.ToString(Header.DecimalPattern)} {AppSettingsHolder.GetCurrencyName()}";
	}
    private void ApplyLanguageTexts()
    {
	    btnOk.Text = QueryString.Get("SettlementAllocationAmountBtnOk");
	    btnCancel.Text = QueryString.Get("SettlementAllocationAmountBtnCancel");
    }
    private bool Validation()
    {
        // Commas are stripped because the three-digit grouping puts thousands separators into the
        // box, so "1,250,000" parses as 1250000; any other non-numeric text fails here.
        if (!decimal.TryParse(txtAmount.Text.Replace(",", ""), out var amount))
        {
            CustomMessageBox.Show(
                QueryString.Get("SettlementAllocationAmountValidValue"),
                QueryString.Get("InvalidTitle"));
            txtAmount.Focus();
            return false;
        }
        // Zero and negative amounts are rejected, so an allocation always moves a positive amount.
        if (amount <= 0)
        {
            CustomMessageBox.Show(
                QueryString.Get("SettlementAllocationAmountGreaterZero"),
                QueryString.Get("InvalidTitle"));
            txtAmount.Focus();
            return false;
        }
        // An amount equal to the cap passes; only amounts above it are refused.
        if (amount > maxAllowedAmount)
        {
            CustomMessageBox.Show(
                $"{QueryString.Get("SettlementAllocationAmountMaxPrefix")}{maxAllowedAmount.ToString(Header.DecimalPattern)} " +
                $"{AppSettingsHolder.GetCurrencyName()}" +
                $"{QueryString.Get("SettlementAllocationAmountMaxSuffix")}",
                QueryString.Get("InvalidTitle"));
            txtAmount.Focus();
            return false;
        }
        return true;
    }
	private void BtnOk_Click(object? sender, EventArgs e)
	{
		if (!Validation())
		{
			return;
		}
		// This uses the same comma stripping as Validation, which has already confirmed the text
		// parses.
		SettlementAmount = decimal.Parse(txtAmount.Text.Replace(",", ""));
		Description = txtDescription.Text.Trim();
		DialogResult = DialogResult.OK;
		Close();
	}
   	private void BtnCancel_Click(object? sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}
	/// <summary>
	/// Enter goes through the full OK path, so an invalid amount shows the message and leaves the
	/// dialog open.
	/// </summary>
	private void FrmSettlementAllocationAmount_KeyDown(object? sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Enter)
		{
			BtnOk_Click(sender, e);
		}
		else if (e.KeyCode == Keys.Escape)
		{
			BtnCancel_Click(sender, e);
		}
	}
	private void TxtAmount_Enter(object? sender, EventArgs e)
	{
		txtAmount.SelectAll();
	}
	private void TxtAmount_KeyDown(object? sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Enter)
		{
			BtnOk_Click(sender, e);
		}
		else if (e.KeyCode == Keys.Escape)
		{
			BtnCancel_Click(sender, e);
		}
	}
	private void TxtDescription_KeyDown(object? sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Enter)
		{
			BtnOk_Click(sender, e);
		}
		else if (e.KeyCode == Keys.Escape)
		{
			BtnCancel_Click(sender, e);
		}
	}
	/// <summary>
	/// The type checks run in order and the first match wins. Any other object, or a null source,
	/// uses sourceTitle, and the localized fallback applies only if that is null too.
	/// </summary>
	private string BuildSourceText()
	{
		if (sourceObject is CheckRecs check)
		{
			return $"{check.BankName}{QueryString.Get("SettlementAllocationSourceBranchPrefix")}{check.BranchInfo}{QueryString.Get("SettlementAllocationSourceNoPrefix")}{check.SerialNumber}";
		}
		if (sourceObject is BankAccounts bankAccount)
		{
			return $"{bankAccount.Name}{QueryString.Get("SettlementAllocationSourceBankSuffix")}{bankAccount.Code}";
		}
		if (sourceObject is CashDesks cashDesk)
		{
			return $"{cashDesk.Name}{QueryString.Get("SettlementAllocationSourceCashPrefix")}{cashDesk.Code}";
		}
		return sourceTitle ?? QueryString.Get("SettlementAllocationSourceFallback");
	}
}
