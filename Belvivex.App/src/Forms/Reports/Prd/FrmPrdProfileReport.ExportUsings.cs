using Microsoft.EntityFrameworkCore;
using ClosedXML.Excel;
using System.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.Reports.Prd;

public partial class FrmPrdProfileReport : BaseForm
{
}
