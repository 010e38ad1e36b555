/*
 * Reads an MPEG-2 video sequence header from a byte array and exposes picture size, frame rate,
 * aspect ratio, bitrate, profile/level and field flags, plus a copy of the header bytes as codec
 * private data. Parse finds the header with the static start-code scanners and reads the fixed bit
 * fields through an EndianBinaryReader over the same PacketBuffer. It then walks the extension and
 * user-data start codes that follow, letting sequence, display and picture-coding extensions
 * refine those values. The scanners look for the 00 00 01 prefix in raw bytes and return offsets
 * into PacketBuffer.Buffer, which Parse uses to move the reader.
 */
using System;
using System.IO;
using VAST.Common;
using VAST.Platform;


namespace VAST.Codecs.Mpeg2
{
    /// <summary>
    /// Provides configuration parser for MPEG2 Video
    /// </summary>
    public class ConfigurationParser
    {
        /// <summary>
        /// Array given to the latest Parse call; it is the source that CodecPrivateData is copied
        /// from.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Initializes a new instance of the ConfigurationParser class
        /// </summary>
        public ConfigurationParser() { }

        #region Public Properties

        /// <summary>
        /// Get the video width
        /// </summary>
        public int Width { get; private set; }
        /// <summary>
        /// Get the video height
        /// </summary>
        public int Height { get; private set; }
        /// <summary>
        /// Get the frame rate
        /// </summary>
        public Rational FrameRate { get; private set; }
        /// <summary>
        /// Get the profile
        /// </summary>
        public int ProfileLevel { get; private set; }
        /// <summary>
        /// Get the aspect ratio
        /// </summary>
        public Rational AspectRatio { get; private set; }
        /// <summary>
        /// Get the approximate (average) bitrate
        /// </summary>
        public int Bitrate { get; private set; }

        /// <summary>
        /// Get if there are B frames or not
        /// </summary>
        public bool HaveBFrames { get; private set; }
        /// <summary>
        /// Get if the sequence is interlaced or not
        /// </summary>
        public bool IsInterlaced { get; private set; }
        /// <summary>
        /// Get if the top field is first or not
        /// </summary>
        public bool IsTopFieldFirst { get; private set; }

        /// <summary>
        /// Get CodecPrivateData
        /// </summary>
        public byte[] CodecPrivateData { get; private set; }

        #endregion

