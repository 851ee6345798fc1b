/*
 * Stores and reads product images, with the image bytes kept in the table, through Entity
 * Framework Core. Every method creates its own DbContext from the injected factory and disposes it
 * on return, so no tracked entities carry over between calls. Read methods project only chosen
 * columns, and the list query leaves the bytes out; they come from GetImageDataAsync or
 * GetDefaultImageAsync. Adding, setting a default and deleting each clear an existing default flag
 * before setting a new one. SetAsDefaultAsync and DeleteImageAsync run inside an explicit
 * transaction and roll back when the image is missing or an exception occurs.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops
{
    /// <summary>
    /// سرویس تصاویر کالا
    /// </summary>
    public class ProductImagesService
    {
        #region Fields
        /// <summary>
        /// فاکتوری پایگاه داده
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        #endregion

        #region Ctors

        /// <summary>
        /// سازنده سرویس تصاویر کالا
        /// </summary>
        public ProductImagesService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }
        #endregion

        #region Methods

        /// <summary>
        /// دریافت تصاویر یک کالا
        /// </summary>
        public async Task<List<ProductImages>> GetImagesAsync(long productId)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            // Descending on the flag puts default images first, then the rest follow by ascending
            // SortIndex. ProductImage is not selected, so the list items carry no bytes. A product
            // with no images yields an empty list.
            return await _dbContext.ProductImages
                .Where(x => x.ProductId == productId)
                .OrderByDescending(x => x.IsDefaultImage)
                .ThenBy(x => x.SortIndex)
                .Select(x => new ProductImages
                {
                    Id = x.Id,
                    ProductId = x.ProductId,
                    ImageName = x.ImageName,
                    IsDefaultImage = x.IsDefaultImage,
                    Description = x.Description,
                    SortIndex = x.SortIndex,
                    InsertServerDateTime = x.InsertServerDateTime
                })
                .ToListAsync();
        }

        /// <summary>
        /// دریافت تصویر پیش‌فرض کالا
        /// </summary>
        public async Task<ProductImages?> GetDefaultImageAsync(long productId)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            // Unlike the list query, this one includes the bytes. With no default row it returns
            // null. If several rows are flagged, the query has no ordering, so which one comes
            // back is not defined.
            return await _dbContext.ProductImages
                .Where(x => x.ProductId == productId && x.IsDefaultImage)
                .Select(x => new ProductImages
                {
                    Id = x.Id,
                    ProductId = x.ProductId,
                    ProductImage = x.ProductImage,
                    ImageName = x.ImageName,
                    IsDefaultImage = x.IsDefaultImage,
                    Description = x.Description,
                    SortIndex = x.SortIndex
                })
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// دریافت بایت تصویر کالا
        /// </summary>
        public async Task<ProductImages?> GetImageDataAsync(long imageId)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            // Only Id, bytes and name are filled; every other property keeps its default value. An
            // unknown id gives null.
            return await _dbContext.ProductImages
                .Where(x => x.Id == imageId)
                .Select(x => new ProductImages
                {
                    Id = x.Id,
                    ProductImage = x.ProductImage,
                    ImageName = x.ImageName
                })
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// افزودن تصویر جدید
        /// </summary>
        public async Task<ProductImages> AddImageAsync(long productId, byte[] imageBytes, string imageName, bool isDefault = false)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            // The two-minute timeout applies only to commands run on this context: the max query,
            // the default lookup and the insert.
            _dbContext.Database.SetCommandTimeout(TimeSpan.FromMinutes(2));

            // تعیین مرتب‌سازی بعدی
            var maxSortIndex = await _dbContext.ProductImages
                .Where(x => x.ProductId == productId)
                .MaxAsync(x => (long?)x.SortIndex) ?? 0;

            // اگر تصویر جدید پیش‌فرض است، بقیه را غیرپیش‌فرض
            if (isDefault)
            {
                // These rows are tracked, so the single SaveChangesAsync below writes the cleared
                // flags and the new row together.
                var otherImages = await _dbContext.ProductImages
                    .Where(x => x.ProductId == productId && x.IsDefaultImage)
                    .ToListAsync();

                foreach (var img in otherImages)
                    img.IsDefaultImage = false;
            }

            // SortIndex is one past the current maximum. The cast to long? makes MaxAsync return
            // null on no rows, so a product's first image gets 0 + 1 = 1. With existing indexes 1,
            // 2 and 5, the new image gets 6.
            var newImage = new ProductImages
            {
                ProductId = productId,
                ProductImage = imageBytes,
                ImageName = imageName,
                Description = "درج تصویر حساب " + DateTimeHelper.GetCurrentPersianDate(),
                IsDefaultImage = isDefault,
                SortIndex = maxSortIndex + 1,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(_dbContext),
                UpdateVersion = 1,
                UniqueId = Guid.NewGuid()
            };

            _dbContext.ProductImages.Add(newImage);
            await _dbContext.SaveChangesAsync();

            // This is the same tracked instance that was saved, so it still holds the passed-in
            // bytes.
            return newImage;
        }

        /// <summary>
        /// تنظیم تصویر به عنوان پیش‌فرض
        /// </summary>
        public async Task<bool> SetAsDefaultAsync(long imageId, long productId)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            // The transaction ties clearing the old flag and setting the new one into a single
            // unit.
            await using var transaction = await _dbContext.Database.BeginTransactionAsync();

            try
            {
                // حذف پیش‌فرض از تصویر پیش‌فرض فعلی
                var currentDefault = await _dbContext.ProductImages
                    .FirstOrDefaultAsync(x => x.ProductId == productId && x.IsDefaultImage);

                // Only the first default row found is cleared. If the requested image is already
                // the default, this is the same tracked instance, and it is set back to true
                // below.
                if (currentDefault != null)
                    currentDefault.IsDefaultImage = false;

                var image = await _dbContext.ProductImages
                    .FirstOrDefaultAsync(x => x.Id == imageId && x.ProductId == productId);

                // No SaveChangesAsync has run yet, so the cleared flag above is never written.
                // Rolling back just closes the transaction, and the method returns false.
                if (image == null)
                {
                    await transaction.RollbackAsync();
                    return false;
                }

                image.IsDefaultImage = true;

                await _dbContext.SaveChangesAsync();
                await transaction.CommitAsync();

                return true;
            }
            catch
            {
                // The rollback undoes any writes made so far, and the exception still reaches the
                // caller.
                await transaction.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// حذف تصویر
        /// </summary>
        public async Task<bool> DeleteImageAsync(long imageId, long productId)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            await using var transaction = await _dbContext.Database.BeginTransactionAsync();

            try
            {
                var image = await _dbContext.ProductImages
                    .FirstOrDefaultAsync(x => x.Id == imageId && x.ProductId == productId);

                if (image == null)
                {
                    await transaction.RollbackAsync();
                    return false;
                }

                var wasDefault = image.IsDefaultImage;
                _dbContext.ProductImages.Remove(image);
                // The delete is saved before the replacement query runs, because that query reads
                // the database. Without the save, the row being removed could be picked as the new
                // default.
                await _dbContext.SaveChangesAsync();

                // اگر تصویر پیش‌فرض حذف شد، اولین تصویر را پیش‌فرض کن
                if (wasDefault)
                {
                    // The remaining image with the lowest SortIndex becomes the default. For
                    // example, if images with indexes 2, 3 and 4 exist and the one at 2 was the
                    // default and is deleted, the image at 3 is promoted.
                    var newDefault = await _dbContext.ProductImages
                        .Where(x => x.ProductId == productId)
                        .OrderBy(x => x.SortIndex)
                        .FirstOrDefaultAsync();

                    if (newDefault != null)
                        newDefault.IsDefaultImage = true;

                    // When no images remain, nothing is tracked as changed, so this save writes
                    // nothing.
                    await _dbContext.SaveChangesAsync();
                }

                // Committing makes the delete and the promotion visible together.
                await transaction.CommitAsync();
                return true;
            }
            catch
            {
                await transaction.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// حذف تمام تصاویر یک کالا
        /// </summary>
        public async Task<bool> DeleteAllImagesAsync(long productId)
        {
            await using var _dbContext = _dbContextFactory.CreateDbContext();

            var images = await _dbContext.ProductImages
                .Where(x => x.ProductId == productId)
                .ToListAsync();

            // The method returns false when the product had no images. Otherwise every row is
            // removed in a single SaveChangesAsync and it returns true.
            if (images.Any())
            {
                _dbContext.ProductImages.RemoveRange(images);
                await _dbContext.SaveChangesAsync();
                return true;
            }

            return false;
        }
        #endregion
    }
}
