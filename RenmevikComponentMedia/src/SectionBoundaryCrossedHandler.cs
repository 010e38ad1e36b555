
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The composer position crossed a section boundary; direction is the sign of the move.
    /// </summary>
    public delegate void SectionBoundaryCrossedHandler(object sender, long composerPosition, long boundaryPosition, int direction);
}
