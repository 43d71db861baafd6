/*
 * Softens the boundary reported by the IProcessedEdge source passed to the constructor. Each
 * reported point that lies inside the image and isn't fully transparent has its alpha halved.
 */
using Lorletor.Utils;
using System.Collections.Generic;

namespace Lorletor.WPF.Gfx
{
    public class PixelsFilterBlendEdge : IPixelsFilter
    {
        private Pixels mPixels;
        private readonly IProcessedEdge mProcessEdge;

        public bool OnlyIfPriorHadChange { get; set; }

        public PixelsFilterBlendEdge(IProcessedEdge processedEdge)
        {
            mProcessEdge = processedEdge;
        }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            processedPixelCount = 0;
            mPixels = pixels;

            IEnumerable<PointInt> edges = mProcessEdge.GetUnprocessedEdge();

            foreach (PointInt r in edges)
            {
                ctrl?.EnsureShouldContinue();

                if (mPixels.TryGetPixel(r.X, r.Y, out Pixel pixel))
                {
                    // Fully transparent points are left alone and not counted; integer halving
                    // takes 255 to 127 and 1 to 0.
                    if (pixel.A != 0)
                    {
                        pixel.A /= 2;
                        mPixels.SetPixel(r.X, r.Y, pixel);
                        processedPixelCount++;
                    }
                }
            }

            pixels = mPixels;
        }
    }
}
