#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.IO;

using Renmevik.Library.Base;
using Renmevik.Library.Web;

using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;
using Renmevik.Model.Drawing;

using IDocument = Renmevik.Model.Drawing.IDocument;

#endregion


namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implementation of the PIMatch interface
	/// </summary> 
	public class PIMatch : Renmevik.Model.PresenterCommon.PIMatch
	{

		#region Constructor

		/// <summary>
		/// The default constructor
		/// </summary> 
		/// <param name="configuration">What PIMatch can do (with or without web queries, etc.)</param>
		protected internal PIMatch(Configuration configuration)
		{
			m_configuration = configuration;
		}
		/// <summary> 
		/// A constructor that is only used during web retrieval
		/// </summary> 
		/// <param name="matchBasic"></param>
		/// <param name="configuration">What PIMatch can do (with or without web queries, etc.)</param>
		protected internal PIMatch(MatchBasic matchBasic, Configuration configuration)
		{
			if (matchBasic == null)
			{
				throw new PresenterModelException("Cannot create a PIMatch with a null MatchBasic.");
			}
			m_matchBasic = matchBasic;
			// Built from the given MatchBasic right away, so Id and the web queries work before
			// any fetch.
			m_contentReference = new DCPReference(matchBasic.ContentPoolId, matchBasic.CollectionId, matchBasic.Id);
			// Left null so OwnerCollectionList fetches it on first access.
			m_ownerCollectionList = null;
			m_configuration = configuration;
		}


		#endregion


		#region Configuration

		/// <summary>
		/// What PIMatch can do (with or without web queries, etc.)
		/// </summary> 
		[Flags]
		public enum Configuration
		{
			/// <summary>
			/// All sets every low 16 bits, so it covers each flag below and any added later in that
			/// range.
			/// </summary>
			All         = 0xffff,
			Annotations = 0x01,
			Downloads   = 0x02,
			Attachments = 0x04,
		}

		protected Configuration m_configuration;

		#endregion


		#region IPresenterItem Members

		/// <summary>
		/// Gets a value indicating whether this <see cref="PIMatch"/> is empty.
		/// </summary> 
		/// <value><c>true</c> if no data has been retrieved.</value> 
		public override bool IsEmpty
		{
			get
			{
				return m_matchBasic == null;
			}
		}

		/// <summary>
		/// Determines whether the data is invalid.
		/// </summary> 
		/// <param name="matchBasic">The match basic.</param> 
		/// <returns><c>true</c> if this instance is invalidate required; otherwise, <c>false</c>.</returns> 
		public override bool IsInvalidateRequired(MatchBasic matchBasic)
		{
			// Refresh is needed only for the same Id, and only when nothing is loaded yet or the
			// incoming item is newer. A null or different match never requires it.
			return (matchBasic != null &&
				matchBasic.Id == Id &&
				(m_matchBasic == null || ModifiedDate < matchBasic.ModifiedDate));
		}

		/// <summary>
		/// Invalidates the object and raise the appropriate PropertyChanged notifications.
		/// </summary> 
		/// <param name="matchBasic">The match basic.</param> 
		public override void Invalidate(MatchBasic matchBasic)
		{
			// Only the same match may be reloaded. A different Id would swap in another item under
			// this object's ContentReference.
			if (matchBasic == null || matchBasic.Id != Id)
			{
				throw new PresenterModelException("Cannot Invalidate PIMatch. Wrong matchBasic argument.");
			}

			// Setting MatchBasic raises its notifications. The derived parts are then nulled so
			// their getters fetch them again on next access.
			MatchBasic = matchBasic;
			MatchExtended = null;
			AnnotationList = null;
			DownloadFileList = null;
			AttachedFileList = null;
		}

		/// <summary>
		/// Sets the retrieval status of the match basic object to false
		/// </summary>
		/// <param name="isRetrieving">if set to <c>true</c> [is retrieving].</param>
		public override void SetIsRetrievingMatchBasic(bool isRetrieving)
		{
			m_isRetrievingMatchBasic = isRetrieving;
		}



		#endregion


		#region Data properties

		/// <summary>
		/// Gets or sets the match basic.
		/// It raises the appropriate PropertyChanged notifications if it is set.
		/// </summary>
		internal MatchBasic MatchBasic
		{
			get
			{
				return m_matchBasic;
			}
			set
			{
				// value must not be null, because its Ids are read right away to rebuild
				// ContentReference.
				m_matchBasic = value;
				ContentReference = new DCPReference(m_matchBasic.ContentPoolId, m_matchBasic.CollectionId, m_matchBasic.Id);
				RaisePropertyChanged("Id");
				RaisePropertyChanged("Name");
				RaisePropertyChanged("Description");
				RaisePropertyChanged("Thumbnail");
				RaisePropertyChanged("AnnotationCount");
				RaisePropertyChanged("CreatedDate");
				RaisePropertyChanged("ModifiedDate");
				RaisePropertyChanged("IsTrailer");
				RaisePropertyChanged("Trailer");
				RaisePropertyChanged("OverallVideoDuration");
				RaisePropertyChanged("TotalViewCount");
			}
		}

		/// <summary>
		/// Gets or sets this instance's MatchExtended.
		/// It sorts the KeywordList and raises the appropriate PropertyChanged notifications.
		/// </summary>
		/// <value>
		/// The match extended.
		/// </value>
		internal MatchExtended MatchExtended
		{
			get
			{
				if (GetMatchExtended())
				{
					return m_matchExtended;
				}
				return null;
			}
			set
			{
				m_matchExtended = value;

				// Keywords are kept sorted from the moment they are stored, so consumers never
				// need to sort again.
				if (m_matchExtended != null && m_matchExtended.KeywordList != null)
				{
					m_matchExtended.KeywordList.Sort();
				}

				RaisePropertyChanged("KeywordList");
				RaisePropertyChanged("IsKeywordListNull");
				RaisePropertyChanged("Signature");
				RaisePropertyChanged("State");
			}
		}

		#endregion


		#region Children Management

		/// <summary>
		/// Adds a scene to this instance, keeping the scenes sorted by id.
		/// </summary>
		/// <param name="item">The scene to add.</param>
		public override void AddChild(IPresenterItem item)
		{
			IPresenterItemScene piScene = item as IPresenterItemScene;
			if (piScene == null)
			{
				throw new PresenterModelException("PIMatch.AddChild: PIScene expected");
			}
			if (item.Parent != null)
			{
				throw new PresenterModelException("PIMatch.AddChild: item.Parent != null");
			}
			// Parent is set and the change handler attached before the scene is inserted.
			// Listeners notified by NotifyPresenterItemAdded then see a fully linked scene. A
			// scene that already has a parent is rejected, so it can belong to only one match.
			item.Parent = this;
			((INotifyPropertyChanged)item).PropertyChanged += new PropertyChangedEventHandler(Scene_PropertyChanged);

			// Keeps m_scenes ordered by Id. The scan starts at the end and inserts just after the
			// last scene whose Id is smaller. A new scene therefore lands before any scenes with
			// an equal Id. Example: Ids [2,5,5,9]; adding 5 stops at the 2 (index 0) and inserts
			// at index 1, giving [2,5new,5,5,9]. An empty list, or no smaller Id, inserts at 0.
			int insertIndex = 0;
			for (int i = m_scenes.Count - 1; i >= 0; i--)
			{
				IPresenterItemScene existingScene = m_scenes[i];
				if (((IPresenterItem)existingScene).Id < ((IPresenterItem)piScene).Id)
				{
					insertIndex = i + 1;
					break;
				}
			}
			// m_scenes and m_sections hold the same objects at the same indices. Every insert,
			// remove and move here updates both in the same order, so an index from one list is
			// valid in the other.
			m_scenes.Insert(insertIndex, piScene);
			m_sections.Insert(insertIndex, (IPresenterItemSection)piScene);
			NotifyPresenterItemAdded(item);
		}

		/// <summary>
		/// Inserts a scene at the given index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The scene to insert.</param>
		public override void InsertChild(int index, IPresenterItem item)
		{
			IPresenterItemScene piScene = item as IPresenterItemScene;
			if (piScene == null)
			{
				throw new PresenterModelException("PIMatch.InsertChild: PIScene expected");
			}
			if (item.Parent != null)
			{
				throw new PresenterModelException("PIMatch.InsertChild: item.Parent != null");
			}
			// Unlike AddChild, this trusts the caller's index and does not keep Id order. An index
			// outside 0..Count makes Insert throw after Parent and the handler are already set.
			item.Parent = this;
			((INotifyPropertyChanged)item).PropertyChanged += new PropertyChangedEventHandler(Scene_PropertyChanged);
			m_scenes.Insert(index, piScene);
			m_sections.Insert(index, (IPresenterItemSection)piScene);
			NotifyPresenterItemAdded(item);
		}

		/// <summary>
		/// Removes a scene from this instance.
		/// </summary>
		/// <param name="item">The scene to remove.</param>
		/// <returns><c>true</c> if the scene was removed; otherwise, <c>false</c>.</returns>
		public override bool RemoveChild(IPresenterItem item)
		{
			IPresenterItemScene piScene = item as IPresenterItemScene;
			if (piScene == null)
			{
				throw new PresenterModelException("PIMatch.RemoveChild: PIScene expected");
			}
			if (m_scenes == null)
			{
				throw new PresenterModelException("PIMatch.RemoveChild: m_scenes == null");
			}
			// The parent is cleared and the handler detached even when the scene is not in the
			// list. Only an actual removal raises a notification.
			item.Parent = null;
			((INotifyPropertyChanged)item).PropertyChanged -= new PropertyChangedEventHandler(Scene_PropertyChanged);
			// The index is taken before Remove, so the removal notification reports the position
			// the scene had.
			int index = m_scenes.IndexOf(piScene);
			bool removed = m_scenes.Remove(piScene);
			m_sections.Remove((IPresenterItemSection)piScene);
			if (removed)
			{
				NotifyPresenterItemRemoved(item, index);
			}
			return removed;
		}

		/// <summary>
		/// Moves a scene to a new index.
		/// </summary>
		/// <param name="item">The scene to move.</param>
		/// <param name="newIndex">The new index.</param>
		/// <returns><c>true</c></returns>
		public override bool MoveChild(IPresenterItem item, int newIndex)
		{
			IPresenterItemScene piScene = item as IPresenterItemScene;
			if (piScene == null)
			{
				throw new PresenterModelException("PIMatch.MoveChild: PIScene expected");
			}
			int oldIndex = m_scenes.IndexOf(piScene);
			if (oldIndex < 0)
			{
				throw new PresenterModelException("PIMatch.MoveChild: item not in list");
			}
			// newIndex is checked against the current Count. The scene is removed and reinserted,
			// so Count is the same afterwards and newIndex is a valid final position. Example:
			// with 4 scenes, moving index 0 to 3 puts it last.
			if (newIndex < 0 || newIndex >= m_scenes.Count)
			{
				throw new PresenterModelException("PIMatch.MoveChild: newIndex invalid");
			}
			// A move to the same index returns true without raising a moved notification.
			if (newIndex == oldIndex)
			{
				return true;
			}
			m_scenes.RemoveAt(oldIndex);
			m_sections.RemoveAt(oldIndex);
			m_scenes.Insert(newIndex, piScene);
			m_sections.Insert(newIndex, (IPresenterItemSection)piScene);
			NotifyPresenterItemMoved(item, oldIndex, newIndex);
			return true;
		}

		/// <summary>
		/// Adds a child and updates the web service database. Not supported.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param>
		public override void AddChild(IPresenterItem item, bool updateDB)
		{
			throw new NotImplementedException("PIMatch.AddChild(DB)");
		}

		/// <summary>
		/// Removes a child and updates the web service database. Not supported.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param>
		public override bool RemoveChild(IPresenterItem item, bool updateDB)
		{
			throw new NotImplementedException("PIMatch.RemoveChild(DB)");
		}

		/// <summary>
		/// Moves a child and updates the web service database. Not supported.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="newIndex">The new index.</param>
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param>
		public override bool MoveChild(IPresenterItem item, int newIndex, bool updateDB)
		{
			throw new NotImplementedException("PIMatch.MoveChild(DB)");
		}

		/// <summary>
		/// Invalidates the cached data indicated by the flags.
		/// </summary>
		/// <param name="invalidateFlags">The invalidate flags.</param>
		public override void InvalidateData(PresenterItemInvalidateEnum invalidateFlags)
		{
			// Each flag drops one cached value. The next read refetches it. Flags not listed here
			// are ignored.
			if ((invalidateFlags & PresenterItemInvalidateEnum.IsFavorite) != 0)
			{
				m_isFavorite = null;
				RaisePropertyChanged("IsFavorite");
			}
			if ((invalidateFlags & PresenterItemInvalidateEnum.ExtendedInfo) != 0)
			{
				// Goes through the setter, so keyword and signature listeners are told the data is
				// gone.
				MatchExtended = null;
			}
			if ((invalidateFlags & PresenterItemInvalidateEnum.AudioCommentList) != 0)
			{
				m_audioCommentList = null;
				RaisePropertyChanged("AudioCommentList");
			}
		}

		/// <summary>
		/// Gets the perma link of this instance.
		/// </summary>
		public override string WebUrl
		{
			get
			{
				// The permalink builder is told whether the session server is a production server;
				// any server that is not a development URL counts as production.
				bool isProductionServer = !DefaultServer.IsDevelopmentUrl(PresenterContext.SessionManager.Server);
				return new PermaLinkBuilder(isProductionServer).BuildPermaLink(ContentReference);
			}
		}

		/// <summary>
		/// Gets the print url of this instance.
		/// </summary>
		public override string PrintUrl
		{
			get
			{
				string printUrl = new WebLinkBuilder(PresenterContext.SessionManager.Server).BuildPrintUrl(ContentReference);
				// When embedded, the print link depends on the public-access flag. Until that is
				// known, this returns null and starts the query. The HasPublicReadAccess setter
				// raises PrintUrl, so bound views read it again once the answer arrives.
				if (PresenterContext.IsEmbedded)
				{
					if (!m_hasPublicReadAccess.HasValue)
					{
						GetHasPublicReadAccess();
						return null;
					}
					if (!HasPublicReadAccess)
					{
						printUrl = printUrl + "&SLToken=" + PresenterContext.SessionManager.SecurityToken;
					}
				}
				return printUrl;
			}
		}

		#endregion


		#region Attibutes

		/// <summary>
		/// Gets the Id.
		/// </summary>
		public override long Id
		{
			get
			{
				// ContentReference comes first because it exists even before MatchBasic has
				// loaded.
				if (m_contentReference != null)
				{
					return m_contentReference.MatchId;
				}
				if (m_matchBasic != null)
				{
					return m_matchBasic.Id;
				}
				// ContentReference is still null but the PIMatch does not need one because it is direct access.
				// The id can be retrieved within the PIMatch, but it does not need to do so, because the PIScene
				// has been retrieved differently
				throw new PresenterModelException("PIMatch.Id: No data");
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets or sets the name.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public override string Name
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.Name;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.Name = value;
					RaisePropertyChanged("Name");
				}
				else
				{
					throw new PresenterModelException("PIMatch.Name.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		public override string Description
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.Description;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.Description = value;
					RaisePropertyChanged("Description");
				}
				else
				{
					throw new PresenterModelException("PIMatch.Description.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets or sets the thumbnail.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary>
		/// <value>
		/// The thumbnail.
		/// </value>
		public override string Thumbnail
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.Thumbnail;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.Thumbnail = value;
					RaisePropertyChanged("Thumbnail");
				}
				else
				{
					throw new PresenterModelException("PIMatch.Thumbnail.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets the creation date.
		/// </summary>
		public override DateTime CreatedDate
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.Date;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Gets or sets the modified date.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary>
		/// <value>
		/// The modified date.
		/// </value>
		public override DateTime ModifiedDate
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.ModifiedDate;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.ModifiedDate = value;
					RaisePropertyChanged("ModifiedDate");
				}
				else
				{
					throw new PresenterModelException("PIMatch.ModifiedDate.set: m_matchBasic==null");
				}
			}
		}

		/// <summary> 
		/// Gets the keyword list.
		/// </summary>
		/// <value>
		/// The keyword list.
		/// </value>
		public override KeywordList KeywordList
		{
			get
			{
				if (GetMatchExtended())
				{
					return m_matchExtended.KeywordList;
				}
				return null;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary> 
		/// Gets a value indicating whether [is keyword list null].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [is keyword list null]; otherwise, <c>false</c>.
		/// </value>
		public override bool IsKeywordListNull
		{
			get
			{
				return m_matchExtended == null;
			}
		}

		/// <summary>
		/// Gets the drawing document.
		/// </summary> 
		/// <value>The drawing document.</value> 
		public override IDocument DrawingDocument
		{
			get
			{
				return null;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has Drawing Document.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has Drawing Document; otherwise, <c>false</c>.
		/// </value>
		public override bool HasDrawingDocument
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the audio comment list.
		/// </summary>
		public override AudioCommentList AudioCommentList
		{
			get
			{
				if (m_scenes == null)
				{
					return null;
				}
				// Built once from the scenes' comments and cached until InvalidateData clears it.
				// Changes to the scenes afterwards do not show up here until then.
				if (m_audioCommentList == null)
				{
					m_audioCommentList = new AudioCommentList();
					foreach (IPresenterItemScene piScene in m_scenes)
					{
						IAnnotatableItem piAnnotatableItem = piScene as IAnnotatableItem;
						if (piAnnotatableItem != null && piAnnotatableItem.AudioCommentList != null)
						{
							foreach (AudioComment annotation in piAnnotatableItem.AudioCommentList)
							{
								if (annotation != null)
								{
									// With a single scene, each comment's NameOrDescription is
									// overwritten with the match name. The AudioComment objects
									// are changed themselves, not copied.
									if (m_scenes.Count == 1 && m_matchBasic != null)
									{
										// if this match has one scene only we use the match name/description instead
										annotation.NameOrDescription = m_matchBasic.Name;
									}
									m_audioCommentList.Add(annotation);
								}
							}
						}
					}
				}
				return m_audioCommentList;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets or sets the annotation count.
		/// It raises the appropriate PropertyChanged notification if it is set.
		/// </summary>
		/// <value>
		/// The annotation count.
		/// </value>
		public override int AnnotationCount
		{
			get
			{
				// A disabled feature reports 0 or null without any web request. The matching
				// getters below follow the same rule.
				if (!IsFeatureEnabled(Configuration.Annotations))
				{
					return 0;
				}

				if (GetMatchBasic())
				{
					return m_matchBasic.AnnotationCount;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.AnnotationCount = value;
					RaisePropertyChanged("AnnotationCount");
				}
				else
				{
					throw new PresenterModelException("PIMatch.AnnotationCount.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation list.
		/// It raises the appropriate PropertyChanged notification if it is set.
		/// </summary>
		/// <value>
		/// The annotation list.
		/// </value>
		public override TextualAnnotationList AnnotationList
		{
			get
			{
				if (!IsFeatureEnabled(Configuration.Annotations))
				{
					return null;
				}

				if (GetAnnotations())
				{
					return m_annotations;
				}
				else
				{
					return null;
				}
			}
			set
			{
				m_annotations = value;
				RaisePropertyChanged("AnnotationList");
			}
		}

		/// <summary>
		/// Adds an annotation to the local and or server list as indicated by the corresponding parameters.
		/// </summary> 
		/// <param name="annotation">The annotation.</param> 
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param> 
		public override void AddAnnotation(TextualAnnotation annotation, bool updateDB)
		{
			// With updateDB the server is called first. Its completion handler calls back with
			// updateDB false, and only then is the annotation added locally. The local path
			// requires m_annotations to be already loaded.
			if (updateDB)
			{
				AddAnnotationToDB(annotation);
			}
			else
			{
				m_annotations.Add(annotation);
				AnnotationCount++;
				RaisePropertyChanged("AnnotationList");
			}
		}

		/// <summary>
		/// Remove an annotation to the local and or server list as indicated by the corresponding parameters.
		/// </summary> 
		/// <param name="annotation">The annotation.</param> 
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param> 
		public override void RemoveAnnotation(TextualAnnotation annotation, bool updateDB)
		{
			// As with adding, the local list and AnnotationCount change only after the server
			// confirms.
			if (updateDB)
			{
				RemoveAnnotationFromDB(annotation);
			}
			else
			{
				// AnnotationCount is decremented even when Remove finds nothing. Count and list
				// stay in step only if the annotation was in the list.
				m_annotations.Remove(annotation);
				AnnotationCount--;
				RaisePropertyChanged("AnnotationList");
			}
		}

		/// <summary>
		/// Updates the annotation to the local and or server list as indicated by the corresponding parameters.
		/// </summary> 
		/// <param name="annotation">The annotation.</param> 
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param> 
		public override void UpdateAnnotation(TextualAnnotation annotation, bool updateDB)
		{
			if (updateDB)
			{
				UpdateAnnotationOnDB(annotation);
			}
			else
			{
				RaisePropertyChanged("AnnotationList");
			}
		}

		/// <summary>
		/// Gets or sets the signature.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary>
		/// <value>
		/// The signature.
		/// </value>
		public override AuthorSignature Signature
		{
			get
			{
				if (GetMatchExtended())
				{
					return m_matchExtended.Signature;
				}
				else
				{
					return null;
				}
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets the state of this instance.
		/// </summary>
		public override PresenterItemStateEnum State
		{
			get
			{
				// A match with no thumbnail, name or description, dated today and with zero
				// duration, counts as still being created. This check comes before all others, so
				// it wins even while data is being fetched.
				if (m_matchBasic != null &&
					string.IsNullOrEmpty(m_matchBasic.Thumbnail) &&
					string.IsNullOrEmpty(m_matchBasic.Name) &&
					string.IsNullOrEmpty(m_matchBasic.Description))
				{
					// the segment is empty for now, probably initializing app
					if (m_matchBasic.Date.Date == DateTime.Today &&
						m_matchBasic.OverallVideoDuration == 0)
					{
						return PresenterItemStateEnum.Creating;
					}
				}

				// Any fetch in flight gives Retrieving. That takes priority over Updating and
				// NoData.
				if (m_isRetrievingMatchBasic ||
					m_isRetrievingMatchExtended ||
					m_isRetrievingDownloadFileCount ||
					m_isRetrievingDownloadFiles ||
					m_isRetrievingAttachedFiles ||
					m_isRetrievingHasPublicReadAccess ||
					m_isRetrievingAnnotations ||
					m_isRetrievingUploadParams)
				{
					return PresenterItemStateEnum.Retrieving;
				}
				if (m_isUpdatingBaseInfo ||
					m_isUpdatingKeywordList)
				{
					return PresenterItemStateEnum.Updating;
				}
				// NoData means a part this configuration needs has not been fetched yet. Parts
				// whose feature flag is off are ignored. m_downloadFileCount uses -1 for "not
				// fetched".
				if (m_matchBasic == null ||
					m_matchExtended == null ||
					(IsFeatureEnabled(Configuration.Downloads) && m_downloadFileCount < 0) ||
                    (IsFeatureEnabled(Configuration.Downloads)
                    && m_downloadFiles == null) ||
					(IsFeatureEnabled(Configuration.Attachments) && m_attachedFiles == null) ||
					IsFeatureEnabled(Configuration.Annotations) && m_annotations == null)
				{
					return PresenterItemStateEnum.NoData;
				}
				return PresenterItemStateEnum.Valid;
			}
		}

		/// <summary>
		/// Indicates if the data is currently being updated.
		/// </summary>
		public override bool IsUpdatingData
		{
			get
			{
				return m_isAddingAnnotation ||
					m_isAddingAttachment ||
					m_isRemovingAnnotation ||
					m_isRemovingAttachment ||
					m_isUpdatingAnnotation ||
					m_isUpdatingBaseInfo ||
					m_isUpdatingIsFavorite ||
					m_isUpdatingIsPromoted ||
					m_isUpdatingKeywordList ||
					m_isUpdatingThumbnailPosition ||
					m_isUpdatingTotalViewCount;
			}
		}

		/// <summary>
		/// Updates the DB.
		/// </summary> 
		/// <param name="presenterItemPropertyEnumCombination"></param>
		public override void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
		{
			// Name and Description share one service call that sends both values. Setting either
			// flag sends both.
			if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.Name) != 0 ||
				(presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.Description) != 0)
			{
				UpdateBaseInfo();
			}
			if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.KeywordList) != 0)
			{
				UpdateKeywordList();
			}
			if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.IsFavorite) != 0)
			{
				// The favourite state is read from the local IsFavorite, so it must be set to the
				// wanted value before UpdateDB is called.
				if (IsFavorite)
				{
					AddToFavorites();
				}
				else
				{
					RemoveFromFavorites();
				}
			}
			if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.IsPromoted) != 0)
			{
				UpdateIsPromoted();
			}
			if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.TotalViewCount) != 0)
			{
				UpdateTotalViewCount();
			}
			// One item-updated notification is raised per call for any non-empty flag set. Flags
			// with no handler above still trigger it.
			if (presenterItemPropertyEnumCombination != PresenterItemPropertyEnum.None)
			{
				NotifyPresenterItemUpdated(this);
			}
		}

		/// <summary>
		/// Updates the DB for a given Hint.
		/// </summary> 
		/// <param name="presenterItemPropertyEnumCombination">The presenter item property enum combination.</param> 
		/// <param name="hint">The fast update hint</param> 
		public override void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint)
		{
			UpdateDB(presenterItemPropertyEnumCombination);
		}

		/// <summary>
		/// Adds the keyword.
		/// </summary> 
		/// <param name="keyword">The keyword.</param> 
		public override void AddKeyword(Keyword keyword)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Removes the keyword.
		/// </summary> 
		/// <param name="keyword">The keyword.</param> 
		public override void RemoveKeyword(Keyword keyword)
		{
			throw new NotImplementedException();
		}


		#endregion


		#region IPresenterItemCollection Members

		/// <summary>
		/// Gets or sets the owner collection list.
		/// </summary>
		public override ObservableCollection<IPresenterItemCollection> OwnerCollectionList
		{
			get
			{
				// Null while the owner list is being fetched. The setter's notification delivers
				// the list when it arrives.
				if (GetOwnerCollectionList())
				{
					return m_ownerCollectionList;
				}
				else
				{
					return null;
				}
			}
			protected set
			{
				m_ownerCollectionList = value;
				RaisePropertyChanged("OwnerCollectionList");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a container for a storyboard.
		/// </summary> 
		/// <value><c>true</c> if this instance is container for storyboard; otherwise, <c>false</c>.</value> 
		public override bool IsContainerForStoryboard
		{
			get
			{
				return false;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a trailer.
		/// </summary> 
		/// <value><c>true</c> if this instance is a trailer; otherwise, <c>false</c>.</value> 
		public override bool IsTrailer
		{
			get
			{
				// The trailer state comes from MatchBasic.HasTrailer. Until MatchBasic loads, this
				// reads false and starts the fetch.
				return GetMatchBasic() && m_matchBasic.HasTrailer;
			}
		}

		/// <summary>
		/// Gets or sets the video media clip identifier that is the currently associated trailer.
		/// It raises the appropriate PropertyChanged notifications.
		/// </summary> 
		/// <value>The trailer.</value> 
		public override string Trailer
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.Trailer;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					// IsTrailer is derived from the same data, so it is notified along with
					// Trailer.
					m_matchBasic.Trailer = value;
					RaisePropertyChanged("Trailer");
					RaisePropertyChanged("IsTrailer");
				}
				else
				{
					throw new PresenterModelException("PIMatch.Trailer.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets or sets the duration of the overall videos.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary> 
		/// <value>The duration of the overall video.</value> 
		public override long OverallVideoDuration
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.OverallVideoDuration;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.OverallVideoDuration = value;
					RaisePropertyChanged("OverallVideoDuration");
				}
				else
				{
					throw new PresenterModelException("PIMatch.OverallVideoDuration.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of views the match has had.
		/// It raises the appropriate PropertyChanged notification.
		/// </summary>
		/// <value>
		/// The number of views.
		/// </value>
		public override int TotalViewCount
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.TotalViewCount;
				}
				else
				{
					return 0;
				}
			}
			protected set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.TotalViewCount = value;
					RaisePropertyChanged("TotalViewCount");
				}
				else
				{
					throw new PresenterModelException("PIMatch.TotalViewCount.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [are all segment tags retrieved].
		/// </summary>
		public override bool AreAllSegmentKeywordsRetrieved
		{
			get
			{
				// Becomes true after either segment query succeeds. Until then each read may start
				// the keyword query.
				if (GetSegmentKeywordListWithIdList())
				{
					return true;
				}

				return false;
			}
			protected set
			{
				m_areAllSegmentKeywordsRetrieved = value;
				RaisePropertyChanged("AreAllSegmentKeywordsRetrieved");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="PIMatch"/> is a favorite.
		/// </summary>
		public override bool IsFavorite
		{
			get
			{
				// A user who is not logged in always reads false, and no favourite query is sent.
				if (!PresenterContext.SessionManager.IsUserLoggedIn)
				{
					return false;
				}

				if (GetIsFavorite())
				{
					// GetIsFavorite returns true only when m_isFavorite has a value, so .Value
					// cannot throw here.
					return m_isFavorite.Value;
				}
				else
				{
					return false;
				}
			}
			set
			{
				m_isFavorite = value;
				RaisePropertyChanged("IsFavorite");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has public read access.
		/// <remarks>This defines if the item is public or not</remarks>
		/// </summary>
		public override bool HasPublicReadAccess
		{
			get
			{
				if (GetHasPublicReadAccess() == true)
				{
					// GetHasPublicReadAccess returns true only when the value is known. Until then
					// this reads false.
					return m_hasPublicReadAccess.Value;
				}
				return false;
			}
			set
			{
				// PrintUrl is built from this value, so it is notified too.
				m_hasPublicReadAccess = value;
				RaisePropertyChanged("HasPublicReadAccess");
				// this affects the perma link
				RaisePropertyChanged("PrintUrl");
			}
		}

		/// <summary>
		/// Gets or sets the number of downloadable files associated with this instance
		/// </summary> 
		/// <value>The file count.</value> 
		public override int DownloadFileCount
		{
			get
			{
				// Downloads disabled: the count is 0 and no request is made.
				if (!IsFeatureEnabled(Configuration.Downloads))
				{
					return 0;
				}

				if (GetDownloadFileCount())
				{
					return m_downloadFileCount;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				m_downloadFileCount = value;
				RaisePropertyChanged("DownloadFileCount");
			}
		}

		/// <summary>
		/// Gets the list of downloadable files associated with this instance.
		/// </summary>
		public override ObservableCollection<DownloadFileInfo> DownloadFileList
		{
			get
			{
				if (!IsFeatureEnabled(Configuration.Downloads))
				{
					return null;
				}

				if (GetDownloadFiles())
				{
					return m_downloadFiles;
				}
				else
				{
					return null;
				}
			}
			set
			{
				m_downloadFiles = value;
				RaisePropertyChanged("DownloadFileList");
			}
		}

		/// <summary>
		/// Gets the number of attached files associated with this instance.
		/// </summary> 
		/// <value>The count.</value> 
		public override int AttachedFileCount
		{
			get
			{
				// The count comes from MatchBasic, not from the attachment list, so it can be
				// shown before the list is fetched.
				if (!IsFeatureEnabled(Configuration.Attachments))
				{
					return 0;
				}

				if (GetMatchBasic())
				{
					return m_matchBasic.AttachmentCount;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (m_matchBasic != null)
				{
					m_matchBasic.AttachmentCount = value;
					RaisePropertyChanged("AttachedFileCount");
				}
				else
				{
					throw new PresenterModelException("PIMatch.AttachedFileCount.set: m_matchBasic==null");
				}
			}
		}

		/// <summary>
		/// Gets the list of attached files associated with this instance.
		/// </summary>
		/// <value>The attached file list.</value> 
		public override ObservableCollection<DownloadFileInfo> AttachedFileList
		{
			get
			{
				if (!IsFeatureEnabled(Configuration.Attachments))
				{
					return null;
				}

				if (GetAttachedFiles())
				{
					return m_attachedFiles;
				}
				else
				{
					return null;
				}
			}
			set
			{
				m_attachedFiles = value;
				RaisePropertyChanged("AttachedFileList");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is retrieving collection list.
		/// </summary>
		public override bool IsRetrievingOwnerCollectionList
		{
			get
			{
				return m_isRetrievingOwnerCollectionList;
			}
			protected set
			{
				m_isRetrievingOwnerCollectionList = value;
				RaisePropertyChanged("IsRetrievingOwnerCollectionList");
			}
		}

		/// <summary>
		/// Adds an attachment to the local file list as indicated by the corresponding parameters and
		/// uploads the file
		/// </summary> 
		/// <param name="localFile">The local file info for the file to upload</param>
		public override void AddAttachedFile(FileInfo localFile)
		{
			// Attachment upload runs in three stages. First the upload parameters are fetched
			// once. Then the file goes to the media server. Then the stored file name is
			// registered through AddAttachedFileToDB. The local list and count change only after
			// that registration succeeds.
			if (GetUploadParams())
			{
				UploadFile(localFile);
			}
			else
			{
				// Parameters are still unknown or on their way, so the file waits here.
				// service_GetUploadParamsCompleted uploads it.
				m_pendingUploadFiles.Add(localFile);
			}
		}

		/// <summary>
		/// Adds an attachment to the local file list as indicated by the corresponding parameters.
		/// </summary>
		/// <param name="fileInfo">File information.</param>
		protected void AddAttachedFile(DownloadFileInfo fileInfo)
		{
			// An attachment list that has not been fetched yet is created here. Otherwise an add
			// confirmed by the server would be lost.
			if (m_attachedFiles == null)
			{
				m_attachedFiles = new ObservableCollection<DownloadFileInfo>();
			}
			m_attachedFiles.Add(fileInfo);
			// AttachedFileCount writes through to MatchBasic.AttachmentCount, so the count shown
			// by other views changes too. This throws if MatchBasic is not loaded.
			AttachedFileCount++;
			RaisePropertyChanged("AttachedFileList");
		}

		/// <summary>
		/// Removes an attachment from the local and or server list as indicated by the corresponding parameters.
		/// </summary> 
		/// <param name="fileInfo">file information.</param>
		/// <param name="updateDB">if set to <c>true</c> [update web service database].</param> 
		public override void RemoveAttachedFile(DownloadFileInfo fileInfo, bool updateDB)
		{
			// With updateDB, the local removal happens in service_DeleteAttachmentCompleted using
			// the fileInfo passed back as user state.
			if (updateDB)
			{
				RemoveAttachedFileFromDB(fileInfo);
			}
			else
			{
				m_attachedFiles.Remove(fileInfo);
				AttachedFileCount--;
				RaisePropertyChanged("AttachedFileList");
			}
		}

		/// <summary>
		/// Sets the thumbnail position. If the section is null, the thumbnail of the match will remain unchanged.
		/// </summary>
		/// <param name="section">The section.</param>
		/// <param name="videoPosition">The video position.</param>
		public override void SetThumbnailPosition(IPresenterItemSection section, long videoPosition)
		{
			if (section != null)
			{
				UpdateThumbnailPosition(section, videoPosition);
			}
		}

		#endregion


		#region IPresenterItemMatch Members

		/// <summary> 
		/// Gets the status information.
		/// </summary>
		/// <value>The status info list.</value> 
		public override ObservableCollection<IPresenterItemStatusInfo> StatusInfoList
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the job status.
		/// </summary>
		/// <value>The job status.</value> 
		public override IPresenterItemJobStatus JobStatus
		{
			get
			{
				return null;
			}
		}


		#endregion


		#region Scene Management

		/// <summary>
		/// Adds an existing scene to this instance
		/// </summary> 
		/// <param name="piScene">The piscene to add.</param> 
		public override void AddScene(IPresenterItemScene piScene)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds a new puzzle piece to the match, given the json information.
		/// </summary> 
		/// <param name="piScene">The piscene to add.</param> 
		/// <param name="videoMedia">The video media.</param> 
		/// <param name="videoMediaProperties"></param>
		public override void AddScene(IPresenterItemScene piScene, Uri videoMedia, MediaProperties videoMediaProperties)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Removes the scene.
		/// </summary> 
		/// <param name="piScene">The piscene to remove.</param> 
		public override void RemoveScene(IPresenterItemScene piScene)
		{
			throw new NotImplementedException();
		}

		#endregion


		#region PIMatchUpload

		/// <summary>
		/// Gets the overall total number of bytes occupied by all the scenes of the match.
		/// </summary> 
		/// <value>The overall size of the media in bytes.</value> 
		public override long OverallMediaSizeInBytes
		{
			get
			{
				if (GetMatchBasic())
				{
					return m_matchBasic.OverallMediaSizeInBytes;
				}
				else
				{
					return 0L;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this match has the default name ("Video " + match number) on the session.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has the default name; otherwise, <c>false</c>.
		/// </value>
		public override bool HasDefaultName
		{
			get
			{
				// built from web services, we do not need this one
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the tagging template reference.
		/// </summary> 
		/// <value>The tagging template reference.</value> 
		/// <exception cref="System.NotImplementedException"></exception> 
		public override DCPReference TaggingTemplateReference
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		/// <summary>
		/// Gets a value indicating whether this instance is retrieved.
		/// </summary> 
		/// <value><c>true</c> if this instance is retrieved; otherwise, <c>false</c>.</value> 
		public override bool IsRetrieved
		{
			get
			{
				return m_isRetrieved;
			}
			set
			{
				m_isRetrieved = value;
			}
		}

		#region Methods to query information

		/// <summary>
		/// Make web queries to retrieve the match basic if it has not been done yet.
		/// </summary> 
		/// <returns></returns>
		protected bool GetMatchBasic()
		{
			// Lazy fetch pattern shared by the Get* methods below. They return true only when the
			// value is already cached. Otherwise they start a single web request, or leave one
			// already running alone, and return false. The caller then gets a default value, and
			// the completion handler raises the change notifications.
			if (m_matchBasic != null)
			{
				return true;
			}
			if (m_isRetrievingMatchBasic)
			{
				return false;
			}
			// The flag is set before the request is issued. A getter that runs again before the
			// reply arrives then returns false instead of sending a duplicate request.
			m_isRetrievingMatchBasic = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetMatchInfoCompleted += service_GetMatchInfoCompleted;
			client.GetMatchInfoAsync(
				ContentReference.PoolId,
				ContentReference.CollectionId,
				ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get match info completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;Renmevik.Library.Base.MatchBasic&gt;"/> instance containing the event data.</param>
		private void service_GetMatchInfoCompleted(object sender, AsyncCompletedEventArgs<MatchBasic> e)
		{
			// On error the cached value stays null, but the in-flight flag is still cleared. The
			// next property read therefore issues a fresh request.
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				// Goes through the MatchBasic setter, so ContentReference is rebuilt and the bound
				// properties are notified.
				MatchBasic = e.Result;
			}
			m_isRetrievingMatchBasic = false;
			NotifyPresenterItemRetrieveCompleted(this, ex,
				"Id", "Name", "Description", "Thumbnail",
				"AnnotationCount", "CreatedDate", "ModifiedDate", "IsTrailer",
				"Trailer", "OverallVideoDuration", "TotalViewCount");
		}

		/// <summary>
		/// Make web queries to retrieve the match extended if it has not been done yet.
		/// </summary>
		protected bool GetMatchExtended()
		{
			if (m_matchExtended != null)
			{
				return true;
			}
			if (m_isRetrievingMatchExtended)
			{
				return false;
			}
			m_isRetrievingMatchExtended = true;
			IsRetrievingKeywordList = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetMatchExtendedInfoCompleted += service_GetMatchExtendedInfoCompleted;
			client.GetMatchExtendedInfoAsync(
				ContentReference.PoolId,
				ContentReference.CollectionId,
				ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get match extended info completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;Renmevik.Library.Base.MatchExtended&gt;"/> instance containing the event data.</param>
		private void service_GetMatchExtendedInfoCompleted(object sender, AsyncCompletedEventArgs<MatchExtended> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				// The MatchExtended setter sorts KeywordList before notifying. Assigning the field
				// directly would skip both.
				MatchExtended = e.Result;
			}
			m_isRetrievingMatchExtended = false;
			// Clears IsRetrievingKeywordList, which GetMatchExtended set alongside the fetch flag.
			IsRetrievingKeywordList = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemRetrieveCompleted(this, ex,
				"KeywordList", "IsKeywordListNull", "Signature", "State");
		}

		/// <summary>
		/// Make web queries to retrieve the download file count if it has not been done yet.
		/// </summary>
		/// <returns></returns>
		protected bool GetDownloadFileCount()
		{
			// The cache test is "0 or more", not non-null, because the field is an int with -1 as
			// the unfetched marker.
			if (m_downloadFileCount >= 0)
			{
				return true;
			}
			if (m_isRetrievingDownloadFileCount)
			{
				return false;
			}
			m_isRetrievingDownloadFileCount = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetHighQualityVideoFileCountCompleted += service_GetHighQualityVideoFileCountCompleted;
			client.GetHighQualityVideoFileCountAsync(
				ContentReference.CollectionId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get high quality video file count completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;System.Int32&gt;"/> instance containing the event data.</param>
		private void service_GetHighQualityVideoFileCountCompleted(object sender, AsyncCompletedEventArgs<int> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				DownloadFileCount = e.Result;
			}
			m_isRetrievingDownloadFileCount = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "DownloadFileCount");
		}

		/// <summary>
		/// Make web queries to retrieve the download files if it has not been done yet.
		/// </summary>
		protected bool GetDownloadFiles()
		{
			if (m_downloadFiles != null)
			{
				return true;
			}
			if (m_isRetrievingDownloadFiles)
			{
				return false;
			}
			m_isRetrievingDownloadFiles = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetHighQualityVideoFileListCompleted += service_GetHighQualityVideoFileListCompleted;
			client.GetHighQualityVideoFileListAsync(
				ContentReference.PoolId,
				ContentReference.CollectionId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get high quality video file list completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;Renmevik.Library.Base.DownloadFileInfo[]&gt;"/> instance containing the event data.</param>
		private void service_GetHighQualityVideoFileListCompleted(object sender, AsyncCompletedEventArgs<DownloadFileInfo[]> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				ObservableCollection<DownloadFileInfo> downloadFiles = new ObservableCollection<DownloadFileInfo>();
				// The array is copied into a new ObservableCollection and assigned through the
				// property, so binding sees one replacement and not many adds.
				foreach (DownloadFileInfo fileInfo in e.Result)
				{
					downloadFiles.Add(fileInfo);
				}
				DownloadFileList = downloadFiles;
			}
			m_isRetrievingDownloadFiles = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "DownloadFileList");
		}

		/// <summary>
		/// Make web queries to retrieve the attachments if it has not been already.
		/// </summary>
		protected bool GetAttachedFiles()
		{
			if (m_attachedFiles != null)
			{
				return true;
			}
			if (m_isRetrievingAttachedFiles)
			{
				return false;
			}
			m_isRetrievingAttachedFiles = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetAttachedFileListCompleted += service_GetAttachedFileListCompleted;
			client.GetAttachedFileListAsync(ContentReference.PoolId, ContentReference.CollectionId,
				ContentReference.MatchId, PresenterContext.SessionManager.SecurityToken, false);
			return false;
		}

		/// <summary>
		/// Handler for service get attached file list completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;Renmevik.Library.Base.DownloadFileInfo[]&gt;"/> instance containing the event data.</param>
		private void service_GetAttachedFileListCompleted(object sender, AsyncCompletedEventArgs<DownloadFileInfo[]> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				ObservableCollection<DownloadFileInfo> attachedFiles = new ObservableCollection<DownloadFileInfo>();
				foreach (DownloadFileInfo fileInfo in e.Result)
				{
					attachedFiles.Add(fileInfo);
				}
				AttachedFileList = attachedFiles;
			}
			m_isRetrievingAttachedFiles = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "AttachedFileList");
		}

		/// <summary>
		/// Make web queries to retrieve the has public read access if it has not been already.
		/// </summary>
		protected bool GetHasPublicReadAccess()
		{
			if (m_hasPublicReadAccess != null)
			{
				return true;
			}
			if (m_isRetrievingHasPublicReadAccess)
			{
				return false;
			}
			m_isRetrievingHasPublicReadAccess = true;
			WebServiceClient client = WebServiceClient.Create();
			client.HasPublicReadAccessRightsCompleted += service_HasPublicReadAccessRightsCompleted;
			client.HasPublicReadAccessRightsAsync(this.ContentReference, PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service has public read access rights completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;System.Boolean&gt;"/> instance containing the event data.</param>
		private void service_HasPublicReadAccessRightsCompleted(object sender, AsyncCompletedEventArgs<bool> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				HasPublicReadAccess = e.Result;
			}
			m_isRetrievingHasPublicReadAccess = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "HasPublicReadAccess");
		}

		/// <summary>
		/// Make web queries to retrieve IsFavorite.
		/// </summary>
		protected bool GetIsFavorite()
		{
			if (m_isFavorite != null)
			{
				return true;
			}
			if (m_isRetrievingIsFavorite)
			{
				return false;
			}
			m_isRetrievingIsFavorite = true;
			WebServiceClient client = WebServiceClient.Create();
			client.IsMatchFavoriteCompleted += service_IsMatchFavoriteCompleted;
			client.IsMatchFavoriteAsync(
				ContentReference.PoolId, ContentReference.CollectionId,
				ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for IsMatchFavorite service.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;System.Boolean&gt;"/> instance containing the event data.</param>
		private void service_IsMatchFavoriteCompleted(object sender, AsyncCompletedEventArgs<bool> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				IsFavorite = e.Result;
			}
			m_isRetrievingIsFavorite = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "IsFavorite");
		}

		/// <summary>
		/// Make web queries to retrieve GetAnnotations.
		/// </summary>
		protected bool GetAnnotations()
		{
			if (m_annotations != null)
			{
				return true;
			}
			if (m_isRetrievingAnnotations)
			{
				return false;
			}
			m_isRetrievingAnnotations = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetAnnotationListCompleted += service_GetAnnotationListCompleted;
			// The second argument passed with the match Id is 0.
			client.GetAnnotationListAsync(ContentReference.MatchId, 0,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get annotation list completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;Renmevik.Library.Base.TextualAnnotation[]&gt;"/> instance containing the event data.</param>
		private void service_GetAnnotationListCompleted(object sender, AsyncCompletedEventArgs<TextualAnnotation[]> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				TextualAnnotationList annotations = new TextualAnnotationList();
				foreach (TextualAnnotation annotation in e.Result)
				{
					annotations.Add(annotation);
				}
				AnnotationList = annotations;
			}
			m_isRetrievingAnnotations = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "AnnotationList");
		}

		/// <summary>
		/// Make web queries to retrieve the match upload params if it has not been done yet.
		/// </summary>
		/// <returns></returns>
		protected bool GetUploadParams()
		{
			if (m_uploadParams != null)
			{
				return true;
			}
			if (m_isRetrievingUploadParams)
			{
				return false;
			}
			m_isRetrievingUploadParams = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetUploadParamsCompleted += service_GetUploadParamsCompleted;
			client.GetUploadParamsAsync(
				ContentReference.CollectionId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get upload params completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;UploadParams&gt;"/> instance containing the event data.</param>
		private void service_GetUploadParamsCompleted(object sender, AsyncCompletedEventArgs<UploadParams> e)
		{
			// Runs when the upload parameters arrive. Files queued by AddAttachedFile while the
			// parameters were unknown are uploaded now. If the request fails, the queue is kept.
			// m_isRetrievingUploadParams is cleared either way, so the next AddAttachedFile call
			// queues its file and starts a new request; that request then uploads the whole queue.
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				m_uploadParams = e.Result;

				// Takes a snapshot and empties the queue before uploading, so each queued file is
				// submitted exactly once. UploadFile never adds to the queue once m_uploadParams
				// is set, so files added later go straight to UploadFile.
				List<FileInfo> pendingUploadFilesSave = new List<FileInfo>(m_pendingUploadFiles);
				m_pendingUploadFiles.Clear();
				foreach (FileInfo localFile in pendingUploadFilesSave)
				{
					UploadFile(localFile);
				}
			}
			m_isRetrievingUploadParams = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "UploadParams");
		}

		/// <summary>
		/// Make web queries to retrieve the collection owner list.
		/// </summary>
		protected bool GetOwnerCollectionList()
		{
			if (m_ownerCollectionList != null)
			{
				return true;
			}
			if (m_isRetrievingOwnerCollectionList)
			{
				return false;
			}
			// Goes through the property so the retrieving state is notified, unlike the other
			// fetch flags, which are set directly.
			IsRetrievingOwnerCollectionList = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetSourceCollectionListCompleted += service_GetSourceCollectionListCompleted;
			client.GetSourceCollectionListAsync(
				ContentReference.PoolId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}


		/// <summary>
		/// Handler for service get source collection list completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">The <see cref="Renmevik.Model.WebSession.AsyncCompletedEventArgs&lt;Renmevik.Library.Base.CollectionBasic[]&gt;"/> instance containing the event data.</param>
		private void service_GetSourceCollectionListCompleted(object sender, AsyncCompletedEventArgs<CollectionBasic[]> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			// The owner list is built only when a global cache is present. Without one, the list
			// stays null and retrieval is reported complete anyway.
			if (ex == null && CommonPresenterDataGlobalCache != null)
			{
				IEnumerable<IPresenterItemCollection> piCollections =
					CommonPresenterDataGlobalCache.UpdateOrCreatePresenterItemCollectionList(e.Result);
				ObservableCollection<IPresenterItemCollection> ownerCollectionList =
					new ObservableCollection<IPresenterItemCollection>();

				foreach (IPresenterItemCollection piCollection in piCollections)
				{
					ownerCollectionList.Add(piCollection);
				}
				OwnerCollectionList = ownerCollectionList;
			}
			// Cleared through the property even on error, so bound views leave the loading state.
			IsRetrievingOwnerCollectionList = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "OwnerCollectionList");
		}


		/// <summary>
		/// Make web queries to retrieve the tags for all the segments of this match if it has not been done yet.
		/// </summary>
		protected bool GetSegmentKeywordListWithIdList()
		{
			if (m_areAllSegmentKeywordsRetrieved)
			{
				return true;
			}
			if (m_isRetrievingSegmentKeywordListWithIdList)
			{
				return false;
			}
			m_isRetrievingSegmentKeywordListWithIdList = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetSegmentKeywordListWithIdListCompleted += service_GetSegmentKeywordListWithIdListCompleted;
			// Both segment queries are sent with true alongside the match Id.
			client.GetSegmentKeywordListWithIdListAsync(ContentReference.MatchId, true,
				 PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get segment keyword list with id list completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_GetSegmentKeywordListWithIdListCompleted(object sender, AsyncCompletedEventArgs<KeywordListWithId[]> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				KeywordListWithId[] segmentKeywordListWithIdList = e.Result;
				foreach (KeywordListWithId segmentKeywordList in segmentKeywordListWithIdList)
				{
					IPresenterItemSegment piSegment = PIHelper.FindSegment(segmentKeywordList.Id, this);
					// Ids with no matching segment, or with a segment that is not a PISegment, are
					// skipped. The flag is still set, so they are not asked for again.
					if (piSegment != null && piSegment is PISegment)
					{
						PISegment piSegmentAsPISegment = piSegment as PISegment;
						piSegmentAsPISegment.InternalKeywordList = segmentKeywordList.KeywordList;
					}
				}
				AreAllSegmentKeywordsRetrieved = true;
			}
			m_isRetrievingSegmentKeywordListWithIdList = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "AreAllSegmentKeywordsRetrieved");
		}

		/// <summary>
		/// Make web queries to retrieve the segment extended infos for all the segments of this match if it has not been done yet.
		/// </summary>
		protected bool GetSegmentExtendedList()
		{
			if (m_areAllSegmentExtendedRetrieved)
			{
				return true;
			}
			if (m_isRetrievingSegmentExtendedList)
			{
				return false;
			}
			m_isRetrievingSegmentExtendedList = true;
			WebServiceClient client = WebServiceClient.Create();
			client.GetSegmentExtendedInfoListCompleted += service_GetSegmentExtendedInfoListCompleted;
			client.GetSegmentExtendedInfoListAsync(ContentReference.MatchId, true,
				PresenterContext.SessionManager.SecurityToken);
			return false;
		}

		/// <summary>
		/// Handler for service get segment extended info list completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_GetSegmentExtendedInfoListCompleted(object sender, AsyncCompletedEventArgs<SegmentExtended[]> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				SegmentExtended[] segmentExtendedList = e.Result;
				foreach (SegmentExtended segmentExtended in segmentExtendedList)
				{
					IPresenterItemSegment piSegment = PIHelper.FindSegment(segmentExtended.Id, this);
					if (piSegment != null && piSegment is PISegment)
					{
						PISegment piSegmentAsPISegment = piSegment as PISegment;
						piSegmentAsPISegment.SegmentExtended = segmentExtended;
					}
				}
				// Also marks segment keywords as retrieved, so GetSegmentKeywordListWithIdList no
				// longer issues its own query after this one succeeds.
				m_areAllSegmentExtendedRetrieved = true;
				AreAllSegmentKeywordsRetrieved = true;
			}
			m_isRetrievingSegmentExtendedList = false;
			NotifyPresenterItemRetrieveCompleted(this, ex, "AreAllSegmentKeywordsRetrieved");
		}

		#endregion


		#region Methods to update information

		/// <summary>
		/// Updates the base info.
		/// </summary> 
		protected void UpdateBaseInfo()
		{
			if (m_matchBasic == null)
			{
				throw new PresenterModelException("PIMatch.UpdateBaseInfo: m_matchBasic == null");
			}
			WebServiceClient client = WebServiceClient.Create();
			client.ModifyMatchInfoCompleted += service_ModifyMatchInfoCompleted;
			client.ModifyMatchInfoAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				Name, Description);
			// The service call starts before the flag and freeze are set. Its completion handler
			// clears them, so the start must stay paired with exactly one handler.
			m_isUpdatingBaseInfo = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
		}

		/// <summary>
		/// Handler for service modify match info completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_ModifyMatchInfoCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// Each update handler unfreezes before anything else. The freeze taken by its start
			// method is then released even when the result is an error.
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			m_isUpdatingBaseInfo = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "Name", "Description");
		}

		/// <summary>
		/// Updates the keyword list.
		/// </summary> 
		protected void UpdateKeywordList()
		{
			WebServiceClient client = WebServiceClient.Create();
			client.ModifyMatchKeywordsCompleted += service_ModifyMatchKeywordsCompleted;
			client.ModifyMatchKeywordsAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				KeywordList);
			m_isUpdatingKeywordList = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesMatchKeywordFreeze);
		}

		/// <summary>
		/// Handler for service modify match keywords completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_ModifyMatchKeywordsCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesMatchKeywordFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			m_isUpdatingKeywordList = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "KeywordList");
		}

		/// <summary>
		/// Adds this instance to favorites.
		/// </summary>
		protected void AddToFavorites()
		{
			WebServiceClient client = WebServiceClient.Create();
			client.AddMatchToFavoriteCompleted += service_AddMatchToFavoriteCompleted;
			client.AddMatchToFavoriteAsync(ContentReference.PoolId,
				ContentReference.CollectionId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			m_isUpdatingIsFavorite = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
		}

		/// <summary>
		/// Handler for service add match to favorite completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_AddMatchToFavoriteCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			// The local favourite flag changes only on success. On failure it keeps whatever the
			// caller set before UpdateDB.
			if (ex == null)
			{
				IsFavorite = true;
			}
			m_isUpdatingIsFavorite = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "IsFavorite");
		}

		/// <summary>
		/// Removes this instance from favorites.
		/// </summary>
		protected void RemoveFromFavorites()
		{
			WebServiceClient client = WebServiceClient.Create();
			client.RemoveMatchFromFavoriteCompleted += service_RemoveMatchFromFavoriteCompleted;
			client.RemoveMatchFromFavoriteAsync(ContentReference.PoolId,
				ContentReference.CollectionId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			m_isUpdatingIsFavorite = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
		}

		/// <summary>
		/// Handler for service remove match from favorite completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_RemoveMatchFromFavoriteCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			m_isUpdatingIsFavorite = false;
			if (ex == null)
			{
				IsFavorite = false;
			}
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "IsFavorite");
		}

		/// <summary>
		/// Updates whether this instance is a promoted.
		/// </summary>
		protected void UpdateIsPromoted()
		{
			WebServiceClient client = WebServiceClient.Create();
			client.PromoteMatchCompleted += service_PromoteMatchCompleted;
			client.PromoteMatchAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				ContentReference.MatchId, IsPromoted);
			m_isUpdatingIsPromoted = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
		}

		/// <summary>
		/// Handler for service promote match completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_PromoteMatchCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			m_isUpdatingIsPromoted = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "IsPromoted");
		}

		/// <summary>
		/// Updates the number of views the match has had.
		/// </summary>
		protected void UpdateTotalViewCount()
		{
			// View-count and thumbnail updates take no freeze, unlike the other update calls.
			WebServiceClient client = WebServiceClient.Create();
			client.IncrementMatchViewCountCompleted += service_IncrementMatchViewCountCompleted;
			client.IncrementMatchViewCountAsync(ContentReference.PoolId,
				ContentReference.CollectionId, ContentReference.MatchId,
				PresenterContext.SessionManager.SecurityToken);
			m_isUpdatingTotalViewCount = true;
			RaisePropertyChanged("State");
		}

		/// <summary>
		/// Handler for service increment match view count completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_IncrementMatchViewCountCompleted(object sender, AsyncCompletedEventArgs e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			m_isUpdatingTotalViewCount = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "TotalViewCount");
		}

		/// <summary>
		/// Updates the thumbnail position.
		/// </summary>
		/// <param name="section">The section.</param>
		/// <param name="videoPosition">The video position.</param>
		protected void UpdateThumbnailPosition(IPresenterItemSection section, long videoPosition)
		{
			WebServiceClient client = WebServiceClient.Create();
			client.ModifyMatchThumbnailCompleted += service_ModifyMatchThumbnailCompleted;
			// section must not be null, because its SceneId is read here.
			client.ModifyMatchThumbnailAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				section.ContentReference.SceneId, videoPosition);
			m_isUpdatingThumbnailPosition = true;
			RaisePropertyChanged("State");
		}

		/// <summary>
		/// Handler for service modify match thumbnail completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_ModifyMatchThumbnailCompleted(object sender, AsyncCompletedEventArgs<string> e)
		{
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				// The server returns the new thumbnail URL, and it replaces Thumbnail through the
				// setter so bindings refresh.
				string url = e.Result;
				Thumbnail = url;
			}
			m_isUpdatingThumbnailPosition = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "Thumbnail");
		}

		#endregion


		#region Methods to manage annotations

		/// <summary>
		/// Adds the annotation to DB.
		/// </summary> 
		/// <param name="annotation">The annotation.</param> 
		protected void AddAnnotationToDB(TextualAnnotation annotation)
		{
			WebServiceClient client = WebServiceClient.Create();
			client.AddDocumentAnnotationCompleted += service_AddDocumentAnnotationCompleted;
			client.AddDocumentAnnotationAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				annotation, annotation);
			m_isAddingAnnotation = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesAddAnnotationFreeze);
		}

		/// <summary>
		/// Handler for service add document annotation completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_AddDocumentAnnotationCompleted(object sender, AsyncCompletedEventArgs<long> e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesAddAnnotationFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				// The annotation travels as user state, so the instance the caller passed gets the
				// server-assigned Id before it is added to the local list.
				long annotationId = e.Result;
				TextualAnnotation annotation = e.UserState as TextualAnnotation;
				annotation.Id = annotationId;
				// The time is stamped locally in UTC, not taken from the server reply.
				annotation.Signature.ModifiedDate = DateTime.UtcNow;
				AddAnnotation(annotation, false);
			}
			m_isAddingAnnotation = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "AnnotationList", "AnnotationCount");
		}

		/// <summary>
		/// Removes the annotation from DB.
		/// </summary> 
		/// <param name="annotation">The annotation.</param> 
		protected void RemoveAnnotationFromDB(TextualAnnotation annotation)
		{
			WebServiceClient client = WebServiceClient.Create();
			client.DeleteDocumentAnnotationCompleted += service_DeleteDocumentAnnotationCompleted;
			client.DeleteDocumentAnnotationAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				annotation.Id, annotation);
			m_isRemovingAnnotation = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesDeleteAnnotationFreeze);
		}

		/// <summary>
		/// Handler for service delete document annotation completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_DeleteDocumentAnnotationCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesDeleteAnnotationFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				// The same instance sent in RemoveAnnotationFromDB is removed locally. List
				// removal uses that reference or its equality.
				TextualAnnotation annotation = e.UserState as TextualAnnotation;
				RemoveAnnotation(annotation, false);
			}
			m_isRemovingAnnotation = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "AnnotationList", "AnnotationCount");
		}

		/// <summary>
		/// Updates the annotation on DB.
		/// </summary>
		/// <param name="annotation">The annotation.</param>
		protected void UpdateAnnotationOnDB(TextualAnnotation annotation)
		{
			WebServiceClient client = WebServiceClient.Create();
			client.EditDocumentAnnotationCompleted += service_EditDocumentAnnotationCompleted;
			client.EditDocumentAnnotationAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				annotation, annotation);
			m_isUpdatingAnnotation = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesEditAnnotationFreeze);
		}

		/// <summary>
		/// Handler for service edit document annotation completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_EditDocumentAnnotationCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesEditAnnotationFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				TextualAnnotation annotation = e.UserState as TextualAnnotation;
				UpdateAnnotation(annotation, false);
			}
			m_isUpdatingAnnotation = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "AnnotationList");
		}

		#endregion


		#region Methods to manage attachments

		/// <summary>
		/// Adds the attached file to DB.
		/// </summary> 
		/// <param name="filenameOnMediaServer">The filename on media server.</param> 
		/// <param name="originalFilename">The original filename.</param> 
		protected void AddAttachedFileToDB(string filenameOnMediaServer, string originalFilename)
		{
			WebServiceClient client = WebServiceClient.Create();
			client.AddAttachmentCompleted += service_AddAttachmentCompleted;
			client.AddAttachmentAsync(PresenterContext.EditionContextFactory.CreateMatchEditionContext(this), filenameOnMediaServer, originalFilename);
			m_isAddingAttachment = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesAddAttachmentFreeze);
		}

		/// <summary>
		/// Handler for service add attachment completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_AddAttachmentCompleted(object sender, AsyncCompletedEventArgs<DownloadFileInfo> e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesAddAttachmentFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				DownloadFileInfo fileInfo = e.Result;
				AddAttachedFile(fileInfo);
			}
			m_isAddingAttachment = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "AttachedFileList", "AttachedFileCount");
		}

		/// <summary>
		/// Removes the attached file from DB.
		/// </summary> 
		/// <param name="fileInfo">The file info.</param> 
		protected void RemoveAttachedFileFromDB(DownloadFileInfo fileInfo)
		{
			WebServiceClient client = WebServiceClient.Create();
			client.DeleteAttachmentCompleted += service_DeleteAttachmentCompleted;
			client.DeleteAttachmentAsync(
				PresenterContext.EditionContextFactory.CreateMatchEditionContext(this),
				fileInfo.DirectUrl, fileInfo.OriginalFilename, fileInfo);
			m_isRemovingAttachment = true;
			RaisePropertyChanged("State");
			PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesDeleteAttachmentFreeze);
		}

		/// <summary>
		/// Handler for service delete attachment completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		private void service_DeleteAttachmentCompleted(object sender, AsyncCompletedEventArgs e)
		{
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesDeleteAttachmentFreeze);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (ex == null)
			{
				DownloadFileInfo fileInfo = e.UserState as DownloadFileInfo;
				RemoveAttachedFile(fileInfo, false);
			}
			m_isRemovingAttachment = false;
			RaisePropertyChanged("State");
			NotifyPresenterItemUpdateCompleted(this, ex, "AttachedFileList", "AttachedFileCount");
		}

		/// <summary>
		/// Uploads a file to the server.
		/// </summary>
		/// <param name="localFile">The local file to upload</param>
		protected void UploadFile(FileInfo localFile)
		{
			// A null file, or missing upload parameters, makes this call do nothing. No freeze is
			// taken and nothing is queued.
			if (localFile != null && m_uploadParams != null)
			{
				IServiceHost serviceHost =
					new ServiceHost(PresenterContext.ErrorManager);
				serviceHost.UploadFileCompleted +=
					new UploadFileCompletedHandler(serviceHost_UploadFileCompleted);
				// Freezes only when the host accepted the upload. serviceHost_UploadFileCompleted
				// always unfreezes, so freezing a rejected upload would leave a freeze with no
				// matching unfreeze.
				bool submitted = serviceHost.UploadFile(localFile, m_uploadParams);
				if (!submitted)
				{
					return;
				}
				PresenterContext.FreezeManager.Freeze(FreezeContext.ServicesAddAttachmentFreeze);
			}
		}

		/// <summary>
		/// Handler for service host upload file completed.
		/// </summary> 
		/// <param name="sender">The sender.</param> 
		/// <param name="e">E.</param> 
		/// <param name="filenameOnMediaServer">The unique filename on media service.</param> 
		private void serviceHost_UploadFileCompleted(object sender, AsyncCompletedEventArgs e, string filenameOnMediaServer)
		{
			// Unfreezes first, so the error return below still releases the freeze taken in
			// UploadFile.
			PresenterContext.FreezeManager.Unfreeze(FreezeContext.ServicesAddAttachmentFreeze);
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if (ex != null)
			{
				ErrorHelper.ReportException(ex);
				return;
			}
			string originalFile = e.UserState as string;
			// Registers the attachment only when the media server returned a file name and the
			// original name came back as user state. If either is missing, no record is created.
			if (filenameOnMediaServer != null && originalFile != null)
			{
				AddAttachedFileToDB(filenameOnMediaServer, originalFile);
			}
		}

		#endregion

		private bool IsFeatureEnabled(Configuration feature)
		{
			// A flag counts as enabled when it shares any bit with the configuration. Testing a
			// combined value is true if any one of its features is enabled.
			return (m_configuration & feature) != 0;
		}

		#region Data member

		protected MatchBasic m_matchBasic;

		protected MatchExtended m_matchExtended;

		protected TextualAnnotationList m_annotations;

		/// <summary>
		/// -1 means not fetched yet. GetDownloadFileCount treats any value of 0 or more as cached,
		/// so 0 is a real count.
		/// </summary>
		protected int m_downloadFileCount = -1;

		protected ObservableCollection<DownloadFileInfo> m_downloadFiles;

		protected ObservableCollection<DownloadFileInfo> m_attachedFiles;

		protected ObservableCollection<IPresenterItemCollection> m_ownerCollectionList;

		/// <summary>
		/// Files waiting for upload parameters. Only AddAttachedFile(FileInfo) adds to this list,
		/// and only service_GetUploadParamsCompleted empties it.
		/// </summary>
		protected List<FileInfo> m_pendingUploadFiles = new List<FileInfo>();

		/// <summary>
		/// Null means not fetched yet. The getter uses this to tell "unknown" from "false".
		/// </summary>
		protected bool? m_hasPublicReadAccess;

		/// <summary>
		/// Null means not fetched. InvalidateData resets it to null to force a new query.
		/// </summary>
		protected bool? m_isFavorite;

		protected AudioCommentList m_audioCommentList;

		protected UploadParams m_uploadParams;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is retrieved.
		/// </summary> 
		/// <value><c>true</c> if this instance is retrieved; otherwise, <c>false</c>.</value> 
		protected bool m_isRetrieved = false;

		/// <summary>
		/// Set by either segment query. Once true, keyword queries stop.
		/// </summary>
		protected bool m_areAllSegmentKeywordsRetrieved = false;
		protected bool m_areAllSegmentExtendedRetrieved = false;

		/// <summary>
		/// In-flight flags, one per lazy fetch. Each is set by its Get* method and cleared by its
		/// handler whatever the result, so each kind of data has at most one request running.
		/// </summary>
		private bool m_isRetrievingMatchBasic = false;
		private bool m_isRetrievingMatchExtended = false;
		private bool m_isRetrievingDownloadFileCount = false;
		private bool m_isRetrievingDownloadFiles = false;
		private bool m_isRetrievingAttachedFiles = false;
		private bool m_isRetrievingHasPublicReadAccess = false;
		private bool m_isRetrievingIsFavorite = false;
		private bool m_isRetrievingAnnotations = false;
		private bool m_isRetrievingUploadParams = false;
		private bool m_isRetrievingOwnerCollectionList = false;
		private bool m_isRetrievingSegmentKeywordListWithIdList = false;
		private bool m_isRetrievingSegmentExtendedList = false;

		/// <summary>
		/// Update flags. Each is set when a write request is sent and cleared in its completion
		/// handler. State and IsUpdatingData read them.
		/// </summary>
		private bool m_isUpdatingBaseInfo = false;
		private bool m_isUpdatingKeywordList = false;
		private bool m_isUpdatingIsFavorite = false;
		private bool m_isUpdatingIsPromoted = false;
		private bool m_isUpdatingTotalViewCount = false;
		private bool m_isUpdatingThumbnailPosition = false;
		private bool m_isAddingAnnotation = false;
		private bool m_isRemovingAnnotation = false;
		private bool m_isUpdatingAnnotation = false;
		private bool m_isAddingAttachment = false;
		private bool m_isRemovingAttachment = false;

		#endregion
	}
}
