using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Lorletor.WPF.Gfx
{
    /// <summary>
    /// Loads images once and hands out the same instance while it is held. Keys are the absolute
    /// URI, or any name given with a factory that builds the image.
    /// </summary>
    public class ImageCache : ILoadImages
    {
        private readonly Dictionary<string, ImageSource> mImages = new Dictionary<string, ImageSource>();

        public ImageSource LoadImage(Uri uri)
        {
            return LoadImage(uri.AbsoluteUri, () => BitmapImageEx.sLoadIntoMemory(uri, true));
        }

        /// <summary>
        /// A factory that returns null is asked again on the next call.
        /// </summary>
        public ImageSource LoadImage(string name, Func<ImageSource> create)
        {
            lock (mImages)
            {
                ImageSource image;
                if (!mImages.TryGetValue(name, out image))
                {
                    image = create();
                    if (image != null)
                        mImages[name] = image;
                }
                return image;
            }
        }

        public void RemoveImage(Uri uri)
        {
            lock (mImages)
            {
                mImages.Remove(uri.AbsoluteUri);
            }
        }
    }
}
