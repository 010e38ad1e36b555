/*
 * Declares the factory of fast-update hints: one for a modified match, which takes no argument,
 * one for a modified scene, and one each for an added, deleted or modified segment, each given the
 * item it concerns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Builds fast-update hints for a change.
    /// </summary>
    public interface IDocumentFastUpdateHintFactory
    {
        IDocumentFastUpdateHint CreateMatchModifiedHint();
        IDocumentFastUpdateHint CreateSceneModifiedHint(IPresenterItemScene scene);
        IDocumentFastUpdateHint CreateSegmentAddedHint(IPresenterItemSegment segment);
        IDocumentFastUpdateHint CreateSegmentDeletedHint(IPresenterItemSegment segment);
        IDocumentFastUpdateHint CreateSegmentModifiedHint(IPresenterItemSegment segment);
    }
}
