using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json;
using System.Windows.Forms;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    /// <summary>
    /// فرم نمایش فاکتورهای رسمی و ارسال و فراخوانی تاییدیه و اصلاح فاکتور و استعلام اطلاعات تاییدیه
    /// </summary>
    public partial class FrmTaxInvoiceList : BaseForm
    {



    }
}
