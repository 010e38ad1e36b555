/*
 * Passes encoder creation for the given input and output media types to the current platform
 * resolver.
 */
using VAST.Common;

namespace VAST.Media {
    public static class EncoderFactory {
        public static IEncoder Create(MediaType inputMediaType, MediaType outputMediaType) {
            return Platform.Resolver.Current.CreateEncoder(inputMediaType, outputMediaType);
        }
    }
}
