using Renmevik.Library.Common;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Builds the web site links that share what a presenter context shows: its channel, its
    /// collection and its search, with the player's state when one is given.
    /// </summary>
    public interface IWebUrlBuilder
    {
        /// <summary>
        /// The link of the web site page that shows the context's content.
        /// </summary>
        string BuildContentContextWebUrl(IPlayerContext playerContext);

        /// <summary>
        /// The url with the context's application context appended as its bookmark.
        /// </summary>
        string AppendContentContextUrlBookmark(string url, IPlayerContext playerContext);
    }
}
