/*
 * Trims a video between two cue points by driving a media converter and turning its callbacks into
 * view-model events. Start asks the derived class for a conversion document and hands it to the
 * converter created in the constructor. Progress and state changes come back through converter
 * events and are queued to the dispatcher. There, a Finished state calls the derived OnFinish,
 * while Canceled and Failed reach listeners through the virtual OnCancel and OnFail hooks. Start
 * and Cancel use the converter, so they assume DisposeDerived has not yet run, since it nulls that
 * converter.
 */
using System;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.ViewModel.Media;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Base for trimmers: drives an IVideoConverter between CueIn and CueOut and turns its state
    /// changes into Finished, Canceled and Failed events on the dispatcher.
    /// </summary>
    public abstract class VideoTrimmerViewModel : DisposableViewModelBase, IVideoTrimmerViewModel
    {
        #region private variables

        /// <summary>
        /// Both command fields stay null until their property getters first run;
        /// InitCommandBindings reads them, so they exist once construction ends.
        /// </summary>
        private ICommand m_cancelCommand;
        private ICommand m_executeCommand;

        protected IVideoComponentFactory m_videoComponentFactory;
        protected IPresenterContext m_presenterContext;

        /// <summary>
        /// The converter belongs to this view model, and its two events are the only route by which
        /// trimming results come back.
        /// </summary>
        private IVideoConverter m_trimmer;
        private float m_conversionProgress;

        protected bool m_isActive;

        /// <summary>
        /// Cue points are stored as given, with no ordering check here; a derived trimmer copies
        /// them into its conversion document, so CueIn 2000 and CueOut 7000 give a span of 5000 in
        /// the same units.
        /// </summary>
        protected long m_cueIn;
        protected long m_cueOut;
        
        protected MediaProperties m_srcMediaProperties;

        private Exception m_lastError;

        #endregion

        #region constructors/destructors

        protected VideoTrimmerViewModel(IVideoComponentFactory videoComponentFactory, IPresenterContext presenterContext)
        {
            m_videoComponentFactory = videoComponentFactory;
            m_presenterContext = presenterContext;

            // The converter is created once per view model and its events are detached in
            // DisposeDerived.
            m_trimmer = videoComponentFactory.CreateVideoConverter();
            m_trimmer.StateChanged += Trimmer_StateChanged;
            m_trimmer.ProgressChanged += Trimmer_ProgressChanged;
            // Bindings use the lazily created commands, so the getters must not be reset
            // afterwards.
            InitCommandBindings();
        }
        #endregion

        #region Commands/Actions

        /// <summary>
        /// The RoutedCommand is owned by this type, and the same instance is returned on every read
        /// so that the local binding keeps matching it.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (m_cancelCommand == null)
                {
                    m_cancelCommand = new RoutedCommand("CancelCommand", typeof(VideoTrimmerViewModel));
                }
                return m_cancelCommand;
            }
        }

        private void Cancel_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Cancel();
            // Marking the event handled stops the routed command from travelling further up the
            // element tree.
            e.Handled = true;
        }

        private void Cancel_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // CanCancel is always true, so the command stays enabled; Cancel itself ignores calls
            // outside the Converting and Started states.
            e.CanExecute = this.CanCancel;
        }

        public ICommand StartCommand
        {
            get
            {
                if (m_executeCommand == null)
                {
                    m_executeCommand = new RoutedCommand("ExecuteCommand", typeof(VideoTrimmerViewModel));
                }
                return m_executeCommand;
            }
        }

        private void Start_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Start();
            e.Handled = true;
        }

        private void Start_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.CanStart;
        }

        /// <summary>
        /// Each routed command is paired with its execute and can-execute handlers on this view
        /// model, so both commands end in the public Start and Cancel methods.
        /// </summary>
        private void InitCommandBindings()
        {
            this.AddLocalCommandBinding(CancelCommand, Cancel_Execute, Cancel_CanExecute);
            this.AddLocalCommandBinding(StartCommand, Start_Execute, Start_CanExecute);
        }

        #endregion
        
        #region DisposableObject Members

        /// <summary>
        /// Unsubscribes before disposing the converter so no late callbacks reach a disposed view
        /// model.
        /// </summary>
        protected override void DisposeDerived()
        {
            if (m_trimmer != null)
            {
                m_trimmer.StateChanged -= Trimmer_StateChanged;
                m_trimmer.ProgressChanged -= Trimmer_ProgressChanged;
                m_trimmer.Dispose();
                m_trimmer = null;
            }
            if (m_videoComponentFactory != null)
            {
                // Clearing the shared references after disposing the converter leaves nothing for
                // later code here to reach through them.
                m_videoComponentFactory = null;
            }
            if (m_presenterContext != null)
            {
                m_presenterContext = null;
            }
        }

        #endregion

        #region IVideoTrimmerViewModel

        public virtual long CueIn
        {
            get
            {
                return m_cueIn;
            }
            set
            {
                m_cueIn = value;
            }
        }

        public virtual long CueOut
        {
            get
            {
                return m_cueOut;
            }
            set
            {
                m_cueOut = value;
            }
        }

        /// <summary>
        /// The base always allows starting; derived classes can override this to disable the start
        /// command.
        /// </summary>
        public virtual bool CanStart
        {
            get
            {
                return true;
            }
        }

        public bool CanCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// While converting or started, cancellation goes through the converter and Canceled is
        /// raised later from its state change. In any other state nothing happens.
        /// </summary>
        public void Cancel()
        {
            // For example, a converter that is already Finished or Failed is left as it is, and no
            // Canceled event follows.
            if (m_trimmer.State == MediaConverterState.Converting || m_trimmer.State == MediaConverterState.Started)
                m_trimmer.Cancel();
        }

        public event EventHandler Canceled;

        protected abstract string AssetURL
        {
            get;
        }

        /// <summary>
        /// Derived classes build the conversion document; the result arrives asynchronously through
        /// Trimmer_StateChanged.
        /// </summary>
        public virtual void Start()
        {
            var conversionDocument = CreateConversionDocument();
            // If CreateConversionDocument throws, the converter is never started and no state
            // event will arrive for this call.
            m_trimmer.Start(conversionDocument);
        }

        protected abstract IConversionDocument CreateConversionDocument();
        protected abstract void OnFinish(IConversionDocument conversionDocument);

        /// <summary>
        /// Converter callbacks may come from a worker thread, so the bound property is updated on
        /// the dispatcher.
        /// </summary>
        private void Trimmer_ProgressChanged(IMediaConverter converter)
        {
            // BeginInvoke queues the work and returns at once, so the converter's thread is not
            // held while the UI updates.
            ExtendedDispatcher.Dispatcher.BeginInvoke((Action)(() =>
            {
                System.Console.WriteLine("Progress=" + converter.Progress.Ratio.ToString());
                // The ratio is narrowed to float for binding; a quarter of the work done shows as
                // 0.25.
                ConversionProgress = (float)converter.Progress.Ratio;
            }));
        }

        /// <summary>
        /// Finished, Canceled and Failed are handled on the dispatcher; other states are only
        /// logged.
        /// </summary>
        private void Trimmer_StateChanged(IMediaConverter converter, IConversionDocument conversionDocument, MediaConverterState oldState, MediaConverterState newState)
        {
            ExtendedDispatcher.Dispatcher.BeginInvoke((Action)(() =>
            {
                System.Console.WriteLine("OldState=" + oldState.ToString());
                System.Console.WriteLine("NewState=" + newState.ToString());

                if (newState == MediaConverterState.Finished)
                {
                    // The document passed here is the one the converter reported, so the derived
                    // class sees the same input and output paths that were converted.
                    OnFinish(conversionDocument);
                }
                else if (newState == MediaConverterState.Canceled)
                {
                    OnCancel();
                }
                else if (newState == MediaConverterState.Failed)
                {
                    // The converter's Error is read when the queued action runs on the dispatcher,
                    // not when the state change fired.
                    OnFail(converter.Error);
                }
            }));
        }

        #endregion
        
        #region IMainViewModel Members

        public event EventHandler<IPresenterItem> Finished;
        public event EventHandler<Exception> Failed;

        /// <summary>
        /// Ratio of conversion done, as reported by the converter.
        /// </summary>
        public float ConversionProgress
        {
            get { return m_conversionProgress; }
            set
            {
                m_conversionProgress = value;
                RaisePropertyChanged("ConversionProgress");
            }
        }

        public virtual Exception LastError
        {
            get
            {
                return m_lastError;
            }
            protected set
            {
                m_lastError = value;
                RaisePropertyChanged("LastError");
            }
        }

        /// <summary>
        /// Only the flag is stored; the base class takes no other action on activation.
        /// </summary>
        public virtual void Activate(bool activate)
        {
            if (activate)
                m_isActive = true;
            else
                m_isActive = false;
        }

        public virtual bool IsActive
        {
            get { return m_isActive; }
        }

        #endregion

        protected virtual void OnCancel()
        {
            RaiseCancelEvent();
        }

        protected virtual void RaiseCancelEvent()
        {
            // The null check skips raising when no handler is attached; when called from the state
            // callback, handlers run on the dispatcher thread.
            if (Canceled != null)
                Canceled(this, new EventArgs());
        }

        protected virtual void OnFail(Exception error)
        {
            RaiseFailEvent(error);
        }

        protected virtual void RaiseFailEvent(Exception error)
        {
            if (Failed != null)
                Failed(this, error);
        }

        /// <summary>
        /// This class never calls RaiseFinishEvent itself; a derived OnFinish must raise it, or
        /// listeners never learn that trimming finished.
        /// </summary>
        protected virtual void RaiseFinishEvent(IPresenterItem presenterItem)
        {
            if (Finished != null)
                Finished(this, presenterItem);
        }
    }
}
