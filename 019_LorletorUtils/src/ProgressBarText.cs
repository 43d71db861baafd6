/*
 * Progress bar that paints itself: an unthemed background, a fill whose width and colour follow
 * the value, and centred text. The fraction shown is Value divided by the maximum last set through
 * SetMaximumSafe, not by the control's current Maximum. SetValueSafe may therefore raise Maximum
 * temporarily for values above it, and the fill is clamped to full width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using D = System.Diagnostics;

namespace Lorletor.Utils
{
    public class ProgressBarText : ProgressBar
    {
        [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme")]
        private static extern int SetWindowTheme(IntPtr hWnd, string appname, string idlist);

        /// <summary>
        /// The bar interior is the client area inset by 3 pixels; for a 200-pixel-wide control at
        /// factor 0.5, the fill is 97 pixels wide (194 × 0.5). Text is drawn in black at the
        /// centre.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = this.ClientRectangle;

            Graphics g = e.Graphics;

            float factor = this.PercentFactor;

            ProgressBarRenderer.DrawHorizontalBar(g, rect);
            rect.Inflate(-3, -3);

            if (this.Value > 0)
            {
                Rectangle clip = new Rectangle(rect.X, rect.Y, (int)Math.Min(rect.Width, Math.Round(factor * rect.Width)), rect.Height);
                e.Graphics.FillRectangle(this.xSelectColor(factor), clip.X, clip.Y, clip.Width, clip.Height);
            }

            string text = this.CurrentText;

            SizeF len = g.MeasureString(text, this.Font);
            Point location = new Point(Convert.ToInt32((this.Width / 2) - len.Width / 2), Convert.ToInt32((this.Height / 2) - len.Height / 2));

            g.DrawString(text, this.Font, Brushes.Black, location);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Passing empty strings turns off visual styles for this window before the base
            // handler runs.
            SetWindowTheme(this.Handle, "", "");
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Colour thresholds keyed by fraction of the intended maximum (0.5 is half), kept sorted
        /// ascending.
        /// </summary>
        private System.Collections.Generic.SortedList<float, Brush> mBarColors = new System.Collections.Generic.SortedList<float, Brush>();
        /// <summary>
        /// Maximum as last set by SetMaximumSafe; the control's Maximum may be raised above it by
        /// SetValueSafe.
        /// </summary>
        private int mIntendedMax = 1;

        public ProgressBarText()
            : base()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public void ResetBarColors()
        {
            this.mBarColors.Clear();
        }

        public void AddBarColor(float percent, Brush color)
        {
            this.mBarColors[percent] = color;
        }

        /// <summary>
        /// Clamps Value before shrinking the range, then records max as the intended maximum too.
        /// </summary>
        public void SetMaximumSafe(int max)
        {
            if (this.Value > max)
                this.Value = max;

            this.Maximum = this.mIntendedMax = max;
        }

        /// <summary>
        /// A value above Maximum raises Maximum to it; with an intended maximum of 100, value 150
        /// gives Maximum 150 and shows 150%. Once a value drops below the intended maximum, Value
        /// is set first and then Maximum is restored.
        /// </summary>
        public void SetValueSafe(int value)
        {
            if (value > this.Maximum)
            {
                this.Maximum = value;
                this.Value = value;
            }
            else if (value < this.mIntendedMax && this.Maximum != this.mIntendedMax)
            {
                this.Value = value;
                this.Maximum = this.mIntendedMax;
            }
            else
                this.Value = value;
        }

        /// <summary>
        /// Returns LightBlue when no thresholds exist; otherwise scans thresholds from highest to
        /// lowest and returns the first one below the value DoubleEx.sHigherInAcc gives for
        /// percent.
        /// </summary>
        protected Brush xSelectColor(float percent)
        {
            if (this.mBarColors.Count == 0)
                return Brushes.LightBlue;

            foreach (KeyValuePair<float, Brush> pair in this.mBarColors.Reverse())
            {
                if (pair.Key < DoubleEx.sHigherInAcc(percent))
                    return pair.Value;
            }

            return this.mBarColors.Last().Value;
        }

        public bool DisplayPercent { get; set; }

        public String CustomText { get; set; }

        /// <summary>
        /// 0 when the intended maximum is not positive; exceeds 1 while Value is above it.
        /// </summary>
        public float PercentFactor { get { return this.mIntendedMax <= 0 ? (float)0 : (float)this.Value / (float)this.mIntendedMax; } }

        public String CurrentText
        {
            get 
            {
                if (!this.DisplayPercent || this.Maximum <= 0)
                    return this.CustomText;
                // Example: Value 1 with intended maximum 8 gives 12.5, rounded away from zero to
                // 13, so CustomText is followed by " - 13%".
                return this.CustomText + " - " + Math.Round(this.PercentFactor * 100, 0, MidpointRounding.AwayFromZero) + "%";
            }
        }

        public Brush CurrentBrush { get { return this.xSelectColor(this.PercentFactor); } }
    }
}
