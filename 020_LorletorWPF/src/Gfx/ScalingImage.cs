/*
 * Builds ScalingImage sets of resource image URIs keyed by pixel size, plus an empty ImageSource
 * variant of the same base.
 */
using System;
using System.Reflection;
using System.Windows.Media;

namespace Lorletor.WPF.Gfx
{
    public class ScalingImageUri : Lorletor.Utils.Gfx.ScalingImage<Uri>
    {
        public static ScalingImageUri sCreateResourceImage(
            Assembly assembly,
            string name,
            int toSize)
        {
            var rRet = new ScalingImageUri();
            // Sizes double from 32 up to toSize, e.g. toSize 100 stores 32 and 64 because 128
            // exceeds it; a toSize below 32 leaves the set empty.
            for (int s = 32; s <= toSize; s *= 2)
            {
                rRet[s] = UriEx.sToSizedImage(assembly, name, s);
            }

            return rRet;
        }

        public static ScalingImageUri sCreateResourceImage(
            Assembly assembly,
            string name,
            params int[] toSizes)
        {
            var rRet = new ScalingImageUri();
            foreach (int s in toSizes)
            {
                rRet[s] = UriEx.sToSizedImage(assembly, name, s);
            }

            return rRet;
        }

        /// <summary>
        /// Stores a single unsized resource URI under key 0.
        /// </summary>
        public static ScalingImageUri sCreateResourceImage(
            Assembly assembly,
            string name)
        {
            var rRet = new ScalingImageUri();
            rRet[0] = UriEx.sToResource(assembly, name);

            return rRet;
        }

    } //End of class ScalingImageUri


    public class DisplayImageSource : Lorletor.Utils.Gfx.ScalingImage<ImageSource>
    {
    }
}
