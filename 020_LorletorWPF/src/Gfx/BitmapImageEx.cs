/*
 * Loads a frozen BitmapImage from a file path or URI, fully decoded when loading finishes,
 * optionally bypassing WPF's image cache.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

namespace Lorletor.WPF.Gfx
{
    public static class BitmapImageEx
    {
        public static BitmapImage sLoadIntoMemory(string path, bool useCache)
            => sLoadIntoMemory(UriEx.sToLocalFile(path), useCache);

        public static BitmapImage sLoadIntoMemory(Uri uri, bool useCache)
        {
            BitmapImage rRet = new BitmapImage();

            rRet.BeginInit();
            // OnLoad decodes the whole image during EndInit, so the source is not held open
            // afterwards; Freeze then makes the image immutable and usable from other threads.
            rRet.CacheOption = BitmapCacheOption.OnLoad;

            if (!useCache)
                rRet.CreateOptions = BitmapCreateOptions.IgnoreImageCache;

            rRet.UriSource = uri;
            rRet.EndInit();
            rRet.Freeze();

            return rRet;
        }
    }
}
