/*
 * Raised when composing ends, saying whether it was cancelled and carrying any error.
 */
namespace Renmevik.Component.MonoDroidMedia.VideoComposition
{
    using System;

    public delegate void MediaComposerFinishedEvent(MediaComposer sender, bool isCancelled, Exception error);

}
