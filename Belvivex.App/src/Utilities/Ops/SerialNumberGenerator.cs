/*
 * Issues sequential document numbers for each entity type and filter key within the company,
 * branch and fiscal year of the current session. GetNextNumberAsync runs one call at a time. It
 * loads or creates the matching DocNumbering row and raises the row's counter to the highest
 * number found in stored documents. It then adds one, saves the row, caches the value and formats
 * it with the row's prefix, digit count and suffix. Stored numbers come from typed queries for
 * three entity types and from reflection for the rest. An in-memory dictionary holds the last
 * issued number per key; scope changes, the reservation methods and the reset method clear it.
 */
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Belvivex.App.Utilities.Ops;

/// <summary>
/// Static, so the semaphore, cache and cached scope are shared by every caller in the process.
/// </summary>
public static class SerialNumberGenerator
{
    /// <summary>
    /// A count of one lets only one GetNextNumberAsync call at a time run its read, increment and
    /// save steps; the other public methods here do not take it.
    /// </summary>
    private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

    // Cache: anahtar (entityType_filterKey) -> son kullanılan numara
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, long> _lastNumbers = new();

    // Şirket, şube ve mali yıl kapsamı; cache yalnızca bu kapsama ait numaraları tutar
    private static (long CompanyId, long BranchId, long FiscalYearId)? _cacheScope;

    /// <summary>
    /// Belirtilen varlık türü ve anahtar için bir sonraki sıra numarasını oluşturur.
    /// </summary>
    public static async Task<string> GetNextNumberAsync(DBContext context, AppEnums.EntityType entityType, string? filterKey = null)
    {
        // Waits with no timeout or cancellation, so a stalled call holds up all later ones.
        await _semaphore.WaitAsync();
        try
        {
            // Null and empty filter keys give the same key; for example, Invoices with filter key
            // "3" gives "Invoices_3", and with no key gives "Invoices_".
            string cacheKey = $"{entityType}_{filterKey ?? ""}";

            // The key carries no scope, so the cache is emptied when the company, branch or
            // fiscal year changes. The stored counter of each scope is kept in the database.
            (long CompanyId, long BranchId, long FiscalYearId) scope = (Session.Current.CompanyId, Session.Current.BranchId, Session.Current.FiscalYearId);
            // On the first call _cacheScope is null and never equals the tuple, so the scope is
            // always recorded then.
            if (_cacheScope != scope)
            {
                _lastNumbers.Clear();
                _cacheScope = scope;
            }

            // 1. Belirlenen numara takip tablosundan (DocNumbering) ayarları al
            var doc = await GetOrCreateDocNumberingAsync(context, entityType, filterKey);

            // 2. Gerçek veriden son numarayı bul
            long maxFromData = await GetMaxNumberFromDataAsync(context, entityType, filterKey, doc);

            // 3. Veride daha yüksek bir numara varsa tabloyu güncelle
            if (maxFromData > doc.LastNumber)
            {
                // Raises the counter when stored documents already carry a higher number than the
                // row, so the next number follows them.
                doc.LastNumber = maxFromData;
                doc.UpdatedAt = DateTime.Now;
                // Saved only when the counter was raised; otherwise the row is saved once below.
                await context.SaveChangesAsync();
            }

            // 4. Cache'teki son numara ile karşılaştır ve 1 artır
            long nextNumber;
            // Takes the larger of the cached and stored values, so a stored counter behind the
            // cache cannot repeat a number; for example, cached 41 and LastNumber 40 give 42.
            if (_lastNumbers.TryGetValue(cacheKey, out var cachedNumber))
                nextNumber = Math.Max(cachedNumber, doc.LastNumber) + 1;
            else
                nextNumber = doc.LastNumber + 1;

            // 5. Hem veritabanına hem cache'e yaz
            doc.LastNumber = nextNumber;
            doc.UpdatedAt = DateTime.Now;
            // SaveChangesAsync saves every pending change tracked by the passed context, not only
            // this row.
            await context.SaveChangesAsync();

            // Cache'i güncelle
            _lastNumbers[cacheKey] = nextNumber;

            return FormatNumber(nextNumber, doc);
        }
        finally
        {
            // Released in finally so that a failing query or save does not block every later
            // caller.
            _semaphore.Release();
        }
    }

