/*
 * Reads, adds, re-flags and deletes a person's stored images. Each method opens its own database
 * context from the factory and disposes it before returning, so no tracked entities carry over
 * between calls. Adding, setting a default and deleting all adjust the IsDefaultImage flag so that
 * the default moves to the new image, to the chosen image, or to the newest remaining image after
 * the default is deleted. Setting a default and deleting a single image run inside an explicit
 * transaction. That transaction is rolled back when the image is not found or an exception is
 * thrown.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops
{
    public class PersonImagesService
    {
        /// <summary>
        /// Each method creates and disposes its own context, so any entity a method returns is no
        /// longer tracked once that method ends.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;

        public PersonImagesService(IDbContextFactory<DBContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        /// <summary>  
        /// گرفتن تمام تصاویر یک شخص  
        /// </summary>  
        public async Task<List<PersonsImages>> GetImagesAsync(long personId)
        {
            // Sorting the boolean in descending order puts default images (true) first. Within
            // each group, newer rows come before older ones.
            using var context = _dbContextFactory.CreateDbContext();
            return await context.PersonsImages
                .Where(x => x.PersonId == personId)
                .OrderByDescending(x => x.IsDefaultImage)
                .ThenByDescending(x => x.InsertServerDateTime)
                .ToListAsync();
        }

        /// <summary>  
        /// گرفتن تصویر پیش‌فرض یک شخص  
        /// </summary>  
        public async Task<PersonsImages?> GetDefaultImageAsync(long personId)
        {
            using var context = _dbContextFactory.CreateDbContext();
            // Returns null when the person has no default image. The query has no ordering, so if
            // several rows are flagged, which one comes back is not fixed.
            return await context.PersonsImages
                .Where(x => x.PersonId == personId && x.IsDefaultImage)
                .FirstOrDefaultAsync();
        }

        /// <summary>  
        /// افزودن تصویر جدید برای یک شخص  
        /// </summary>  
        public async Task<PersonsImages> AddImageAsync(long personId, byte[] imageBytes, string imageName, bool isDefault = false)
        {
            using var context = _dbContextFactory.CreateDbContext();

            // The existing defaults are only unflagged in the tracked entities here. They are
            // written by the same SaveChangesAsync call that inserts the new row.
            if (isDefault)
            {
                var existingDefaults = await context.PersonsImages
                    .Where(x => x.PersonId == personId && x.IsDefaultImage)
                    .ToListAsync();

                foreach (var image in existingDefaults)
                {
                    image.IsDefaultImage = false;
                }
            }

            // The insert time comes from the server through the context rather than from the local
            // clock. A new row always starts at UpdateVersion 1 with a fresh GUID.
            var newImage = new PersonsImages
            {
                PersonId = personId,
                PersonImage = imageBytes,
                ImageName = imageName,
                Description = "آپلود شده توسط کاربر - " + DateTimeHelper.GetCurrentPersianDate(),
                IsDefaultImage = isDefault,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(context),
                UpdateVersion = 1,
                UniqueId = Guid.NewGuid()
            };

            context.PersonsImages.Add(newImage);
            await context.SaveChangesAsync();

            return newImage;
        }

        /// <summary>  
        /// تنظیم یک تصویر به عنوان تصویر پیش‌فرض  
        /// </summary>  
        public async Task<bool> SetAsDefaultAsync(long imageId, long personId)
        {
            using var context = _dbContextFactory.CreateDbContext();
            // The transaction covers both unflagging the old default and flagging the new one, so
            // a failure leaves the original default in place.
            await using var transaction = await context.Database.BeginTransactionAsync();

            try
            {
                // Only the first matching default is cleared, not every flagged row.
                var existingDefault = await context.PersonsImages
                    .FirstOrDefaultAsync(x => x.PersonId == personId && x.IsDefaultImage);

                if (existingDefault != null)
                {
                    existingDefault.IsDefaultImage = false;
                }

                var imageToSet = await context.PersonsImages
                    .FirstOrDefaultAsync(x => x.Id == imageId && x.PersonId == personId);

                // When imageId does not belong to personId, the method returns false. The unsaved
                // change to existingDefault is discarded together with the context.
                if (imageToSet == null)
                {
                    await transaction.RollbackAsync();
                    return false;
                }

                // If the chosen image is already the default, it is the same tracked entity as
                // existingDefault. Its flag goes from false back to true, so the net result is
                // unchanged.
                imageToSet.IsDefaultImage = true;
                await context.SaveChangesAsync();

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
        /// حذف یک تصویر  
        /// </summary>  
        public async Task<bool> DeleteImageAsync(long imageId, long personId)
        {
            using var context = _dbContextFactory.CreateDbContext();
            await using var transaction = await context.Database.BeginTransactionAsync();

            try
            {
                var image = await context.PersonsImages
                    .Where(x => x.Id == imageId && x.PersonId == personId)
                    .FirstOrDefaultAsync();

                if (image == null)
                {
                    await transaction.RollbackAsync();
                    return false;
                }

                bool wasDefault = image.IsDefaultImage;
                context.PersonsImages.Remove(image);
                // The delete is saved first so that the next query no longer sees the removed row
                // when it picks a replacement.
                await context.SaveChangesAsync();

                if (wasDefault)
                {
                    // The newest remaining image by insert time becomes the default. If no images
                    // remain, nothing is flagged and the second save writes nothing.
                    var latestImage = await context.PersonsImages
                        .Where(x => x.PersonId == personId)
                        .OrderByDescending(x => x.InsertServerDateTime)
                        .FirstOrDefaultAsync();

                    if (latestImage != null)
                    {
                        latestImage.IsDefaultImage = true;
                    }

                    await context.SaveChangesAsync();
                }

                await transaction.CommitAsync();
                return true;
            }
            catch
            {
                // Rolling back here also undoes a delete that was already saved in this
                // transaction.
                await transaction.RollbackAsync();
                throw;
            }
        }

        /// <summary>  
        /// حذف تمام تصاویر یک شخص  
        /// </summary>  
        public async Task<bool> DeleteAllImagesAsync(long personId)
        {
            using var context = _dbContextFactory.CreateDbContext();
            // Returns true only when at least one row was removed, and false for a person with no
            // images. All rows are removed in one SaveChangesAsync call.
            var images = await context.PersonsImages
                .Where(x => x.PersonId == personId)
                .ToListAsync();

            if (images.Any())
            {
                context.PersonsImages.RemoveRange(images);
                await context.SaveChangesAsync();
                return true;
            }

            return false;
        }
    }
}
