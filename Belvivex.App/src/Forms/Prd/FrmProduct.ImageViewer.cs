/*
 * Fetches a product image record by ID and, if it holds image bytes, decodes them and shows them
 * scaled to fit in a modal 800x600 window centred on this form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProduct : BaseForm
    {
        private async Task ViewProductImage(long imageID)
        {
            ProductImages image = await this._ProductImagesService.GetImageDataAsync(imageID);
            // A null record or missing bytes ends the method without showing anything.
            if (image?.ProductImage != null)
            {
                // The stream stays open until the method ends, after the dialog closes, because a
                // GDI+ image from Image.FromStream needs its stream for its lifetime.
                using var stream = new MemoryStream(image.ProductImage);
                Image img = Image.FromStream(stream);

                using var imageForm = new Form();
                imageForm.Text = image.ImageName ?? ("\u0000\u0000\u0000\u0000");
                imageForm.Size = new Size(800, 600);
                imageForm.StartPosition = FormStartPosition.CenterParent;
                var pictureBox = new PictureBox();
                pictureBox.Dock = DockStyle.Fill;
                pictureBox.Image = img;
                // Zoom fits the whole image into the window while keeping its aspect ratio.
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                imageForm.Controls.Add(pictureBox);
                await FormDialogHelper.ShowDialogAsync(imageForm, this);
            }
        }
    }
}
