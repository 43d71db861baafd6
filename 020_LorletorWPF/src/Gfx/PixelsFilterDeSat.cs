using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
    /// <summary>
    /// Turns every pixel grey by its luminance, 0.299 R + 0.587 G + 0.114 B rounded, keeping its
    /// alpha. Only pixels that were not already grey count as processed.
    /// </summary>
    public class PixelsFilterDeSat : IPixelsFilter
    {
        public bool OnlyIfPriorHadChange { get; set; }

        public void Process(TaskControl ctrl, ref Pixels pixels, out int processedPixelCount)
        {
            processedPixelCount = 0;

            for (int y = 0; y < pixels.Height; y++)
            {
                ctrl?.EnsureShouldContinue();
                for (int x = 0; x < pixels.Width; x++)
                {
                    Pixel pixel = pixels.GetPixel(x, y);
                    byte grey = (byte)(0.299 * pixel.R + 0.587 * pixel.G + 0.114 * pixel.B + 0.5);
                    if (pixel.R == grey && pixel.G == grey && pixel.B == grey)
                        continue;

                    pixel.R = pixel.G = pixel.B = grey;
                    pixels.SetPixel(x, y, pixel);
                    processedPixelCount++;
                }
            }
        }
    }
}
