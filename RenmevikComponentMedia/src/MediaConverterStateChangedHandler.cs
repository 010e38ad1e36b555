
/*
 * Event signatures for a converter's state change, with document and old and new states, and for
 * progress.
 */
namespace Renmevik.Component.Media
{
    public delegate void MediaConverterStateChangedHandler(IMediaConverter converter, IConversionDocument conversionDocument, MediaConverterState oldState, MediaConverterState newState);
    public delegate void MediaConverterProgressChangedHandler(IMediaConverter converter);
}
