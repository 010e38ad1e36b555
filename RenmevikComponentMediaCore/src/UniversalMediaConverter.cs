/*
 * Picks one of up to four wrapped converters for each conversion and passes Start, Cancel, Reset
 * and the State, Progress and Error reads through to it, so callers see a single converter. The
 * constructor collects the distinct non-null converters once, subscribes to their StateChanged and
 * ProgressChanged events and re-raises them with itself as sender. DisposeDerived unsubscribes
 * from and disposes that same set. While no conversion is selected, it reads as Ready with a fixed
 * empty progress and no error. Start requires the Ready state, so Reset must clear the selection
 * before the next Start.
 */
using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Media converter, which doesn't really do any work. It just chooses
    /// which other converter to use and delegates all the work to this
    /// converter
    /// </summary>
    public abstract class UniversalMediaConverter : DisposableObject, IMediaConverter
    {
        public UniversalMediaConverter(IMediaConverter mediaConverter,
                                       IMediaConverter mediaImporterOrCopier,
                                       IMediaConverter mediaExporter,
                                       IVideoConverter mediaCompositionFileRenderer)
        {
            // A converter passed in more than one role is added once, and a null one is not added
            // at all. Each distinct converter therefore gets one handler pair and one Dispose.
            AddConverter(mediaConverter);
            AddConverter(mediaImporterOrCopier);
            AddConverter(mediaExporter);
            AddConverter(mediaCompositionFileRenderer);

            m_mediaConverter = mediaConverter;
            m_mediaImporterOrCopier = mediaImporterOrCopier;
            m_mediaExporter = mediaExporter;
            m_mediaCompositionFileRenderer = mediaCompositionFileRenderer;

            // Events from every registered converter are forwarded, not only those from the
            // converter currently selected.
            foreach (IMediaConverter converter in m_uniqueMediaConverters)
            {
                converter.StateChanged += new MediaConverterStateChangedHandler(MediaConverter_StateChanged);
                converter.ProgressChanged += new MediaConverterProgressChangedHandler(MediaConverter_ProgressChanged);
            }
        }

        protected override void DisposeDerived()
        {
            Logger.LogInfo(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> UniversalMediaConverter.DisposeDerived");

            m_currentMediaConverter = null;

            foreach (IMediaConverter converter in m_uniqueMediaConverters)
            {
                converter.StateChanged -= new MediaConverterStateChangedHandler(MediaConverter_StateChanged);
                converter.ProgressChanged -= new MediaConverterProgressChangedHandler(MediaConverter_ProgressChanged);

                converter.Dispose();
            }

            m_mediaConverter = null;
            m_mediaImporterOrCopier = null;
            m_mediaExporter = null;
            m_mediaCompositionFileRenderer = null;
        }

        #region IMediaConverter Members

        public event MediaConverterStateChangedHandler StateChanged;

        public event MediaConverterProgressChangedHandler ProgressChanged;

        public void Start(IConversionDocument conversionDocument)
        {
            // State is Ready while nothing is selected. Once a converter is selected, this
            // reflects that converter's state, so a second Start before Reset throws unless that
            // converter reports Ready again.
            MediaConverterState currentState = State;
            if (currentState != MediaConverterState.Ready)
                throw new MediaComponentException("UniversalMediaConverter.Start: must be in Ready state");

            if (conversionDocument == null)
                throw new MediaComponentException("UniversalMediaConverter.Start: conversionDocument == null");

            // Exactly one input is required: either a file path or a drawing document, not both
            // and not neither.
            if (conversionDocument.InputPath == null && conversionDocument.InputDrawingDocument == null)
                throw new MediaComponentException("UniversalMediaConverter.Start: conversionDocument.InputPath == null && conversionDocument.InputDrawingDocument == null");

            if (conversionDocument.InputPath != null && conversionDocument.InputDrawingDocument != null)
                throw new MediaComponentException("UniversalMediaConverter.Start: conversionDocument.InputPath != null && conversionDocument.InputDrawingDocument != null");

            if (conversionDocument.OutputPath == null)
                throw new MediaComponentException("UniversalMediaConverter.Start: conversionDocument.OutputPath == null");

            // With an encoding profile, a drawing document goes to the composition renderer and a
            // path goes to the encoding converter. Without one, a drawing document still goes to
            // the renderer, an output equal to ConversionDocument.CameraRollUri goes to the
            // exporter, and anything else goes to the importer or copier.
            if (conversionDocument.EncodingProfile != null)
            {
                if (conversionDocument.InputDrawingDocument != null)
                {
                    Logger.LogInfo("UniversalMediaConverter.Start: doing composition rendering (with encoding profile)");

                    m_currentMediaConverter = m_mediaCompositionFileRenderer;
                }
                else
                {
                    Logger.LogInfo("UniversalMediaConverter.Start: doing encoding conversion");

                    m_currentMediaConverter = m_mediaConverter;
                }
            }
            else if (conversionDocument.InputDrawingDocument != null)
            {
                Logger.LogInfo("UniversalMediaConverter.Start: doing composition rendering (without encoding profile)");

                m_currentMediaConverter = m_mediaCompositionFileRenderer;
            }
            else if (conversionDocument.OutputPath == ConversionDocument.CameraRollUri)
            {
                Logger.LogInfo("UniversalMediaConverter.Start: doing export");

                m_currentMediaConverter = m_mediaExporter;
            }
            else
            {
                Logger.LogInfo("UniversalMediaConverter.Start: doing import/copy");

                m_currentMediaConverter = m_mediaImporterOrCopier;
            }

            // A role passed as null to the constructor leaves its field null, so choosing that
            // role fails here rather than on the call below, and State stays Ready.
            if (m_currentMediaConverter == null)
                throw new MediaComponentException("UniversalMediaConverter.Start: m_currentMediaConverter == null");

            m_currentMediaConverter.Start(conversionDocument);
        }

        /// <summary>
        /// Cancel the current conversion
        /// </summary>
        public void Cancel()
        {
            // Cancel is ignored when nothing is selected.
            if (m_currentMediaConverter != null)
                m_currentMediaConverter.Cancel();
        }

        /// <summary>
        /// Reset to the MediaConverterState.Ready state so that a new
        /// conversion can happen
        /// </summary>
        public void Reset()
        {
            // Resets the selected converter and drops it, so State returns to Ready. When nothing
            // is selected, this does nothing.
            if (m_currentMediaConverter != null)
            {
                m_currentMediaConverter.Reset();
                m_currentMediaConverter = null;
            }
        }

        public MediaConverterState State
        {
            get
            {
                if (m_currentMediaConverter == null)
                    return MediaConverterState.Ready;

                MediaConverterState currentState = m_currentMediaConverter.State;
                return currentState;
            }
        }
        /// <summary>
        /// This single instance is returned whenever no converter is selected.
        /// </summary>
        private Progress m_nullProgress = new Progress(0.0, 1.0);

        public Progress Progress
        {
            get
            {
                if (m_currentMediaConverter == null)
                    return m_nullProgress;

                Progress progress = m_currentMediaConverter.Progress;
                return progress;
            }
        }

        public Exception Error
        {
            get
            {
                if (m_currentMediaConverter == null)
                    return null;

                // Only the selected converter's error is reported. Reset clears the selection and,
                // with it, the error seen here.
                Exception error = m_currentMediaConverter.Error;
                return error;
            }
        }

        #endregion

        private void AddConverter(IMediaConverter converter)
        {
            if (converter == null)
                return;

            if (m_uniqueMediaConverters.Contains(converter))
                return;

            m_uniqueMediaConverters.Add(converter);
        }

        void MediaConverter_StateChanged(IMediaConverter converter, IConversionDocument conversionDocument, MediaConverterState oldState, MediaConverterState newState)
        {
            // The sender is replaced by this wrapper, while the document and both states pass
            // through unchanged.
            if (StateChanged != null)
                StateChanged(this, conversionDocument, oldState, newState);
        }

        void MediaConverter_ProgressChanged(IMediaConverter converter)
        {
            if (ProgressChanged != null)
                ProgressChanged(this);
        }

        private IMediaConverter m_mediaConverter;
        private IMediaConverter m_mediaImporterOrCopier;
        private IMediaConverter m_mediaExporter;
        private IVideoConverter m_mediaCompositionFileRenderer;

        private IMediaConverter m_currentMediaConverter;

        List<IMediaConverter> m_uniqueMediaConverters = new List<IMediaConverter>();
    }
}
