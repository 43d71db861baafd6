using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Lorletor.Utils.Gfx
{
	/// <summary>
	/// One bool per pixel, where true is the foreground set in ToImage.
	/// </summary>
	public class BlackAndWhiteImage
	{
		/// <summary>
		/// [y][x].
		/// </summary>
		private readonly List<List<bool>> mPixels = new List<List<bool>>();
		public readonly int Width, Height;

		public BlackAndWhiteImage(int width, int height)
		{
			this.Width = width;
			this.Height = height;

			for(int i = 0; i < height; i++)
			{
				List<bool> row = new List<bool>(width);
				for(int j = 0; j < width; j++)
				{
					row.Add(false);
				}
				this.mPixels.Add(row);
			}
		}

		/// <summary>
		/// Generates black and white image in this class.
		/// </summary>
		/// <param name="path">Path to colour image.</param>
		/// <param name="useDiffering">Make black pixels less black and white pixels less white.</param>
		/// <param name="useInvert">Switch black for white and vice versa.</param>
		/// <param name="brightnessCutOff">The brightness value for deciding whether it is black.</param>
		public void Generate(string path, bool useDiffering, bool useInvert, float brightnessCutOff)
		{
			// The image is scaled to this size, so the pixel grid keeps its dimensions.
			Bitmap bm = new Bitmap(this.Width, this.Height); // a bitmap to make the image.
			// Fixed seed, so the same input and settings always give the same dithering.
			Random rand = new Random(18727322);
			try
			{
				// Load input image into bm:
				if(false == string.IsNullOrEmpty(path))
				{
					using(Bitmap orig = new Bitmap(path))
					using(Graphics g = Graphics.FromImage(bm))
					{
						Drawing.sDrawImage(g, orig, 0, 0, this.Width, this.Height, 1f);
					}
				}

				// Convert pixels to our internal representation:
				bool blackCurrent = useInvert;
				// With invert on, dark pixels become false and light ones true.
				bool whiteCurrent = false == blackCurrent;
				for(int y = 0; y < this.mPixels.Count; y++)
				{
					List<bool> row = this.mPixels[y];
					for(int x = 0; x < row.Count; x++)
					{
						float brightness = bm.GetPixel(x, y).GetBrightness();
						if(brightness <= brightnessCutOff)
						{
							row[x] = blackCurrent;
						}
						else
						{
							if(useDiffering
							&& brightness < 0.99f
							&& rand.Next(0, (int)(brightness * 20)) == 0)
							{
								row[x] = blackCurrent;
							}
							else
							{
								row[x] = whiteCurrent;
							}
						}
					}
				}
			}
			finally
			{
				bm.Dispose();
				bm = null;
			}
		}

		public Image ToImage(Color back, Color fore)
		{
			Bitmap ret = new Bitmap(this.Width, this.Height);
			try
			{
				using(Graphics g = Graphics.FromImage(ret))
				{
					// Background comes from a single clear; only true pixels are set one by one.
					g.Clear(back);
				}

				for(int y = 0; y < this.mPixels.Count; y++)
				{
					List<bool> row = this.mPixels[y];
					for(int x = 0; x < row.Count; x++)
					{
						if(row[x])
						{
							ret.SetPixel(x, y, fore);
						}
					}
				}
			}
			catch
			{
				// The bitmap is disposed only on failure; on success the caller owns it.
				ret.Dispose();
				throw;
			}

			return(ret);
		}

		public bool GetPixel(int x, int y)
		{
			// Storage is row first, so y is used before x.
			return(this.mPixels[y][x]);
		}
	}
}
