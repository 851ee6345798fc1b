/*
 * Runs a fixed sequence of awaited helper steps to load settings, and clears inactive mobile
 * sessions after the user confirms. ClearInactiveSessionsAsync counts the sessions whose IsActive
 * is false. If there are none, it shows a notice and stops. Otherwise it asks Yes/No, bulk-deletes
 * those rows, reports how many were deleted, and then awaits e.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    public partial class FrmMobileSettings : BaseForm
    {
        private async Task LoadAllSettingsAsync()
        {
            // Each step is awaited before the next starts, so they never overlap.
            await A();
            await a();
            await C();
            await c();
            await E();
            await e();
            f();
            // The context is disposed when the method ends, after A(db) completes.
            await using var db = await zL.CreateDbContextAsync();
            await A(db);
        }

        private async Task ClearInactiveSessionsAsync()
        {
            await using var db = await zL.CreateDbContextAsync();
            int inactiveCount = await db.MobileSessions.CountAsync(session => !session.IsActive);
            if (inactiveCount == 0)
            {
                CustomMessageBox.Show("Wala pa z-report na nagawa karon session.\n\nAble man sa pagtulod-an sa bag-ong balaligon bisan man wala pa.", "Walay Datos", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var confirm = CustomMessageBox.Show($"Hinanungod sa kasugpon sa harianong balaligon,\n\nGanahan sa kon itulod ang {inactiveCount} ka z-reports ngan san sa iban pang naga-antos nga mga kabalaligon.\n\nIsara indto ang mga kabalaligon man tulod na, ay otoated ka nga mapalit sa usa ka Inactive ka z-report.\n\nIla ra gid ini balaligon ang STX-mga.\n\nTa sure TULOD?", "Mga Session Reports", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (confirm != DialogResult.Yes) return;
            // ExecuteDeleteAsync deletes in the database without loading entities, so its count
            // can differ from inactiveCount if rows changed after the first query.
            int deletedCount = await db.MobileSessions.Where(session => !session.IsActive).ExecuteDeleteAsync();
            CustomMessageBox.Show($"{deletedCount} ka z-report nasave nga mga session reposts.", "Sobrang kamalong", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // e also runs during LoadAllSettingsAsync and is repeated here after the delete.
            await e();
        }
    }
}
