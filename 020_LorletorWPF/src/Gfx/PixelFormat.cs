/*
 * Converts between Pixel values and the raw four-byte layouts stored in image buffers, with one
 * subclass per byte order. Callers pick a format through the static ARGB or BGRA fields. They use
 * ByteSize to step through buffers, ToBytes to write a pixel and ToPixel to read one back. Formats
 * carry no per-instance state, so equality and hashing go by runtime type alone.
 */
using Lorletor.Utils;
using System;

namespace Lorletor.WPF.Gfx
{
    public abstract class PixelFormat
    {
        public static readonly PixelFormat ARGB = FormatARGB.sGetInstance();
        public static readonly PixelFormat BGRA = FormatBGRA.sGetInstance();

        public abstract int ByteSize { get; }

        public abstract byte[] ToBytes(Pixel pixel);
        public abstract void ToBytes(Pixel pixel, byte[] bytes);
        public abstract Pixel ToPixel(byte[] bytes);

        /// <summary>
        /// Any two instances of the same subclass compare equal, even if sGetInstance handed out
        /// separate objects; GetHashCode matches this by hashing the type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return obj.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        protected PixelFormat()
        {
        }

        public class FormatARGB : PixelFormat
        {
            private static readonly ThreadValue<FormatARGB> mInstance = new ThreadValue<FormatARGB>();
            public override int ByteSize => 4;

            /// <summary>
            /// Writes into the first four slots of a caller-supplied buffer without checking it, so
            /// a buffer shorter than four bytes throws IndexOutOfRangeException.
            /// </summary>
            public override void ToBytes(Pixel pixel, byte[] bytes)
            {
                bytes[0] = pixel.A;
                bytes[1] = pixel.R;
                bytes[2] = pixel.G;
                bytes[3] = pixel.B;
            }

            public override byte[] ToBytes(Pixel pixel)
            {
                return new byte[] { pixel.A, pixel.R, pixel.G, pixel.B };
            }

            public override Pixel ToPixel(byte[] bytes)
            {
                // Only an exact four-byte array is accepted; null or any other length throws
                // InvalidOperationException.
                if (bytes == null || bytes.Length != ByteSize)
                {
                    throw new InvalidOperationException();
                }

                return new Pixel(bytes[0], bytes[1], bytes[2], bytes[3]);
            }

            public static FormatARGB sGetInstance()
            {
                // Creates the instance the first time Value is found null and stores it for later
                // calls.
                return mInstance.Value ?? (mInstance.Value = new FormatARGB());
            }

            private FormatARGB()
            {
            }
        }

        public class FormatBGRA : PixelFormat
        {
            private static readonly ThreadValue<FormatBGRA> mInstance = new ThreadValue<FormatBGRA>();
            public override int ByteSize => 4;

            public override void ToBytes(Pixel pixel, byte[] bytes)
            {
                bytes[0] = pixel.B;
                bytes[1] = pixel.G;
                bytes[2] = pixel.R;
                bytes[3] = pixel.A;
            }

            public override byte[] ToBytes(Pixel pixel)
            {
                return new byte[] { pixel.B, pixel.G, pixel.R, pixel.A };
            }

            public override Pixel ToPixel(byte[] bytes)
            {
                if (bytes == null || bytes.Length != ByteSize)
                {
                    throw new InvalidOperationException();
                }

                // Reverses the stored order back to A, R, G, B: bytes {10, 20, 30, 255} give
                // A=255, R=30, G=20, B=10.
                return new Pixel(bytes[3], bytes[2], bytes[1], bytes[0]);
            }

            public static FormatBGRA sGetInstance()
            {
                return mInstance.Value ?? (mInstance.Value = new FormatBGRA());
            }

            private FormatBGRA()
            {
            }
        }
    }
}
