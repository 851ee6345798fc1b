using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>
/// The other pieces of TaxInvoiceService reach the constructor's services under these names:
/// ContextFactory is the context factory, TaxHelper the tax helper service.
/// </summary>
public partial class TaxInvoiceService
{
    private IDbContextFactory<DBContext> ContextFactory => _dbContextFactory;
    private ITaxHelperService TaxHelper => _taxHelperService;
}
