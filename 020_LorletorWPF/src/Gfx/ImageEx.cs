/*
 * Converts images between System.Drawing and WPF by encoding them as PNG into a memory stream and
 * decoding them on the other side. It also builds a WPF bitmap of a given size filled with a
 * single color.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

namespace Lorletor.WPF.Gfx
{
    public static class ImageEx
    {
        public static BitmapImage ToBitmapImage(this System.Drawing.Image image)
        {
            MemoryStream _mStream = new MemoryStream();
            image.Save(_mStream, System.Drawing.Imaging.ImageFormat.Png);

            // Rewinds to the start, because Save leaves the position at the end and the decoder
            // reads from the current position.
            _mStream.Seek(0, SeekOrigin.Begin);
            BitmapImage _bmImage = new BitmapImage();
            _bmImage.BeginInit();
            _bmImage.StreamSource = _mStream;
            _bmImage.EndInit();

            return _bmImage;
        }

        public static System.Drawing.Image ToImage(this BitmapSource image)
        {
            Bitmap bitmap;
            using (MemoryStream ms = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(image));
                encoder.Save(ms);
                using (Bitmap decoded = new System.Drawing.Bitmap(ms))
                {
                    // Copies the decoded bitmap into a new one, because a GDI+ Bitmap built from a
                    // stream needs that stream open, and ms is disposed when the using block ends.
                    bitmap = new System.Drawing.Bitmap(decoded);
                }
            }
            return bitmap;
        }

        public static BitmapSource CreateBitmapImage(
            int width, int height,
            System.Windows.Media.Color clearColor)
        {
            var format = PixelFormats.Bgra32;
            // Bgra32 has 32 bits per pixel, so the stride is width × 4 bytes, e.g. width 10 gives
            // 40 bytes per row and height 5 gives a 200-byte buffer.
            int stride = (width * format.BitsPerPixel + 7) / 8;
            byte[] data = new byte[stride * height];
            for (int i = 0; i + 3 < data.Length; i += 4)
            {
                // Bytes are written in B, G, R, A order to match the memory layout of Bgra32.
                data[i + 0] = clearColor.B;
                data[i + 1] = clearColor.G;
                data[i + 2] = clearColor.R;
                data[i + 3] = clearColor.A;
            }

            return BitmapSource.Create(
                width,
                height,
                96d,
                96d,
                PixelFormats.Bgra32,
                null,
                data,
                stride
            );
        }//End of method CreateBitmapImage

    } //End of class ImageEx
}
