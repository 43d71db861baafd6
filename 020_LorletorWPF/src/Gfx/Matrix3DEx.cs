/*
 * Multiplies a Matrix3D by the transforms in a Transform3D tree, appending each translate, rotate
 * or scale in child order. Groups are walked recursively through the Transform3D overload, which
 * dispatches on the runtime type.
 */
using System.Windows;
using System.Windows.Media.Media3D;

namespace Lorletor.WPF.Gfx
{
    public static class Matrix3DEx
    {
        /// <summary>
        /// Children are applied in collection order, so the matrix ends up with the first child's
        /// transform applied first.
        /// </summary>
        public static void sBuild(ref Matrix3D matrix, Transform3DGroup transforms)
        {
            foreach (Transform3D t in transforms.Children)
            {
                sBuild(ref matrix, t);
            }
        }

        /// <summary>
        /// Transform types other than translate, rotate, scale and group fall through every check
        /// and leave the matrix unchanged.
        /// </summary>
        public static void sBuild(ref Matrix3D matrix, Transform3D transforms)
        {
            TranslateTransform3D translate = transforms as TranslateTransform3D;
            if (translate != null)
            {
                sBuild(ref matrix, translate);
                return;
            }

            RotateTransform3D rotate = transforms as RotateTransform3D;
            if (rotate != null)
            {
                sBuild(ref matrix, rotate);
                return;
            }

            ScaleTransform3D scale = transforms as ScaleTransform3D;
            if (scale != null)
            {
                sBuild(ref matrix, scale);
                return;
            }

            Transform3DGroup group = transforms as Transform3DGroup;
            if (group != null)
            {
                sBuild(ref matrix, group);
                return;
            }
        }

        public static void sBuild(ref Matrix3D matrix, TranslateTransform3D translate)
        {
            matrix.Translate(new Vector3D(translate.OffsetX, translate.OffsetY, translate.OffsetZ));
        }

        /// <summary>
        /// Only AxisAngleRotation3D is handled; any other Rotation3D leaves the matrix unchanged,
        /// and the angle is taken in degrees, as Quaternion expects.
        /// </summary>
        public static void sBuild(ref Matrix3D matrix, RotateTransform3D rotate)
        {
            AxisAngleRotation3D aa = rotate.Rotation as AxisAngleRotation3D;
            if (aa != null)
            {
                matrix.Rotate(new Quaternion(aa.Axis, aa.Angle));
            }
        }

        public static void sBuild(ref Matrix3D matrix, ScaleTransform3D scale)
        {
            matrix.Scale(new Vector3D(scale.ScaleX, scale.ScaleY, scale.ScaleZ));
        }

    } //End of clas Matrix3DEx
}
