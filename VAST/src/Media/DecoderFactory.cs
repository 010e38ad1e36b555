/*
 * Creates a decoder for a media type. GSM input first tries a type loaded by reflection from the
 * VAST.Codec assembly. If that yields nothing, fails, or the codec is any other, the current
 * platform resolver builds the decoder.
 */
using VAST.Common;

namespace VAST.Media {
    public static class DecoderFactory {
        public static IDecoder Create(MediaType inputMediaType, MediaType desiredOutputMediaType = null) {
            IDecoder result = null;
            switch (inputMediaType.CodecId) {
                case Codec.GSM:
                {
                    try {
                        var assembly = System.Reflection.Assembly.Load("VAST.Codec");
                        var type = assembly.GetType("VAST.Codecs.GSM.Decoder");
                        if (type != null)
                            result = (IDecoder)System.Activator.CreateInstance(type, inputMediaType);
                    } catch { }
                    break;
                }
                default:
                    break;
            }
            if (result != null)
                return result;

            return Platform.Resolver.Current.CreateDecoder(inputMediaType, desiredOutputMediaType);
        }
    }
}
