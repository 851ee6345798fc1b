using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace Belvivex.App.Forms.Reports.Prd;

public partial class FrmPrdProfileReport : BaseForm
{
}
