using Belvivex.App.Utilities.Cache;

namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// Tells whether an accounting document type belongs to an operation (OperationCache).
    /// </summary>
    internal static class OperationHelper
    {
        public static bool IsOperationType(long accDocTypeId, OperationCache.OperationType operation) =>
            accDocTypeId > 0 && OperationCache.GetDocTypeIds(operation).Contains(accDocTypeId);
    }
}
