/*
 * Tolerant equality, zero tests, Euclidean distance and conversion to Point3D for Vector3D.
 */
using System.Windows.Media.Media3D;
using System.Windows;
using System;
using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
    public static class Vector3DEx
    {
        public static readonly Vector3D ZERO = new Vector3D(0, 0, 0);

        public static bool IsZero(this Vector3D o)
            => o.EqualsInAcc(ZERO);

        /// <summary>
        /// True only when X, Y and Z each pass DoubleEx.EqualsInAcc.
        /// </summary>
        public static bool EqualsInAcc(this Vector3D o, Vector3D rhs)
            => DoubleEx.EqualsInAcc(o.X, rhs.X)
            && DoubleEx.EqualsInAcc(o.Y, rhs.Y)
            && DoubleEx.EqualsInAcc(o.Z, rhs.Z);

        /// <summary>
        /// Straight-line distance between the two vectors, e.g. (0,0,0) to (3,4,0) gives 5.
        /// </summary>
        public static double LengthBetween(this Vector3D o, Vector3D rhs)
            => Math.Sqrt(
                (rhs.X - o.X) * (rhs.X - o.X) +
                (rhs.Y - o.Y) * (rhs.Y - o.Y) +
                (rhs.Z - o.Z) * (rhs.Z - o.Z)
            );

        public static Point3D ToPoint3D(this Vector3D o)
            => new Point3D(o.X, o.Y, o.Z);

    }//End of class Vector3DEx
}
