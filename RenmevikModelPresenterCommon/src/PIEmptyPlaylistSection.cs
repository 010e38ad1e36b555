namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A section of a playlist whose segment is not on the server (any more): it holds an empty
    /// sector and shows no media.
    /// </summary>
    public class PIEmptyPlaylistSection : PIPlaylistSection
    {
        public PIEmptyPlaylistSection(long id)
            : base(id, null)
        {
        }
    }
}
