using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using System.ComponentModel;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// This class dispatches the notification events from a set of PresenterItems and thier extensions when they have changed.
    /// It handles notification events from models that have viemodels too.
    /// The PresenterItem and its viewmodel and extensions are registered through a list.
    /// The class handles combing the property changed names of the objects within the presentation item sets.
    /// </summary>
    public class PropertyChangedEventGatherDispatcher
    {

        /// <summary>
        /// Internal class of pi and view model to maintain an event handler for the property changing event on PresenterItems.
        /// </summary>
        private class PIViewModelHandler
        {

            /// <summary>
            /// The IPresenterItemViewModel that is handled.
            /// </summary>
            IPresenterItemViewModel m_piViewModel;
            /// <summary>
            /// The handler of the property changed event
            /// </summary>
            Action<object, string> m_propertyChanged;
            /// <summary>
            /// The merging of the IPresenterItemJobStatus property changed events with its container.
            /// </summary>
            const string COLLECTION_PROPERTY_MERGE_PREFIX = "Collection.";
            /// <summary>
            /// The merging of the IPresenterItemJobStatus property changed events with its container.
            /// </summary>
            const string JOBSTATUS_PROPERTY_MERGE_PREFIX = "JobStatus.";
            /// <summary>
            /// The merging of the DocumentViewModel property changed events with its view model.
            /// </summary>
            const string DOCVM_PROPERTY_MERGE_PREFIX = "DVM.";
            /// <summary>
            /// The merging of the SegmentViewModel property changed events with its view model.
            /// </summary>
            const string SEGVM_PROPERTY_MERGE_PREFIX = "SVM.";

            /// <summary>
            /// The job status for this .
            /// </summary>
            /// First JobStatus includes Status, ExportResults, ExportProgress and ExportRelatedInfo
            IPresenterItemJobStatus m_jobStatus;

            /// <summary>
            /// The collection this belongs to.
            /// </summary>          
            IPresenterItemCollection m_collection;

            /// <summary>
            /// Sets the PresenterItem view model to the presentation item.
            /// </summary>
            /// <param name="piVM"></param>
            public void SetPIViewModel(IPresenterItemViewModel piVM)
            {
                // Same-instance calls are a no-op, so no handler is removed and re-added twice.
                // Passing null detaches everything and leaves the handler with no job status or
                // collection.
                if (this.PIViewModel != piVM)
                {

                    // Unhooking must happen while PIViewModel still holds the old view model,
                    // because both methods read it to find what to detach from.
                    RegisterDocumentModelHandlers(false);
                    RegisterSegmentModelHandlers(false);

                    this.PIViewModel = piVM;
                    // We don't care about which model type does anything as
                    // this is not for internal state processing.
                    m_jobStatus = piVM != null && piVM is IPresenterItemMatchViewModel ? (piVM as IPresenterItemMatchViewModel).Match.JobStatus : null;
                    // Job status and collection are taken from the match only at this moment;
                    // later swaps are followed in OnHandleModelDocMatchChanged when the match
                    // raises "JobStatus" or "ParentCollection".
                    m_collection = piVM != null && piVM is IPresenterItemMatchViewModel ? (piVM as IPresenterItemMatchViewModel).Match.ParentCollection : null;

                    // Hooking runs after the new job status and collection are stored, so
                    // RegisterDocumentModelHandlers subscribes to those and not to the old ones.
                    RegisterDocumentModelHandlers(true);
                    RegisterSegmentModelHandlers(true);
                }
            }

            /// <summary>
            /// The PresenterItem view model.
            /// </summary>
            /// <remarks>
            /// This view model class can only be read from, not set from outside this class.
            /// </remarks>
            public IPresenterItemViewModel PIViewModel
            {
                get { return m_piViewModel; }
                private set { m_piViewModel = value; }
            }

            /// <summary>
            /// The handler for the property changed events.
            /// </summary>
            /// <remarks>
            /// This can be read from and set.
            /// </remarks>
            public Action<object, string> PropertyChanged
            {
                get { return m_propertyChanged; }
                set { m_propertyChanged = value; }
            }

            /// <summary>
            /// Registers the handlers for the document model.
            /// </summary>
            /// <param name="register"></param>
            void RegisterDocumentModelHandlers(bool register)
            {
                // A view model that is neither a match nor a segment view model gets no
                // subscriptions, so nothing is forwarded for it.
                var pivm = PIViewModel as IPresenterItemMatchViewModel;
                if( pivm != null )
                {
                    if( register )
                    {
                        pivm.PropertyChanged += OnHandleModelDocMatchChanged;
                        // The match is read again on unhook; if it was replaced after hooking, the
                        // old match keeps its subscription.
                        if( pivm.Match != null )
                            pivm.Match.PropertyChanged += OnHandleModelDocMatchChanged;
                    }
                    else
                    {
                        PIViewModel.PropertyChanged -= OnHandleModelDocMatchChanged;
                        if( pivm.Match != null )
                            pivm.Match.PropertyChanged -= OnHandleModelDocMatchChanged;
                    }

                    // Collection and job status are hooked only through the match path, so a
                    // segment view model never forwards "Collection." or "JobStatus." names.
                    RegisterCollectionHandler(register);
                    RegisterJobStatusHandler(register);
                }
            }

            /// <summary>
            /// Registers the handlers for the segment model.
            /// </summary>
            /// <param name="register"></param>
            void RegisterSegmentModelHandlers(bool register)
            {
                var svm = PIViewModel as IPresenterItemSegmentViewModel;
                if( svm != null )
                {
                    if( register )
                    {
                        svm.PropertyChanged += OnHandleModelDocSegmentChanged;
                        if( svm.Segment != null )
                            svm.Segment.PropertyChanged += OnHandleModelDocSegmentChanged;
                    }
                    else
                    {
                        svm.PropertyChanged -= OnHandleModelDocSegmentChanged;
                        if( svm.Segment != null )
                            svm.Segment.PropertyChanged -= OnHandleModelDocSegmentChanged;
                    }
                }
            }

            /// <summary>
            /// Registers the handlers for the job status.
            /// </summary>
            /// <param name="register"></param>
            void RegisterJobStatusHandler(bool register)
            {
                if( m_jobStatus != null )
                {
                    if( register )
                        m_jobStatus.PropertyChanged += OnHandleModelDocMatchChanged;
                    else
                        m_jobStatus.PropertyChanged -= OnHandleModelDocMatchChanged;
                }
            }

            /// <summary>
            /// Registers the handlers for the collection.
            /// </summary>
            /// <param name="register"></param>
            void RegisterCollectionHandler(bool register)
            {
                if( m_collection != null )
                {
                    if( register )
                        m_collection.PropertyChanged += OnHandleModelDocMatchChanged;
                    else
                        m_collection.PropertyChanged -= OnHandleModelDocMatchChanged;
                }
            }


            /// <summary>
            /// Handles the document model change event.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void OnHandleModelDocMatchChanged(object sender, PropertyChangedEventArgs e)
            {
                // The type tests run in this order, so a sender implementing more than one of
                // these interfaces is treated as the first match; a match's own names go out
                // without a prefix.
                if( sender is IPresenterItemMatch)
                {
                    // Note: the sender could be either the selected camera or the presentation item but we don't need to differentiate
                    //   since they are wired the same.

                    var pi = (IPresenterItemMatch)sender;
                    // The handler is moved to the new job status before the notice goes out, so a
                    // listener reacting to it already gets the new object's later changes.
                    if( e.PropertyName == "JobStatus" )
                    {
                        if( pi.JobStatus != m_jobStatus )
                        {
                            RegisterJobStatusHandler(false);
                            m_jobStatus = pi.JobStatus;
                            RegisterJobStatusHandler(true);
                        }
                    }

                    if( e.PropertyName == "ParentCollection" )
                    {
                        if( pi.ParentCollection != m_collection )
                        {
                            RegisterCollectionHandler(false);
                            m_collection = pi.ParentCollection;
                            RegisterCollectionHandler(true);
                        }
                    }

                    // Every forward passes PIViewModel as sender, never the raw model, because the
                    // outer dispatcher finds the index by comparing against PIViewModel.
                    if( PropertyChanged != null )
                        PropertyChanged(PIViewModel, e.PropertyName);

                }
                else if( sender is IPresenterItemCollection )
                {
                    // Prefixes keep same-named properties apart, e.g. a collection's "Count"
                    // arrives as "Collection.Count".
                    if( PropertyChanged != null )
                        PropertyChanged(PIViewModel, COLLECTION_PROPERTY_MERGE_PREFIX + e.PropertyName);
                }
                else if( sender is IPresenterItemJobStatus )
                {
                    if( PropertyChanged != null )
                        PropertyChanged(PIViewModel, JOBSTATUS_PROPERTY_MERGE_PREFIX + e.PropertyName);
                }
                else if( sender is IPresenterItemMatchViewModel )
                {
                    if( PropertyChanged != null )
                        PropertyChanged(PIViewModel, DOCVM_PROPERTY_MERGE_PREFIX + e.PropertyName);
                }
            }


            /// <summary>
            /// Handles the segment model change event.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void OnHandleModelDocSegmentChanged(object sender, PropertyChangedEventArgs e)
            {
                // A segment's own names go out without a prefix; its view model's get "SVM.".
                if( sender is IPresenterItemSegment )
                {
                    // Note: the sender could be either the selected camera or the presentation item but we don't need to differentiate
                    //   since they are wired the same.
                    var pi = (IPresenterItemSegment)sender;
                    if( PropertyChanged != null )
                        PropertyChanged(PIViewModel, e.PropertyName);
                }
                else if( sender is IPresenterItemSegmentViewModel )
                {
                    if( PropertyChanged != null )
                        PropertyChanged(PIViewModel, SEGVM_PROPERTY_MERGE_PREFIX + e.PropertyName);
                }
            }
        }

        #region Property Private Data

        /// <summary>
        /// The sources of IPresenterItem events to monitor.
        /// </summary>
        PIViewModelHandler[] m_registeredSources;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the event sources for this dispatcher.
        /// </summary>
        /// <param name="sources"></param>
        /// <param name="providedCount">If the count is already known, it can be given and the sources list will not be enumerated twice.</param>
        public void SetEventSources(IEnumerable<IPresenterItem> sources, int providedCount = -1)
        {
            if (m_registeredSources != null)
                ClearSources();

            // With the default -1 the sources are counted first; with zero, nothing is registered
            // and m_registeredSources stays null.
            if (providedCount < 0 && sources != null)
                providedCount = new List<IPresenterItem>(sources).Count;
            if (providedCount > 0)
            {
                m_registeredSources = new PIViewModelHandler[providedCount];
                int i = 0;
                // The sources are copied to a list before counting; items past providedCount are
                // ignored, and if there are fewer, the array is cut to the sources found.
                var li = new List<IPresenterItem>(sources);
                foreach (var pi in li)
                {
                    if (i == providedCount)
                        break;

                    // Each PIViewModelHandler is wired through its array slot.
                    m_registeredSources[i] = new PIViewModelHandler();
                    m_registeredSources[i].PropertyChanged += DoPropertyChanged;
                    // Items whose Extension is not an IPresenterItemViewModel keep their slot, so
                    // indexes still match positions in sources.
                    var pivm = pi.Extension as IPresenterItemViewModel;
                    if (pivm != null)
                    {
                        m_registeredSources[i].SetPIViewModel(pivm);
                    }
                    ++i;
                }
                Array.Resize(ref m_registeredSources, i);
            }
        }

        /// <summary>
        /// Clears the event sources for this dispatcher.
        /// </summary>
        public void ClearSources()
        {
            if( m_registeredSources != null )
            {
                for( int i = 0; i < m_registeredSources.Length; ++i )
                {
                    // Setting null unhooks all model, job status and collection subscriptions
                    // before the array is dropped.
                    m_registeredSources[i].SetPIViewModel(null);
                    m_registeredSources[i].PropertyChanged -= DoPropertyChanged;
                }
                m_registeredSources = null;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// The public event handler indexes.
        /// </summary>
        /// <remarks>
        /// This is an index into the source objects array.
        /// </remarks>
        public event Action<object, int, string> PropertyChanged;

        #endregion

        #region Private Event Handlers


        /// <summary>
        /// Handles thhe PropertyChanged event from an event source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyName"></param>
        void DoPropertyChanged(object sender, string propertyName)
        {
            // Find the index of the sender and call the public event handler with that index.
            if (PropertyChanged != null && m_registeredSources != null)
            {
                // Linear search by reference, so each event costs O(n) in the source count; if one
                // view model sits in two slots, the lower index wins.
                int index = -1;
                for (int i = 0; i < m_registeredSources.Length; ++i)
                {
                    if (m_registeredSources[i].PIViewModel == sender)
                    {
                        index = i;
                        break;
                    }
                }

                // Senders not in the current array, such as a stale handler after ClearSources,
                // are dropped.
                if (index != -1)
                    PropertyChanged(sender, index, propertyName);
            }
        }

        #endregion
    }
}
