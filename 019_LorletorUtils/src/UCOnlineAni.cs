/*
 * Runs a five-light activity indicator: while Online is true, each timer tick lights the next of
 * five picture boxes and turns the previous one off, wrapping from the last box back to the first.
 * Setting Online to false stops the timer and shows every box with the off image.
 */
using System;
using System.Windows.Forms;

using Lorletor.Utils;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils
{
    public partial class UCOnlineAni : UserControl
    {
        public bool Online
        {
            get {
                return tmrTick.Enabled;
            }
            set {
                tmrTick.Enabled = value;
                if (tmrTick.Enabled) {
                    xDoAni();
                }
                else {
                    xOffline();
                }
            }
        }

        // Local
        private int mLastPos = -1;
        PictureBox[] mImages = new PictureBox[5];

        public UCOnlineAni()
        {
            InitializeComponent();

            mImages[0] = pb1;
            mImages[1] = pb2;
            mImages[2] = pb3;
            mImages[3] = pb4;
            mImages[4] = pb5;

            xOffline();
        }

        private void xDoAni()
        {
            if (tmrTick.Enabled) {
                var newPos = mLastPos + 1;
                if (newPos >= mImages.Length) {
                    newPos = 0;
                }
                xLightPosition(newPos);
            }
            else {
                xLightPosition(-1);
            }
        }

        private void xOffline()
        {
            foreach (var cpb in mImages) {
                cpb.Image = Resources.lightoff;
            }
        }

        private void tmrTick_Tick(object sender, EventArgs e)
        {
            xDoAni();
        }

        /// <summary>
        /// The previously lit box is turned off first; pos -1 only turns it off, and mLastPos keeps
        /// its value, so after xOffline the animation resumes after the last lit box.
        /// </summary>
        private void xLightPosition(int pos)
        {
            if (mLastPos > -1) {
                mImages[mLastPos].Image = Resources.lightoff;
            }
            if (pos != -1) {
                mImages[pos].Image = Resources.lighton;
                mLastPos = pos;
            }
        }
    }
}
