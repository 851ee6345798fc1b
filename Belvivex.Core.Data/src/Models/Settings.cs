namespace Belvivex.Core.Data.Models;

public partial class Settings
{
}