    /// <summary>
    /// Looks up the row by entity name, filter key (null matching empty) and the session scope, and
    /// creates one when none exists.
    /// </summary>
    private static async Task<DocNumbering> GetOrCreateDocNumberingAsync(DBContext context, AppEnums.EntityType entityType, string? filterKey)
    {
        string entityTypeStr = entityType.ToString();

        // Direkt sorgula
        var doc = await context.DocNumbering
            .FirstOrDefaultAsync(d => d.EntityName == entityTypeStr && (d.FilterKey ?? "") == (filterKey ?? "") && d.CompanyId == Session.Current.CompanyId && d.BranchId == Session.Current.BranchId && d.FiscalYearId == Session.Current.FiscalYearId);

        // A new row starts at 0 with no prefix or suffix and six digits, so its first number comes
        // out as "000001".
        if (doc == null)
        {
            // Kayıt yoksa otomatik oluştur
            doc = new DocNumbering
            {
                EntityName = entityTypeStr,
                FilterKey = filterKey,
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                LastNumber = 0,
                Prefix = "",
                Suffix = "",
                DigitCount = 6,
                ResetType = 1,
                CreatedAt = DateTime.Now
            };
            context.DocNumbering.Add(doc);
            // Saved at once, so the row exists before its counter is changed and saved again by
            // the caller.
            await context.SaveChangesAsync();
        }

        return doc;
    }

    /// <summary>
    /// Collects the stored document numbers of the current scope and returns the highest numeric
    /// part, or 0 when there are none.
    /// </summary>
    private static async Task<long> GetMaxNumberFromDataAsync(DBContext context, AppEnums.EntityType entityType, string? filterKey, DocNumbering doc)
    {
        long companyId = Session.Current.CompanyId;
        long branchId = Session.Current.BranchId;
        long fiscalYearId = Session.Current.FiscalYearId;
        var numbers = new List<string>();

        switch (entityType)
        {
            // The filter key is compared with the type id as text, so it must be the id written as
            // digits, such as "2".
            case AppEnums.EntityType.Invoices:
                // Faturalar için: InvoiceTypeId filterKey ile eşleşmeli
                numbers = await context.Invoices
                    .Where(i => i.CompanyId == companyId && i.BranchId == branchId && i.FiscalYearId == fiscalYearId
                        && i.InvoiceTypeId.ToString() == (filterKey ?? "") && i.DocNo != null)
                    .Select(i => i.DocNo!)
                    .ToListAsync();
                break;

            case AppEnums.EntityType.StockDocs:
                numbers = await context.StockDocs
                    .Where(s => s.CompanyId == companyId && s.BranchId == branchId && s.FiscalYearId == fiscalYearId
                        && s.StockFlowTypeId.ToString() == (filterKey ?? "") && s.DocNo != null)
                    .Select(s => s.DocNo!)
                    .ToListAsync();
                break;

            case AppEnums.EntityType.AccHelperDocs:
                // Muhasebe Fişleri (TypeId filterKey ile eşleşmeli)
                numbers = await context.AccHelperDocs
                    .Where(a => a.CompanyId == companyId && a.BranchId == branchId && a.FiscalYearId == fiscalYearId
                        && a.AccDocTypeId.ToString() == (filterKey ?? "") && a.DocNo != null)
                    .Select(a => a.DocNo!)
                    .ToListAsync();
                break;

            // This path ignores the filter key, so every document of the scope counts, whatever
            // its type.
            default:
                // Diğer entity'ler için reflection kullan
                numbers = await GetDocNumbersByReflectionAsync(context, entityType, companyId, branchId, fiscalYearId);
                break;
        }

        return ParseMaxNumber(numbers, doc.Prefix, doc.Suffix);
    }

