/*
 * Shows the current product on labels and runs a name or code search against today's discounts and
 * the critical-stock setting. DisplayProductInfo fills the name, code, quantity and price labels,
 * using a smaller 20-point font for long texts. The search handler trims the input, gets today's
 * discounted products and compares them with _product.Id. Depending on that result it shows the
 * product, shows an error and recalls, or reports that nothing was found. The
 * BaseCriticsPriceChangeType setting then decides whether a storeroom quantity check runs.
 */
using Microsoft.Data.SqlClient;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProduct
{
    private void DisplayProductInfo()
    {
        try
        {
            // Product Name
            lblProductName.Text = _product.Name;
            // Names over 20 characters switch to a 20-point font; nothing here restores the font
            // for a later, shorter name.
            if (lblProductName.Text.Length > 20)
            {
                lblProductName.Font = new Font(lblProductName.Font.FontFamily, 20f);
            }

            // Product Code
            lblProductCode.Text = _product.Code;
            // Codes over 14 characters switch to the same 20-point font.
            if (lblProductCode.Text.Length > 14)
            {
                lblProductCode.Font = new Font(lblProductCode.Font.FontFamily, 20f);
            }

            // Quantity
            lblQuantity.Text = ((decimal)_product.QuantityInStock).ToString("N0");

            // Prices (Safe Conversion)
            if (decimal.TryParse(_product.PriceAfterDiscount.ToString(), out decimal salesPrice))
                lblSalesPrice.Text = salesPrice.ToString("N0");

            // Each price goes through ToString and back through decimal.TryParse. If parsing
            // fails, the label keeps its old text. Otherwise N0 gives the current culture's
            // grouping, for example 1500000 becomes "1,500,000".
            if (decimal.TryParse(_product.ConsumerPrice.ToString(), out decimal consumerPrice))
                lblConsumerPrice.Text = consumerPrice.ToString("N0");
        }
        catch (Exception ex)
        {
            // Errors are only logged; labels set before the failure keep their new values.
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// Search product by name or code using GetTopWithDiscountsAsync
    /// </summary>
    private async void btnSearchByNameOrCode_Click(object? sender, EventArgs e)
    {
        // Trimming turns input that is only whitespace into an empty string, which is rejected
        // below.
        var searchTerm = txtProductName.Text.Trim();

        if (string.IsNullOrEmpty(searchTerm))
        {
            CustomMessageBox.Show(
                "لطفاً یک نام یا کد محصول وارد کنید",
                "خطا",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        try
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync();

            // Create date ranges (assuming all products are valid for now)
            var today = DateTime.Now;
            // Today's range runs from 00:00:00 to 23:59:59 in local time.
            var startDate = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            var endDate = new DateTime(today.Year, today.Month, today.Day, 23, 59, 59);

            // Use GetTopWithDiscountsAsync for checking active discounts
            var discountedProducts = await db.GetTopWithDiscountsAsync(1,
                p => p.PriceAfterDiscount,
                new DateTimeRange(startDate, endDate));
            //isActive && productName
            var isActiveProduct = discountedProducts.Any(d => d.ProductId == _product.Id);

            // If the current product has an active discount, an error is shown, btnReCall_Click
            // runs, and the method returns before the critical-stock check.
            if (isActiveProduct)
            {
                CustomMessageBox.Show(
                    "همکار گرامی\nبه دلیل فعال بودن تخفیف، تغییر قیمت این محصول امکانپذیر نیست",
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                btnReCall_Click(sender, e);
                return;
            }

            // !isActive
            var firstNotDiscountedProducts = discountedProducts.FirstOrDefault(d => d.ProductId != _product.Id);

            // The current product was already ruled out above, so this is null only when the list
            // is empty. When it is not null, the labels refresh only if the search text equals the
            // current product's name, ignoring case.
            if (firstNotDiscountedProducts != null)
            {
                if (string.Equals(
                    _product.Name,
                    searchTerm,
                    StringComparison.OrdinalIgnoreCase))
                {
                    DisplayProductInfo();
                }
            }
            else
            {
                // The not-found message does not return, so the critical-stock switch below still
                // runs.
                CustomMessageBox.Show(
                    $"کالایی با نام یا کد =\n{searchTerm}= \n در تخفیف های کنونی پیدا نشد !",
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            // BaseCriticsPriceChangeType is on 3 conditions
            switch (AppSettingsHolder.CurrentSettings.BaseCriticsPriceChangeType)
            {
                // "NONE" and any unlisted value do nothing; only "ONCRITIC" runs the storeroom
                // check.
                case "NONE":
                    //switch - do nothing
                    break;
                case "ONCRITIC":
                    // - storeroomCount <= AppSettingsHolder.CurrentSettings.StoreroomCountForCriticsStoreroomQuantity
                    var firstOnCriticProductStoreroomCount = (await _productService.GetStoreroomQuantityAsync((int)_product.Id, int.Parse(lblStoreSelector.Text)));
                    // The critical check runs only when the quantity is at or below the configured
                    // threshold. The product is shown if it is on critic; otherwise an error is
                    // shown.
                    if (firstOnCriticProductStoreroomCount <= AppSettingsHolder.CurrentSettings.StoreroomCountForCriticsStoreroomQuantity)
                    {
                        var isProductOnCritic = await ProductHelper.CheckIsProductOnCritic((int)_product.Id, int.Parse(lblStoreSelector.Text));
                        if (isProductOnCritic)
                            DisplayProductInfo();
                        else
                            CustomMessageBox.Show(
                            $"کالایی با نام یا کد =\n{searchTerm}= \n با توجه به تنظیمات در بحران فعلی کالا  صادر کردن کالا امکانپذیر نیست !",
                            "خطا",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    break;
                default:
                    break;
            }
        }
        catch (SqlException ex)
        {
            // SQL errors are caught first so they get their own message prefix; all other
            // exceptions are logged and shown by the next catch.
            AppLogger.LogError(ex);
            CustomMessageBox.Show($"خطا در جستجوی محصول: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show($"خطا: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }
}
