/*
 * Declares the callback that reads MediaProperties for a video file.
 */
using Renmevik.Library.Base;

namespace Renmevik.Model.LocalPresenter
{
    public delegate MediaProperties GetMediaPropertiesCallback(string videoFilePath);
}
