/*
 * Runs the person list's startup, its debounced search and the float-account permission check that
 * decides whether people may be shown. InitializeAsync loads filters, grid, events and people
 * before clearing _isInitializing, so DebouncedSearchAsync ignores changes raised during setup.
 * Pending searches share one CancellationTokenSource, so a newer request cancels an older one.
 * Permission ids are fetched only while GroupPermissionIds is empty, and an empty result clears
 * the grid and tells the user why.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPersonList : BaseForm
{
    #region Initialize;

    private async Task InitializeAsync()
    {
        await LoadFiltersAsync();
        ConfigureGrid();
        RegisterEvents();
        await LoadPeopleAsync();

        // Cleared only after the first load, so searches fired by the events registered above are
        // dropped until then.
        _isInitializing = false;
        _currentCategoryId = 0L;
        _isLegalPersonFilter = true;
    }

    #endregion;

    #region Search Methods;

    private async Task DebouncedSearchAsync(string filter)
    {
        // Requests made while a search is running are dropped, not queued.
        if (_isInitializing || _isSearching)
            return;

        // Cancelling aborts the previous request's delay, so calls 100 ms apart leave only the
        // last to reach SearchAsync, 300 ms after it.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = new CancellationTokenSource();
        var token = _cancellationTokenSource.Token;

        try
        {
            await Task.Delay(300, token);
            token.ThrowIfCancellationRequested();
            await SearchAsync(filter, _currentCategoryId, _isLegalPersonFilter);
        }
        catch (OperationCanceledException)
        {
        }
    }

    #endregion;

    #region Float Account Permission Methods;

    private async Task<bool> CheckFloatAccountPermissionsAsync()
    {
        if (Session.Current.IsAdmin)
            return true;

        // Because the lookup runs only while the list is empty, a user who got no ids is looked up
        // again on every check.
        if (!GroupPermissionIds.Any())
        {
            // Waits at most 20 × 250 ms, about 5 seconds, for the permission service and a nonzero
            // user id.
            for (var i = 0; (Session.FloatAccountPermission == null || Session.Current?.UserId == 0L) && i < 20; i++)
            {
                await Task.Delay(250);
            }

            if (Session.FloatAccountPermission == null)
            {
                _groupLoadError = Resources.PermissionServiceNotAvailable;
                _groupPermissionLoadSucceeded = false;
            }
            else
            {
                try
                {
                    var allPermissions = new List<long>();
                    var relevantPermissionCodes = new List<AppEnums.FloatAccountRootType>
                    {
                        AppEnums.FloatAccountRootType.Private1Kol,
                        AppEnums.FloatAccountRootType.AccountsReceivable,
                        AppEnums.FloatAccountRootType.FixedAssets,
                    };
                    // Ids from the three root codes are merged and deduplicated, so an id granted
                    // under two codes appears once.
                    foreach (var code in relevantPermissionCodes)
                    {
                        var typeIds = await Session.FloatAccountPermission.GetAccessibleTypeIdsByCodeAsync(
                            Session.Current.UserId, ((long)code).ToString());
                        if (typeIds is { Count: > 0 })
                            allPermissions.AddRange(typeIds);
                    }

                    GroupPermissionIds = allPermissions.Distinct().ToList();
                    _groupPermissionLoadSucceeded = true;
                }
                catch (Exception ex)
                {
                    _groupLoadError = ex.Message;
                    _groupPermissionLoadSucceeded = false;
                    Logger.AppLogger.LogError(ex);
                }
            }
        }

        if (GroupPermissionIds.Any())
            return true;

        // With no ids, the progress marquee is turned off and the grid and its backing list are
        // emptied.
        FrmMain.ShowMarqueeProgress(false, Resources.ConnectionToServer);
        DgvPeopleList.DataSource = null;
        _people.Clear();

        // A failed load shows the stored error; a successful load that granted nothing shows an
        // access warning.
        if (!_groupPermissionLoadSucceeded)
        {
            CustomMessageBox.Show(
                $"{Resources.UnableToConnectToServer}{_groupLoadError}{Resources.OperationCancelled}",
                Resources.Caution,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
            CustomMessageBox.Show(
                Resources.AccessToPeopleList, Resources.Attention,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        return false;
    }

    #endregion;

    #region FromExcel;

    private async Task ExportFromExcel()
    {
        // The Excel toolbar button is passed to ButtonHelper.RunSingleLockAsync together with the
        // handler.
        await ButtonHelper.RunSingleLockAsync(UcToolbar.BtnFromExcel, HandleExportFromExcel);
    }

    #endregion;
}
