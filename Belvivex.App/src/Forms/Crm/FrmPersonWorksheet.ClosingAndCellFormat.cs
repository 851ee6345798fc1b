/*
 * Cancels, stops and releases the form's background members when it closes, then formats the
 * activity grid's type and status cells from each row's bound timeline item.
 */
using System.Windows.Forms;
using Belvivex.Core.Constants;
using Belvivex.App.Dtos;
using Belvivex.App.Extensions;
using Belvivex.App.Forms.Common;
using Belvivex.App.ViewModels.CRM;

namespace Belvivex.App.Forms.Crm;

public partial class FrmPersonWorksheet : BaseForm
{
	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		try
		{
			azl?.Cancel();
			azl?.Dispose();
			// Nulling each field after disposal makes any later closing pass skip it through the
			// null-conditional calls.
			azl = null;

			azM?.Cancel();
			azM?.Dispose();
			azM = null;

			azm?.Cancel();
			azm?.Dispose();
			azm = null;
			
			azj?.Stop();
			azj?.Dispose();
			azj = null;
		}
		catch { }
		// This sits outside the try, so base closing still runs when a cleanup step throws.
		base.OnFormClosing(e);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			azP?.Dispose();
		}
		base.Dispose(disposing);
	}

    private void TblPushActivity_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
		// The header row has index -1 and no bound item.
		if (e.RowIndex < 0) return;
		
		var activity = azp.Rows[e.RowIndex].DataBoundItem as WorksheetTimelineItemViewModel;
		if (activity == null) return;

	    if (azp.Columns[e.ColumnIndex].Name == ela.jfo.hY())
	    {
			e.Value = activity.ActivityTypeEnum.GetIcon() + ela.jfo.Z() + AppEnumHelper.GetName(activity.ActivityTypeEnum);
			e.FormattingApplied = true;
	    }
	    else if (azp.Columns[e.ColumnIndex].Name == ela.jfo.hy())
	    {
	        // Overdue is checked first, so an overdue automatic activity gets the danger colour.
	        if (activity.IsOverdue)
	        {
	             e.Value = ela.jfo.BHG();
	             e.CellStyle.BackColor = Session.CurrentTheme.DangerBackColor;
	        }
	        else if (activity.IsAutomatic)
	        {
	             e.Value = ela.jfo.BHg();
	        }
	        else
	        {
	             e.Value = ela.jfo.BHH();
	        }
	        e.FormattingApplied = true;
	    }
    }
}
