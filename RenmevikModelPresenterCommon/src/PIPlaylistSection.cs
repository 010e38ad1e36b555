/*
 * Presents a scene as one section of a playlist and holds that section's sectors. Name,
 * description, thumbnail, cues, views and view drawings are all read from the scene, and the
 * setters that would change them do nothing. The sectors are added and removed only through
 * AddChild and RemoveChild, which keep two parallel lists in step and tell listeners about each
 * change. Playability is derived from the sectors, and media properties are copied from the scene
 * once and can then be replaced locally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A section of a playlist: the scene of its sectors' segments (its media and views), holding
    /// the sectors. The section's cues are its scene's, so its positions are its media's.
    /// </summary>
    public class PIPlaylistSection : PIBase, IPlaylistSection
    {
        private readonly long m_id;
        private readonly IPresenterItemScene m_scene;
        /// <summary>
        /// Holds the same sectors as m_sectors, at the same positions, so that one index removes an
        /// entry from both lists.
        /// </summary>
        private readonly ObservableCollection<IPlaylistSector> m_playlistSectors = new ObservableCollection<IPlaylistSector>();
        private readonly ObservableCollection<IPresenterItemSector> m_sectors = new ObservableCollection<IPresenterItemSector>();
        private MediaProperties m_mediaProperties;
        private DateTime m_modifiedDate;

        public PIPlaylistSection(long id, IPresenterItemScene scene)
        {
            m_id = id;
            m_scene = scene;
            // A snapshot taken at construction. Setting MediaProperties later replaces only this
            // copy and never touches the scene.
            m_mediaProperties = scene == null ? null : scene.MediaProperties;
            // Read-only wrappers over the live lists, so outside code sees every change but can
            // only make one through AddChild or RemoveChild.
            PlaylistSectorList = new ReadOnlyObservableCollection<IPlaylistSector>(m_playlistSectors);
            SectorList = new ReadOnlyObservableCollection<IPresenterItemSector>(m_sectors);
        }

        #region IPresenterItem Members
        public long Id
        {
            get { return m_id; }
        }

        public string Name
        {
            get { return m_scene == null ? null : m_scene.Name; }
            // Assignments are dropped: the name always comes from the scene, and it is null when
            // there is no scene.
            set { }
        }

        public string Description
        {
            get { return m_scene == null ? null : m_scene.Description; }
            set { }
        }

        public PresenterItemStateEnum State
        {
            // Always Loaded, because nothing in the section loads on its own.
            get { return PresenterItemStateEnum.Loaded; }
        }

        public string Thumbnail
        {
            get { return m_scene == null ? null : m_scene.Thumbnail; }
        }

        public DateTime CreatedDate
        {
            // Reports the modified date, which stays default(DateTime) until it is set.
            get { return ModifiedDate; }
        }

        public DateTime ModifiedDate
        {
            get { return m_modifiedDate; }
            set { m_modifiedDate = value; }
        }

        public bool IsPlayable
        {
            // True as soon as one sector is playable. A section with no sectors is never playable.
            get { return m_playlistSectors.Any(s => s.IsPlayable); }
        }

        public KeywordList KeywordList
        {
            get { return null; }
        }

        public bool IsKeywordListNull
        {
            get { return true; }
        }

        public override int GetChildCount()
        {
            return m_playlistSectors.Count;
        }

        public override IPresenterItem GetChild(int index)
        {
            return m_playlistSectors[index];
        }
        #endregion

        #region IPlaylistSection Members
        public ReadOnlyObservableCollection<IPlaylistSector> PlaylistSectorList { get; private set; }

        public ReadOnlyObservableCollection<IPresenterItemSector> SectorList { get; private set; }

        public IPlaylistBase ParentPlaylist
        {
            // Null when the parent is missing or does not implement IPlaylistBase. The same holds
            // for ParentDocument.
            get { return Parent as IPlaylistBase; }
        }

        public IPresenterItemScene Scene
        {
            get { return m_scene; }
        }

        public IPresenterItemDocument ParentDocument
        {
            get { return Parent as IPresenterItemDocument; }
        }

        public MediaProperties MediaProperties
        {
            get { return m_mediaProperties; }
            set
            {
                m_mediaProperties = value;
                RaisePropertyChanged("MediaProperties");
            }
        }

        public long CueIn
        {
            // Cues follow the scene, and both are 0 without one. The setters ignore their value,
            // so Start, End and the stepping cues always equal these.
            get { return m_scene == null ? 0 : m_scene.CueIn; }
            set { }
        }

        public long CueOut
        {
            get { return m_scene == null ? 0 : m_scene.CueOut; }
            set { }
        }

        public long Start
        {
            get { return CueIn; }
        }

        public long End
        {
            get { return CueOut; }
        }

        public long SteppingCueIn
        {
            get { return CueIn; }
        }

        public long SteppingCueOut
        {
            get { return CueOut; }
        }

        public bool IsSteppingRangeValid
        {
            // With no scene both cues are 0, so the range is invalid. Scene cues of 100 and 400
            // make it valid, while equal cues do not.
            get { return CueOut > CueIn; }
        }

        public int[] ViewIndices
        {
            get { return m_scene == null ? new int[0] : m_scene.ViewIndices; }
        }

        public Dictionary<int, SectionView> SectionViewMap
        {
            // Builds a new dictionary on every read, with one GetSectionView call per index. A
            // repeated index in ViewIndices makes ToDictionary throw ArgumentException.
            get { return ViewIndices.ToDictionary(viewIndex => viewIndex, viewIndex => GetSectionView(viewIndex)); }
        }

        public event SectionViewPropertyChangedHandler ViewPropertyChanged;

        /// <summary>
        /// The scene's view over the section's cues.
        /// </summary>
        public SectionView GetSectionView(int viewIndex)
        {
            // The section's cues are written onto whatever view object the scene returns, so the
            // caller sees the section's range, not any range stored in the view.
            SectionView view = m_scene == null ? null : m_scene.GetSectionView(viewIndex);
            if (view != null)
            {
                view.CueIn = CueIn;
                view.CueOut = CueOut;
            }
            return view;
        }

        public bool CanAddDuration(long deltaDuration)
        {
            // Always refuses, so the section's length can never be changed through this member.
            return false;
        }

        public void ClipSectors()
        {
        }

        public void SetClippedCueIn(long clippedCueIn)
        {
        }

        public void SetClippedCueOut(long clippedCueOut)
        {
        }

        public void RepositionSector(IPresenterItemSector sector)
        {
        }

        public void AddChild(IPresenterItem item)
        {
            // Only playlist sectors are accepted. Anything else, null included, raises
            // PresenterModelException before any state changes.
            IPlaylistSector sector = item as IPlaylistSector;
            if (sector == null)
            {
                throw new PresenterModelException("PIPlaylistSection.AddChild: IPlaylistSector expected");
            }
            // The parent is set before the sector enters the lists, so collection-change listeners
            // already see it attached. Duplicates are not checked, and a sector added twice
            // appears twice.
            item.Parent = this;
            m_playlistSectors.Add(sector);
            m_sectors.Add(sector);
            NotifyPresenterItemAdded(item);
        }

        public bool RemoveChild(IPresenterItem item)
        {
            IPlaylistSector sector = item as IPlaylistSector;
            // A non-sector item casts to null and is not found, because AddChild never stores
            // null, so the method returns false.
            int index = m_playlistSectors.IndexOf(sector);
            if (index < 0)
            {
                return false;
            }
            // The same index is removed from both lists, which relies on AddChild having appended
            // to both together.
            m_playlistSectors.RemoveAt(index);
            m_sectors.RemoveAt(index);
            item.Parent = null;
            // Listeners get the position the item had before it was removed.
            NotifyPresenterItemRemoved(item, index);
            return true;
        }

        public Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex)
        {
            return m_scene == null ? null : m_scene.GetViewDrawingDocument(viewIndex);
        }

        /// <summary>
        /// The section's views are its scene's: their drawings are the scene's.
        /// </summary>
        public void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document)
        {
            // Without a scene the drawing is dropped without any error.
            if (m_scene != null)
            {
                m_scene.SetViewDrawingDocument(viewIndex, document);
            }
        }

        public bool HasViewDrawingDocument(int viewIndex)
        {
            return m_scene != null && m_scene.HasViewDrawingDocument(viewIndex);
        }
        #endregion
    }
}
