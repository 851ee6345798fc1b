/*
 * Wires the form's buttons, F2 key, closing and disposal to async work run through
 * EventHandlerExtensions.RunSafe, and keeps the two move buttons enabled only where the current
 * grid row can shift within abO.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.stk;

public partial class FrmInventoryShift : BaseForm
{
    private void BtnMoveUp_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(MoveUpAsync, "");
    }

    private void BtnClose_Click(object sender, EventArgs e)
    {
        // Calling Close on a disposed form throws, so the check makes a repeated click harmless.
        if (!IsDisposed)
            Close();
    }

    private void BtnMoveDown_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(MoveDownAsync, "");
    }

    private void BtnRefresh_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(RefreshAsync, "");
    }

    private void UpdateMoveButtonsState()
    {
        // With abr set, no current row or an empty abO, both buttons are disabled.
        if (abr || aCl.CurrentRow == null || abO.Count == 0)
        {
            if (aCs != null)
                aCs.Enabled = false;

            if (aCS != null)
                aCS.Enabled = false;

            return;
        }

        // With three items, index 0 enables only aCS, index 2 only aCs.
        var index = aCl.CurrentRow.Index;

        if (aCs != null)
            aCs.Enabled = index > 0;

        if (aCS != null)
            aCS.Enabled = index < abO.Count - 1;
    }

    private void FrmInventoryShift_FormClosing(object sender, FormClosingEventArgs e)
    {
        abu?.Dispose();
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // F2 is consumed only while abr is false; returning true stops further key handling.
        if (keyData == Keys.F2 && !abr)
        {
            EventHandlerExtensions.RunSafe(SaveAsync, "");
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    private void Reset()
    {
        // Renumbers SortIndex from one in list order, so three items become 1, 2, 3.
        for (var i = 0; i < abO.Count; i++)
            abO[i].SortIndex = i + 1;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && abV != null)
            abV.Dispose();

        base.Dispose(disposing);
    }
}
