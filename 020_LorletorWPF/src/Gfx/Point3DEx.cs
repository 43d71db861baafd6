/*
 * Tolerant equality and zero tests for Point3D, plus conversion to Vector3D.
 */
using System.Windows.Media.Media3D;
using System.Windows;
using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
    public static class Point3DEx
    {
        public static readonly Point3D ZERO = new Point3D(0, 0, 0);

        public static bool IsZero(this Point3D o)
            => o.EqualsInAcc(ZERO);

        /// <summary>
        /// True only when X, Y and Z each pass DoubleEx.EqualsInAcc.
        /// </summary>
        public static bool EqualsInAcc(this Point3D o, Point3D rhs)
            => DoubleEx.EqualsInAcc(o.X, rhs.X)
            && DoubleEx.EqualsInAcc(o.Y, rhs.Y)
            && DoubleEx.EqualsInAcc(o.Z, rhs.Z);

        public static Vector3D ToVector3D(this Point3D o)
            => new Vector3D(o.X, o.Y, o.Z);

    }//End of class Point3DEx
}
