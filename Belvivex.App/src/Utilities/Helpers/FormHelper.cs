/*
 * Switches the controls inside a container between an editable state and a locked state by walking
 * its Controls collection recursively, depth first. Text boxes are toggled through ReadOnly;
 * buttons, check boxes and combo boxes are toggled through Enabled; grids get a fixed set of
 * restrictions either way. SetControlsState with false does the same work as
 * SetControlReadOnlyOrDisabled, and with true the same as SetControlEnabled. Only the descendants
 * change, and the parent passed in keeps its own state.
 */
namespace Belvivex.App.Utilities.Helpers
{
    using System.Windows.Forms;

    public static class FormHelper
    {
        /// <summary>
        /// This is an extension method, so it can be called as
        /// panel.SetControlReadOnlyOrDisabled(). Control types that match no case below, such as
        /// labels, are left as they are but are still searched for children.
        /// </summary>
        public static void SetControlReadOnlyOrDisabled(this Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                switch (control)
                {
                    // Setting ReadOnly rather than Enabled blocks edits but keeps the text
                    // selectable and copyable.
                    case TextBox tb:
                        tb.ReadOnly = true;
                        break;
                    case MaskedTextBox mask:
                        mask.ReadOnly = true;
                        break;
                    case Button btn:
                        btn.Enabled = false;
                        break;
                    case CheckBox chk:
                        chk.Enabled = false;
                        break;
                    case ComboBox cbo:
                        cbo.Enabled = false;
                        break;
                    case DataGridView dgv:
                        dgv.ReadOnly = true;
                        // Clearing the selection and the current cell leaves no row highlighted
                        // while the grid is locked.
                        dgv.ClearSelection();
                        dgv.CurrentCell = null;
                        // Every method here sets these flags to false, so a grid handled by this
                        // helper never lets users add, delete, reorder or resize, whatever the
                        // state.
                        dgv.AllowUserToAddRows = false;
                        dgv.AllowUserToDeleteRows = false;
                        dgv.AllowUserToOrderColumns = false;
                        dgv.AllowUserToResizeRows = false;
                        dgv.AllowUserToResizeColumns = false;
                        dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        // A grid without a context menu is skipped here; where a menu exists, its
                        // Enabled flag follows the grid's state.
                        if (dgv.ContextMenuStrip is not null)
                            dgv.ContextMenuStrip.Enabled = false;
                        break;
                }

                // Recursion reaches controls nested in panels, group boxes and similar containers;
                // a container's own case runs first, then its children are handled.
                if (control.HasChildren)
                    SetControlReadOnlyOrDisabled(control);
            }
        }

        /// <summary>
        /// Reverses SetControlReadOnlyOrDisabled for the same control types, but it does not bring
        /// back a grid selection that was cleared earlier.
        /// </summary>
        public static void SetControlEnabled(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                switch (control)
                {
                    case TextBox tb:
                        tb.ReadOnly = false;
                        break;
                    case MaskedTextBox mask:
                        mask.ReadOnly = false;
                        break;
                    case Button btn:
                        btn.Enabled = true;
                        break;
                    case CheckBox chk:
                        chk.Enabled = true;
                        break;
                    case ComboBox cbo:
                        cbo.Enabled = true;
                        break;
                    case DataGridView dgv:
                        dgv.ReadOnly = false;
                        dgv.AllowUserToAddRows = false;
                        dgv.AllowUserToDeleteRows = false;
                        dgv.AllowUserToOrderColumns = false;
                        dgv.AllowUserToResizeRows = false;
                        dgv.AllowUserToResizeColumns = false;
                        dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        if (dgv.ContextMenuStrip is not null)
                            dgv.ContextMenuStrip.Enabled = true;
                        break;
                }

                if (control.HasChildren)
                    SetControlEnabled(control);
            }
        }

        /// <summary>
        /// Merges the two methods above: false gives the locked state and true the editable one,
        /// and every ReadOnly flag gets the inverse of enabled.
        /// </summary>
        public static void SetControlsState(Control parent, bool enabled)
        {
            foreach (Control control in parent.Controls)
            {
                switch (control)
                {
                    case TextBox tb:
                        tb.ReadOnly = !enabled;
                        break;
                    case MaskedTextBox mask:
                        mask.ReadOnly = !enabled;
                        break;
                    case Button btn:
                        btn.Enabled = enabled;
                        break;
                    case CheckBox chk:
                        chk.Enabled = enabled;
                        break;
                    case ComboBox cbo:
                        cbo.Enabled = enabled;
                        break;
                    case DataGridView dgv:
                        dgv.ReadOnly = !enabled;
                        // The selection is cleared only when locking; enabling leaves the current
                        // cell where it is.
                        if (!enabled)
                        {
                            dgv.ClearSelection();
                            dgv.CurrentCell = null;
                        }
                        dgv.AllowUserToAddRows = false;
                        dgv.AllowUserToDeleteRows = false;
                        dgv.AllowUserToOrderColumns = false;
                        dgv.AllowUserToResizeRows = false;
                        dgv.AllowUserToResizeColumns = false;
                        dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        if (dgv.ContextMenuStrip is not null)
                            dgv.ContextMenuStrip.Enabled = enabled;
                        break;
                }

                // The same enabled value is passed down, so every nested level ends in one
                // consistent state.
                if (control.HasChildren)
                    SetControlsState(control, enabled);
            }
        }
    }
}
