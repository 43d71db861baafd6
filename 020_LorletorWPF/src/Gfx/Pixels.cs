/*
 * Holds an image as one flat byte array in row-major order, with each pixel's bytes laid out by
 * the attached PixelFormat and no padding between rows. The byte-level getters and setters compute
 * offsets directly, while the Pixel-level ones convert through the format. The Try variants add a
 * bounds check first. Crop and Clone build new Pixels objects and leave this one untouched.
 */
using System;

namespace Lorletor.WPF.Gfx
{
    public class Pixels : ICloneable
    {
        public byte[] Data { get; }
        public int RowStride { get; }
        public int Width { get; }
        public int Height { get; }
        public PixelFormat Format { get; }

        /// <summary>
        /// Allocates a zero-filled buffer, so every pixel starts with all channels, alpha included,
        /// at zero.
        /// </summary>
        public Pixels(int width, int height, PixelFormat format)
            : this(new byte[width * height * format.ByteSize], width, height, format)
        {
        }

        /// <summary>
        /// The array is used as given, with no check that its length matches width * height *
        /// ByteSize.
        /// </summary>
        public Pixels(byte[] data, int width, int height, PixelFormat format)
        {
            Data = data;
            Width = width;
            Height = height;
            RowStride = (width * format.ByteSize);
            Format = format;
        }

        public void GetPixelBytes(int x, int y, byte[] destination)
        {
            // The offset is the row start plus the column times the pixel size: width 10 in a
            // four-byte format puts (3, 2) at 40 * 2 + 3 * 4 = 92. Coordinates are not checked, so
            // callers outside the Try methods must keep them in range.
            int index = RowStride * y + x * Format.ByteSize;
            Array.Copy(Data, index, destination, 0, Format.ByteSize);
        }

        public byte[] GetPixelBytes(int x, int y)
        {
            int index = RowStride * y + x * Format.ByteSize;
            byte[] pixel = new byte[Format.ByteSize];
            Array.Copy(Data, index, pixel, 0, Format.ByteSize);
            return pixel;
        }

        public bool TryGetPixelBytes(int x, int y, out byte[] pixel)
        {
            if (x < 0 || x >= Width || y < 0 || y >= Height)
            {
                pixel = null;
                return false;
            }

            pixel = GetPixelBytes(x, y);
            return true;
        }

        public bool TryGetPixelBytes(int x, int y, byte[] destination)
        {
            if (x < 0 || x >= Width || y < 0 || y >= Height)
            {
                return false;
            }

            GetPixelBytes(x, y, destination);
            return true;
        }

        public void SetPixelBytes(int x, int y, byte[] pixel)
        {
            int index = RowStride * y + x * Format.ByteSize;
            Array.Copy(pixel, 0, Data, index, Format.ByteSize);
        }

        public Pixel GetPixel(int x, int y)
        {
            return Format.ToPixel(GetPixelBytes(x, y));
        }

        public bool TryGetPixel(int x, int y, out Pixel pixel)
        {
            if (x < 0 || x >= Width || y < 0 || y >= Height)
            {
                pixel = default(Pixel);
                return false;
            }

            pixel = Format.ToPixel(GetPixelBytes(x, y));
            return true;
        }

        public void SetPixel(int x, int y, Pixel pixel)
        {
            SetPixelBytes(x, y, Format.ToBytes(pixel));
        }

        public void CopyPixelFrom(Pixels rhs, int sourceX, int sourceY, int destX, int destY)
        {
            // Only the byte sizes are compared; the bytes are copied as they are, without
            // converting between formats.
            if (Format.ByteSize != rhs.Format.ByteSize)
            {
                throw new InvalidOperationException();
            }

            int sourceIndex = rhs.RowStride * sourceY + sourceX * Format.ByteSize;
            int destIndex = RowStride * destY + destX * Format.ByteSize;
            Array.Copy(rhs.Data, sourceIndex, Data, destIndex, Format.ByteSize);
        }

        public Pixels Crop(int x, int y, int width, int height)
        {
            if (width < 1 || height < 1)
            {
                // Any non-positive size yields an empty 0 x 0 image rather than throwing.
                return new Pixels(0, 0, Format);
            }

            Pixels cropped = new Pixels(width, height, this.Format);

            // Source positions that fall outside this image are skipped, leaving those cells of
            // the result at zero. For example, Crop(-2, 0, 5, 5) on a 3 x 3 image fills result
            // columns 2 to 4 and rows 0 to 2 only.
            for (int i = 0; i < width; i++)
            {
                int xx = i + x;
                if (xx >= this.Width)
                {
                    break;
                }

                if (xx < 0)
                {
                    continue;
                }

                for (int j = 0; j < height; j++)
                {
                    int yy = j + y;
                    if (yy >= this.Height)
                    {
                        break;
                    }

                    if (yy < 0)
                    {
                        continue;
                    }

                    cropped.CopyPixelFrom(this, xx, yy, i, j);
                }
            }

            return cropped;
        }

        public object Clone()
        {
            // Copies the byte buffer so edits to the clone don't reach this image; the format
            // object is shared.
            byte[] dataClone = new byte[this.Data.Length];
            Array.Copy(this.Data, dataClone, this.Data.Length);
            return new Pixels(dataClone, Width, Height, Format);
        }
    }
}
