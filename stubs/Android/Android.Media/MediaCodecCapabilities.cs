// Stand-in for the Android host API (Android.Media.MediaCodecCapabilities): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum MediaCodecCapabilities { Formatyuv420planar = 19, Formatyuv420semiplanar = 21, Formatsurface = 2130708361, Formatyuv = 2135033992 }
