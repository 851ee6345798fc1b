/*
 * Keeps an in-memory lookup of the non-deleted accounting document types, keyed by code and loaded
 * once from the database. InitializeAsync must finish before any lookup, because every reader
 * calls EnsureInitialized and throws InvalidOperationException otherwise. The enum overloads pass
 * the value's ToString name to the string versions. Reset clears the state, and the next
 * InitializeAsync reloads it.
 */
using System.Linq.Expressions;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Utilities.Cache;

public static class AccDocTypeCache
{
	public class AccDocTypeInfo
	{
		public long Id { get; set; }
		public string Code { get; set; } = string.Empty;
		public string Name { get; set; } = string.Empty;
		public bool IsSystem { get; set; }
		public bool IsAccHelper { get; set; }
		public bool IsActive { get; set; }
		public bool HasVat { get; set; }
		public long DefaultVatSide { get; set; }
		public long? SortIndex { get; set; }
	}

	/// <summary>
	/// Shared by all callers. It is null before loading and after Reset.
	/// </summary>
	private static Dictionary<string, AccDocTypeInfo>?	cache;
	private static bool			initialized;
	private static readonly SemaphoreSlim InitLock = new(1, 1);

	public static async Task InitializeAsync(IDbContextFactory<DBContext> dbContextFactory)
	{
		// This first check skips the lock once loading is done.
		if (initialized) return;
		await InitLock.WaitAsync();
		try
		{
			// Checked again under the lock so that a caller who waited does not query the database
			// a second time.
			if (initialized) return;
			await using var context = await dbContextFactory.CreateDbContextAsync();
			var list = await context.AccDocTypes
				.AsNoTracking()
				.Where(t => !t.IsDeleted)
				.Select(t => new AccDocTypeInfo
				{
					Id					= t.Id,
					Code				= t.Code,
					Name				= t.Name,
					IsSystem			= t.IsSystem,
					IsAccHelper			= t.IsAccHelper,
					IsActive			= t.IsActive,
					HasVat				= t.HasVat,
					DefaultVatSide		= t.DefaultVatSide,
					SortIndex			= t.SortIndex
				})
				.ToListAsync();
			// ToDictionary throws ArgumentException if two non-deleted rows share a code. The flag
			// then stays false and finally still releases the lock.
			cache = list.ToDictionary(t => t.Code, t => t);
			initialized = true;
		}
		finally
		{
			InitLock.Release();
		}
	}

	public static long GetId(string code)
	{
		EnsureInitialized();
		// An unknown code throws KeyNotFoundException here, unlike TryGetId.
		return cache!.TryGetValue(code, out var info)
			? info.Id
			: throw new KeyNotFoundException("Αποτυχημένη φόρτωση δεδομένων κωδικού: " + code);
	}

	public static long GetId(Belvivex.Core.Constants.AppEnums.SystemDocType docType)
	{
		return GetId(docType.ToString());
	}

	public static long TryGetId(string code)
	{
		EnsureInitialized();
		// An unknown code returns 0, so callers read 0 as not found.
		return cache!.TryGetValue(code, out var info) ? info.Id : 0;
	}

	public static long TryGetId(Belvivex.Core.Constants.AppEnums.SystemDocType docType)
	{
		return TryGetId(docType.ToString());
	}

	public static AccDocTypeInfo? Get(string code)
	{
		EnsureInitialized();
		cache!.TryGetValue(code, out var info);
		return info;
	}

	public static AccDocTypeInfo? Get(Belvivex.Core.Constants.AppEnums.SystemDocType docType)
	{
		return Get(docType.ToString());
	}

	/// <summary>
	/// Επιστρέφει το AccDocTypeInfo με το Id
	/// </summary>
	public static AccDocTypeInfo? GetById(long id)
	{
		EnsureInitialized();
		// The dictionary is keyed by code, so a lookup by Id scans every value in turn.
		return cache!.Values.FirstOrDefault(x => x.Id == id);
	}

	public static List<AccDocTypeInfo>	GetAll()
	{
		EnsureInitialized();
		return cache!.Values.ToList();
	}

	public static List<AccDocTypeInfo> GetActive()
	{
		EnsureInitialized();
		// Deleted rows were already dropped at load, so this filter only removes inactive ones.
		return cache!.Values.Where(x => x.IsActive).ToList();
	}

	public static bool Exists(string code)
	{
		EnsureInitialized();
		return cache!.ContainsKey(code);
	}

	public static bool Exists(Belvivex.Core.Constants.AppEnums.SystemDocType docType)
	{
		return Exists(docType.ToString());
	}

	/// <summary>
	/// Επιστρέφει τον κωδικό με το Id
	/// </summary>
	public static string? GetCode(long id)
	{
		EnsureInitialized();
		return cache!.Values.FirstOrDefault(x => x.Id == id)?.Code;
	}

	public static bool IsSystem(string code)
	{
		// An unknown code gives false instead of throwing.
		return Get(code)?.IsSystem ?? false;
	}

	public static bool IsSystem(Belvivex.Core.Constants.AppEnums.SystemDocType docType)
	{
		return IsSystem(docType.ToString());
	}

	public static void Reset()
	{
		// Nothing is reloaded here, and lookups throw until InitializeAsync runs again.
		initialized = false;
		cache = null;
	}

	private static void EnsureInitialized()
	{
		if (!initialized || cache == null)
			throw new InvalidOperationException("Η QlSysEntityCache δεν έχει αρχικοποιηθεί");
	}
}
