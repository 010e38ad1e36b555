/*
 * Declares an item's audio comment list, its annotation count and the method that adds an audio
 * comment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// An item that takes audio comments.
    /// </summary>
    public interface IAnnotatableItem
    {
        AudioCommentList AudioCommentList { get; }
        int AnnotationCount { get; }

        void AddAudioComment(AudioComment audioComment, bool updateDB);
    }
}
