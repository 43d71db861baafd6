/*
 * Extension helpers for WPF colors: conversion to and from System.Drawing colors, linear blending,
 * alpha replacement, 0–1 float channels and an HTML-style hex string.
 */
using System.Windows.Media;
using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
    public static class ColorEx
    {
        public static Color ConvertToWPF(this System.Drawing.Color o)
            => Color.FromArgb(o.A, o.R, o.G, o.B);

        public static System.Drawing.Color ConvertToWinforms(this Color o)
            => System.Drawing.Color.FromArgb(o.A, o.R, o.G, o.B);

        /// <summary>
        /// Interpolates each channel linearly, where extent 0 gives o and 1 gives blendTo; e.g. R
        /// 100 toward 200 at 0.25 gives 125, then each channel goes through Maths.sConvertToByte.
        /// </summary>
        public static Color BlendTo(this Color o, Color blendTo, double extent)
        {
            double _a = o.A + (blendTo.A - o.A) * extent;
            double _r = o.R + (blendTo.R - o.R) * extent;
            double _g = o.G + (blendTo.G - o.G) * extent;
            double _b = o.B + (blendTo.B - o.B) * extent;

            return Color.FromArgb(
                Maths.sConvertToByte(_a),
                Maths.sConvertToByte(_r),
                Maths.sConvertToByte(_g),
                Maths.sConvertToByte(_b)
            );
        }

        public static Color SetAlpha(this Color o, byte alpha)
        {
            return Color.FromArgb(alpha, o.R, o.G, o.B);
        }

        /// <summary>
        /// Moves 6% of the way to white, e.g. a channel of 100 becomes 100 + 155 × 0.06 = 109.3
        /// before byte conversion; the end variant below uses 3%.
        /// </summary>
        public static Color GenearteStartAmbientColor(this Color o)
            => o.BlendTo(Colors.White, 0.06);

        public static Color GenearteEndAmbientColor(this Color o)
            => o.BlendTo(Colors.White, 0.03);

        /// <summary>
        /// The 0 and 255 cases return the exact endpoints, and other values divide by 255, e.g. 128
        /// gives about 0.502; the three channel methods below follow the same pattern.
        /// </summary>
        public static float GetAlphaF(this Color o)
        {
            if (o.A == 0)
                return 0.0f;
            if (o.A == 255)
                return 1.0f;
            return ((float)o.A) / 255;
        }

        public static float GetRedF(this Color o)
        {
            if (o.R == 0)
                return 0.0f;
            if (o.R == 255)
                return 1.0f;
            return ((float)o.R) / 255;
        }

        public static float GetGreenF(this Color o)
        {
            if (o.G == 0)
                return 0.0f;
            if (o.G == 255)
                return 1.0f;
            return ((float)o.G) / 255;
        }

        public static float GetBlueF(this Color o)
        {
            if (o.B == 0)
                return 0.0f;
            if (o.B == 255)
                return 1.0f;
            return ((float)o.B) / 255;
        }

        /// <summary>
        /// For a color whose ToString is "#AARRGGBB", Substring(3) drops the leading '#' and the
        /// alpha pair, giving "#RRGGBB".
        /// </summary>
        public static string ToStringHTML(this Color o)
        {
            string _str = o.ToString();
            return "#" + _str.Substring(3);
        }

    }//End of class ColorEx
}