        /// <summary>
        /// Parse the MPEG2 sequence header
        /// </summary>
        /// <param name="buffer">MPEG2 buffer</param>
        public bool Parse(byte[] buffer)
        {
            data = buffer;

            // The scanners stop at ActualSize, so it is set to the buffer's full Size before
            // searching.
            PacketBuffer pb = Resolver.Current.CreatePacketBuffer(data);
            pb.ActualSize = pb.Size;
            // The search starts at the PacketBuffer's Position and returns the offset of the 00 00
            // 01 prefix, or -1 if no sequence header exists.
            int seqStart = FindSequenceHeader(pb);

            if (seqStart < 0)
                return false;

            using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(pb)))
            {
                // Moves the reader past the four start-code bytes, relative to its current
                // position, to the first header bit.
                reader.Seek(seqStart + 4, SeekOrigin.Current);
                Width = (int)reader.ReadBits(12);
                Height = (int)reader.ReadBits(12);

                // The aspect code is a 4-bit index; codes 2 to 4 set a display ratio, and any
                // other code leaves the factor at 1.
                int aspectRatioCode = (int)reader.ReadBits(4);
                Rational aspectRatioCode2 = new Rational(1);
                // Starts as height over width, so multiplying by the display ratio gives a
                // per-sample ratio. For example, 720x576 with code 2 gives 4/3 * 576/720 = 16/15.
                Rational displayAspectRatio = new Rational(Height, Width);
                switch (aspectRatioCode)
                {
                    case 2:
                        aspectRatioCode2 = new Rational(4, 3);
                        break;
                    case 3:
                        aspectRatioCode2 = new Rational(16, 9);
                        break;
                    case 4:
                        aspectRatioCode2 = new Rational(2.21);
                        break;
                }


                int frameRateCode = (int)reader.ReadBits(4);
                switch (frameRateCode)
                {
                    case 1:
                        FrameRate = new Rational(24000, 1001);
                        break;
                    case 2:
                        FrameRate = new Rational(24);
                        break;
                    case 3:
                        FrameRate = new Rational(25);
                        break;
                    case 4:
                        FrameRate = new Rational(30000, 1001);
                        break;
                    case 5:
                        FrameRate = new Rational(30);
                        break;
                    case 6:
                        FrameRate = new Rational(50);
                        break;
                    case 7:
                        FrameRate = new Rational(60000, 1001);
                        break;
                    case 8:
                        FrameRate = new Rational(60);
                        break;
                    // Code 0 and codes 9 to 15 have no table entry and fall back to 30 fps.
                    default:
                        FrameRate = new Rational(30);
                        break;
                }


                // These are only the low 18 bits, still in 400 bit/s units; the upper bits and the
                // scaling are applied later.
                Bitrate = (int)reader.ReadBits(18);
                // Puts the stream on a whole byte with no bit offset, because the start-code scan
                // works on byte positions.
                reader.BaseStream.Position++;
                reader.BaseStream.BitPosition = 0;

                StartCodes startCode = StartCodes.Picture;
                int extStart = 0;
                // Each pass finds the next start code at or after the reader's byte position; the
                // loop also ends when none remain, leaving extStart at -1.
                while ((extStart = FindAnyStartCode(pb, (int)reader.BaseStream.Position, ref startCode)) >= 0)
                {
                    // Any start code other than user data or an extension ends the header, and
                    // extStart keeps its offset for the size calculation below.
                    if (startCode != StartCodes.UserData && startCode != StartCodes.Extension)
                    {
                        break;
                    }

                    if (startCode == StartCodes.Extension)
                    {
                        reader.BaseStream.Position = extStart + 4;
                        // The first 4 bits after an extension start code name the kind of
                        // extension.
                        ExtensionStartCode extSc = (ExtensionStartCode)reader.ReadBits(4);

                        if (extSc == ExtensionStartCode.SequenceExtension)
                        {
                            ProfileLevel = (int)reader.ReadBits(8);
                            // The 7 bits between the profile/level byte and the bitrate extension
                            // are skipped.
                            reader.ReadBits(7);
                            int extBrate = (int)reader.ReadBits(12);
                            if (extBrate > 0)
                            {
                                // The extension supplies bits 18 to 29 of the bitrate. For
                                // example, extBrate 1 and low bits 0 give 262144 units.
                                Bitrate |= extBrate << 18;
                            }
                            // Skips 9 bits; the single bit that follows decides HaveBFrames.
                            reader.ReadBits(9);
                            bool is_progressive_sequence = reader.ReadBits(1) != 0;
                            if (!is_progressive_sequence)
                            {
                                // HaveBFrames is only ever set to true here and is never cleared.
                                HaveBFrames = true;
                            }

                            int frvN = (int)reader.ReadBits(2);
                            int frvD = (int)reader.ReadBits(5);
                            if (frvN != 0 || frvD != 0)
                            {
                                // The frame rate is scaled by (frvN+1)/(frvD+1). For example, 25
                                // fps with frvN=1 and frvD=2 becomes 50/3 fps. It only changes
                                // when either field is nonzero.
                                FrameRate = new Rational(
                                    FrameRate.Num * (frvN + 1),
                                    FrameRate.Den * (frvD + 1)
                                );
                            }
                        }
                        else if (extSc == ExtensionStartCode.SequenceDisplayExtension)
                        {
                            reader.ReadBits(3);
                            bool colour_description = reader.ReadBits(1) != 0;
                            if (colour_description)
                            {
                                reader.ReadBits(24);
                            }
                            // The first 14-bit field goes into Den and the second into Num, which
                            // keeps the height-over-width orientation of the default ratio.
                            displayAspectRatio.Den = (int)reader.ReadBits(14);
                            reader.ReadBits(1);
                            displayAspectRatio.Num = (int)reader.ReadBits(14);
                        }
                        else if (extSc == ExtensionStartCode.PictureCodingExtension)
                        {
                            // Skips 20 bits to reach the top-field-first flag, then skips 7 more
                            // to reach the bit that decides IsInterlaced.
                            reader.SeekBits(20, SeekOrigin.Current);
                            IsTopFieldFirst = reader.ReadBits(1) != 0;
                            reader.SeekBits(7, SeekOrigin.Current);
                            IsInterlaced = reader.ReadBits(1) == 0;
                        }
                    }

                    // Restarts the next scan just past this start code so that the loop always
                    // moves forward; without this, a user-data code would be found again and
                    // again.
                    reader.BaseStream.Position = extStart + 4;
                    reader.BaseStream.BitPosition = 0;
                }

                // Converts the combined field from 400 bit/s units. For example, 25000 becomes
                // 10,000,000 bit/s.
                Bitrate *= 400;
                AspectRatio = aspectRatioCode2 * displayAspectRatio;

                int size = 0;
                // When the loop broke on a later start code, the private data covers the sequence
                // header and its extensions and user data up to that code; otherwise it runs to
                // the end of the buffer.
                if (extStart >= 0)
                {
                    size = extStart - seqStart;
                }
                else
                {
                    size = pb.ActualSize - seqStart;
                }

                // A zero size leaves CodecPrivateData unchanged.
                if (size > 0)
                {
                    CodecPrivateData = new byte[size];
                    Array.Copy(data, seqStart, CodecPrivateData, 0, size);
                }
            }

