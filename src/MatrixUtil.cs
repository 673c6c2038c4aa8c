/*
 * Extension methods for WPF's affine Matrix: an inverse that falls back to identity, rectangle
 * mapping through two corners, and a field-by-field copy.
 */
using System.Windows;
using System.Windows.Media;

namespace Infragistics
{
    /// <summary>
    /// Utility class for dealing with matrices.
    /// </summary>
    public static class MatrixUtil
    {
        /// <summary>
        /// Returns the inverse of the specified matrix. If the matrix is singular,
        /// identity matrix is returned.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <returns></returns>
        public static Matrix GetInverse(this Matrix matrix)
        {
            // A new Matrix reads back as identity, so a singular input leaves this result as the
            // identity matrix.
            Matrix result = new Matrix();

            // This is the determinant of the 2x2 linear part; the offsets play no part in whether
            // the matrix can be inverted.
            double det = matrix.M11 * matrix.M22 - matrix.M21 * matrix.M12;

            if (det != 0)
            {
                result.M11 = matrix.M22 / det;
                result.M21 = -matrix.M21 / det;
                // The inverse offsets are the original offsets run through the inverted linear
                // part and negated. Example: scale 2 with OffsetX 10 gives det 4, M11 0.5 and
                // OffsetX (0 - 10*2)/4 = -5, which maps x = 10 back to 0.
                result.OffsetX = (matrix.M21 * matrix.OffsetY - matrix.OffsetX * matrix.M22) / det;

                result.M12 = -matrix.M12 / det;
                result.M22 = matrix.M11 / det;
                result.OffsetY = (matrix.OffsetX * matrix.M12 - matrix.M11 * matrix.OffsetY) / det;
            }

            return result;
        }

        /// ------------------------------------------------------------------------
        /// <summary>Transforms the specified rectangle with the specified matrix.</summary>
        /// <param name="matrix">The matrix to use for the transformation.</param>
        /// <param name="rc">Rectangle to transform.</param>
        /// <returns>Transformed rectangle.</returns>
        public static Rect Transform(this Matrix matrix, Rect rc)
        {
            // Only the top-left and bottom-right corners are mapped.
            Point pt1 = matrix.Transform(new Point(rc.Left, rc.Top));
            Point pt2 = matrix.Transform(new Point(rc.Right, rc.Bottom));
            // A Rect built from two points spans them in whatever order the transform left them,
            // so its width and height are never negative.
            return new Rect(pt1, pt2);
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        /// Creates a new matrix using the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix to use for the construction of the new one.</param>
        /// <returns>A new matrix.</returns>
        public static Matrix Duplicate(this Matrix matrix)
        {
            // Matrix is a value type, so the returned copy is independent of the argument.
            return new Matrix()
            {
                M11 = matrix.M11,
                M12 = matrix.M12,
                OffsetX = matrix.OffsetX,
                M21 = matrix.M21,
                M22 = matrix.M22,
                OffsetY = matrix.OffsetY,
            };
            
        }
    }
}
