/*
 * Copies the media span of one existing sector into a new temporary match and, once the conversion
 * finishes, fills that match with a scene and a single segment carrying over the sector's name,
 * description, keywords and color. It plugs into the base trimmer through overrides.
 * CreateConversionDocument creates the destination match and describes the cut. OnFinish builds
 * and publishes the match. OnCancel and OnFail delete it. The match lives in m_destinationMatch
 * between those steps, so CreateConversionDocument must run before OnFinish or
 * ConfigureDestinationMatch, which both dereference it.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    public class SectorImporterViewModel : VideoTrimmerViewModel
    {
        #region Construction

        /// <summary>
        /// destinationCollection of -1 means no target collection; see CreateConversionDocument.
        /// </summary>
        public SectorImporterViewModel(IPresenterItemSector sector, long destinationCollection, IVideoComponentFactory videoComponentFactory, IPresenterContext presenterContext) :
            base(videoComponentFactory, presenterContext)
        {
            m_srcSector = Guard.ArgumentNull("Sector", sector);
            m_destinationCollectionId = destinationCollection;
        }

        #endregion
        #region Properties

        public long DestinationCollection { get { return m_destinationCollectionId; } }

        #endregion

        #region Overrides

        protected override string AssetURL
        {
            get { return null; }
        }

        protected override IConversionDocument CreateConversionDocument()
        {
            // The sentinel -1 creates a temporary match with no date or collection; any other id
            // creates it with the current time inside that collection.
            if (m_destinationCollectionId==-1)
                m_destinationMatch = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
            else 
                m_destinationMatch = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true, System.DateTime.Now, m_destinationCollectionId);

            System.DateTime now = System.DateTime.Now;
            // The output file name comes from the current time, so each import gets a distinct,
            // sortable name.
            string outputFileName = DataFormatter.CreateUniversalSortableNameFromDateTime(now);

            // Get input path
            IPresenterItemSection parentSection = m_srcSector.ParentSection;
            // Only the section view stored under key 0 is used as the media source.
            SectionView sectionView = parentSection.SectionViewMap[0];
            string inputPath = null;
            // The preview path is preferred over the main media path; if both are empty the import
            // throws and no conversion document is returned.
            if (!string.IsNullOrEmpty(sectionView.PDPreviewPath))
            {
                inputPath = sectionView.PDPreviewPath;
            }
            else if (!string.IsNullOrEmpty(sectionView.MediaPath))
            {
                inputPath = sectionView.MediaPath;
            }
            else
            {
                throw new System.Exception("SctorImporterViewModel: sector has no valid media url");
            }

            // Configure conversion document
            IConversionDocument convDoc = new ConversionDocument();
            convDoc.InputPath = new System.Uri(inputPath);
            // The converted file is written as an .mp4 into the destination match's own media
            // folder.
            convDoc.OutputPath = MediaHelper.BuildMediaFileName(m_destinationMatch.MediaRootDir, outputFileName, ".mp4", true);
            // Only the sector's span is converted, so the new media starts at the sector's cue in.
            convDoc.CueIn = m_srcSector.CueIn;
            convDoc.CueOut = m_srcSector.CueOut;
            convDoc.EncodingProfile = null; // use preference profile

            return convDoc;
        }

        protected override void OnFinish(IConversionDocument conversionDocument)
        {
            // The scene must be added before ConfigureDestinationMatch, which reads SceneList[0].
            TaggerViewModelBase.StaticAddScene(m_destinationMatch, conversionDocument.OutputPath.LocalPath, m_videoComponentFactory);
            m_destinationMatch.MediaAreLocal = true;

            ConfigureDestinationMatch();

            // Add final match to our official dictionary
            m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(m_destinationMatch, true);

            // Make sure to create the selection automatically on import
            DCPReference dcpr = m_destinationMatch.ContentReference;

            // Raise event and make sure we too no longer hold the match
            RaiseFinishEvent(m_destinationMatch);
            // Clearing the field after publishing makes a later DeleteDestinationMatch do nothing,
            // so the published match is not deleted.
            m_destinationMatch = null;
        }

        protected override void OnCancel()
        {
            // The partly built temporary match is removed before the base handles the
            // cancellation.
            DeleteDestinationMatch();

            // Forward to base
            base.OnCancel();
        }

        protected override void OnFail(System.Exception error)
        {
            DeleteDestinationMatch();

            // Forward to base
            base.OnFail(error);
        }

        #endregion
        #region Methods

        protected virtual void ConfigureDestinationMatch()
        {
            // Get Sector's document
            IPresenterItemSection parentSection = m_srcSector.ParentSection;
            IPresenterItemDocument parentDocument = parentSection.ParentDocument;

            // Get Scene
            IPresenterItemScene scene = m_destinationMatch.SceneList[0];

            // Try to get sector's source segment
            IPresenterItemSegment srcSegment = null;
            // A plain segment is used directly. A playlist sector is unwrapped to its underlying
            // item. Otherwise srcSegment stays null and no color is copied.
            if (m_srcSector is IPresenterItemSegment)
                srcSegment = m_srcSector as IPresenterItemSegment;
            else if (m_srcSector is IPlaylistSector)
            {
                IPlaylistSector srcPlsector = m_srcSector as IPlaylistSector;
                if (srcPlsector == null)
                    srcSegment = null;
                else
                    srcSegment = srcPlsector.PresenterItem as IPresenterItemSegment;
            }

            // Configure Match: name and header
            m_destinationMatch.Name = string.Format("{0} - {1}", m_srcSector.Name, parentDocument.Name);
            // The header names the source document and the sector's cue in, followed on the next
            // line by the source document's description.
            string header = string.Format(Presenter.Resources.PresenterCommonViewModelStrings.IDS_EXTRACTER_FROM, parentDocument.Name, DataFormatter.FormatReferenceTimeHMS(m_srcSector.CueIn, "h_m_SS_00"));
            m_destinationMatch.Description = header + "\n" + parentDocument.Description;

            // Add keywords from source document
            if (!parentDocument.IsKeywordListNull)
            {
                foreach (Keyword keyword in parentDocument.KeywordList)
                {
                    m_destinationMatch.AddKeyword(keyword);
                }
            }

            // Cut in + cut out
            long srcCutIn = 0;
            // Times are rebased to zero because the new media holds only the sector; for example
            // CueIn 5000 and CueOut 12000 give a segment from 0 to 7000.
            long srcCutOut = srcCutIn + m_srcSector.CueOut - m_srcSector.CueIn;

            // Create Segment
            IPresenterItemSegment destinationSegment = m_destinationMatch.PresenterContext.GlobalCacheManager.PresenterItemFactory.CreateSegment(scene, srcCutIn, srcCutOut, m_srcSector.Name);
            destinationSegment.Description = m_srcSector.Description;

            // Add keywords from source sector
            if (!m_srcSector.IsKeywordListNull)
            {
                foreach (Keyword keyword in m_srcSector.KeywordList)
                {
                    destinationSegment.AddKeyword(keyword);
                }
            }

            // Create video thumbnail. This helps loading socket larger than a sector.
            using (IPresenterItemThumbnailCreator thumbnailCreator = m_videoComponentFactory.CreatePresenterItemThumbnailCreator())
            {
                // The thumbnail is taken at offset 0 of the new segment.
                ThumbnailDescriptor desc = MediaHelper.CreateThumbnailDescriptor(destinationSegment, 0, false);
                thumbnailCreator.CreateThumbnail(destinationSegment, desc);
            }

            // Copy color
            if (srcSegment != null)
            {
                destinationSegment.Color = srcSegment.Color;
            }

            // Save segment to DB
            destinationSegment.UpdateDB(PresenterItemPropertyEnum.AllProperties);
        }

        protected virtual void DeleteDestinationMatch()
        {
            // Any exception from DeleteMatch is swallowed and the field is still cleared, so
            // cancel or fail handling always reaches the base call.
            try
            {
                if (m_destinationMatch != null)
                    m_destinationMatch.DeleteMatch();
            }
            catch (System.Exception) { }
            m_destinationMatch = null;
        }

        #endregion
        #region Data Members

        long m_destinationCollectionId = -1;
        IPresenterItemSector m_srcSector;
        /// <summary>
        /// Set in CreateConversionDocument; null before that and after finish, cancel or fail.
        /// </summary>
        IPresenterItemMatch m_destinationMatch;
        
        #endregion
    }
}
