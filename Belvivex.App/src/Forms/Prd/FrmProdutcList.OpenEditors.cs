/*
 * Two grid handlers that open editor forms for the row under the cursor. Each reads an identifier
 * from the current row and creates a database context from the factory field aWn. It loads the
 * matching entity, awaits its editor form, then disposes the form and afterwards the context. The
 * factory is also passed to each editor.
 */
using ela;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Prd;

public partial class FrmProdutcList : BaseForm
{
    private async Task OpenProductAttributeAsync(object sender, EventArgs e)
    {
        // The new-row placeholder has no stored values, so it is skipped along with an empty
        // selection.
        if (this.aWS.CurrentRow!=null && !this.aWS.CurrentRow.IsNewRow)
        {
            int productId = Convert.ToInt32(this.aWS.CurrentRow.Cells[jfo.Zg()].Value);
            int attributeId = Convert.ToInt32(this.aWS.CurrentRow.Cells[jfo.Ig()].Value);
            // This context stays open until the editor closes, because disposal happens only in
            // the outer finally after ShowAsync completes.
            DBContext dbContext = await this.aWn.CreateDbContextAsync();
            DBContext dbs = dbContext;
            try
            {
                // The int identifier is widened to long to match the entity key, and a missing
                // record simply opens nothing.
                ProductAttributes attribute = await dbs.ProductAttributes.FirstOrDefaultAsync((a) => a.Id==(long)attributeId);
                // The form may have closed during the query await, so no child is shown from a
                // disposed owner.
                if (attribute!=null && !this.IsDisposed)
                {
                    FrmProductAttributes FRV= new FrmProductAttributes(productId, attribute, this.aWn, false, true);
                    try
                    {
                        await FRV.ShowAsync(this);
                    }
                    finally
                    {
                        if (FRV!=null)
                        {
                            FRV.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (dbContext!=null)
                {
                    await ((Microsoft.EntityFrameworkCore.DbContext)dbContext).DisposeAsync();
                }
            }
        }
    }

    private async Task OpenProductAsync(object sender, EventArgs e)
    {
        if (this.aWR.CurrentRow!=null)
        {
            object currentBinderBean = this.aWR.CurrentRow.DataBoundItem;
            if (currentBinderBean != null)
            {
                // This reflection read requires the bound object to expose a long property with
                // this name, since unboxing to long fails for any other type.
                long id = (long)currentBinderBean.GetType().GetProperty(jfo.Ig())!.GetValue(currentBinderBean)!;
                // Non-positive identifiers are ignored and never reach the database.
                if (id > 0)
                {
                    DBContext dbContext = await this.aWn.CreateDbContextAsync();
                    DBContext dbs = dbContext;
                    try
                    {
                        // Both navigations are loaded here because the context is not reused to
                        // fetch them later.
                        Products entity = await dbs.Products.Include((p) => p.InsertedByNavigation).Include((p) => p.UpdatedByNavigation).FirstOrDefaultAsync((c) => c.Id==id);
                        if (entity!=null && !this.IsDisposed)
                        {
                            FrmProduct FRV= new FrmProduct(entity, this.aWn, this.aWO, false, true);
                            try
                            {
                                await FRV.ShowAsync(this);
                            }
                            finally
                            {
                                if (FRV!=null)
                                {
                                    FRV.Dispose();
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (dbContext!=null)
                        {
                            await ((Microsoft.EntityFrameworkCore.DbContext)dbContext).DisposeAsync();
                        }
                    }
                }
            }
        }
    }
}
