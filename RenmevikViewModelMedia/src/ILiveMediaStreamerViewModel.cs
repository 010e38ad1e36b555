/*
 * Adds a read-only string endpoint to the live media view model contract.
 */
using System;

using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.UICommon;

namespace Renmevik.ViewModel.Media
{
    public interface ILiveMediaStreamerViewModel : ILiveMediaViewModel
    {
        String EndPoint
        {
            get;
        }
    }
}
