using Renmevik.Library.Base;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// The user state of a match load: where to open the loaded match and how to play it.
    /// </summary>
    public class DCPReferenceAndPlayMode
    {
        public DCPReferenceAndPlayMode(DCPReference contentReference, PlayModeEnum playMode)
        {
            ContentReference = contentReference;
            PlayMode = playMode;
        }

        public DCPReference ContentReference { get; private set; }

        public PlayModeEnum PlayMode { get; private set; }
    }
}
