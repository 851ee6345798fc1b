using System.Drawing;
using System.IO;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Reads a picture stored as bytes (a person's picture). GetImage returns a copy that stays valid
    /// after the converter and its stream are disposed.
    /// </summary>
    public sealed class BytesToImageConverter : IDisposable
    {
        private readonly MemoryStream _stream;

        public BytesToImageConverter(byte[] bytes) => _stream = new MemoryStream(bytes);

        public Image GetImage()
        {
            using var image = Image.FromStream(_stream);
            return new Bitmap(image);
        }

        public void Dispose() => _stream.Dispose();
    }
}
