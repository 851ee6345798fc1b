using Belvivex.Core.Constants;

namespace Belvivex.App.Utilities.Cache;

/// <summary>
/// The accounting document types of each operation, read from AccDocTypeCache by their system
/// codes. ManualAcc = documents entered by hand (direct entry).
/// </summary>
public static class OperationCache
{
    public enum OperationType
    {
        ManualAcc = 1,
    }

    public static IReadOnlyCollection<long> GetDocTypeIds(OperationType operation)
    {
        var ids = new HashSet<long>();
        switch (operation)
        {
            case OperationType.ManualAcc:
                ids.Add(AccDocTypeCache.TryGetId(AppEnums.SystemDocType.DirectEntry));
                break;
        }
        ids.Remove(0);
        return ids;
    }
}
