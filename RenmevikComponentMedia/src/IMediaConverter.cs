using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Converts the input of a conversion document into its output, reporting state and progress.
    /// </summary>
    public interface IMediaConverter : IDisposable
    {
        event MediaConverterStateChangedHandler StateChanged;
        event MediaConverterProgressChangedHandler ProgressChanged;
        void Start(IConversionDocument conversionDocument);
        void Cancel();
        void Reset();
        MediaConverterState State { get; }
        Progress Progress { get; }
        Exception Error { get; }
    }
}
