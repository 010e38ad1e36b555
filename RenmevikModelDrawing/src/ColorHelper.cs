/*
 * Converts colours between three forms: Color, whose channels are data objects evaluated at a
 * DataTime; the plain double struct ColorDouble; and ColorByte. Brush helpers take the colour from
 * a SolidColorBrush, or from one of the two slots of a DashColorBrush, and evaluate it at a given
 * time. DoubleToByte and ByteToDouble share one scale factor for every step between doubles and
 * bytes. CreateBrush goes the other way and splits a packed integer colour into four converter
 * data objects.
 */
using System;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
    public struct ColorDouble
    {
        public double R;
        public double G;
        public double B;
        public double A;
        public ColorDouble(double r, double g, double b, double a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }

    public static class ColorHelper
    {
        /// <summary>
        /// Scale for both directions of the byte conversion: DoubleToByte maps 1.0 to
        /// floor(255.9999999) = 255 and 0.5 to floor(127.99999995) = 127, and ByteToDouble maps 255
        /// to about 0.9961 and 128 to about 0.5.
        /// </summary>
        private const double Factor255 = 255.9999999;

        /// <summary>
        /// True only when the attribute and its stroke exist and the stroke's alpha at the given
        /// time is above 0. A stroke that is not a SolidColorBrush evaluates to all zeros here, so
        /// it yields false.
        /// </summary>
        public static bool HasColor(LineAttribute lAt, DataTime time)
        {
            if (lAt != null && lAt.Stroke != null)
            {
                if (GetColorDouble(lAt.Stroke, time).A > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool HasColor(FillAttribute fAt, DataTime time)
        {
            if (fAt != null && fAt.FillBrush != null)
            {
                if (GetColorDouble(fAt.FillBrush, time).A > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null brush, or any brush other than a SolidColorBrush, yields false. For a solid brush
        /// the result is true as soon as one channel is not a DoubleConstData, and a null channel
        /// counts as not being one.
        /// </summary>
        public static bool IsDynamicSolidColorBrush(IBrush brush)
        {
            if (brush != null)
            {
                var scb = brush as SolidColorBrush;

                if (scb != null)
                {
                    var col = scb.Color;

                    if (col.R is DoubleConstData && col.G is DoubleConstData && col.B is DoubleConstData && col.A is DoubleConstData)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
                
            }
            return false;
        }

    

        /// <summary>
        /// Only a SolidColorBrush is evaluated; null or any other brush type gives all channels 0.
        /// </summary>
        public static ColorDouble GetColorDouble(IBrush brush, DataTime time)
        {
            var result = new ColorDouble();

            var scb = brush as SolidColorBrush;

            if (scb != null)
            {
                result = GetColorDouble(scb.Color, time);
            }
            return result;
        }


        /// <summary>
        /// Valid slot indices for the slot-based getters run from 0 to this count minus one; null
        /// or an unknown brush gives 0.
        /// </summary>
        public static int GetColorSlotCount(IBrush brush)
        {
            if (brush is SolidColorBrush)
            {
                return 1;
            }
            if (brush is DashColorBrush)
            {
                return 2;
            }
            return 0;
        }


        /// <summary>
        /// A solid brush ignores colorSlotIndex. For a dash brush, index 0 picks Color0 and index 1
        /// picks Color1; any other index, like any other brush type, returns all zeros.
        /// </summary>
        public static ColorDouble GetColorDouble(IBrush brush, int colorSlotIndex, DataTime time)
        {
            var result = new ColorDouble();

            var scb = brush as SolidColorBrush;

            if (scb != null)
            {
                result = GetColorDouble(scb.Color, time);
                return result;
            }

            var dcb = brush as DashColorBrush;

            if (dcb != null)
            {
                if (colorSlotIndex == 0)
                {
                    result = GetColorDouble(dcb.Color0, time);
                }
                else if (colorSlotIndex == 1)
                {
                    result = GetColorDouble(dcb.Color1, time);
                }
            }
            return result;
        }

        public static ColorByte GetColorByte(IBrush brush, int colorSlotIndex, DataTime time)
        {
            var cd = GetColorDouble(brush, colorSlotIndex, time);
            var cb = GetColorByte(cd);
            return cb;
        }

        public static ColorDouble GetColorDouble(Color color)
        {
            return GetColorDouble(color, DataTime.Zero);
        }

        /// <summary>
        /// A null channel stays at 0, so a colour with a null alpha counts as transparent for
        /// HasColor.
        /// </summary>
        public static ColorDouble GetColorDouble(Color color, DataTime time)
        {
            var c = new ColorDouble();

            if (color.R != null)
            {
                c.R = color.R.GetValue(time);
            }

            if (color.G != null)
            {
                c.G = color.G.GetValue(time);
            }

            if (color.B != null)
            {
                c.B = color.B.GetValue(time);
            }

            if (color.A != null)
            {
                c.A = color.A.GetValue(time);
            }

            return c;
        }

        public static Color GetColor(ColorDouble c)
        {
            var color = new Color(c.R, c.G, c.B, c.A);
            return color;
        }

        public static SolidColorBrush GetSolidColorBrush(ColorDouble c)
        {
            var co = GetColor(c);
            return new SolidColorBrush(co);
        }

        public static ColorByte GetColorByte(ColorDouble c)
        {
            var result = new ColorByte(
                DoubleToByte(c.R),
                DoubleToByte(c.G),
                DoubleToByte(c.B),
                DoubleToByte(c.A));
            return result;
        }

        public static ColorDouble GetColorDouble(ColorByte c)
        {
            var result = new ColorDouble(
                ByteToDouble(c.R),
                ByteToDouble(c.G),
                ByteToDouble(c.B),
                ByteToDouble(c.A));
            return result;
        }


        public static ColorByte GetColorByte(IBrush brush, DataTime time)
        {
            ColorByte result = new ColorByte();

            var scb = brush as SolidColorBrush;

            if (scb != null)
            {
                result = GetColorByte(scb.Color, time);
            }
            return result;
        }

        public static ColorByte GetColorByte(Color color, DataTime time)
        {
            var c = new ColorByte();

            if (color.R != null)
            {
                c.R = DoubleToByte(color.R.GetValue(time));
            }

            if (color.G != null)
            {
                c.G = DoubleToByte(color.G.GetValue(time));
            }

            if (color.B != null)
            {
                c.B = DoubleToByte(color.B.GetValue(time));
            }

            if (color.A != null)
            {
                c.A = DoubleToByte(color.A.GetValue(time));
            }

            return c;
        }

        public static Color GetColor(ColorByte c)
        {
            var color = new Color(
                ByteToDouble(c.R),
                ByteToDouble(c.G),
                ByteToDouble(c.B),
                ByteToDouble(c.A));
            return color;
        }

        public static SolidColorBrush GetSolidColorBrush(ColorByte c)
        {
            var co = GetColor(c);
            return new SolidColorBrush(co);
        }


        /// <summary>
        /// Channel indices follow packed ARGB order: byte 3 (bits 24 to 31) is alpha, then red,
        /// green and blue down to byte 0. For 0x80FF0000 the brush gives alpha about 0.5, red about
        /// 0.9961, and green and blue 0. The channels read intData each time they are evaluated.
        /// </summary>
        public static IBrush CreateBrush(IData<int> intData)
        {
            IData<double> a = new ColorChannelIntToDoubleConverterData(intData, 3);
            IData<double> r = new ColorChannelIntToDoubleConverterData(intData, 2);
            IData<double> g = new ColorChannelIntToDoubleConverterData(intData, 1);
            IData<double> b = new ColorChannelIntToDoubleConverterData(intData, 0);

            var c = new Color(r, g, b, a);

            var sb = new SolidColorBrush(c);
            return sb;
        }


        /// <summary>
        /// Inputs from 0 to 1 map to 0 to 255. Flooring, not rounding, gives each byte an equal
        /// slice of width 1/255.9999999.
        /// </summary>
        public static byte DoubleToByte(double t)
        {
            return (byte)System.Math.Floor(Factor255 * t);
        }

        public static double ByteToDouble(byte b)
        {
            return b / Factor255;
        }
    }
    public class ColorChannelIntToDoubleConverterData : ConverterData<int, double>
    {
        public int Channel
        {
            get;set;
        }


        public ColorChannelIntToDoubleConverterData(IData<int> argbData, int channel)
            : base(argbData)
        {
            Channel = channel;
        }

        /// <summary>
        /// Shifts the chosen byte down to the low end and masks it off. For channel 3 and input
        /// 0xFF000000, which is negative as an int, the arithmetic shift gives -1, the mask leaves
        /// 255, and that becomes about 0.9961.
        /// </summary>
        public override double GetValue(DataTime time)
        {
            int a_ = InputData.GetValue(time);
            int a__ = ((a_) >> (8 * Channel)) & 0xff;
            var a = (byte)a__;
            var db = ColorHelper.ByteToDouble(a);
            return db;
        }
    }
}
