/*
 * Fills two grids on the person form with the current person's float accounts and images. Both
 * loaders stop early when no saved person is selected (null or Id 0); the account loader also
 * clears its grid, while the image loader leaves its grid as it was. Accounts come from a new
 * database context, joined to their type names. Images come from the image service. Both results
 * get a 1-based row number before binding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Common;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPerson : BaseForm
    {
        /// <summary>
        /// Creates a context for this call only and disposes it afterwards; any exception is
        /// written to the console and the grid is emptied instead of being rethrown.
        /// </summary>
        private async Task LoadFloatAccountsAsync()
        {
            if (currentPerson == null || currentPerson.Id == 0)
            {
                dgvFloatAccounts.DataSource = null;
                return;
            }

            try
            {
                using var ctx = _dbContextFactory.CreateDbContext();

                // The cast to long? matches a nullable PersonId. Ordering by Code here fixes the
                // row numbers assigned below.
                var list = await (from fa in ctx.FloatAccounts
                                  join fat in ctx.FloatAccountTypes on fa.FloatAccountTypeId equals fat.Id
                                  where fa.PersonId == (long?)currentPerson.Id
                                  orderby fa.Code
                                  select new
                                  {
                                      fa.Id,
                                      fa.Code,
                                      fa.Name,
                                      FloatAccountTypeName = fat.Name,
                                      fa.IsActive
                                  })
                                      .ToListAsync();
                // Numbering is done in memory on the loaded list, so the account with the smallest
                // Code gets No 1.
                dgvFloatAccounts.DataSource = list
                                         .Select((x, index) => new
                                         {
                                             No = index + 1,
                                             FloatAccountId = x.Id,
                                             x.Code,
                                             x.Name,
                                             x.FloatAccountTypeName,
                                             x.IsActive
                                         })
                                         .ToList();
            }
            catch (Exception ex)
            {
                Console.WriteLine("数据加载错误详情: " + ex.Message);
                dgvFloatAccounts.DataSource = null;
            }
        }

        /// <summary>
        /// Unlike the account loader, this has no try/catch, so a failure from the image service
        /// reaches the caller.
        /// </summary>
        private async Task LoadImagesAsync()
        {
            if (currentPerson == null || currentPerson.Id == 0)
                return;

            // 1. 取数据
            var images = await _imageService.GetImagesAsync(currentPerson.Id);

            // 2. 转 DTO
            var list = images.Select((x, index) => new
            {
                No = index + 1,
                x.Id,          // 图片ID
                x.IsPrimary,
                x.PhotoFileName,
                x.FileName,
                x.PersonId
            }).ToList();

            // 3. 绑定
            dgvImages.DataSource = list;

            // 4. 样式处理
            foreach (DataGridViewRow row in dgvImages.Rows)
            {
                // This must run after DataSource is set, because the grid rows exist only once
                // data is bound; it looks cells up by their column names.
                bool isPrimary = Convert.ToBoolean(row.Cells["IsPrimaryDataGridViewCheckBoxColumn"].Value);

                var btnCell = (DataGridViewButtonCell)row.Cells["ViewimageDataGridViewButtonColumn"];

                // The primary image's button turns green and read-only; every other row's button
                // is blue and editable.
                if (isPrimary)
                {
                    btnCell.Value = "查看图片(主图)";
                    btnCell.Style.ForeColor = Color.Green;
                    btnCell.ReadOnly = true;
                }
                else
                {
                    btnCell.Value = "查看图片";
                    btnCell.Style.ForeColor = Color.Blue;
                    btnCell.ReadOnly = false;
                }
            }
        }
    }
}
