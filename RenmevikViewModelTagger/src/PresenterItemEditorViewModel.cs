/*
 * Keeps a working copy of one presenter item's name and description for an editor view. Assigning
 * PresenterItem loads the copy, and the Name and Description setters change only the copy.
 * SaveEditedContent writes the copy back and stores it through the item or its parent document;
 * DiscardEditedContent reloads the copy from the item. IsDirty compares the copy with the item on
 * every read, and each edit, save or discard re-announces it together with both Can properties.
 * The other properties format details of the item by testing which presenter item interfaces it
 * implements, and all of them are re-announced when the item changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Edits the name and description of one presenter item: the edits are kept apart until saved
    /// into the item and its document (a saved name is also remembered for auto-completion) or
    /// discarded.
    /// </summary>
    public class PresenterItemEditorViewModel : ViewModelBase, IPresenterItemEditorViewModel
    {
        #region Data members

        /// <summary>
        /// Caps how many recently used names Names returns; MaxNamesCount exposes the same number
        /// to the view.
        /// </summary>
        private const int MAX_NAMES_COUNT = 10;
        /// <summary>
        /// Caps how many entries StableNames returns; MaxStableNamesCount exposes the same number.
        /// </summary>
        private const int MAX_STABLE_NAMES_COUNT = 10;

        /// <summary>
        /// May be null. In that case Names and StableNames return empty lists and RememberName does
        /// nothing.
        /// </summary>
        private readonly IAutoCompletionSettings m_autoCompletionSettings;
        private IPresenterItem m_presenterItem;
        private string m_name;
        private string m_description;

        #endregion

        #region Constructors

        public PresenterItemEditorViewModel(IAutoCompletionSettings autoCompletionSettings)
        {
            m_autoCompletionSettings = autoCompletionSettings;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting an item starts its edit from its own name and description.
        /// </summary>
        public IPresenterItem PresenterItem
        {
            get { return m_presenterItem; }
            set
            {
                // There is no equality check, so assigning the same item again still reloads the
                // copy and drops unsaved edits; the page control compares before assigning for
                // this reason.
                m_presenterItem = value;
                // A null item leaves both edit fields null, so IsDirty and both Can properties
                // become false.
                m_name = m_presenterItem != null ? m_presenterItem.Name : null;
                m_description = m_presenterItem != null ? m_presenterItem.Description : null;

                // Every derived property reads m_presenterItem, so all of them are announced here.
                // Any new property that depends on the item needs its name added to this list.
                RaisePropertyChanged("PresenterItem");
                RaisePropertyChanged("IsDocument");
                RaisePropertyChanged("IsSegment");
                RaisePropertyChanged("IsScene");
                RaisePropertyChanged("FormattedDuration");
                RaisePropertyChanged("FormattedCreatedDate");
                RaisePropertyChanged("FormattedMediaSize");
                RaisePropertyChanged("FormattedMediaResolution");
                RaisePropertyChanged("FormattedMediaSizeAndResolution");
                RaisePropertyChanged("FormattedCueIn");
                RaisePropertyChanged("IsPublished");
                RaisePropertyChanged("PublishedUrl");
                RaisePropertyChanged("HasDefaultName");
                RaisePropertyChanged("IsPresenterItemDeleted");
                RaisePropertyChanged("StableNames");
                RaiseEditChanged();
            }
        }

        /// <summary>
        /// These kind tests do not exclude each other: an item that implements several of the
        /// interfaces answers true to each. StableNames takes the first that holds, in document,
        /// scene, segment order.
        /// </summary>
        public bool IsDocument
        {
            get { return m_presenterItem is IPresenterItemDocument; }
        }

        public bool IsSegment
        {
            get { return m_presenterItem is IPresenterItemSector; }
        }

        public bool IsScene
        {
            get { return m_presenterItem is IPresenterItemSection; }
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("Name");
                RaiseEditChanged();
            }
        }

        public string Description
        {
            get { return m_description; }
            set
            {
                m_description = value;
                RaisePropertyChanged("Description");
                RaiseEditChanged();
            }
        }

        /// <summary>
        /// A sector's or section's cue in to cue out, a document's sections together.
        /// </summary>
        public string FormattedDuration
        {
            get
            {
                IPresenterItemSector sector = m_presenterItem as IPresenterItemSector;
                IPresenterItemSection section = m_presenterItem as IPresenterItemSection;
                IPresenterItemDocument document = m_presenterItem as IPresenterItemDocument;
                // Cue values are subtracted as longs. For example, a sector with cue in 1000 and
                // cue out 4000 gives 3000. A document with no sections gives 0, which is still
                // formatted.
                long duration = 0;
                // Sector is tested before section, so an item implementing both is measured as a
                // sector.
                if (sector != null)
                {
                    duration = sector.CueOut - sector.CueIn;
                }
                else if (section != null)
                {
                    duration = section.CueOut - section.CueIn;
                }
                else if (document != null)
                {
                    foreach (IPresenterItemSection documentSection in document.SectionList)
                    {
                        duration += documentSection.CueOut - documentSection.CueIn;
                    }
                }
                else
                {
                    // Any other item, or no item, shows no text rather than a zero duration.
                    return string.Empty;
                }
                return duration.FormatReferenceTime(0, true);
            }
        }

        public string FormattedCreatedDate
        {
            get
            {
                if (m_presenterItem == null)
                {
                    return string.Empty;
                }
                // The stored date is converted to local time before the "g" pattern and the
                // current culture are applied.
                return DataFormatter.FormatDateTime(m_presenterItem.CreatedDate.ToLocalTime(), "g", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The media size of a match.
        /// </summary>
        public string FormattedMediaSize
        {
            get
            {
                IPresenterItemMatch match = m_presenterItem as IPresenterItemMatch;
                return match != null ? DataFormatter.FormatByteSize(match.OverallMediaSizeInBytes) : string.Empty;
            }
        }

        /// <summary>
        /// The picture size of the item's section (a document's first one).
        /// </summary>
        public string FormattedMediaResolution
        {
            get
            {
                IPresenterItemSection section = GetSection();
                MediaProperties mediaProperties = section != null ? section.MediaProperties : null;
                // A missing section, missing media properties, or a width or height of zero or
                // less all give an empty text instead of something like "0 x 0".
                if (mediaProperties == null || mediaProperties.Width <= 0 || mediaProperties.Height <= 0)
                {
                    return string.Empty;
                }
                // Invariant culture keeps the numbers free of group separators, for example 1920 x
                // 1080.
                return string.Format(CultureInfo.InvariantCulture, "{0} x {1}", mediaProperties.Width, mediaProperties.Height);
            }
        }

        public string FormattedMediaSizeAndResolution
        {
            get
            {
                // Empty parts are dropped so no stray separator appears. Size alone gives just the
                // size, both give "size, resolution", and neither gives an empty string.
                return string.Join(", ", new[] { this.FormattedMediaSize, this.FormattedMediaResolution }.Where(text => !string.IsNullOrEmpty(text)));
            }
        }

        public string FormattedCueIn
        {
            get
            {
                IPresenterItemSector sector = m_presenterItem as IPresenterItemSector;
                return sector != null ? sector.CueIn.FormatReferenceTime(1) : string.Empty;
            }
        }

        public bool IsPublished
        {
            // This is derived from PublishedUrl, so the two always change together.
            get { return !string.IsNullOrEmpty(this.PublishedUrl); }
        }

        /// <summary>
        /// The web page of the item's match on its server; a match of the local store has none.
        /// </summary>
        public string PublishedUrl
        {
            get
            {
                // The cast is to the concrete PIMatch type because WebUrl is read from it. A match
                // of any other type yields no URL.
                Renmevik.Model.PresenterCommon.PIMatch match = GetDocumentToPublish() as Renmevik.Model.PresenterCommon.PIMatch;
                return match != null ? match.WebUrl : null;
            }
        }

        public bool IsDirty
        {
            get
            {
                // Static string.Equals treats two nulls as equal, so a null name that was never
                // changed is not dirty. With no item there is nothing to save or discard.
                return m_presenterItem != null
                    && (!string.Equals(m_name, m_presenterItem.Name) || !string.Equals(m_description, m_presenterItem.Description));
            }
        }

        /// <summary>
        /// As the local presenter item factory's checker for the kind says, else a name left empty.
        /// </summary>
        public bool HasDefaultName
        {
            get
            {
                if (m_presenterItem == null)
                {
                    return false;
                }

                // The factory is reached through the item's context and its cache manager, and
                // either may be missing. Only the local factory type carries the checkers.
                Renmevik.Model.LocalPresenter.PresenterItemFactory factory = null;
                if (m_presenterItem.PresenterContext != null && m_presenterItem.PresenterContext.GlobalCacheManager != null)
                {
                    factory = m_presenterItem.PresenterContext.GlobalCacheManager.PresenterItemFactory as Renmevik.Model.LocalPresenter.PresenterItemFactory;
                }
                if (factory != null)
                {
                    // Match, scene and segment are tried in that order. A kind whose checker is
                    // null falls through to the empty-name test below.
                    if (m_presenterItem is IPresenterItemMatch && factory.DefaultNameCheckerForPIMatch != null)
                    {
                        return factory.DefaultNameCheckerForPIMatch((IPresenterItemMatch)m_presenterItem);
                    }
                    if (m_presenterItem is IPresenterItemScene && factory.DefaultNameCheckerForPIScene != null)
                    {
                        return factory.DefaultNameCheckerForPIScene((IPresenterItemScene)m_presenterItem);
                    }
                    if (m_presenterItem is IPresenterItemSegment && factory.DefaultNameCheckerForPISegment != null)
                    {
                        return factory.DefaultNameCheckerForPISegment((IPresenterItemSegment)m_presenterItem);
                    }
                }
                // This reads the item's saved name, not the edited copy, so the answer changes
                // only after a save or when a new item is set.
                return string.IsNullOrEmpty(m_presenterItem.Name);
            }
        }

        /// <summary>
        /// A sector or section no longer in its parent.
        /// </summary>
        public bool IsPresenterItemDeleted
        {
            get
            {
                IPresenterItemSector sector = m_presenterItem as IPresenterItemSector;
                IPresenterItemSection section = m_presenterItem as IPresenterItemSection;
                if (sector != null)
                {
                    // A sector counts as deleted when it has no parent at all, or when its parent
                    // exists but no longer lists it.
                    return sector.ParentSection == null || !sector.ParentSection.SectorList.Contains(sector);
                }
                if (section != null)
                {
                    return section.ParentDocument == null || !section.ParentDocument.SectionList.Contains(section);
                }
                // Documents and any other items are never reported as deleted here.
                return false;
            }
        }

        /// <summary>
        /// An edited name must hold more than blanks, as the view's own editor asks.
        /// </summary>
        public bool CanSaveEditedContent
        {
            // A deleted item cannot be saved even when it has edits, so the view cannot write into
            // an item its parent has already dropped.
            get { return this.IsDirty && !this.IsPresenterItemDeleted && !string.IsNullOrWhiteSpace(m_name); }
        }

        public bool CanDiscardEditedContent
        {
            get { return this.IsDirty; }
        }

        /// <summary>
        /// The names used last first.
        /// </summary>
        public IEnumerable<string> Names
        {
            get
            {
                SortedDictionary<string, DateTime> names = m_autoCompletionSettings != null ? m_autoCompletionSettings.Names : null;
                if (names == null)
                {
                    return new List<string>();
                }
                // OrderByDescending is stable, so names stamped at the same instant keep the
                // dictionary's key order. For example, 12 stored names give the 10 most recent.
                return names.OrderByDescending(name => name.Value).Select(name => name.Key).Take(MAX_NAMES_COUNT).ToList();
            }
        }

        public int MaxNamesCount
        {
            get { return MAX_NAMES_COUNT; }
        }

        /// <summary>
        /// The settings' stable names for the kind of the item.
        /// </summary>
        public IEnumerable<string> StableNames
        {
            get
            {
                List<string> stableNames = null;
                if (m_autoCompletionSettings != null)
                {
                    if (this.IsDocument)
                    {
                        // The list is chosen by the first kind test that holds. An item of none of
                        // these kinds gets an empty list.
                        stableNames = m_autoCompletionSettings.StableNamesForMatch;
                    }
                    else if (this.IsScene)
                    {
                        stableNames = m_autoCompletionSettings.StableNamesForScene;
                    }
                    else if (this.IsSegment)
                    {
                        stableNames = m_autoCompletionSettings.StableNamesForSegment;
                    }
                }
                // The settings' own order is kept, and at most MAX_STABLE_NAMES_COUNT entries are
                // taken.
                return stableNames == null ? new List<string>() : stableNames.Take(MAX_STABLE_NAMES_COUNT).ToList();
            }
        }

        public int MaxStableNamesCount
        {
            get { return MAX_STABLE_NAMES_COUNT; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the edits into the item and saves its document: an item that persists itself
        /// saves what changed, a section through its document.
        /// </summary>
        public void SaveEditedContent()
        {
            // An item must be set, because its Name and Description are read at once.
            // CanSaveEditedContent is false without one.
            PresenterItemPropertyEnum changedProperties = PresenterItemPropertyEnum.None;
            if (!string.Equals(m_name, m_presenterItem.Name))
            {
                m_presenterItem.Name = m_name;
                changedProperties |= PresenterItemPropertyEnum.Name;
                // Only a changed name is remembered, so saving a description alone leaves the
                // auto-completion names untouched.
                RememberName(m_name);
            }
            if (!string.Equals(m_description, m_presenterItem.Description))
            {
                m_presenterItem.Description = m_description;
                changedProperties |= PresenterItemPropertyEnum.Description;
            }

            // Both casts are taken first. An item that persists itself is preferred even if it is
            // also a section.
            IPresenterItemPersist persist = m_presenterItem as IPresenterItemPersist;
            IPresenterItemSection section = m_presenterItem as IPresenterItemSection;
            if (persist != null)
            {
                // Only the flags of what changed are passed, for example Name | Description when
                // both were edited, or None if called with no difference.
                persist.UpdateDB(changedProperties);
            }
            else if (section != null && section.ParentDocument is IPresenterItemPersist)
            {
                ((IPresenterItemPersist)section.ParentDocument).UpdateDB(PresenterItemPropertyEnum.SubStructure);
            }

            // IsDirty and the Can properties are re-evaluated against the item's updated values.
            RaisePropertyChanged("HasDefaultName");
            RaiseEditChanged();
        }

        public void DiscardEditedContent()
        {
            // Like SaveEditedContent, this needs an item. HasDefaultName is not announced because
            // the item's own name does not change here.
            m_name = m_presenterItem.Name;
            m_description = m_presenterItem.Description;
            RaisePropertyChanged("Name");
            RaisePropertyChanged("Description");
            RaiseEditChanged();
        }

        /// <summary>
        /// The match of the item.
        /// </summary>
        public IPresenterItemMatch GetDocumentToPublish()
        {
            // A sector climbs to its section, and the section to its document. The result is null
            // when that document is not a match.
            IPresenterItemSector sector = m_presenterItem as IPresenterItemSector;
            IPresenterItemSection section = m_presenterItem as IPresenterItemSection;
            if (sector != null)
            {
                section = sector.ParentSection;
            }
            if (section != null)
            {
                return section.ParentDocument as IPresenterItemMatch;
            }
            // Any other item is returned only if it is itself a match.
            return m_presenterItem as IPresenterItemMatch;
        }

        #endregion

        #region Private methods

        private IPresenterItemSection GetSection()
        {
            IPresenterItemSector sector = m_presenterItem as IPresenterItemSector;
            IPresenterItemDocument document = m_presenterItem as IPresenterItemDocument;
            if (sector != null)
            {
                return sector.ParentSection;
            }
            if (document != null)
            {
                // A document with no sections gives null, so the resolution text stays empty.
                return document.SectionList.Count > 0 ? document.SectionList[0] : null;
            }
            return m_presenterItem as IPresenterItemSection;
        }

        /// <summary>
        /// The settings hand out a copy of their names: the name is stamped and the names set back.
        /// </summary>
        private void RememberName(string name)
        {
            if (m_autoCompletionSettings == null || string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            // With no stored names, a new dictionary is started. The exact name is the key, so
            // saving the same name again only refreshes its stamp and adds no duplicate.
            SortedDictionary<string, DateTime> names = m_autoCompletionSettings.Names ?? new SortedDictionary<string, DateTime>();
            names[name] = DateTime.UtcNow;
            m_autoCompletionSettings.Names = names;
            // Announces Names so that the auto-completion list re-reads the new order.
            RaisePropertyChanged("Names");
        }

        private void RaiseEditChanged()
        {
            // These three depend on both the copy and the item, so every edit, save, discard or
            // new item must announce them together.
            RaisePropertyChanged("IsDirty");
            RaisePropertyChanged("CanSaveEditedContent");
            RaisePropertyChanged("CanDiscardEditedContent");
        }

        #endregion
    }
}
