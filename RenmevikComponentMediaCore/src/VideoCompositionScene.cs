/*
 * Composes one section of a video from a presenter scene, holding a map of per-view compositions
 * keyed by view index. AddDuration and Shift change the section's start and end and the view list
 * group's timing, and AddDuration also extends the scene's CueOut and every view. Frame,
 * frame-rate and orientation, and drawing-document updates are passed on to each view composition.
 * The frame update returns the default view's box. Duration can be added unless the scene carries
 * a MatchHighlight status.
 */
namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Scene composition
    /// </summary>
    public class VideoCompositionScene : VideoCompositionSection
    {        
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="sectionIndex"></param>
        public VideoCompositionScene(Model.Presenter.IPresenterItemSection scene, int sectionIndex, int recordingSectionIndex, Model.Drawing.TempNodeFlags tempFlags)
            : base(scene, sectionIndex, recordingSectionIndex, tempFlags)
        {            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Video node id of the default view, or null if there is no default view.
        /// </summary>
        public string DefaultVideoNodeId
        {
            get
            {
                VideoCompositionSectionView viewComposition;
                // If no view is stored under DefaultViewIndex, the property yields null instead of
                // throwing.
                if (m_videoCompositionSectionViewMap.TryGetValue(DefaultViewIndex, out viewComposition))
                    return viewComposition.VideoNodeId;
                return null;
            }
        }

        /// <summary>
        /// VideoCompositionScene.CanAddDuration(long deltaDuration)
        /// </summary>
        /// <param name="deltaDuration"></param>
        /// <returns></returns>
        public override bool CanAddDuration(long deltaDuration)
        {
            // A section that is not an IPresenterItemScene has no status to check, so growing it
            // is always allowed.
            var presenterItemScene = m_section as Model.Presenter.IPresenterItemScene;
            if (presenterItemScene == null)
                return true;
            
            // Only the MatchHighlight status decides the answer, and deltaDuration is not
            // consulted. A scene with that status cannot change its length.
            var hasMatchHighlight = SceneStatusInfo.HasMatchStatusInfo(
                presenterItemScene, Model.Presenter.PresenterItemStatusInfoEnum.MatchHighlight);
            return !hasMatchHighlight;
        }

        /// <summary>
        /// VideoCompositionScene.AddDuration(long deltaDuration)
        /// </summary>
        /// <param name="deltaDuration"></param>
        public override void AddDuration(
            long deltaDuration)
        {
            // The model's CueOut and the composition's m_end move by the same delta while the
            // start stays put. For example, start 100 and end 500 with a delta of 50 give an end
            // of 550.
            m_section.CueOut += deltaDuration;    // update node CueOut.
            m_end += deltaDuration;

            // Each view is extended by the same delta so that its timing matches the section's new
            // end.
            foreach (var item in m_videoCompositionSectionViewMap)
            {
                var viewIndex = item.Key;
                var viewComposition = item.Value;

                viewComposition.AddDuration(deltaDuration);
            }

            // update section list view layer timing.
            m_sectionViewListGroup.End += deltaDuration;
        }

        /// <summary>
        /// VideoCompositionScene.Shift(long delta)
        /// </summary>
        /// <param name="delta"></param>
        public override void Shift(long delta)
        {
            // Start and end move together, so the length is kept. The scene's CueOut and the
            // individual views are not touched here.
            m_start += delta;
            m_end += delta;

            // update section list view layer timing.
            m_sectionViewListGroup.Start += delta;
            m_sectionViewListGroup.End += delta;
        }

        /// <summary>
        /// Update scene frame data.
        /// </summary>
        /// <param name="viewBoxManager">ViewBox manager</param>
        /// <param name="forceUpdateSceneViewBox">force to update scene view box.</param>
        /// <returns>Scene viewbox</returns>
        public override Math.Rect2 UpdateSceneFrame(Media.IViewBoxManager viewBoxManager, bool forceUpdateSceneViewBox, bool updateVideoNodeRect)
        {
            var defaultViewBox = Math.Rect2.Invalid();
            foreach (var item in m_videoCompositionSectionViewMap)
            {
                var viewIndex = item.Key;
                var viewComposition = item.Value;

                var viewBox = viewComposition.UpdateSceneFrame(
                    viewBoxManager, forceUpdateSceneViewBox, updateVideoNodeRect);
                // Every view is updated, but only the default view's box is kept. With no default
                // view, the box stored by an earlier call is returned.
                if (viewIndex == VideoCompositionSection.DefaultViewIndex)
                    m_defaultViewBox = viewBox;
            }

            // The field is returned, not the local defaultViewBox.
            return m_defaultViewBox;
        }

        /// <summary>
        /// VideoCompositionScene.UpdateFrameRateAndOrientation()
        /// </summary>
        public override void UpdateFrameRateAndOrientation()
        {
            foreach (var item in m_videoCompositionSectionViewMap)
            {
                var viewIndex = item.Key;
                var viewComposition = item.Value;

                // Each view recomputes its own frame rate and orientation; the section keeps no
                // such state itself.
                viewComposition.UpdateFrameRateAndOrientation();
            }
        }

        /// <summary>
        /// VideoCompositionScene.UpdateViewDrawingDocument(int viewIndex)
        /// </summary>
        /// <param name="viewIndex"></param>
        public override void UpdateViewDrawingDocument(int viewIndex)
        {
            VideoCompositionSectionView viewComposition = null;
            // An index with no view in the map is ignored without error.
            if (m_videoCompositionSectionViewMap.TryGetValue(viewIndex, out viewComposition))
            {
                viewComposition.UpdateDrawingDocument();
            }
        }

        /// <summary>
        /// VideoCompositionScene.UpdateAllViewDrawingDocuments()
        /// </summary>
        public override void UpdateAllViewDrawingDocuments()
        {
            foreach (var item in m_videoCompositionSectionViewMap)
            {
                var viewIndex = item.Key;
                var viewComposition = item.Value;

                // Every view's drawing document is rebuilt, whatever its index.
                viewComposition.UpdateDrawingDocument();
            }
        }

        #endregion
    }
}
