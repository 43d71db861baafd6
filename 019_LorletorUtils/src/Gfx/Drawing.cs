using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace Lorletor.Utils.Gfx
{
	public static class Drawing
	{
		/// <summary>
		/// Tolerance used to treat near-zero wrap widths and near-0 or near-1 transparencies as
		/// exact.
		/// </summary>
		private const float THROW_AWAY = 0.001f;

		public static Color sAdjustColorBrightness(Color orig, float factor)
		{
			// Alpha is kept; only the colour channels are scaled.
			return(Color.FromArgb(orig.A, sxApplyFactor(orig.R, factor), sxApplyFactor(orig.G, factor), sxApplyFactor(orig.B, factor)));
		}

		public static string ToHTMLString(this Color o)
		{
			byte[] bytes = { o.R, o.G, o.B };
			return("#"+Formatters.HexName(bytes));
		}

		public static void sDrawLine(Graphics g, Pen pen, float x1, float y1, float x2, float y2)
		{
			g.DrawLine(pen, x1, y1, x2, y2);
		}


		/// <summary>
		/// Draws a filled box with a border.
		/// </summary>
		public static void sDrawFilledBox(Graphics g, Color bg, Pen border, float x, float y, float sizeX, float sizeY)
		{
			g.FillRectangle(new SolidBrush(bg), x, y, sizeX, sizeY);
			g.DrawRectangle(border, x, y, sizeX, sizeY);
		}

		public static void sDrawFilledBox(Graphics g, Color bg, float x, float y, float sizeX, float sizeY)
		{
			g.FillRectangle(new SolidBrush(bg), x, y, sizeX, sizeY);
		}

		public static void sDrawFilledTriangle(Graphics g, Color bg, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			PointF[] points = { new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3) };
			g.FillPolygon(new SolidBrush(bg), points);
		}

		public static void sDrawTriangle(Graphics g, Pen pen, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			PointF[] points = { new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3) };
			g.DrawPolygon(pen, points);
		}

		public static void sDrawDot(Graphics g, Color bg, Pen border, float x, float y, float sizeX, float sizeY)
		{
			x -= sizeX / 2;
			// Shifts x left by half the width and y up by half the height, so the dot is
			// centred on the given point.
			y -= sizeY / 2;

			g.FillEllipse(new SolidBrush(bg), x, y, sizeX, sizeY);
			g.DrawEllipse(border, x, y, sizeX, sizeY);
		}

		public static void sDrawText(Graphics g, string text, Font font, Brush brush, float x, float y, float angle, bool centre)
		{
			sDrawText(g,  text, font, brush, x, y, angle, centre, 0f, 0);
		}

		/// <summary>
		/// Draws text given a reference point (calls e.TranslateTransform and e.RotateTransform).
		/// </summary>
		public static void sDrawText(Graphics g, string text, Font font, Brush brush, float x, float y, float angle, bool centre, float wrapWidth, int maxLines)
		{
			// Moves and rotates the origin so text is laid out around (0,0); ResetTransform at the
			// end clears all transforms, including any the caller had set.
			g.TranslateTransform(x, y);
			g.RotateTransform(angle);

			string[] lines = null;
			SizeF[] sizes = null;
			// Wrapping runs only for a positive width; otherwise the text is drawn as a single
			// string.
			if(wrapWidth > THROW_AWAY)
			{
				Drawing.sSplitText(g, text, font, wrapWidth, out lines, out sizes);
			}

			if(centre)
			{
				if(lines == null || lines.Length == 1)
				{
					// Draw text:
					SizeF size = g.MeasureString(text, font);
					g.DrawString(text, font, brush, size.Width / -2, size.Height / -2);
				}
				else
				{
					float totHeight = 0;
					// maxLines limits both the height sum and the lines drawn; with the default of
					// 0 from the short overload nothing is drawn on the wrapped paths.
					for(int i = 0; i < sizes.Length && i < maxLines; i++)
					{
						totHeight += sizes[i].Height;
					}
					float top = totHeight / -2;
					for(int i = 0; i < lines.Length && i < maxLines; i++)
					{
						SizeF size = sizes[i];
						text = lines[i];
						g.DrawString(text, font, brush, size.Width / -2, top);
						top += size.Height;
					}
				}
			}
			else
			{
				if(lines == null)
				{
					g.DrawString(text, font, brush, 0, 0);
				}
				else
				{
					float currentY = 0;
					for(int i = 0; i < lines.Length && i < maxLines; i++)
					{
						SizeF size = sizes[i];
						text = lines[i];
						g.DrawString(text, font, brush, 0, currentY);
						currentY += size.Height;
					}
				}
			}
			g.ResetTransform();
		}

		/// <summary>
		/// Greedy word wrap on spaces and tabs, which joins words with single spaces. A single word
		/// wider than wrapWidth still gets its own line.
		/// </summary>
		public static void sSplitText(Graphics g, string orig, Font font, float wrapWidth, out string[] lines, out SizeF[] sizes)
		{
			List<string> xLines = new List<string>();
			List<SizeF> xSizes = new List<SizeF>();
			SizeF theLatestSize = SizeF.Empty;
			SizeF theLastSize = SizeF.Empty;
			string theLatest = string.Empty;
			string theLast = string.Empty;
			string[] words = orig.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
			foreach(string next in words)
			{
				theLast = theLatest;
				theLastSize = theLatestSize;
				if(theLatest.Length > 0)
				{
					theLatest += " " + next;
				}
				else
				{
					theLatest = next;
				}
				theLatestSize = g.MeasureString(theLatest, font);
				if(theLatestSize.Width > wrapWidth)
				{
					if(theLast.Length > 0)
					{
						// The previous text may not have been measured because the size is cleared
						// after a break.
						if(theLastSize.IsEmpty)
						{
							theLastSize = g.MeasureString(theLast, font);
						}
						xLines.Add(theLast);
						xSizes.Add(theLastSize);
						theLatest = next;
						theLatestSize = SizeF.Empty;
					}
					else
					{
						xLines.Add(theLatest);
						xSizes.Add(theLatestSize);
						theLatest = string.Empty;
						theLatestSize = SizeF.Empty;
					}
				}
			}

			if(theLatest.Length > 0)
			{
				if(theLatestSize.IsEmpty)
				{
					theLatestSize = g.MeasureString(theLatest, font);
				}
				xLines.Add(theLatest);
				xSizes.Add(theLatestSize);
			}

			lines = xLines.ToArray();
			sizes = xSizes.ToArray();
		}

		/// <summary>
		/// Copies a region of an image to another region of the graphics, either resizing it or not.
		/// </summary>
		/// <param name="g">The Graphics to draw to.</param>
		/// <param name="img">The Image to draw from.</param>
		/// <param name="sourceX">The x of the part of the Image we'll use.</param>
		/// <param name="sourceY">The y of the part of the Image we'll use.</param>
		/// <param name="destinationX">The x to copy it to.</param>
		/// <param name="destinationY">The y to copy it to.</param>
		/// <param name="width">The width of the Image region we want to draw.</param>
		/// <param name="height">The height of the Image region we want to draw.</param>
		/// <param name="transperency">The transparency of it.</param>
		public static void sDrawImagePart(Graphics g, Image img, float sourceX, float sourceY, float destinationX, float destinationY, float width, float height, float transperency)
		{
			ImageAttributes imageAttributes = null;
			// Transparency at 0 or 1, within the tolerance, or outside that range, draws fully
			// opaque with no colour matrix.
			if(transperency >= THROW_AWAY && transperency <= 1f - THROW_AWAY)
			{
				// Identity matrix except that alpha is multiplied by the transparency value.
				ColorMatrix colorMatrix = new ColorMatrix(new float[][]
				                                          {
				                                          	new float[] {1f, 0f, 0f, 0f, 0f},
				                                          	new float[] {0f, 1f, 0f, 0f, 0f},
				                                          	new float[] {0f, 0f, 1f, 0f, 0f},
				                                          	new float[] {0f, 0f, 0f, transperency, 0f},
				                                          	new float[] {0f, 0f, 0f, 0f, 1f}
				                                          });
				imageAttributes = new ImageAttributes();
				imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			}

			// Destination values are truncated to int, while the source rectangle keeps its float
			// values.
			Rectangle destination = new Rectangle((int)destinationX, (int)destinationY, (int)width, (int)height);
			if(imageAttributes == null)
			{
				g.DrawImage(img, destination, sourceX, sourceY, width, height, GraphicsUnit.Pixel);
				return;
			}

			g.DrawImage(img, destination, sourceX, sourceY, width, height, GraphicsUnit.Pixel, imageAttributes);
		}

		public static void sDrawImage(Graphics g, Image img)
		{
			Drawing.sDrawImage(g, img, 0, 0, img.Width, img.Height, 1f);
		}
		public static void sDrawImage(Graphics g, Image img, float destinationX, float destinationY)
		{
			sDrawImage(g, img, destinationX, destinationY, img.Width, img.Height, 1f);
		}
		/// <summary>
		/// Copies a region of an image to another region of the graphics, either resizing it or not.
		/// </summary>
		/// <param name="g">The Graphics to draw to.</param>
		/// <param name="img">The Image to draw from.</param>
		/// <param name="destinationX">The x to copy it to.</param>
		/// <param name="destinationY">The y to copy it to.</param>
		/// <param name="transperency">The transparency of it.</param>
		public static void sDrawImage(Graphics g, Image img, float destinationX, float destinationY, float transperency)
		{
			sDrawImage(g, img, destinationX, destinationY, img.Width, img.Height, transperency);
		}

		public static void sDrawImage(Graphics g, Image img, float destinationX, float destinationY, float destinationWidth, float destinationHeight, float transperency)
		{
			// Draw the image in full, only really drawing the required scaled bits:
			ImageAttributes imageAttributes = null;
			// The matrix path draws and returns here, so imageAttributes is always null below and
			// only the plain draw runs.
			if(transperency >= THROW_AWAY && transperency <= 1f - THROW_AWAY)
			{
				ColorMatrix colorMatrix = new ColorMatrix(new float[][]
				                                          {
				                                          	new float[] {1f, 0f, 0f, 0f, 0f},
				                                          	new float[] {0f, 1f, 0f, 0f, 0f},
				                                          	new float[] {0f, 0f, 1f, 0f, 0f},
				                                          	new float[] {0f, 0f, 0f, transperency, 0f},
				                                          	new float[] {0f, 0f, 0f, 0f, 1f}
				                                          });

				imageAttributes = new ImageAttributes();
				imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				g.DrawImage(img, new Rectangle((int)destinationX, (int)destinationY, (int)destinationWidth, (int)destinationHeight), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAttributes);
				return;
			}

			Rectangle destination = new Rectangle((int)destinationX, (int)destinationY, (int)destinationWidth, (int)destinationHeight);
			if(imageAttributes == null)
			{
				g.DrawImage(img, destination, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
				return;
			}

			g.DrawImage(img, destination, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAttributes);
		}

		/// <summary>
		/// Source is drawn at two thirds size in the top-left and faded; command is drawn at nearly
		/// the same size, 2px in from the bottom-right.
		/// </summary>
		public static Image sCreateCommandIcon(Image source, Image command)
		{
			const float TRANSPERENCY = 0.7f;

			Image ret = new Bitmap(source.Width, source.Height);
			using(Graphics g = Graphics.FromImage(ret))
			{
				// Draw source as faded as the picture would have been in the menu:
				float sourceWidth = ((float)(source.Width / 3)) * 2f;
				float sourceHeight = ((float)(source.Height / 3)) * 2f;
				Drawing.sDrawImage(g, source, 0, 0, sourceWidth, sourceHeight, TRANSPERENCY);

				// Draw command in the bottom-right corner:
				Drawing.sDrawImage(g, command, (float)(source.Width - sourceWidth - 2f), (float)(source.Height - sourceHeight - 2f), sourceWidth - 1f, sourceHeight - 1f, 1f);
			}

			return(ret);
		}

		private static byte sxApplyFactor(byte orig, float factor)
		{
			if(factor < 0f)
			{
				// Negative factors are not allowed.
				throw(new InvalidOperationException());
			}

			if(factor > 1f)
			{
				// Factors above 1 move the channel toward 255 by gap*f/(f+1). Example: orig 100,
				// factor 3: 100+155*0.75 = 216. It can never reach 255.
				float gap = (byte.MaxValue - orig);
				if(gap < 2f)
				{
					return(orig);
				}

				return((byte)(orig + (gap / (factor + 1f)) * factor));
			}

			if(factor < 1f)
			{
				// Factors below 1 scale linearly toward 0, and the result is truncated.
				return((byte)((float)orig * factor));
			}

			return(orig);
		}
	}//Drawing
}
