/*
 * Loads custom field definitions once from the database into a static list and answers per-form
 * lookups from it, so forms can show up to three configurable custom field panels. InitializeAsync
 * fills the list under a one-slot semaphore and sets a flag so later calls do nothing; Reset
 * clears the list and flag, and ReloadAsync is Reset followed by InitializeAsync. The lookups read
 * the list into a local variable once and return empty results while it is null. Matching compares
 * the form name case-insensitively and treats a null company or branch on an entry as matching any
 * value. ApplyCustomFields uses the session's company and branch to set panel visibility and
 * button labels on the UI thread.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using System.Linq.Expressions;

namespace Belvivex.App.Utilities.Cache
{
    public static class CustomFieldsCache
    {
        
        // String-based cache for form-specific custom fields
        private static List<CustomFieldInfo>? _customFieldsCache = null;
        /// <summary>
        /// One slot means concurrent InitializeAsync calls queue; a waiting caller then sees
        /// _isInitialized set and returns without querying again.
        /// </summary>
        private static readonly SemaphoreSlim _cacheLock = new SemaphoreSlim(1, 1);
        private static bool _isInitialized = false;

        
        // Asynchronous method to initialize the cache
        public static async Task InitializeAsync(IDbContextFactory<DBContext> dbContextFactory)
        {
            await _cacheLock.WaitAsync();
            try
            {
                // Once loaded, further calls are no-ops until Reset clears the flag.
                if (_isInitialized) return;
                
                using var context = await dbContextFactory.CreateDbContextAsync();
                
                // Load form-specific custom fields into _customFieldsCache
                _customFieldsCache = await context.FormsCustomFields
                    .AsNoTracking()
                    .Select(cf => new CustomFieldInfo
                    {
                        FormName = cf.RelatedFormName,
                        FieldName = cf.FieldName,
                        LabelText = cf.LabelText,
                        IsActive = cf.IsActive,
                        CompanyId = cf.CompanyId,
                        BranchId = cf.BranchId
                    })
                    .ToListAsync();
                    
                // Set only after the query succeeds; if it throws, the flag stays false and the
                // finally block frees the lock, so a later call can retry.
                _isInitialized = true;
            }
            finally
            {
                _cacheLock.Release();
            }
        }

        
        /// <summary>
        /// Returns all 3 CustomFields for a form as a triple.
        /// Handles FormName + CompanyId + BranchId matching in one place.
        /// </summary>
        public static CustomFieldsTriple GetTriple(string formName, long companyId, long branchId)
        {
            // Taking a local copy means a Reset on another thread cannot turn the list null
            // partway through the three searches.
            var cache = _customFieldsCache;
            if (cache == null) return CustomFieldsTriple.Empty;
            // Each field is chosen on its own with FirstOrDefault, so the first match in load
            // order wins. Example: for CustomField1 on a form with entries for CompanyId null and
            // CompanyId 5, a call with companyId 7 matches only the null entry, while a call with
            // 5 returns whichever of the two was loaded first.
            return new CustomFieldsTriple
            {
                Field1 = cache.FirstOrDefault(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.FieldName == CustomFieldNames.CustomField1 && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId) && cf.IsActive),
                Field2 = cache.FirstOrDefault(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.FieldName == CustomFieldNames.CustomField2 && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId) && cf.IsActive),
                Field3 = cache.FirstOrDefault(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.FieldName == CustomFieldNames.CustomField3 && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId) && cf.IsActive),
            };
        }

        
        /// <summary>
        /// Same as GetTriple but returns cache entries regardless of IsActive.
        /// </summary>
        public static CustomFieldsTriple GetTripleIncludingInactive(string formName, long companyId, long branchId)
        {
            var cache = _customFieldsCache;
            if (cache == null) return CustomFieldsTriple.Empty;
            // Without the IsActive filter, an inactive entry earlier in the list is returned even
            // when an active entry for the same field follows it.
            return new CustomFieldsTriple
            {
                Field1 = cache.FirstOrDefault(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.FieldName == CustomFieldNames.CustomField1 && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId)),
                Field2 = cache.FirstOrDefault(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.FieldName == CustomFieldNames.CustomField2 && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId)),
                Field3 = cache.FirstOrDefault(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.FieldName == CustomFieldNames.CustomField3 && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId)),
            };
        }

        
        /// <summary>
        /// Returns true if the form has at least one active custom field entry
        /// for this company/branch.
        /// </summary>
        public static bool HasAnyActiveField(string formName, long companyId, long branchId)
        {
            var cache = _customFieldsCache;
            if (cache == null) return false;
            // Unlike GetTriple, this matches any field name, not only the three custom field
            // names.
            return cache.Any(cf => string.Equals(cf.FormName, formName, StringComparison.OrdinalIgnoreCase) && cf.IsActive && (!cf.CompanyId.HasValue || cf.CompanyId == companyId) && (!cf.BranchId.HasValue || cf.BranchId == branchId));
        }

        
        // Method to reset the cache if needed
        public static void Reset()
        {
            // Does not take _cacheLock; until the next load, lookups see null and return empty
            // results.
            _isInitialized = false;
            _customFieldsCache = null;
        }
        
        // Retrieve a copy of all custom field definitions
        public static List<CustomFieldInfo> GetAll()
        {
            var cache = _customFieldsCache;
            // The list is new, but the CustomFieldInfo objects inside are the cached ones, so
            // changing them changes later lookups.
            return cache != null 
                ? cache.ToList() 
                : new List<CustomFieldInfo>();
        }
        
        // Reload cache
        public static async Task ReloadAsync(IDbContextFactory<DBContext> dbContextFactory)
        {
            Reset();
            await InitializeAsync(dbContextFactory);
        }

        /// <summary>Shared data class for form-specific custom field entries</summary>
        public class CustomFieldInfo
        {
            public string FormName { get; set; } = string.Empty;
            public string FieldName { get; set; } = string.Empty;
            public string LabelText { get; set; } = string.Empty;
            public bool IsActive { get; set; }
            /// <summary>
            /// Null means the entry applies to every company; BranchId below works the same way for
            /// branches.
            /// </summary>
            public long? CompanyId { get; set; }
            public long? BranchId { get; set; }
        }

        // Extension method for Form that applies custom fields to any panels/controls
        public static void ApplyCustomFields(
            this Form form,
            Panel pnl1, Button btn1, TextBox txt1,
            Panel pnl2, Button btn2, TextBox txt2,
            Panel pnl3, Button btn3, TextBox txt3)
        {
            try
            {
                long companyId = Session.Current.CompanyId;
                long branchId = Session.Current.BranchId;

                // form.Name must equal the stored form name ignoring case, otherwise all three
                // fields come back null.
                var fields = GetTriple(form.Name, companyId, branchId);

                form.InvokeSafe(() =>
                {
                    // GetTriple only returns active entries, so a panel is shown exactly when a
                    // matching entry was found.
                    pnl1.Visible = fields.Field1?.IsActive ?? false;
                    // When no entry matches, the button falls back to a fixed default label.
                    btn1.Text    = fields.Field1?.LabelText ?? "CustomField 1";

                    pnl2.Visible = fields.Field2?.IsActive ?? false;
                    btn2.Text    = fields.Field2?.LabelText ?? "CustomField 2";

                    pnl3.Visible = fields.Field3?.IsActive ?? false;
                    btn3.Text    = fields.Field3?.LabelText ?? "CustomField 3";
                    
                    // Inline glyph for the custom field textboxes.
                    TextBoxExpander.AddInlineGlyph(txt1, form);
                    TextBoxExpander.AddInlineGlyph(txt2, form);
                    TextBoxExpander.AddInlineGlyph(txt3, form);
                });
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the controls keep whatever state they
                // had before.
                AppLogger.LogError(ex, "Error while getting Custom Fields Information for " + form.Name);
            }
        }
    }

    /// <summary>Holds the three CustomField entries for a form+company+branch</summary>
    public class CustomFieldsTriple
    {
        public CustomFieldsCache.CustomFieldInfo? Field1 { get; set; }
        public CustomFieldsCache.CustomFieldInfo? Field2 { get; set; }
        public CustomFieldsCache.CustomFieldInfo? Field3 { get; set; }

        /// <summary>
        /// A new instance on each access, so a caller that sets fields on it does not affect other
        /// callers.
        /// </summary>
        public static CustomFieldsTriple Empty => new();
        /// <summary>
        /// True when at least one field is present and active; null fields count as inactive.
        /// </summary>
        public bool AnyActive => (Field1?.IsActive ?? false) || (Field2?.IsActive ?? false) || (Field3?.IsActive ?? false);
    }
}
