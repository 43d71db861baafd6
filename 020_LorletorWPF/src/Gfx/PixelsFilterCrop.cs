/*
 * Makes everything outside a polygon transparent. Process first cuts the image down to the
 * polygon's bounding box widened by PreBoxCropMargin. It then shifts the polygon's triangles into
 * the cut image's coordinates and lets a PixelCreepProcessor run xProcessPixel, which clears alpha
 * on pixels lying in no triangle. The processor from the last run also answers GetProcessed and
 * GetUnprocessedEdge.
 */
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.WPF.Gfx
{
    public class PixelsFilterCrop : IPixelsFilter, IProcessedEdge
    {
        private Polygon2D[] mCropTriangles;
        private Pixels mPixels;
        private PixelCreepProcessor mCreep;

        public Polygon2D Crop { get; }

        public int MinX { get; private set; }
        public int MaxX { get; private set; }
        public int MinY { get; private set; }
        public int MaxY { get; private set; }

        public int PreBoxCropMargin { get; set; }

        public bool OnlyIfPriorHadChange { get; set; }

        public PixelsFilterCrop(Polygon2D crop, int preBoxCropMargin)
        {
            Crop = crop;
            mCropTriangles = crop.CreateTriangles();
            PreBoxCropMargin = preBoxCropMargin;
        }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            processedPixelCount = 0;
            mPixels = pixels;

            // Coordinates are truncated to int and clamped to the image: points spanning x 10.7 to
            // 50.2 with margin 5 on a 40-wide image give MinX 5 and MaxX 40.
            MinX = Math.Max(0, (int)Crop.Points.Min(r => r.I) - PreBoxCropMargin);
            MaxX = Math.Min(pixels.Width, (int)Crop.Points.Max(r => r.I) + PreBoxCropMargin);
            MinY = Math.Max(0, (int)Crop.Points.Min(r => r.J) - PreBoxCropMargin);
            MaxY = Math.Min(pixels.Height, (int)Crop.Points.Max(r => r.J) + PreBoxCropMargin);

            // Triangles are rebuilt from Crop before shifting, so each run starts from unshifted
            // coordinates.
            mCropTriangles = Crop.CreateTriangles();
            foreach (Polygon2D crop in mCropTriangles)
            {
                crop.Translate(new Vector2D(-MinX, -MinY));
            }

            int width = MaxX - MinX;
            int height = MaxY - MinY;
            // An empty box returns with the image unchanged and the count at zero.
            if (width < 1 || height < 1)
            {
                return;
            }

            int pixelCount = mPixels.Width * mPixels.Height;

            mPixels = mPixels.Crop(MinX, MinY, MaxX - MinX, MaxY - MinY);

            // Pixels dropped by the cut count as processed: 100 x 80 cut to 35 x 30 adds 8000 -
            // 1050 = 6950.
            processedPixelCount += (pixelCount - mPixels.Width * mPixels.Height).sDeNeg();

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

        private void xProcessPixel(PointInt pointInt, ref byte[] pixel, out bool wasProcessed, out bool pixelChanged)
        {
            Vector2D vec = new Vector2D(pointInt.X, pointInt.Y);
            // Points inside any triangle are reported as not processed and kept as they are.
            if (mCropTriangles
                .Any(r => r.IsWithinTriangle(vec)))
            {
                wasProcessed = false;
                pixelChanged = false;
                return;
            }

            wasProcessed = true;
            Pixel temp = mPixels.Format.ToPixel(pixel);
            if (temp.A == 0)
            {
                pixelChanged = false;
                return;
            }

            temp.A = 0;
            mPixels.Format.ToBytes(temp, pixel);
            pixelChanged = true;
        }
    }
}