            return true;
        }

        /// <summary>
        /// Finds sequence header from buffer
        /// </summary>
        /// <param name="buffer">the buffer to look in</param>
        public static int FindSequenceHeader(PacketBuffer buffer)
        {
            // The range is a single code, so only sequence headers match.
            return findStartCode(buffer, StartCodes.SequenceHeader, StartCodes.SequenceHeader);
        }

        /// <summary>
        /// Finds I-frame from buffer
        /// </summary>
        /// <param name="buffer">the buffer to look in</param>
        public static int FindPictureHeader(PacketBuffer buffer)
        {
            // Matches the first picture start code at or after the buffer's Position, whatever the
            // picture type.
            return findStartCode(buffer, StartCodes.Picture, StartCodes.Picture);
        }

        /// <summary>
        /// Finds attached slice header from buffer
        /// </summary>
        /// <param name="buffer">the buffer to look in</param>
        public static int FindSliceHeader(PacketBuffer buffer)
        {
            // Accepts any start code in the inclusive slice range.
            return findStartCode(buffer, StartCodes.SliceStart, StartCodes.SliceEnd);
        }

        /// <summary>
        /// Finds user data from buffer
        /// </summary>
        /// <param name="buffer">the buffer to look in</param>
        public static int FindUserData(PacketBuffer buffer)
        {
            return findStartCode(buffer, StartCodes.UserData, StartCodes.UserData);
        }

        /// <summary>
        /// Finds any start code from buffer
        /// </summary>
        /// <param name="buffer">the buffer to look in</param>
        public static int FindAnyStartCode(PacketBuffer buffer, int offset, ref StartCodes startCode)
        {
            // Unlike findStartCode, this begins at the given offset instead of buffer.Position,
            // and it accepts any start code value.
            int i = offset;
            // The bound keeps all four bytes of a candidate start code inside ActualSize.
            while (i + 3 < buffer.ActualSize)
            {
                if (buffer.Buffer[i] != 0)
                {
                    i++;
                    continue;
                }

                // If the second byte is nonzero, no prefix can begin at i or i+1, so both are
                // skipped.
                if (buffer.Buffer[i + 1] != 0)
                {
                    i += 2;
                    continue;
                }

                if (buffer.Buffer[i + 2] == 1)
                {
                    startCode = (StartCodes)buffer.Buffer[i + 3];
                    return i;
                }
                else if (buffer.Buffer[i + 2] == 0)
                {
                    i += 1;
                    continue;
                }
                else
                {
                    // The third byte is above 1, so none of the three bytes can begin a prefix.
                    i += 3;
                    continue;
                }
            }

            // On failure startCode keeps the value the caller passed in.
            return -1;
        }

        #region Implementation

        private static int findStartCode(PacketBuffer buffer, StartCodes startCodeFrom, StartCodes startCodeTo)
        {
            // The search begins at the buffer's own Position, so callers can resume from a later
            // point by moving it.
            int i = buffer.Position;
            while (i + 3 < buffer.ActualSize)
            {
                if (buffer.Buffer[i] != 0)
                {
                    i++;
                    continue;
                }
                if (buffer.Buffer[i + 1] != 0)
                {
                    i += 2;
                    continue;
                }
                if (buffer.Buffer[i + 2] == 1)
                {
                    StartCodes sc = (StartCodes)buffer.Buffer[i + 3];
                    if (sc >= startCodeFrom && sc <= startCodeTo)
                    {
                        break;
                    }
                    else
                    {
                        // A start code outside the range is skipped whole, and the scan goes on
                        // after its four bytes.
                        i += 4;
                        continue;
                    }
                }
                else if (buffer.Buffer[i + 2] == 0)
                {
                    i += 1;
                    continue;
                }
                else
                {
                    i += 3;
                    continue;
                }
            }

            // The loop only exits past the bound when nothing matched, so this turns that case
            // into -1.
            if (i < 0 || i + 3 >= buffer.ActualSize)
            {
                return -1;
            }

            return i;
        }
        #endregion
    }
}
