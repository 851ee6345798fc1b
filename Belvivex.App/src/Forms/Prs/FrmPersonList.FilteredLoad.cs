/*
 * Runs a filtered, cancellable reload of the person grid. Each call cancels the previous one,
 * stores the new criteria in fields and resets the loaded list and counters. After a short delay
 * it counts the matching persons with a fresh database context. With no match it clears the grid;
 * otherwise it passes the same token to LoadGridLayout and then reapplies alternating row colours.
 * The progress marquee is switched back to "Ready" on every exit path except an early return from
 * CanLoadDataAsync.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
#pragma warning disable CS8618

namespace Belvivex.App.Forms.Prs;

public partial class FrmPersonList : BaseForm
{
    private async Task LoadGridLayoutSoon(string xText, long xProvinId, bool? xIsActive)
            {
                // Cancelling the previous source makes an earlier call still waiting in its delay
                // or query throw OperationCanceledException, so only the newest filter finishes.
                _filterCts?.Cancel();
                _filterCts?.Dispose();
                _filterCts = new CancellationTokenSource();
                var xToken = _filterCts.Token;

                _filterText = xText;
                _filterProvinceId = xProvinId;
                _filterIsActive = xIsActive;

                _loadedPersons.Clear();
                _loadedCount = 0;
                _allLoaded = false;

                try
                {
                    if (!await CanLoadDataAsync()) return;

                    FrmMain.ShowMarqueeProgress(true, "Filtering");

                    // This short pause lets a quick follow-up call cancel this one before any
                    // database work starts.
                    await Task.Delay(50, xToken);

                    DBContext xContext = await _contextFactory.CreateDbContextAsync(xToken);

                    try
                    {
                        IQueryable<Persons> xCountQuery = xContext.Persons.AsNoTracking();

                        // Non-admins see only persons with at least one active float account whose
                        // type id is in _allowedFloatAccountTypeIds.
                        if (!Session.Current.IsAdmin)
                        {
                            xCountQuery = xCountQuery.Where(
                                (person) => person.FloatAccounts.Any(
                                    (account) => _allowedFloatAccountTypeIds.Contains(account.FloatAccountTypeId) && account.IsActive));
                        }

                        if (!string.IsNullOrWhiteSpace(xText))
                        {
                            // && binds tighter than ||, so each null check guards only its own
                            // Contains, and a person matches when any listed field contains the
                            // text.
                            xCountQuery = xCountQuery.Where(
                                (person) => person.Code.Contains(xText) || person.Name.Contains(xText) || person.Description != null && person.Description.Contains(xText) || person.Province != null && person.Province.Name.Contains(xText) || person.County != null && person.County.Name.Contains(xText) || person.MobileNumber != null && person.MobileNumber.Contains(xText) || person.PhoneNumber != null && person.PhoneNumber.Contains(xText) || person.Address != null && person.Address.Contains(xText));
                        }

                        // An id of zero or below applies no province filter, and a null xIsActive
                        // keeps both active and inactive persons.
                        if (xProvinId > 0)
                        {
                            xCountQuery = xCountQuery.Where(
                                (person) => person.Province.Id == xProvinId);
                        }

                        if (xIsActive != null)
                        {
                            xCountQuery = xCountQuery.Where(
                                (person) => person.IsActive == xIsActive);
                        }

                        _totalCount = await xCountQuery.CountAsync(xToken);

                        // With no matches the grid is unbound and the method returns before
                        // LoadGridLayout, while the finally block still disposes the context.
                        if (_totalCount == 0)
                        {
                            FrmMain.ShowMarqueeProgress(false, "Ready");
                            // The form may have closed during the awaits, so the grid is touched
                            // only while it still exists.
                            if (IsDisposed) return;

                            dgvPersons.DataSource = null;
                            _loadedPersons.Clear();
                            return;
                        }

                        await LoadGridLayout(xToken);

                        if (!IsDisposed)
                        {
                            ThemeManager.SetupAlternatingRows(dgvPersons, CurrentTheme);
                        }

                        FrmMain.ShowMarqueeProgress(false, "Ready");
                    }
                    finally
                    {
                        if (xContext != null) await xContext.DisposeAsync();
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation by a newer call only resets the progress display, with no
                    // message or log entry.
                    FrmMain.ShowMarqueeProgress(false, "Ready");
                }
                catch (Exception ex)
                {
                    FrmMain.ShowMarqueeProgress(false, "Ready");
                    // Other errors are shown only while the form is open, but they are logged in
                    // every case.
                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show("Error loading data: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    Utilities.Logger.AppLogger.LogError(ex);
                }
            }
}
