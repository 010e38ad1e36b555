/*
 * Declares the player context, which holds the content reference being played along with
 * storyboard and filter state, and a factory that creates one from a content reference. The
 * settable members let callers update that state in place.
 */
using System;
using Renmevik.Library.Base;

namespace Renmevik.Library.Common
{
    public interface IPlayerContext : IContextBase
    {
        DCPReference PlayerContentReference { get; set; }
        bool IsStoryboardOpen { get; set; }
        string StoryboardFilter { get; set; }
        KeywordList StoryboardKeywordListFilter { get; set; }
        int FilterMask { get; set; }
        [Obsolete("ShowCommentedSegments is deprecated (only used in Silverlight). Use FilterMask instead.")]
        bool ShowCommentedSegments { get; set; }
    }

    public interface IPlayerContextFactory
    {
        IPlayerContext CreatePlayerContext(DCPReference contentReference);
    }
}
