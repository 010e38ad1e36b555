/*
 * Extends the live media contract with a settable Int64 destination collection and a read-only
 * IPresenterItemMatch for the current library document.
 */
using System;

using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.UICommon;
using Renmevik.Model.Session;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    public interface ILiveRecorderViewModel : ILiveMediaViewModel
    {
        Int64 DestinationCollection
        {
            get;
            set;
        }

        IPresenterItemMatch CurrentLibraryDocument
        {
            get;
        }
    }
}
