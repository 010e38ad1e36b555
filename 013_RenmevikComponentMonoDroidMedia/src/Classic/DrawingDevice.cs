using Renmevik.Math;

namespace Renmevik.Component.MonoDroidMedia.Classic
{
    /// <summary>
    /// The classic (canvas) drawing device's shared helpers.
    /// </summary>
    public class DrawingDevice
    {
        /// <summary>
        /// Renmevik matrices transform row vectors (p * M, translation in the last row); an
        /// Android matrix transforms column vectors (M * p, translation in the last column), so
        /// its values are the transpose.
        /// </summary>
        public static Android.Graphics.Matrix Matrix3ToMatrix(Matrix3 matrix3)
        {
            var values = new float[9];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    values[row * 3 + column] = (float)matrix3[column, row];
                }
            }
            var matrix = new Android.Graphics.Matrix();
            matrix.SetValues(values);
            return matrix;
        }
    }
}
