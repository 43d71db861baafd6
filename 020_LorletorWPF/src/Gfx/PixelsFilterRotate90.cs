using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
    /// <summary>
    /// Turns the image a quarter turn, clockwise or anticlockwise. A W x H buffer becomes H x W
    /// and every pixel counts as processed.
    /// </summary>
    public class PixelsFilterRotate90 : IPixelsFilter
    {
        public bool Clockwise { get; set; }

        public bool OnlyIfPriorHadChange { get; set; }

        public PixelsFilterRotate90(bool clockwise)
        {
            Clockwise = clockwise;
        }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            Pixels rotated = new Pixels(pixels.Height, pixels.Width, pixels.Format);

            for (int y = 0; y < pixels.Height; y++)
            {
                ctrl?.EnsureShouldContinue();
                for (int x = 0; x < pixels.Width; x++)
                {
                    // Clockwise, the top row becomes the right column: (x, y) goes to (H-1-y, x).
                    // Anticlockwise, the top row becomes the left column: (x, y) goes to (y, W-1-x).
                    if (Clockwise)
                        rotated.CopyPixelFrom(pixels, x, y, pixels.Height - 1 - y, x);
                    else
                        rotated.CopyPixelFrom(pixels, x, y, y, pixels.Width - 1 - x);
                }
            }

            processedPixelCount = pixels.Width * pixels.Height;
            pixels = rotated;
        }
    }
}
