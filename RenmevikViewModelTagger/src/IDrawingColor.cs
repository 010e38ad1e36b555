using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// drawing color identification
    /// </summary>
    public enum DrawingColorIdsEnum
    {
        /// <summary>
        /// Members use implicit values from 0 (Red) to 7 (Ruby). Inserting or reordering members
        /// changes the stored values of the settings that use this enum.
        /// </summary>
        Red,
        Yellow,
        Green,
        Blue,
        Purple,
        White,
        Black,
        Ruby
    }

    /// <summary>
    /// Interface to Drawing Colors
    /// </summary>
    public interface IDrawingColor
    {
        /// <summary>
        /// Drawing Color Value
        /// </summary>
        Color Color
        {
            get;
        }

        /// <summary>
        /// Drawing Color Id
        /// </summary>
        DrawingColorIdsEnum Id
        {
            get;
        }
    }
}
