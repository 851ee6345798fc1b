namespace Belvivex.App.ViewModels
{
    public class InvCountUnitItem
    {
    }
}
