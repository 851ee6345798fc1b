using ECA;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.AccountingModule.Data.Repository;
using Belvivex.App.Modules.AccountingModule.Services;
using Belvivex.App.Modules.DetailsModule.ViewModels;
using Belvivex.App.Modules.SaleModule.Enums;
using Belvivex.App.Modules.SaleModule.Forms;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Data;
using Belvivex.App.Modules.TaxModule.Data.Repositories;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Models;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Mapper;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Data.Repositories;
using Belvivex.Core.Services;
using Belvivex.Core.Services.SAMAN;
using Belvivex.Core.Utilities.Mapper;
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