    private static async Task<List<string>> GetDocNumbersByReflectionAsync(DBContext context, AppEnums.EntityType entityType, long companyId, long branchId, long fiscalYearId)
    {
        try
        {
            string typeName = entityType.ToString();
            // Takes the first type in the DBContext assembly whose simple name exactly equals the
            // enum name.
            var entityTypeToFind = typeof(DBContext).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == typeName);

            if (entityTypeToFind == null) return new List<string>();

            // Picks the parameterless Set<T>() method and binds it to the found type.
            var setMethod = typeof(DBContext).GetMethod(nameof(DBContext.Set), Type.EmptyTypes)?.MakeGenericMethod(entityTypeToFind);
            var queryable = setMethod?.Invoke(context, null) as IQueryable;

            if (queryable == null) return new List<string>();

            // Loads the whole table into memory; the scope filter below runs there because the
            // properties are read by reflection.
            var allItems = await queryable.Cast<object>().ToListAsync();
            var numbers = new List<string>();

            // FirmaId, SubeId ve DonemId filtrelemesi
            foreach (var item in allItems)
            {
                // Firm ID kontrol
                var entityCompanyId = GetNullableLongProperty(item, "CompanyId");
                var entityBranchId = GetNullableLongProperty(item, "BranchId");
                var entityFiscalYearId = GetNullableLongProperty(item, "FiscalYearId");

                // A row missing any of the three properties yields null there and never matches,
                // so it is skipped.
                if (entityCompanyId == companyId && entityBranchId == branchId && entityFiscalYearId == fiscalYearId)
                {
                    var docNo = GetStringProperty(item, "DocNo");
                    if (!string.IsNullOrEmpty(docNo))
                        numbers.Add(docNo);
                }
            }

            return numbers;
        }
        catch
        {
            // Any failure gives an empty list, leaving the DocNumbering counter as the only
            // source.
            return new List<string>();
        }
    }

    private static long? GetNullableLongProperty(object obj, string propertyName)
    {
        try
        {
            var prop = obj.GetType().GetProperty(propertyName);
            if (prop == null) return null;
            var value = prop.GetValue(obj);
            // Convert.ToInt64 accepts int, long and other numeric values; a value it cannot
            // convert lands in the catch and gives null.
            return value != null ? Convert.ToInt64(value) : null;
        }
        catch
        {
            return null;
        }
    }

    private static string? GetStringProperty(object obj, string propertyName)
    {
        try
        {
            var prop = obj.GetType().GetProperty(propertyName);
            return prop?.GetValue(obj)?.ToString();
        }
        catch
        {
            return null;
        }
    }

    private static long ParseMaxNumber(List<string> numbers, string prefix, string suffix)
    {
        long maxNum = 0;

        foreach (var num in numbers)
        {
            if (string.IsNullOrEmpty(num)) continue;

            // Prefix ve Suffix'i çıkararak asıl sayıyı bul
            string cleanNum = num;
            // Prefix and suffix are removed only when present, so numbers written in another
            // format are still scanned as they are.
            if (!string.IsNullOrEmpty(prefix) && cleanNum.StartsWith(prefix))
                cleanNum = cleanNum.Substring(prefix.Length);

            if (!string.IsNullOrEmpty(suffix) && cleanNum.EndsWith(suffix))
                cleanNum = cleanNum.Substring(0, cleanNum.Length - suffix.Length);

            // Sayı olan kısmı bul
            var match = Regex.Match(cleanNum, @"\d{1,10}");
            // Only the first run of up to ten digits counts; with prefix "INV-" and suffix "/A",
            // "INV-000123/A" gives 123, while "AB12CD34" gives 12.
            if (match.Success && long.TryParse(match.Value, out long num2))
            {
                if (num2 > maxNum)
                    maxNum = num2;
            }
        }

        return maxNum;
    }

    private static string FormatNumber(long number, DocNumbering doc)
    {
        // "D" pads without cutting: with six digits, 42 gives "000042" and 1234567 stays
        // "1234567".
        if (doc.DigitCount > 0)
        {
            return $"{doc.Prefix}{number.ToString($"D{doc.DigitCount}")}{doc.Suffix}";
        }
        // A digit count of zero or less means no padding.
        return $"{doc.Prefix}{number}{doc.Suffix}";
    }

    #region Reservation Management

    /// <summary>
    /// Numara rezervasyonunu onayla
    /// </summary>
    public static void ConfirmReservation(string key)
    {
        // Removing the cached entry makes the next call start from the stored counter for that
        // key; the key uses the "EntityType_FilterKey" form.
        _lastNumbers.TryRemove(key, out _);
    }

    /// <summary>
    /// Rezerve edilen numarayı serbest bırak
    /// </summary>
    public static void ReleaseReservedNumber(string key)
    {
        // Same effect as confirming: only the cached entry for the key is dropped.
        _lastNumbers.TryRemove(key, out _);
    }

    #endregion

    /// <summary>
    /// Acil durum: Tüm rezervasyonları temizle
    /// </summary>
    public static void ClearAllReservations()
    {
        // Stored counters are left as they are, so numbering continues from the database.
        _lastNumbers.Clear();
    }
    /// <summary>
    /// Aktif rezervasyonları getirir (İzleme için)
    /// </summary>
    public static async Task<Dictionary<string, (long Number, DateTime Time)>> GetActiveReservationsAsync(DBContext context)
    {
        // Maps each key to a number and a time, taken from the cache and from rows of the current
        // scope updated today.
        var result = new Dictionary<string, (long, DateTime)>();
        try
        {
            var today = DateTime.Today;

            foreach (var kvp in _lastNumbers)
            {
                if (!result.ContainsKey(kvp.Key))
                {
                    // Cache entries carry no time, so they are stamped with the current time.
                    result[kvp.Key] = (kvp.Value, DateTime.Now);
                }
            }

            // Only rows of the current scope whose UpdatedAt falls on today's date are read.
            var activeDocs = await context.DocNumbering
                .Where(d => d.CompanyId == Session.Current.CompanyId && d.BranchId == Session.Current.BranchId && d.FiscalYearId == Session.Current.FiscalYearId && d.UpdatedAt != null && d.UpdatedAt.Value.Date == today)
                .ToListAsync();

            foreach (var doc in activeDocs)
            {
                // Built like the cache key, so a row and its cache entry merge under one key.
                string key = $"{doc.EntityName}_{doc.FilterKey ?? ""}";
                if (!result.ContainsKey(key))
                {
                    result[key] = (doc.LastNumber, doc.UpdatedAt ?? DateTime.Now);
                }
                else
                {
                    // Keeps the cached number and replaces only the time with the row's UpdatedAt.
                    var existing = result[key];
                    result[key] = (existing.Item1, doc.UpdatedAt ?? DateTime.Now);
                }
            }
        }
        catch (Exception)
        {
        }
        // On an exception, whatever was gathered before it is returned.
        return result;
    }

    /// <summary>
    /// DÖNEM SONU: Tüm evrak numaralarını sıfırlar (Otomatik Numaralandırma Tablosu temizlenerek her şey 0'dan başlar)
    /// </summary>
    public static async Task ResetAllNumberingsAsync(DBContext context)
    {
        (long UserCompanyId, long UserBranchId, long UserFiscalYearId) = (Session.Current.CompanyId, Session.Current.BranchId, Session.Current.FiscalYearId);
        // Bellek cache'ini temizle
        _lastNumbers.Clear();

        // DB'den DocNumbering tablosunu temizle
        var all = await context.DocNumbering
            .Where(d => d.CompanyId == UserCompanyId && d.BranchId == UserBranchId && d.FiscalYearId == UserFiscalYearId)
            .ToListAsync();
        // Rows of the current scope are deleted, and the next request creates a fresh row at 0;
        // the step that reads stored documents then raises it to the highest number already in
        // that scope.
        if (all.Any())
        {
            context.DocNumbering.RemoveRange(all);
            await context.SaveChangesAsync();
        }
    }
}
