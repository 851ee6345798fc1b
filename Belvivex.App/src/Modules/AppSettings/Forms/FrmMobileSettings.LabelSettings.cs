/*
 * Loads the label settings for the mobile settings form: the default price type lookup and the
 * label template file path. Each method opens its own context from _dbFactory, reads without
 * tracking, and disposes the context in finally, even if a query throws.
 */
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.AppSettings.Forms;

public partial class FrmMobileSettings : BaseForm {

    private async Task LoadLabelSettings() {
        var db = await _dbFactory.CreateDbContextAsync();
        try {
            var priceTypes = await db.PriceTypes.AsNoTracking().Where(x => x.IsActive).OrderBy(x => x.Id).Select(x => new { x.Id, x.Name }).ToListAsync();
            // The "-" entry with Id 0 lets the lookup show "no price type" when nothing valid is
            // stored.
            var dataSource = new List<object> { new { Id = 0L, Name = "-" } };
            dataSource.AddRange(priceTypes.Select(x => new { Id = x.Id, Name = x.Name }));
            LkDefaultPriceType.DataSource = dataSource;
            LkDefaultPriceType.DisplayMember = "Name";
            LkDefaultPriceType.ValueMember = "Id";

            var entityPriceTypes = await db.MobileSettings.AsNoTracking().FirstOrDefaultAsync(x => x.SettingKey == kDeletedSalesType);
            // A stored "7" selects price type 7. A missing setting, non-numeric text, "0" or a
            // negative value selects "-".
            if (entityPriceTypes != null && long.TryParse(entityPriceTypes.SettingValue, out var labelPriceTypeId) && labelPriceTypeId > 0) {
                LkDefaultPriceType.SelectedValue = labelPriceTypeId;
            }else{
                LkDefaultPriceType.SelectedValue = 0L;
            }
        } finally {
            if(db != null) await db.DisposeAsync();
        }
    }


    private async Task LoadLabelTemplate() {
        var db = await _dbFactory.CreateDbContextAsync();
        try {
            var file = await db.MobileSettings.AsNoTracking().FirstOrDefaultAsync(x => x.SettingKey == FileName);
            // An empty stored path counts as unset.
            if (file != null && !string.IsNullOrEmpty(file.SettingValue)) {
                TbFilePath.Text = file.SettingValue;
            } else {
                // With no stored path, the default resolves to Files\OrderReportTwoColumn.frx
                // under the application's base directory.
                TbFilePath.Text = Path.Combine(AppContext.BaseDirectory, "Files", "OrderReportTwoColumn.frx");
            }
        } finally {
            if(db != null) await db.DisposeAsync();
        }
    }

}
