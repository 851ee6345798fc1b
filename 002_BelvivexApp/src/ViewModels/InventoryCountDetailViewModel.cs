namespace Belvivex.App.ViewModels
{
    public class InventoryCountDetailViewModel
    {
    }
}
