/*
 * Removes a background colour by making matching pixels transparent. Process takes the background
 * from BackgroundColor or, when that has no value, from the commonest colour on the image border.
 * It then runs a PixelCreepProcessor with xProcessPixel, which marks a pixel as processed only
 * when its red, green and blue each lie within the threshold of that background. The processor
 * from the last run answers GetProcessed and GetUnprocessedEdge afterwards.
 */
using Lorletor.Utils;
using System.Collections.Generic;
using System.Windows.Media;

namespace Lorletor.WPF.Gfx
{
    public class PixelsFilterRemoveBackground : IPixelsFilter, IProcessedEdge
    {
        private Pixels mPixels;

        private byte mThreshold;
        private double mThresholdPercent;
        private Pixel? mBackgroundPixel;
        private System.Windows.Media.Color? mBackgroundColor;
        private PixelCreepProcessor mCreep;

        /// <summary>
        /// Setting the colour also caches it as a Pixel in A, R, G, B order, or clears the cache
        /// when the colour is null.
        /// </summary>
        public System.Windows.Media.Color? BackgroundColor
        {
            get { return mBackgroundColor; }
            private set
            {
                mBackgroundColor = value;
                mBackgroundPixel = !mBackgroundColor.HasValue ? default(Pixel?) :
                     new Pixel(mBackgroundColor.Value.A, mBackgroundColor.Value.R, mBackgroundColor.Value.G, mBackgroundColor.Value.B);
            }
        }

        /// <summary>
        /// Maps a percentage onto the byte threshold: below 1 gives 0, above 99 gives 255, and 20
        /// gives 20 / 100 * 255 = 51.
        /// </summary>
        public double ThresholdPercent
        {
            get { return mThresholdPercent; }
            set
            {
                mThresholdPercent = value;

                if (mThresholdPercent < 1)
                {
                    mThreshold = 0;
                }
                else if (mThresholdPercent > 99)
                {
                    mThreshold = 255;
                }
                else
                {
                    mThreshold = (mThresholdPercent / 100.0 * 255).sConvertToByte();
                }
            }
        }

        public bool OnlyIfPriorHadChange { get; set; }

        public PixelsFilterRemoveBackground(double thresholdPercent)
        {
            ThresholdPercent = thresholdPercent;
        }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            processedPixelCount = 0;
            mPixels = pixels;

            // With no colour set, the background is recomputed from each image passed in, so it
            // can differ between calls.
            if (!BackgroundColor.HasValue)
            {
                xCalcBackgroundPixel();
            }

            mCreep = new PixelCreepProcessor(ctrl, xProcessPixel, true);
            mCreep.ProcessFromOutside(ref mPixels, ref processedPixelCount);

            pixels = mPixels;
        }

        public IEnumerable<PointInt> GetProcessed()
        {
            return mCreep?.GetProcessed() ?? new PointInt[] { };
        }

        public IEnumerable<PointInt> GetUnprocessedEdge()
        {
            return mCreep?.GetUnprocessedEdge() ?? new PointInt[] { };
        }

        private void xCalcBackgroundPixel()
        {
            // An empty image has no border to sample and falls back to white.
            if (mPixels.Width < 1 || mPixels.Height < 1)
            {
                mBackgroundPixel = Pixel.sWhite();
                return;
            }

            Dictionary<Pixel, int> pixelTotal = new Dictionary<Pixel, int>();

            int right = mPixels.Width - 1;
            int bottom = mPixels.Height - 1;

            // Counts the top and bottom rows over the full width; the column loop below starts at
            // 1 and stops before bottom so corners aren't counted twice. A one-row image has top
            // and bottom on the same row, so each of its pixels is counted twice, which leaves the
            // winner unchanged.
            for (int i = 0; i < mPixels.Width; i++)
            {
                Pixel pixel = mPixels.GetPixel(i, 0);
                if (!pixelTotal.TryGetValue(pixel, out int total))
                {
                    pixelTotal.Add(pixel, 1);
                }
                else
                {
                    pixelTotal[pixel] = total + 1;
                }

                pixel = mPixels.GetPixel(i, bottom);
                if (!pixelTotal.TryGetValue(pixel, out total))
                {
                    pixelTotal.Add(pixel, 1);
                }
                else
                {
                    pixelTotal[pixel] = total + 1;
                }
            }

            for (int i = 1; i < bottom; i++)
            {
                Pixel pixel = mPixels.GetPixel(0, i);
                if (!pixelTotal.TryGetValue(pixel, out int total))
                {
                    pixelTotal.Add(pixel, 1);
                }
                else
                {
                    pixelTotal[pixel] = total + 1;
                }

                pixel = mPixels.GetPixel(right, i);
                if (!pixelTotal.TryGetValue(pixel, out total))
                {
                    pixelTotal.Add(pixel, 1);
                }
                else
                {
                    pixelTotal[pixel] = total + 1;
                }
            }

            int largestTotal = 0;
            foreach (KeyValuePair<Pixel, int> pixel in pixelTotal)
            {
                // The strict comparison keeps the first colour reached at the highest count when
                // counts tie.
                if (pixel.Value > largestTotal)
                {
                    largestTotal = pixel.Value;
                    mBackgroundPixel = pixel.Key;
                }
            }
        }

        private void xProcessPixel(PointInt pointInt, ref byte[] pixel, out bool wasProcessed, out bool pixelChanged)
        {
            Pixel originalPixel = mPixels.Format.ToPixel(pixel);
            // A pixel counts as background only when each of the R, G and B differences, passed
            // through sDeNeg, is below mThreshold; alpha isn't compared. Anything else is reported
            // as not processed and left as it is.
            if (!mBackgroundPixel.HasValue ||
                Maths.sDeNeg(originalPixel.R - mBackgroundPixel.Value.R) >= mThreshold ||
                Maths.sDeNeg(originalPixel.G - mBackgroundPixel.Value.G) >= mThreshold ||
                Maths.sDeNeg(originalPixel.B - mBackgroundPixel.Value.B) >= mThreshold )
            {
                wasProcessed = false;
                pixelChanged = false;
                return;
            }

            wasProcessed = true;
            // A background pixel that is already fully transparent is processed but not counted as
            // changed.
            if (originalPixel.A == 0)
            {
                pixelChanged = false;
                return;
            }

            originalPixel.A = 0;

            mPixels.Format.ToBytes(originalPixel, pixel);
            pixelChanged = true;
        }
    }
}
