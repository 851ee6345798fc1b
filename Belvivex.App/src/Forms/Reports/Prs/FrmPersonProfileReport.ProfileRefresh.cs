/*
 * Loads a profile into the form only when aOP is positive, with layout of aoE and the form
 * suspended while aof and related state are updated. The finally block resumes layout and repaints
 * aoE even if an awaited step throws. RefreshDetailsAsync just awaits k.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using FastReport;
using Belvivex.App.Forms.Common;
using Belvivex.Core;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    public partial class FrmPersonProfileReport : BaseForm
    {
        private async Task RefreshDetailsAsync()
        {
            await this.k();
        }

        private async Task LoadProfileAsync()
        {
            // Zero or negative aOP means nothing to load, so it returns before layout is touched.
            if (this.aOP <= 0)
                return;

            this.aoE.SuspendLayout();
            this.SuspendLayout();
            try
            {
                // J runs only while aof has no columns, so later loads skip it.
                if (this.aof.Columns.Count == 0)
                    this.J();

                await this.j();
                this.K();
                this.a(this.aof);
                this.A(this.aof);
            }
            finally
            {
                // Without this in finally, a failed await would leave aoE and the form suspended.
                this.aoE.ResumeLayout();
                this.ResumeLayout();
                this.aoE.Refresh();
            }
        }

    }

}
