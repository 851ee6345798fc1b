namespace Belvivex.App.ViewModels.Stk
{
    public class StockDetailViewModel
    {
    }
}
