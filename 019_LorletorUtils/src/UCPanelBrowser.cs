/*
 * Shows a horizontal strip of images in one picture box. The selected image is drawn centred and
 * its neighbours appear as narrow thumbnails on both sides, with arrow triangles overlaid while
 * the mouse is over the left or right area. Images come on demand from the OnGenerateImage event
 * and are cached per position in mSlides; xRender trims that cache to the window
 * mPositionLow..mPositionHigh set by xSetNewPosition. Rendering has two layers: xRender builds
 * mBase from the background and the slides, and xRenderOnlyLeftRightUpdate copies mBase and adds
 * the arrows. Resize and RefreshImage drop the cache so every image is generated again at the
 * current size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Utils.Gfx;

namespace Lorletor.Utils
{
    public partial class UCPanelBrowser : UserControl
    {
        #region Constants
        /// <summary>
        /// Share of the control width given to the selected slide; Resize turns it into
        /// mMaxSlideWidth, the width passed to OnGenerateImage.
        /// </summary>
        public const float SELETED_WIDTH_FACTOR = 0.5f;
        /// <summary>
        /// Share of the control width used for each thumbnail beside the selected slide.
        /// </summary>
        public const float UNSELETED_WIDTH_FACTOR = 0.1f;
        /// <summary>
        /// Upper bound for mMaxSlideHeight, applied in Resize after subtracting the vertical gaps.
        /// </summary>
        public const int MAX_SLIDE_HEIGHT = 500;
        public const float IMAGE_GAP = 6f;
        /// <summary>
        /// Width of the arrow areas; the triangle centres sit half this width in from each edge.
        /// </summary>
        public const float LEFTRIGHT_WIDTH = 80f;
        #endregion


        #region Slide Class
        /// <summary>
        /// Cache entry holding the generated image for one position; disposing it releases the
        /// image.
        /// </summary>
        public class Slide : IDisposable
        {
            public Image Large;

            public void Dispose()
            {
                if (Large != null)
                {
                    Large.Dispose();
                    Large = null;
                }
            }
        }
        #endregion


        #region Private Members
        /// <summary>
        /// Generated slides by position; only positions inside the current window survive an
        /// xRender pass.
        /// </summary>
        private Dictionary<int, Slide> mSlides = new Dictionary<int, Slide>();
        /// <summary>
        /// Visible window bounds, inclusive; these start values cover positions -1 to 1 until
        /// xSetNewPosition first runs.
        /// </summary>
        private int mPositionLow = -1;
        private int mPositionHigh = 1;
        
        private int mMaxSlideWidth = 1;
        private int mMaxSlideHeight = 1;

        /// <summary>
        /// Index of the centred slide; it only changes when the neighbouring slide can be
        /// generated.
        /// </summary>
        private int mPositionSelected;
        private Image mBG;
        /// <summary>
        /// The rendered slides without arrows, kept so the arrow overlay can be redrawn or removed
        /// without regenerating slides.
        /// </summary>
        private Bitmap mBase;
        /// <summary>
        /// Wanted arrow state, while mDrawnLeft and mDrawnRight record what the picture box shows
        /// now; a redraw happens only when they differ.
        /// </summary>
        private bool mRenderLeft;
        private bool mRenderRight;
        private bool mDrawnLeft;
        private bool mDrawnRight;
        #endregion


        #region Public Events
        /// <summary>
        /// Receives the position, mMaxSlideWidth and mMaxSlideHeight; returning null means that
        /// position has no slide, which also stops scrolling there.
        /// </summary>
        public delegate Image CreateImage(int position, int width, int maxHeight);
        public event CreateImage OnGenerateImage;
        #endregion


        #region Public Members
        public Color ShadowColor = Color.DarkGray;
        public Color TextColor = Color.Black;

        /// <summary>
        /// The arrow fill uses alpha 120 and the outline alpha 80, both over the same base color.
        /// </summary>
        public Color LeftRightColor = Color.FromArgb(120, System.Drawing.ColorTranslator.FromHtml("#2573a4"));
        public Color LeftRightFrameColor = Color.FromArgb(80, System.Drawing.ColorTranslator.FromHtml("#2573a4"));
        #endregion

        #region Constructors
        public UCPanelBrowser()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Drops every cached image so all visible slides are requested again from OnGenerateImage.
        /// </summary>
        public void RefreshImage()
        {
            xClearSlides();
            xRender();
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Scrolling asks for the next slide first, so a missing handler or a null image leaves the
        /// selection unchanged. The right arrow flag is set because xRender resets the drawn flags
        /// and then redraws the overlay from these values.
        /// </summary>
        private void xScrollFoward()
        {
            if (xTryGetSlide(mPositionSelected + 1) == null) return;

            mRenderLeft = false;
            mRenderRight = true;

            xSetNewPosition(mPositionSelected + 1);
            xRender();
        }

        private void xScrollBackward()
        {
            if (xTryGetSlide(mPositionSelected - 1) == null) return;

            mRenderLeft = true;
            mRenderRight = false;

            xSetNewPosition(mPositionSelected - 1);
            xRender();
        }

        private void xRender()
        {
            if (mBG == null)
            {
                // The background is sized to the control, at least 1x1, and is rebuilt only after
                // Resize disposes it.
                mBG = new Bitmap(Math.Max(this.Width, 1), Math.Max(this.Height, 1));

                using (Graphics g = Graphics.FromImage(mBG))
                {
                    g.Clear(this.BackColor);
                }
            }

            // removes old slides
            foreach (int key in new List<int>(mSlides.Keys))
            {
                // Evicts slides outside the window; the key list is copied first because the
                // dictionary is changed inside the loop.
                if (key < mPositionLow || key > mPositionHigh)
                {
                    mSlides[key].Dispose();
                    mSlides.Remove(key);
                }
            }


            Bitmap bitmap = new Bitmap(mBG);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                for (int i = mPositionLow; i <= mPositionHigh; ++i)
                {
                    xDrawSlide(g, i);
                }
            }


            Image old = pbMain.Image;
            pbMain.Image = bitmap;
            mDrawnLeft = mDrawnRight = false;
            // pbMain may show either mBase or an arrow copy of it; this disposes mBase only in the
            // second case, and the displayed image is disposed below.
            if (mBase != null && mBase != old) mBase.Dispose();
            mBase = bitmap;
            if (old != null) old.Dispose();


            // update left/right drawing
            xRenderOnlyLeftRightUpdate();
        }

        private void xClearSlides()
        {
            foreach (Slide slide in mSlides.Values)
            {
                slide.Dispose();
            }

            mSlides.Clear();
        }

        private void xDrawSlide(Graphics g, int position)
        {
            Slide slide = xTryGetSlide(position);
            if (slide == null) return;

            int delta = 0;
            // delta is position minus the selected position, negative for slides on the left.
            if (position < mPositionSelected)
            {
                delta = -(mPositionSelected - position);
            }
            else if (position > mPositionSelected)
            {
                delta = position - mPositionSelected;
            }

            if (delta == 0)
            {
                // The selected slide is drawn at its own size, horizontally offset as if it had
                // the full mMaxSlideWidth, and centred vertically.
                Drawing.sDrawImage(g, slide.Large, (this.Width - mMaxSlideWidth) / 2, (this.Height - slide.Large.Height) / 2, 0.3f);
                return;
            }

            float newWidth = this.Width * UNSELETED_WIDTH_FACTOR;
            // The thumbnail keeps the image's aspect ratio at the fixed thumbnail width.
            float newHeight = newWidth / slide.Large.Width * slide.Large.Height;

            float newX = delta * (IMAGE_GAP + newWidth);
            // Thumbnails are spaced by width plus gap outward from the selected slide's edges.
            // With Width 800: farLeft is 200 and the thumbnail width is 80. Delta -1 is drawn at
            // 114, leaving a 6 px gap before 200. Delta 1 is drawn at 606 and delta 2 at 692.
            if (delta < 0)
            {
                newX = (this.Width - mMaxSlideWidth) / 2 + delta * (IMAGE_GAP + newWidth);
            }
            else
            {
                newX = (this.Width + mMaxSlideWidth) / 2 + (delta - 1) * (IMAGE_GAP + newWidth) + IMAGE_GAP;
            }

            Drawing.sDrawImage(g, slide.Large, newX, (this.Height - newHeight) / 2, newWidth, newHeight, 0.30f);
        }

        private Slide xTryGetSlide(int position)
        {
            Slide slide = null;

            if (!mSlides.TryGetValue(position, out slide))
            {
                // Failed generations are not cached, so that position is asked for again on the
                // next call.
                if (OnGenerateImage == null) return null;

                slide = new Slide();
                slide.Large = OnGenerateImage(position, mMaxSlideWidth, mMaxSlideHeight);
                if (slide.Large == null) return null;

                mSlides.Add(position, slide);
            }
            return slide;
        }

        private void xSetNewPosition(int position)
        {
            mPositionSelected = position;

            float farLeft = (this.Width - mMaxSlideWidth) / 2;
            float oneOffSlideWidth = this.Width * UNSELETED_WIDTH_FACTOR + IMAGE_GAP;

            // Counts the thumbnails that fit beside the selected slide, plus one for a partly
            // visible one. With Width 800, 200 / 86 gives 2, so the window spans the selected
            // slide plus or minus 3.
            int maxNumOffSlidesOnOneSide = (int)(farLeft / oneOffSlideWidth) + 1;

            mPositionLow = mPositionSelected - maxNumOffSlidesOnOneSide;
            mPositionHigh = mPositionSelected + maxNumOffSlidesOnOneSide;
        }


        private bool xDrawLeftRight(Graphics g, int width, int height)
        {
            // Outline half-width is 32 px and half-height is a quarter of the height; the filled
            // triangle is 80% of that and sits inside the outline.
            float a = LEFTRIGHT_WIDTH * 0.40f;
            float b = height * 0.25f;
            Pen pen = new Pen(LeftRightFrameColor);

            //
            // left triangle
            //
            {
                float cx = LEFTRIGHT_WIDTH / 2;
                float cy = height / 2f;

                float fa = a * 0.8f;
                float fb = b * 0.8f;

                // Left arrow tip points left; the right arrow below mirrors it around its own
                // centre.
                Drawing.sDrawFilledTriangle(g, LeftRightColor, cx - fa, cy, cx + fa, cy - fb, cx + fa, cy + fb);
                Drawing.sDrawTriangle(g, pen, cx - a, cy, cx + a, cy - b, cx + a, cy + b);
            }


            //
            // right triangle
            //
            {
                float cx = width - LEFTRIGHT_WIDTH / 2;
                float cy = height / 2f;

                float fa = a * 0.8f;
                float fb = b * 0.8f;

                Drawing.sDrawFilledTriangle(g, LeftRightColor, cx + fa, cy, cx - fa, cy + fb, cx - fa, cy - fb);
                Drawing.sDrawTriangle(g, pen, cx + a, cy, cx - a, cy + b, cx - a, cy - b);
            }

            return true;
        }


        private bool xIsInLeft(int x)
        {
            // On wide controls the left area is everything left of the selected slide; narrower
            // than 160 px it is the first 40 px.
            if (this.Width >= LEFTRIGHT_WIDTH * 2)
            {
                if (x < (this.Width - mMaxSlideWidth) / 2)
                {
                    return true;
                }
            }
            else
            {
                int maxSmallImageWidth = (int)Math.Max(1f, LEFTRIGHT_WIDTH / 2);
                if (x < maxSmallImageWidth)
                {
                    return true;
                }
            }

            return false;
        }

        private bool xIsInRight(int x)
        {
            if (this.Width >= LEFTRIGHT_WIDTH * 2)
            {
                // With Width 800 and mMaxSlideWidth 400 this is x > 600, the selected slide's
                // right edge.
                if (x > this.Width - mMaxSlideWidth / 2)
                {
                    return true;
                }
            }
            else
            {
                int maxSmallImageWidth = (int)Math.Max(1f, LEFTRIGHT_WIDTH / 2);
                if (x > this.Width - maxSmallImageWidth)
                {
                    return true;
                }
            }

            return false;
        }

        #region Render Left Right Only
        /// <summary>
        /// this should be called everytime mouse moves on the left/right.
        /// it updates the left/right drawing only.
        /// </summary>
        private void xRenderOnlyLeftRightUpdate()
        {
            if (mBase == null) return;
            if (mDrawnLeft != mRenderLeft || mDrawnRight != mRenderRight)
            {
                // Always starts from mBase, so clearing both flags restores the picture without
                // arrows. Either flag draws both arrows.
                Bitmap bitmap = new Bitmap(mBase);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    if (mRenderLeft || mRenderRight)
                    {
                        xDrawLeftRight(g, bitmap.Width, bitmap.Height);
                        mDrawnLeft = mDrawnRight = true;
                    }
                    else
                    {
                        mDrawnLeft = mDrawnRight = false;
                    }
                }

                Image old = pbMain.Image;
                pbMain.Image = bitmap;
                // mBase must survive as the clean layer, so only an earlier arrow copy is
                // disposed.
                if (old != mBase) old.Dispose();
            }
        }
        #endregion
        #endregion

        #region Event Handlers
        private void UCPanelBrowser_Load(object sender, EventArgs e)
        {
            RefreshImage();
        }

        private void pnMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button scrolls; the left area is checked first.
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (xIsInLeft(e.X))
            {
                xScrollBackward();
            }
            else if (xIsInRight(e.X))
            {
                xScrollFoward();
            }
        }

        private void UCPanelBrowser_Resize(object sender, EventArgs e)
        {
            // The background depends on the control size, so it is rebuilt in the next xRender.
            if (mBG != null)
            {
                mBG.Dispose();
                mBG = null;
            }

            // Cached images were generated for the old size and are requested again.
            xClearSlides();

            mMaxSlideWidth = Math.Max(1, (int)(this.Width * SELETED_WIDTH_FACTOR));
            // Leaves a 6 px gap above and below, at least 1, capped at 500; a height of 300 gives
            // 288.
            mMaxSlideHeight = Math.Max(1, (int)(this.Height - IMAGE_GAP - IMAGE_GAP));
            mMaxSlideHeight = Math.Min(MAX_SLIDE_HEIGHT, mMaxSlideHeight);


            // The selection is kept, but the window is recomputed for the new width.
            xSetNewPosition(mPositionSelected);
            xRender();
        }

        private void pbMain_MouseMove(object sender, MouseEventArgs e)
        {
            // xRenderOnlyLeftRightUpdate redraws only when these flags change, so ordinary mouse
            // moves cost nothing.
            mRenderLeft = xIsInLeft(e.X);
            mRenderRight = xIsInRight(e.X);
            xRenderOnlyLeftRightUpdate();
        }

        private void pbMain_MouseEnter(object sender, EventArgs e)
        {

        }

        private void pbMain_MouseLeave(object sender, EventArgs e)
        {
            mRenderLeft = false;
            mRenderRight = false;
            xRenderOnlyLeftRightUpdate();
        }
        #endregion
    }
}
