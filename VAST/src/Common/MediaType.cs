/*
 * Describes one media stream's format: content type, codec, timescale and bitrate, codec
 * configuration bytes, and separate video and audio fields. ProfileLevel and ReorderingQueueDepth
 * are computed on first read by passing CodecPrivateData to a codec-specific configuration parser,
 * and the result is cached in fields that start as sentinel values. The class offers full value
 * equality through Equals and the == and != operators, a looser ShallowEquals, and serialization
 * to and from "key=value&..." strings. It also builds codec strings for bucket aliases and snaps
 * measured framerates to standard ones.
 */
using System;
using System.Text;
using System.Collections.Generic;

#pragma warning disable 659,661 // Ignore warning 659: overrides Object.Equals(object o) but does not override Object.GetHashCode()
#pragma warning disable 660,661 // Ignore warning 660: defines operator == or operator != but does not override Object.Equals(object o)


namespace VAST.Common
{
    public class MediaType
    {
        /// <summary>
        /// Default Timescale given to every new instance, the same 100 ns unit that
        /// MediaTime.DefaultResolution uses.
        /// </summary>
        public static readonly Rational InternalTimescale = new Rational(1, 10000000);

        /// <summary>
        /// Candidates for GetWellKnownFramerate. The x/1001 entries are the NTSC-style rates, for
        /// example 30000/1001 ≈ 29.97.
        /// </summary>
        public static readonly Rational[] WellKnownFramerates = { new Rational(24000, 1001), 
                                                                  new Rational(24, 1), 
                                                                  new Rational(25, 1), 
                                                                  new Rational(30000, 1001), 
                                                                  new Rational(30, 1), 
                                                                  new Rational(48, 1), 
                                                                  new Rational(50, 1),
                                                                  new Rational(60000, 1001), 
                                                                  new Rational(60, 1), 
                                                                  new Rational(100, 1), 
                                                                  new Rational(120000, 1001), 
                                                                  new Rational(120, 1) };

        #region Constructors
        /// <summary>
        /// Framerate starts as a default Rational, which IsComplete tests with IsNull. ProfileLevel
        /// and ReorderingQueueDepth start unresolved, through their field initializers.
        /// </summary>
        public MediaType()
        {
            ContentType = ContentType.Unknown;
            CodecId = Codec.Unknown;
            Timescale = InternalTimescale;
            Metadata = new Dictionary<string, string>();
            PixelFormat = PixelFormat.None;
            Framerate = new Rational();
            PixelAspectRatio = new Rational(1);
            SampleFormat = SampleFormat.Unknown;
        }
        #endregion

        #region Properties
        public ContentType ContentType
        { get; set; }
        public Codec CodecId
        { get; set; }
        public int Bitrate
        { get; set; }
        public int FrameSize
        { get; set; }
        public long FrameDuration
        { get; set; }
        public Rational Timescale
        { get; set; }
        public bool Compressed
        { get; set; }
        public bool FixedSizeSamples
        { get; set; }
        /// <summary>
        /// long.MaxValue means not computed yet. The first read parses CodecPrivateData, caches the
        /// result and keeps 0 when there is no data, no parser for the codec, or a failed parse.
        /// Replacing CodecPrivateData later does not clear the cache, but assigning long.MaxValue
        /// makes the next read compute it again.
        /// </summary>
        public long ProfileLevel
        {
            get 
            {
                if (profileLevel == long.MaxValue) {
                    profileLevel = 0;
                    if (CodecPrivateData != null) {
                        switch (CodecId) 
                        {
                            case Codec.H261:
                            case Codec.H263:
                                break;
                            case Codec.MPEG2:
                                VAST.Codecs.Mpeg2.ConfigurationParser m2ConfigParser = new VAST.Codecs.Mpeg2.ConfigurationParser();
                                if (m2ConfigParser.Parse(CodecPrivateData)) {
                                    profileLevel = m2ConfigParser.ProfileLevel;
                                }
                                break;
                            case Codec.MPEG4:
                                VAST.Codecs.Mpeg4.ConfigurationParser m4ConfigParser = new VAST.Codecs.Mpeg4.ConfigurationParser();
                                if (m4ConfigParser.Parse(CodecPrivateData) >= 0) {
                                    profileLevel = m4ConfigParser.ProfileLevel;
                                }
                                break;
                            case Codec.H264:
                                VAST.Codecs.H264.ConfigurationParser avcConfigParser = new VAST.Codecs.H264.ConfigurationParser();
                                if (avcConfigParser.Parse(CodecPrivateData) >= 0) {
                                    profileLevel = avcConfigParser.ProfileLevel;
                                }
                                break;
                            case Codec.AAC:
                            case Codec.AAC_LATM:
                                // For AAC it takes the top five bits of the first configuration
                                // byte. For example, 0x12 & 0xF8 = 0x10, and 0x10 >> 3 gives 2.
                                profileLevel = (CodecPrivateData[0] & 0xF8) >> 3;
                                break;
                        }
                        
                    }
                }
                return profileLevel;
            }
            set {
                profileLevel = value;
            }
        }
        public byte[] CodecPrivateData
        { get; set; }
        /// <summary>
        /// Two lower-case hex digits per byte, so {0x01, 0xAB} gives "01ab". Null data gives an
        /// empty string.
        /// </summary>
        public string CodecPrivateDataString
        { 
            get {
                if (CodecPrivateData == null) {
                    return string.Empty;
                }
                StringBuilder s = new StringBuilder(CodecPrivateData.Length*2);
                foreach (byte b in CodecPrivateData) {
                    s.AppendFormat("{0:x2}", b);
                }
                return s.ToString();
            }
        }
        public Dictionary<string, string> Metadata
        { get; set; }

