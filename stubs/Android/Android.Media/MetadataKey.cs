// Stand-in for the Android host API (Android.Media.MetadataKey): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum MetadataKey { Duration = 9, VideoWidth = 18, VideoHeight = 19, VideoRotation = 24, HasVideo = 17, HasAudio = 16, Mimetype = 12 }
