/*
 * Resets the person list's search box and filter fields to their defaults, then reloads the list
 * with no extra condition, deleted flag 0 and the type filter on.
 */
using FastReport;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System.Runtime;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPersonList : BaseForm
{
    private async Task LoadForm()
    {
        // The flag stays set while the controls change and is cleared in finally even if setting
        // an index throws, so code that checks it can skip these programmatic changes.
        _isResetting = true;
        try
        {
            _ui.TxtLiveSearch.Text = string.Empty;
            _accountDeleted = 0;
            _typeFilter = true;
            _ui.CmbSelectType.SelectedIndex = 0;
            _ui.CmbSelectType2.SelectedIndex = 1;
        }
        finally
        {
            _isResetting = false;
        }

        // These arguments repeat the values just written to the fields.
        await LoadPersonsAsync(
            whereComm: string.Empty,
            accountDeleted: 0,
            typeFilter: true);
    }
}
