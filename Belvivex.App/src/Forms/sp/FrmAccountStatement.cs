using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Forms.Reports.Acc;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Account statement opened from the sale order: the float account turnover report of the account
/// (0 lets the user pick it in the report).
/// </summary>
public class FrmAccountStatement : FrmFloatAccountTurnover
{
    public FrmAccountStatement(long accountId, string? code)
        : base(Program.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>(),
               Program.ServiceProvider.GetRequiredService<IReportService>(),
               accountId)
    {
        Code = code;
    }

    /// <summary>The code of the row the statement was opened from.</summary>
    public string? Code { get; }
}
