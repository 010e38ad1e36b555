/*
 * Lets the shared media converter base serve as an audio converter by handing it three audio
 * converters.
 */
namespace Renmevik.Component.MediaCore
{
    using Renmevik.Component.Media;

    /// <summary>
    /// Universal audio converter.
    /// </summary>
    public class UniversalAudioConverter : UniversalMediaConverter, IAudioConverter
    {
        /// <summary>
        /// Passes null as the fourth base argument, the slot the video converter fills with a
        /// composition file renderer.
        /// </summary>
        public UniversalAudioConverter(
            IAudioConverter audioConverter,
            IAudioConverter audioImporterOrCopier,
            IAudioConverter audioExporter)
            : base(
                audioConverter,
                audioImporterOrCopier,
                audioExporter,
                null)
        {
        }
    }
}
