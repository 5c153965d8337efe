/*
 * Adds a Bitmap property to the service's Producte entity so the image bytes in Imatge can be
 * bound in WPF; the bytes are decoded once into a BitmapImage that later reads reuse.
 */
using System.Windows.Media.Imaging;
using System.IO;

namespace SubhastesService.Entities
{
    public partial class Producte
    {
        private BitmapImage bitmap = null;

        // Propietat extra pel DataBinding
        public BitmapImage Bitmap
        {
            get
            {
                // While Imatge is null nothing is cached, so each read returns null and tries
                // again on the next read.
                if (bitmap == null && this.Imatge != null)
                {
                    this.bitmap = new BitmapImage();
                    this.bitmap.BeginInit();
                    this.bitmap.StreamSource = new MemoryStream(this.Imatge);
                    this.bitmap.EndInit();
                }

                return this.bitmap;
            }
        }
    }
}
