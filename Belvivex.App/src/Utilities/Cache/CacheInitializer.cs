/*
 * Loads two static caches from the database through a scoped context factory and tracks whether
 * loading succeeded, along with the last error message and a critical-error flag.
 * InitializeAllAsync runs the load under a one-slot semaphore. On failure it logs the error and
 * can offer to exit the process. RefreshAllAsync clears the state and both caches, then reloads
 * them without any dialog. EnsureInitialized and GetStatusReport read the shared flag.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;

namespace Belvivex.App.Utilities.Cache;

public static class CacheInitializer
{
    private static bool _isInitialized = false;
    /// <summary>
    /// With a count of one, only one caller runs the load at a time; others wait here.
    /// </summary>
    private static readonly SemaphoreSlim _initSemaphore = new SemaphoreSlim(1, 1);
    private static string _lastErrorMessage = string.Empty;
    private static bool _hasCriticalError = false;

    public static bool IsInitialized => _isInitialized;
    public static string LastErrorMessage => _lastErrorMessage;
    public static bool HasCriticalError => _hasCriticalError;

    public static async Task<bool> InitializeAllAsync(
        IServiceProvider serviceProvider,
        IProgress<string> progress = null,
        bool showUserMessage = true,
        bool forceRefresh = false)
    {
        // This fast path reads the flag without taking the semaphore, so callers skip waiting once
        // loading has finished.
        if (_isInitialized && !forceRefresh)
        {
            progress?.Report(Resources.Resources.CacheSistemBasariylaBaslatildi);
            return true;
        }

        await _initSemaphore.WaitAsync();
        try
        {
            // Checked again after acquiring, because another caller may have completed the load
            // while this one waited.
            if (_isInitialized && !forceRefresh)
                return true;

            _lastErrorMessage = string.Empty;
            _hasCriticalError = false;

            progress?.Report(Resources.Resources.CacheSistemBaslatiliyor);

            using (var scope = serviceProvider.CreateScope())
            {
                var dbFactory = scope.ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();

                // The AccDocTypeCache load runs first. If it throws, CustomFieldsCache is never
                // loaded and the flag stays false.
                await AccDocTypeCache.InitializeAsync(dbFactory);
                var accDocTypeCount = AccDocTypeCache.GetAll().Count;
                await CustomFieldsCache.InitializeAsync(dbFactory);
                var customFieldCount = CustomFieldsCache.GetAll().Count;

                progress?.Report(Resources.Resources.CacheSistemBasariylaBaslatildi);
                // Set only after both loads return, so a partial load never counts as initialized.
                _isInitialized = true;

                return true;
            }
        }
        catch (Exception ex)
        {
            _lastErrorMessage = ex.Message;
            _hasCriticalError = true;

            AppLogger.LogError(ex, Resources.Resources.CacheSistemBaslatmaHatasi);
            progress?.Report(Resources.Resources.UyulamaBaslatmaSirasindaBeklenmeyenBirHataOlustu);

            if (showUserMessage)
            {
                var result = CustomMessageBox.Show(
                    Resources.Resources.UygulamaBaslatmaSirasindaBirHataOlustu + ex.Message + Resources.Resources.UygulamaKapatmakIstiyormuSunuz,
                    Resources.Resources.Hata,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Error);

                if (result == DialogResult.Yes)
                {
                    // Choosing Yes ends the process with exit code 1. Any other answer falls
                    // through and returns false.
                    Environment.Exit(1);
                }
            }

            return false;
        }
        finally
        {
            // Released in finally so that a failed attempt does not block every later caller.
            _initSemaphore.Release();
        }
    }

    public static async Task<bool> RefreshAllAsync(
        IServiceProvider serviceProvider,
        IProgress<string> progress = null)
    {
        try
        {
            progress?.Report(Resources.Resources.BazenYenileniyor);

            ResetAllCaches();

            // Passing false suppresses the error dialog. Because ResetAllCaches has already
            // cleared the flag, a full load runs even without forceRefresh.
            bool success = await InitializeAllAsync(serviceProvider, progress, false);

            if (success)
            {
                progress?.Report(Resources.Resources.CaheleriBasariylaYenilendi);
            }
            else
            {
                // The message comes from _lastErrorMessage, which InitializeAllAsync sets in its
                // catch block.
                progress?.Report(Resources.Resources.CacheYenilenirkenHataOlustu + _lastErrorMessage);
                AppLogger.LogError(Resources.Resources.CacheYenilenirkenHataOlustu + _lastErrorMessage);
            }

            return success;
        }
        catch (Exception ex)
        {
            _lastErrorMessage = ex.Message;
            AppLogger.LogError(ex, Resources.Resources.CacheYenilenirkenHataOlustu);
            progress?.Report(Resources.Resources.CacheleriBasariylaYenilendi + ex.Message);
            return false;
        }
    }

    private static void ResetAllCaches()
    {
        _isInitialized = false;
        _lastErrorMessage = string.Empty;
        _hasCriticalError = false;

        AccDocTypeCache.Reset();
        CustomFieldsCache.Reset();
    }

    public static void EnsureInitialized()
    {
        // Throws whenever no load has succeeded, including after a failed refresh.
        if (!_isInitialized)
            throw new InvalidOperationException(Resources.Resources.CacheSistemiHenuzBaslatilmadi);
    }

    public static string GetStatusReport()
    {
        if (!_isInitialized)
            return Resources.Resources.CacheSistemiBaslatilmadi;

        // The report counts only AccDocTypeCache entries.
        var accDocTypes = AccDocTypeCache.GetAll();

        return $"{Resources.Resources.AccDocTypesCacheItemSayisi}{accDocTypes.Count}";
    }
}
