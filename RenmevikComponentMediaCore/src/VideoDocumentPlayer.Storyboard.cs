using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// The storyboard part of the document player: a storyboard document, whose drawing document
    /// holds one storyboard group with one item node per storyboard item, becomes one composition
    /// section per item, in order; and the transport calls that only pass through.
    /// </summary>
    public partial class VideoDocumentPlayer
    {
        void SetStoryboard(Model.Presenter.IStoryboard storyboard)
        {
            if (storyboard == null)
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetStoryboard: storyboard == null");
            }
            IDocument document = storyboard.DrawingDocument;
            if (document == null || document.ChildCount != 1)
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetStoryboard: drawingDocument == null || drawingDocument.ChildCount != 1");
            }
            Model.Drawing.IStoryboard storyboardGroup = document.Children[0] as Model.Drawing.IStoryboard;
            if (storyboardGroup == null)
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetStoryboard: storyboardNode == null");
            }
            m_document = storyboard;
            m_drawingDocument = document;
            m_sectionListGroup = storyboardGroup;

            for (int sbItemIndex = 0; sbItemIndex < storyboard.GetChildCount(); sbItemIndex++)
            {
                AddVideoCompositionSectionFromStoryboardItem(storyboard.GetChild(sbItemIndex) as Model.Presenter.IStoryboardItem, sbItemIndex);
            }
            if (IsConnected)
            {
                UpdateCompositionFrameRate();
                VideoComposer.SetDrawingDocument(m_drawingDocument);
            }
            RegisterSectionEvents();
            RegisterDocumentEvents();
        }

        /// <summary>
        /// The item's node is the child of the storyboard group at the item's index.
        /// </summary>
        void AddVideoCompositionSectionFromStoryboardItem(Model.Presenter.IStoryboardItem storyboardItem, int sbItemIndex)
        {
            Model.Drawing.IStoryboardItem storyboardItemNode = m_sectionListGroup.Children[sbItemIndex] as Model.Drawing.IStoryboardItem;
            if (storyboardItem == null || storyboardItemNode == null)
            {
                throw new PresenterModelException("VideoDocumentPlayer.AddVideoCompositionSectionFromStoryboardItem: storyboardItem == null || storyboardItemNode == null");
            }

            VideoCompositionStoryboardItem videoCompositionStoryboardItem = new VideoCompositionStoryboardItem(storyboardItem, sbItemIndex, -1, TempNodeFlags.None);
            videoCompositionStoryboardItem.Start = storyboardItemNode.Start;
            videoCompositionStoryboardItem.End = storyboardItemNode.End;
            videoCompositionStoryboardItem.StoryboardItemNode = storyboardItemNode;
            videoCompositionStoryboardItem.UpdateSceneFrame(m_compositionView.ViewBoxManager, false, false);

            m_sections.Add(videoCompositionStoryboardItem);
            m_sectionIndexMap.Add(videoCompositionStoryboardItem.Section, sbItemIndex);
        }

        /// <summary>
        /// A timeline object of the composer changed its length: the timeline changed.
        /// </summary>
        void m_videoComposer_TimelineObjectChanged(string id, long deltaDuration)
        {
            RaiseEvent(TimelineChanged, this, CreateVideoEventArgs());
        }

        /// <summary>
        /// While a virtual composer position is set (0 or more), positions are reported from it and
        /// seeking only moves it.
        /// </summary>
        void SetVirtualComposerPosition(long composerPosition)
        {
            m_virtualComposerPosition = composerPosition;
            RaiseEvent(VideoPositionChanged, this, CreateVideoEventArgs());
        }

        public void Stop(long stopPosition)
        {
            m_transportBasic.Stop(stopPosition);
        }
    }
}
