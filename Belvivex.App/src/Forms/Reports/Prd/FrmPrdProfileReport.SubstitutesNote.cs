using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data.Models;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Reports.Prd
{
    /// <summary>
    /// گزارش پروفایل محصول - نمایش جایگزین‌های محصول
    /// </summary>
    public partial class FrmPrdProfileReport : BaseForm
    {
    }
}
