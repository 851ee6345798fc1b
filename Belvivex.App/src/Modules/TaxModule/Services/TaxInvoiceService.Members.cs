using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>
/// The other pieces of TaxInvoiceService reach the constructor's services under short names:
/// RE is the context factory, Re the tax helper service.
/// </summary>
public partial class TaxInvoiceService
{
    private IDbContextFactory<DBContext> RE => _dbContextFactory;
    private ITaxHelperService Re => _taxHelperService;
}
