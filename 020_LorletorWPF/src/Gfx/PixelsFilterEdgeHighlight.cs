/*
 * Paints every in-image point that the IProcessedEdge source reports as unprocessed edge in a
 * single colour, making that boundary visible.
 */
using Lorletor.Utils;
using Lorletor.Utils.Gfx;
using System.Collections.Generic;
using System.Windows.Media;

namespace Lorletor.WPF.Gfx
{
    public class PixelsFilterEdgeHighlight : IPixelsFilter
    {
        private Pixels mPixels;
        private readonly IProcessedEdge mProcessEdge;
        private readonly Pixel mUnprocessedEdge;

        public bool OnlyIfPriorHadChange { get; set; }

        public System.Windows.Media.Color UnprocessedEdgeColor { get; }

        public PixelsFilterEdgeHighlight(IProcessedEdge processedEdge, System.Windows.Media.Color unprocessedEdgeColor)
        {
            UnprocessedEdgeColor = unprocessedEdgeColor;
            mProcessEdge = processedEdge;
            // The WPF colour is turned into a Pixel once, in A, R, G, B order, and reused for
            // every point.
            mUnprocessedEdge = new Pixel(UnprocessedEdgeColor.A, UnprocessedEdgeColor.R, UnprocessedEdgeColor.G, UnprocessedEdgeColor.B);
        }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            processedPixelCount = 0;
            mPixels = pixels;

            IEnumerable<PointInt> edges = mProcessEdge.GetUnprocessedEdge();

            foreach (PointInt r in edges)
            {
                ctrl?.EnsureShouldContinue();

                // The read value is discarded; TryGetPixel serves only as a bounds check, so
                // points outside the image are skipped and not counted.
                if (mPixels.TryGetPixel(r.X, r.Y, out _))
                {
                    mPixels.SetPixel(r.X, r.Y, mUnprocessedEdge);
                    processedPixelCount++;
                }
            }

            pixels = mPixels;
        }
    }
}
