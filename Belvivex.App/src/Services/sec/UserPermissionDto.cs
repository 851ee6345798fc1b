using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Services.sec
{
    /// <summary>One float-account permission of a user: the access level to a float account type under a root type.</summary>
    public class UserPermissionDto
    {
        public long UserId { get; set; }
        public long RootTypeId { get; set; }
        public long TypeId { get; set; }
        public DataAccessType AccessLevel { get; set; }
    }
}
