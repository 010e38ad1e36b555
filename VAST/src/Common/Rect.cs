namespace VAST.Common
{
    /// <summary>
    /// Rectangle, in double representation, on a range of 0.0-1.0, where
    /// (0.0,0.0) is the top left corner of the container, and 
    /// (1.0,1.0) is the bottom right corner of the container.
    /// </summary>
    public class Rect
    {
        /// <summary>
        /// Create a new Rect.
        /// </summary>
        public Rect()
        {

        }

        /// <summary>
        /// Create a new Rect with the specfied values.
        /// </summary>
        /// <param name="left">Left [0,1].</param>
        /// <param name="top">Top [0,1].</param>
        /// <param name="right">Right [0,1].</param>
        /// <param name="bottom">Bottom [0,1].</param>
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Create a new Rect with the specfied values.
        /// </summary>
        /// <param name="left">Left [0,1].</param>
        /// <param name="top">Top [0,1].</param>
        /// <param name="right">Right [0,1].</param>
        /// <param name="bottom">Bottom [0,1].</param>
        public Rect(double left, double top, double right, double bottom)
        {
            // No range or ordering check is made, so values outside [0,1] or Right < Left are
            // stored as given.
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Left edge [0,1].
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Top edge [0,1].
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Right edge [0,1].
        /// </summary>
        public double Right { get; set; }

        /// <summary>
        /// Bottom edge [0,1].
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// Width of the rectangle [0,1].
        /// </summary>
        public double Width
        { 
            // Negative when Right is less than Left; e.g. Left 0.25, Right 0.75 gives 0.5.
            get { return Right - Left; }
        }

        /// <summary>
        /// Height of the rectangle [0,1].
        /// </summary>
        public double Height
        { 
            get { return Bottom - Top; }
        }
    }
}
