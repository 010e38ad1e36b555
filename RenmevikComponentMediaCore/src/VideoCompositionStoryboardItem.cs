using Renmevik.Model.Data;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Storyboard item composition
    /// </summary>
    public class VideoCompositionStoryboardItem : VideoCompositionSection
    {
        private Model.Drawing.IStoryboardItem m_storyboardItemNode;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="storyboardItem"></param>
        /// <param name="sectionIndex"></param>
        public VideoCompositionStoryboardItem(
            Model.Presenter.IStoryboardItem storyboardItem, int sectionIndex, int recordingSectionIndex, Model.Drawing.TempNodeFlags tempFlags)
            : base(storyboardItem, sectionIndex, recordingSectionIndex, tempFlags)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must be set before UpdateSceneFrame is called, because that method reads it without a
        /// null check.
        /// </summary>
        public Model.Drawing.IStoryboardItem StoryboardItemNode
        {
            get { return m_storyboardItemNode; }
            set { m_storyboardItemNode = value; }
        }

        /// <summary>
        /// VideoCompositionStoryboardItem.CanAddDuration(long deltaDuration)
        /// </summary>
        /// <param name="deltaDuration"></param>
        /// <returns></returns>
        public override bool CanAddDuration(long deltaDuration)
        {
            // A storyboard item's length is fixed whatever the delta is, including zero.
            return false;
        }

        /// <summary>
        /// Update ViewBox and ViewPort
        /// </summary>
        /// <param name="viewBoxManager"></param>
        /// <returns></returns>
        public override Math.Rect2 UpdateSceneFrame(Media.IViewBoxManager viewBoxManager, bool forceUpdateSceneViewBox, bool updateVideoNodeRect)
        {
            // storyboard item ViewPort cannot be calculated by its ViewBox directly, just scale it to fit the view.
            
            var viewBox = m_storyboardItemNode.ViewBox.GetValue(Model.Data.DataTime.Zero);            
            // In Shrink mode the flag is passed on, so the fit may only reduce the box. Any other
            // stretch mode passes false.
            var isShrink = viewBoxManager.StretchMode == Media.StretchMode.Shrink;
            var viewPort = viewBox.ScaleToFit(viewBoxManager.ViewBox0, isShrink);
                                    
            // The fitted viewport is stored as constant data, so it does not change over time. It
            // is rebuilt on every call from the view box taken at time zero.
            m_storyboardItemNode.ViewPort = new Rect2ConstData(viewPort);
            // The item's own view box is returned, not the fitted viewport, so callers get the
            // same kind of value a scene returns.
            return viewBox;
        }

        /// <summary>
        /// A storyboard item's length is fixed (CanAddDuration is false), so nothing changes.
        /// </summary>
        public override void AddDuration(long deltaDuration)
        {
        }

        /// <summary>
        /// Moves the item on the composition timeline, with the group of its views.
        /// </summary>
        public override void Shift(long delta)
        {
            m_start += delta;
            m_end += delta;
            m_sectionViewListGroup.Start += delta;
            m_sectionViewListGroup.End += delta;
        }

        public override void UpdateFrameRateAndOrientation()
        {
            foreach (var viewComposition in m_videoCompositionSectionViewMap.Values)
                viewComposition.UpdateFrameRateAndOrientation();
        }

        public override void UpdateViewDrawingDocument(int viewIndex)
        {
            VideoCompositionSectionView viewComposition = null;
            if (m_videoCompositionSectionViewMap.TryGetValue(viewIndex, out viewComposition))
                viewComposition.UpdateDrawingDocument();
        }

        public override void UpdateAllViewDrawingDocuments()
        {
            foreach (var viewComposition in m_videoCompositionSectionViewMap.Values)
                viewComposition.UpdateDrawingDocument();
        }

        #endregion
    }
}
