/*
 * Blurs an image with a 3 x 3 box average, run Passes times through a PixelCreepProcessor that
 * hands each pixel's bytes to xProcessPixel. The channel flags choose which of A, R, G and B are
 * averaged; the rest keep their original value.
 */
using Lorletor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.WPF.Gfx
{
    public class PixelsFilterBlur : IPixelsFilter
    {
        private readonly Pixel mMissingPixel;
        private Pixels mPixels;

        public int Passes { get; set; }

        public bool BlurAlpha { get; set; }

        public bool BlurRed { get; set; }

        public bool BlurGreen { get; set; }

        public bool BlurBlue { get; set; }

        public bool OnlyIfPriorHadChange { get; set; }

        public PixelsFilterBlur(int passes)
        {
            Passes = passes;

            BlurAlpha = true;
            BlurRed = true;
            BlurGreen = true;
            BlurBlue = true;

            // Neighbours outside the image count as this all-zero pixel, so averages near the
            // border are pulled toward transparent black.
            mMissingPixel = new Pixel(0, 0, 0, 0);
        }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            processedPixelCount = 0;
            mPixels = pixels;

            var processor = new PixelCreepProcessor(ctrl, xProcessPixel, false);
            for (int i = 0; i < Passes; i++)
            {
                processor.ProcessFromOutside(ref mPixels, ref processedPixelCount);
            }

            pixels = mPixels;
        }

        private void xProcessPixel(PointInt pointInt, ref byte[] pixel, out bool wasProcessed, out bool pixelChanged)
        {
            wasProcessed = true;

            int size = 1;

            List<Pixel> pixelList = new List<Pixel>();
            // Gathers the pixel and its eight neighbours from mPixels, nine entries in all.
            for (int x = -size; x <= size; x++)
                for (int y = -size; y <= size; y++)
                    if (mPixels.TryGetPixel(pointInt.X + x, pointInt.Y + y, out Pixel addingPixel))
                    {
                        pixelList.Add(addingPixel);
                    }
                    else
                    {
                        pixelList.Add(mMissingPixel);
                    }

            if (pixelList.Count == 0)
            {
                pixelChanged = false;
                return;
            }

            Pixel originalPixel = mPixels.Format.ToPixel(pixel);
            Pixel blurredPixel = (Pixel)originalPixel.Clone();

            if (BlurAlpha)
            {
                // Sums as ints and divides by the entry count with integer division: a corner
                // pixel with four in-image entries of alpha 255 and five missing ones gets 1020 /
                // 9 = 113.
                blurredPixel.A = (pixelList.Sum(r => r.A) / pixelList.Count).sConvertToByte();
            }

            if (BlurBlue)
            {
                blurredPixel.B = (pixelList.Sum(r => r.B) / pixelList.Count).sConvertToByte();
            }

            if (BlurGreen)
            {
                blurredPixel.G = (pixelList.Sum(r => r.G) / pixelList.Count).sConvertToByte();
            }

            if (BlurRed)
            {
                blurredPixel.R = (pixelList.Sum(r => r.R) / pixelList.Count).sConvertToByte();
            }

            // An unchanged result is reported as no change and the buffer isn't written.
            if (originalPixel.Equals(blurredPixel))
            {
                pixelChanged = false;
                return;
            }

            // Writes the new value back through the ref byte buffer the processor supplied, in the
            // image's own format.
            mPixels.Format.ToBytes(blurredPixel, pixel);
            pixelChanged = true;
        }
    }
}
