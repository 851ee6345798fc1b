using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.sp;

/// <summary>
/// The customer of a sale order as the order form hands it to ISaleOrderService.SaveOrder: an existing
/// float account (Id) or, with Id 0, the title of a new customer. It is not an entity of the model:
/// SaveOrder copies the id onto the order and never attaches this object.
/// </summary>
public class AccountFloat : FloatAccounts
{
    public string Title
    {
        get => Name;
        set => Name = value;
    }
}
