using System;

namespace Lorletor.WPF.Gfx
{
    /// <summary>
    /// One pixel as separate alpha, red, green and blue bytes, whatever the buffer's byte order.
    /// A mutable struct: equal when all four channels are equal.
    /// </summary>
    public struct Pixel : ICloneable, IEquatable<Pixel>
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        public Pixel(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public static Pixel sWhite()
        {
            return new Pixel(255, 255, 255, 255);
        }

        public object Clone()
        {
            return new Pixel(A, R, G, B);
        }

        public bool Equals(Pixel other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Pixel && Equals((Pixel)obj);
        }

        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}", A, R, G, B);
        }
    }
}
