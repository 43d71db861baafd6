using Lorletor.Utils.Gfx;
using Lorletor.WPF.Gfx;
using Xunit;

namespace Dallatia.Tests.WPF
{
    // The pixel filters work on plain byte buffers, so they run without loading any WPF type.
    public class PixelFilterTests
    {
        private static Pixels xFilled(int width, int height, Pixel fill)
        {
            var px = new Pixels(width, height, PixelFormat.BGRA);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    px.SetPixel(x, y, fill);
            return px;
        }

        [Fact]
        public void Rotate90_TurnsTheBufferAQuarterTurnEitherWay()
        {
            var px = xFilled(3, 2, new Pixel(255, 0, 0, 0));
            px.SetPixel(0, 0, new Pixel(255, 1, 2, 3));

            Pixels cw = px;
            new PixelsFilterRotate90(true).Process(null, ref cw, out int cwCount);
            Pixels acw = px;
            new PixelsFilterRotate90(false).Process(null, ref acw, out _);

            Assert.Equal(2, cw.Width);
            Assert.Equal(3, cw.Height);
            Assert.Equal(6, cwCount);
            // Top-left goes to the top-right clockwise, and to the bottom-left anticlockwise.
            Assert.Equal(new Pixel(255, 1, 2, 3), cw.GetPixel(1, 0));
            Assert.Equal(new Pixel(255, 1, 2, 3), acw.GetPixel(0, 2));
        }

        [Fact]
        public void DeSat_GreysByLuminanceKeepsAlphaAndCountsOnlyChangedPixels()
        {
            var px = xFilled(2, 1, new Pixel(255, 9, 9, 9));
            px.SetPixel(0, 0, new Pixel(200, 255, 0, 0));

            new PixelsFilterDeSat().Process(null, ref px, out int count);

            Assert.Equal(1, count);
            Assert.Equal(new Pixel(200, 76, 76, 76), px.GetPixel(0, 0));
            Assert.Equal(new Pixel(255, 9, 9, 9), px.GetPixel(1, 0));
        }

        [Fact]
        public void Blur_AveragesEachPixelFromTheUnblurredNeighbours()
        {
            var px = xFilled(3, 3, new Pixel(255, 255, 255, 255));

            new PixelsFilterBlur(1) { BlurRed = false, BlurGreen = false, BlurBlue = false }.Process(null, ref px, out int count);

            // Outside neighbours count as transparent: a corner keeps 4 of 9, an edge 6 of 9.
            Assert.Equal(113, px.GetPixel(0, 0).A);
            Assert.Equal(170, px.GetPixel(1, 0).A);
            Assert.Equal(255, px.GetPixel(1, 1).A);
            Assert.Equal(8, count);
        }

        [Fact]
        public void Crop_CutsToTheBoxAndClearsWhatLiesOutsideThePolygon()
        {
            var px = xFilled(10, 10, new Pixel(255, 10, 20, 30));
            var shape = new Polygon2D();
            shape.Points.Add(new Vector2D(3, 3));
            shape.Points.Add(new Vector2D(7, 3));
            shape.Points.Add(new Vector2D(7, 8));
            shape.Points.Add(new Vector2D(3, 8));
            var crop = new PixelsFilterCrop(shape, 2);

            crop.Process(null, ref px, out int count);

            // The box 3..7 x 3..8 plus a margin of 2, kept inside the image, is 1..9 x 1..10.
            Assert.Equal(8, px.Width);
            Assert.Equal(9, px.Height);
            Assert.Equal(0, px.GetPixel(0, 0).A);
            Assert.Equal(0, px.GetPixel(7, 4).A);
            Assert.Equal(255, px.GetPixel(4, 4).A);
            // 28 pixels cut away plus the ring of 30 border pixels cleared by the creep.
            Assert.True(count >= 28 + 30);
            Assert.NotEmpty(crop.GetUnprocessedEdge());
        }
    }
}