        // Video 
        public int Width
        { get; set; }
        public int Height
        { get; set; }
        public PixelFormat PixelFormat
        { get; set; }
        public Rational Framerate
        { get; set; }
        public Rational PixelAspectRatio 
        { get; set; }
        /// <summary>
        /// Any negative value means not computed yet. The first read asks the H.264 or H.265 parser
        /// and caches 0 for other codecs, missing data or a failed parse.
        /// </summary>
        public int ReorderingQueueDepth
        {
            get
            {
                if (reorderingQueueDepth < 0) {
                    reorderingQueueDepth = 0;
                    if (CodecPrivateData != null) {
                        switch (CodecId)
                        {
                            case Codec.H264:
                            {
                                VAST.Codecs.H264.ConfigurationParser configParser = new VAST.Codecs.H264.ConfigurationParser();
                                if (configParser.Parse(CodecPrivateData) >= 0) {
                                    reorderingQueueDepth = configParser.ReorderingQueueDepth;
                                }
                                break;
                            }
                            case Codec.H265:
                            {
                                VAST.Codecs.H265.ConfigurationParser configParser = new VAST.Codecs.H265.ConfigurationParser();
                                if (configParser.Parse(CodecPrivateData, 0, CodecPrivateData.Length) >= 0) {
                                    reorderingQueueDepth = configParser.ReorderingQueueDepth;
                                }
                                break;
                            }
                        }
                    }
                }
                return reorderingQueueDepth;
            }
            set {
                reorderingQueueDepth = value;
            }
        }

        // Audio
        public SampleFormat SampleFormat
        { get; set; }
        public int  SampleRate
        { get; set; }
        public int Channels
        { get; set; }
        public ulong ChannelLayout
        { get; set; }
        public int BitsPerSample
        { get; set; }
        #endregion

        /// <summary>
        /// Sentinel for ProfileLevel, which stays in place until its getter runs.
        /// </summary>
        private long profileLevel = long.MaxValue;
        /// <summary>
        /// Sentinel for ReorderingQueueDepth, which stays in place until its getter runs.
        /// </summary>
        private int reorderingQueueDepth = -1;

