/*
 * Declares the operations on accounting document types. These are lookups by code or id whose
 * nullable results allow for no match, listings of all or only active types, changes through add,
 * update, deactivate and delete, and a map from code to id. ClearCache is the only synchronous
 * member.
 */
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// سرویس مدیریت انواع سند حسابداری (implemented by AccDocTypeService)
    /// </summary>
    public interface IAccDocTypeService
    {
        Task<AccDocTypes?> GetByCodeAsync(string code);
        Task<AccDocTypes?> GetByIdAsync(long id);
        Task<List<AccDocTypes>> GetAllAsync();
        Task<List<AccDocTypes>> GetActiveAsync();
        Task<long> GetIdByCodeAsync(string code);
        Task<bool> ExistsAsync(string code);
        Task<bool> IsSystemAsync(string code);
        Task<AccDocTypes?> GetByCodeWithTrackingAsync(string code);
        Task<AccDocTypes> AddAsync(AccDocTypes docType);
        Task<AccDocTypes> UpdateAsync(AccDocTypes docType);
        Task<bool> DeactivateAsync(long id);
        Task<bool> DeleteAsync(long id);
        void ClearCache();
        Task<Dictionary<string, long>> GetDocTypeIdMapAsync();
        Task<bool> ValidateDocTypeAsync(string? code, bool checkActive = true);
    }
}
