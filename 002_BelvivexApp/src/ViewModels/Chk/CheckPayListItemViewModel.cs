namespace Belvivex.App.ViewModels.Chk
{
    public class CheckPayListItemViewModel
    {
    }
}