        #region Public methods
        /// <summary>
        /// Content type and codec are always required. Audio additionally needs a bitrate, sample
        /// rate and channel count, plus configuration bytes for AAC. Video needs a bitrate, size, a
        /// framerate and configuration bytes for any codec. Other content types pass once the two
        /// core fields are set.
        /// </summary>
        public bool IsComplete()
        {
            // Checking the presence of core parameters
            if (ContentType == ContentType.Unknown || CodecId == Codec.Unknown) {
                return false;
            }

            switch (ContentType)
            {
                case ContentType.Audio:
                    {
                        if (Bitrate == 0 || SampleRate == 0 || Channels == 0) {
                            return false;
                        }
                        if (CodecId == Codec.AAC || CodecId == Codec.AAC_LATM) {
                            if (CodecPrivateData == null) {
                                return false;
                            }
                        }
                        break;
                    }
                case ContentType.Video:
                    {
                        if (Bitrate == 0 || Width == 0 || Height == 0 || Framerate.IsNull()) {
                            return false;
                        }

                        if (CodecPrivateData == null) {
                            return false;
                        }
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Compares the common fields and the configuration bytes byte by byte, then the audio-only
        /// or video-only fields. Metadata, FrameSize, FrameDuration, Compressed, FixedSizeSamples,
        /// ProfileLevel and ReorderingQueueDepth are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            MediaType right = obj as MediaType;

            if ((object)right == null)
                return false;

            if (ContentType != right.ContentType)
                return false;

            if (CodecId != right.CodecId)
                return false;

            if (Bitrate != right.Bitrate)
                return false;

            if (Timescale != right.Timescale)
                return false;

            if (!IsPrivateDataEqual(right.CodecPrivateData))
                return false;

            switch (ContentType)
            {
                case ContentType.Audio:

                    if (SampleFormat != right.SampleFormat)
                        return false;

                    if (SampleRate != right.SampleRate)
                        return false;

                    if (Channels != right.Channels)
                        return false;

                    if (ChannelLayout != right.ChannelLayout)
                        return false;

                    if (BitsPerSample != right.BitsPerSample)
                        return false;
                    break;

                case ContentType.Video:
                    if (Width != right.Width)
                        return false;

                    if (Height != right.Height)
                        return false;

                    if (PixelFormat != right.PixelFormat)
                        return false;

                    if (Framerate != right.Framerate)
                        return false;

                    if (PixelAspectRatio != right.PixelAspectRatio)
                        return false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Compares only what decides whether streams are compatible, ignoring bitrate and
        /// configuration bytes. Reading ProfileLevel can trigger parsing on both instances. right
        /// must not be null.
        /// </summary>
        public bool ShallowEquals(MediaType right)
        {
            if (ContentType != right.ContentType)
                return false;

            if (CodecId != right.CodecId)
                return false;

            if (Timescale != right.Timescale)
                return false;

            if (ProfileLevel != right.ProfileLevel) 
                return false;

            switch (ContentType)
            {
                case ContentType.Audio:

                    if (SampleRate != right.SampleRate)
                        return false;

                    if (Channels != right.Channels)
                        return false;

                    break;

                case ContentType.Video:
                    if (Width != right.Width)
                        return false;

                    if (Height != right.Height)
                        return false;

                    break;
            }
            return true;
        }
        
        /// <summary>
        /// Uses the identity-based hash from object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Integer division turns a bitrate of 2,500,000 into "2500 kbps", for example "Video H264
        /// 2500 kbps 1920x1080 25.00 fps". Uncompressed streams show the pixel or sample format in
        /// place of the bitrate.
        /// </summary>
        public override string ToString()
        {
            switch (ContentType) {
                case ContentType.Audio:
                    if (CodecId == Codec.Uncompressed) {
                        return String.Format("{0} {1} {2} {3} Hz {4} ch", ContentType, CodecId, SampleFormat, SampleRate, Channels);
                        
                    }
                    return String.Format("{0} {1} {2} kbps {3} Hz {4} ch", ContentType, CodecId, Bitrate/1000, SampleRate, Channels);
                    
                case ContentType.Video:
                    if (CodecId == Codec.Uncompressed) {
                        return String.Format("{0} {1} {2} {3}x{4} {5:0.00} fps", ContentType, CodecId, PixelFormat, Width, Height, Framerate.ToDouble());
                    }
                    return String.Format("{0} {1} {2} kbps {3}x{4} {5:0.00} fps", ContentType, CodecId, Bitrate/1000, Width, Height, Framerate.ToDouble());
            }
            return String.Format("{0}", ContentType);
        }

        /// <summary>
        /// For H.264 it also adds the SPS and PPS in Base64, when both are found, and ProfileLevel
        /// as six hex digits. FromParameterString reads none of privateData, privateDataSdp or
        /// profileLevel back.
        /// </summary>
        public string ToParameterString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("contentType={0}&codecId={1}&bitrate={2}", ContentType, CodecId, Bitrate);

            if (CodecPrivateData != null) {
                sb.Append("&privateData=");
                sb.Append(CodecPrivateDataString);
                if (CodecId == Codec.H264) {
                    byte[] sps, pps;
                    VAST.Codecs.H264.ConfigurationParser.FindSpsPps(CodecPrivateData, out sps, out pps);
                    if (sps != null && pps != null) {
                        sb.Append("&privateDataSdp=");
                        sb.Append(Convert.ToBase64String(sps));
                        sb.Append(",");
                        sb.Append(Convert.ToBase64String(pps));
                    }

                    sb.Append("&profileLevel=");
                    sb.Append(ProfileLevel.ToString("X6"));
                }
            }

            switch (ContentType) {
                case ContentType.Video:
                    sb.AppendFormat("&width={0}&height={1}&framerate={2:0.00}", Width, Height, Framerate.ToDouble());
                    break;
                case ContentType.Audio:
                    sb.AppendFormat("&sampleRate={0}&channels={1}&bitsPerSample={2}", SampleRate, Channels, BitsPerSample);
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Keys it does not recognize, pieces that don't have exactly one '=', and values that fail
        /// to parse are skipped, so those fields keep the constructor defaults. Framerate comes
        /// back as a Rational built from the decimal text, for example "29.97".
        /// </summary>
        public static MediaType FromParameterString(string pars)
        {
            MediaType res = new MediaType();
            var mediaTypeParameters = pars.Split('&');

            foreach (var parameter in mediaTypeParameters) 
            {
                var param = parameter.Split('=');
                if (param.Length == 2) 
                {
                    switch (param[0]) 
                    {
                        case "contentType":
                            ContentType ctype;
                            if (Enum.TryParse<ContentType>(param[1], out ctype)) {
                                res.ContentType = ctype;
                            }
                            break;
                        case "codecId":
                            var codec = Codec.Unknown;
                            if (Enum.TryParse<Codec> (param[1], out codec)) {
                                res.CodecId = codec;
                            }
                            break;
                        case "sampleFormat":
                            var sfmt = SampleFormat.Unknown;
                            if (Enum.TryParse<SampleFormat>(param[1], out sfmt)) {
                                res.SampleFormat = sfmt;
                            }
                            break;
                        case "bitrate":
                            int i;
                            if (Int32.TryParse(param[1], out i)) {
                                res.Bitrate = i;
                            }
                            break;
                        case "width":
                            if (Int32.TryParse(param[1], out i)) {
                                res.Width = i;
                            }
                            break;
                        case "height":
                            if (Int32.TryParse(param[1], out i)) {
                                res.Height = i;
                            }
                            break;
                        case "sampleRate":
                            if (Int32.TryParse(param[1], out i)) {
                                res.SampleRate = i;
                            }
                            break;
                        case "channels":
                            if (Int32.TryParse(param[1], out i)) {
                                res.Channels = i;
                            }
                            break;
                        case "bitsPerSample":
                            if (Int32.TryParse(param[1], out i)) {
                                res.BitsPerSample = i;
                            }
                            break;
                        case "framerate":
                            double d;
                            if (double.TryParse(param[1], out d)) {
                                res.Framerate = new Rational(d);
                            }
                            break;
                    }
                }
            }
            return res;
        }
        
        // Used for Bucket Alias-es creation
        public string ToBucketMediaType()
        {
            // The result stays empty for codecs not listed and when the needed configuration bytes
            // are missing.
            string res = String.Empty;
            
            switch (CodecId)
            {
                case Codec.MP3:
                    res = "mp4a.40.34";
                    break;
                
                case Codec.AAC:
                case Codec.AAC_LATM:
                    if (this.CodecPrivateData != null) { // AAC Low Complexity (LC) Object Type
                        // The shift binds tighter than &, so this is (byte >> 3) & 0x1F, the same
                        // five bits ProfileLevel uses. A first byte of 0x12 gives "mp4a.40.2".
                        var objectType = this.CodecPrivateData[0] >> 3 & 0x1F;
                        res = String.Format("mp4a.40.{0}", objectType);
                    }
                    break;
                
                case Codec.H264:
                    if (this.CodecPrivateData != null)
                        res = String.Format("avc1.{0:X6}", this.ProfileLevel);
                    break;

                case Codec.H265:
                    if (this.CodecPrivateData != null) {
                        VAST.Codecs.H265.ConfigurationParser hevcConfigParser = new VAST.Codecs.H265.ConfigurationParser();
                        if (hevcConfigParser.Parse(this.CodecPrivateData, 0, this.CodecPrivateData.Length) >= 0) {
                            res = hevcConfigParser.ToBucketMediaType();
                        }
                    }
                    break;
            }
            return res;
        }
        #endregion

        // Helper Methods
        #region Operators
        public static bool operator == (MediaType left, MediaType right)
        {
            // Two nulls are equal and a single null is unequal. In all other cases the result of
            // Equals decides.
            if ((object)left == null && (object)right == null)
                return true;

            if ((object)left == null && (object)right != null || (object)left != null && (object)right == null)
                return false;

            return left.Equals(right);
        }

        public static bool operator != (MediaType left, MediaType right)
        {
            // Returns exactly the negation of ==, with the same null handling.
            if ((object)left == null && (object)right == null)
                return false;

            if ((object)left == null && (object)right != null || (object)left != null && (object)right == null)
                return true;

            return !(left.Equals(right));
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Copies the configuration bytes, the Rational values and the metadata entries instead of
        /// sharing them. Reading ProfileLevel and ReorderingQueueDepth here runs their lazy parsing
        /// on the source, and the copy receives the computed values.
        /// </summary>
        public MediaType Clone()
        {
            MediaType mt = new MediaType();

            mt.ContentType = ContentType;
            mt.CodecId = CodecId;
            mt.Bitrate = Bitrate;
            mt.FrameSize = FrameSize;
            mt.FrameDuration = FrameDuration;
            mt.Timescale = Timescale.Clone();
            mt.Compressed = Compressed;
            mt.FixedSizeSamples = FixedSizeSamples;
            mt.ProfileLevel = ProfileLevel;
            if (CodecPrivateData != null) {
                mt.CodecPrivateData = new byte[CodecPrivateData.Length];
                Array.Copy(CodecPrivateData, mt.CodecPrivateData, CodecPrivateData.Length);
            }


            mt.Width = Width;
            mt.Height = Height;
            mt.PixelFormat = PixelFormat;
            mt.Framerate = Framerate.Clone();
            mt.PixelAspectRatio = PixelAspectRatio.Clone();
            mt.ReorderingQueueDepth = ReorderingQueueDepth;

            mt.SampleFormat = SampleFormat;
            mt.SampleRate = SampleRate;
            mt.Channels = Channels;
            mt.ChannelLayout = ChannelLayout;
            mt.BitsPerSample = BitsPerSample;

            foreach (var kvp in Metadata) {
                mt.Metadata.Add (kvp.Key, kvp.Value);
            }

            return mt;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Two null arrays count as equal. Otherwise both arrays must be present with the same
        /// length and the same bytes.
        /// </summary>
        private bool IsPrivateDataEqual(byte[] codecPrivateData)
        {
            if (CodecPrivateData == null && codecPrivateData == null)
                return true;

            if (CodecPrivateData == null || codecPrivateData == null)
                return false;

            if (CodecPrivateData.Length != codecPrivateData.Length)
                return false;

            for (int i = 0; i < CodecPrivateData.Length; ++i) {

                if (CodecPrivateData[i] != codecPrivateData[i])
                    return false;
            }

            return true;
        }

        public static Rational GetWellKnownFramerate(Rational framerate)
        {
            return GetWellKnownFramerate(framerate.ToDouble());
        }

        /// <summary>
        /// A rate within 0.01 of an entry returns that shared Rational: 29.97 gives 30000/1001, but
        /// 24.0 gives 24/1 because 23.976 is 0.024 away. Otherwise a rate between 0.9 and 120.1
        /// that is within 0.1 of a whole number returns n/1, so 15.05 gives 15/1. Anything else
        /// returns a default Rational.
        /// </summary>
        public static Rational GetWellKnownFramerate(double framerateDouble)
        {
            for (int i = 0; i < WellKnownFramerates.Length; i++) {
                if (Math.Abs(framerateDouble - WellKnownFramerates[i].ToDouble()) <= 0.01) {
                    return WellKnownFramerates[i];
                }
            }
            // We don't recognize the framerate, but if it's integer return it as it is. 
            if (framerateDouble > 0.9 && framerateDouble < 120.1 && 
                Math.Abs(framerateDouble - Math.Round(framerateDouble)) < 0.1) {
                return new Rational((int)Math.Round(framerateDouble), 1);
            }
            return new Rational();
        }

        #endregion
    }
}
