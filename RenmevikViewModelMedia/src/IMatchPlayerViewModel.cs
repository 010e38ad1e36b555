/*
 * Combines the video player contract with sector navigation filtering, document locking, disposal
 * and change notification. It adds a player interface provider and two toggles for which kinds of
 * segment are shown.
 */
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Media
{
    public interface IMatchPlayerViewModel : IVideoPlayerViewModel, IDisposable, INotifyPropertyChanged, ISectorNavigationFilter,
                                             IDocumentLocking
    {
        IMatchPlayerInterfaceProvider MatchPlayerInterfaceProvider { get; }
        
        bool ShowNormalSegments { get; set; }
        
        bool ShowAnnotationSegments { get; set; }
    }
}
