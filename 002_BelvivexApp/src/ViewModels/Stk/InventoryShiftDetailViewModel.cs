namespace Belvivex.App.ViewModels.Stk
{
    public class InventoryShiftDetailViewModel
    {
    }
}
