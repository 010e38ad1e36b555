/*
 * Formats byte counts as readable sizes. String.Format asks this provider for an ICustomFormatter
 * and then routes each argument through Format. Format divides by steps of 1024 to choose B, kB,
 * MB or GB. Every other format or argument is handed back to the argument's own formatting.
 * ToFileSize wraps this for long values.
 */
using System;

namespace Renmevik.Library.Publishing
{
    public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// The format must start with this prefix. Any characters after it set the decimal count,
        /// so "fs1" gives one decimal and a bare "fs" gives two.
        /// </summary>
        private const string fileSizeFormat = "fs";
        private static readonly decimal OneKiloByte = 1024M;
        private static readonly decimal OneMegaByte = OneKiloByte * 1024M;
        private static readonly decimal OneGigaByte = OneMegaByte * 1024M;

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == null || !format.StartsWith(fileSizeFormat))
            {
                return defaultFormat(format, arg, formatProvider);
            }

            // Strings skip the size path. Otherwise Convert.ToDecimal would parse a numeric string
            // such as "2048" and show it as a size.
            if (arg is string)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            decimal size;

            try
            {
                size = Convert.ToDecimal(arg);
            }
            catch (InvalidCastException)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            string suffix;
            // The comparisons are strict, so exactly 1024 stays in bytes as "1,024.00 B". 1536
            // gives 1536/1024 = 1.5, shown as "1.50kB".
            if (size > OneGigaByte)
            {
                size /= OneGigaByte;
                suffix = "GB";
            }
            else if (size > OneMegaByte)
            {
                size /= OneMegaByte;
                suffix = "MB";
            }
            else if (size > OneKiloByte)
            {
                size /= OneKiloByte;
                suffix = "kB";
            }
            else
            {
                suffix = " B";
            }

            string precision = format.Substring(2);
            if (String.IsNullOrEmpty(precision)) precision = "2";
            // The N format takes group and decimal separators from the current culture, because no
            // provider is passed here.
            return String.Format("{0:N" + precision + "}{1}", size, suffix);

        }

        /// <summary>
        /// IFormattable values keep the requested format and provider. Anything else falls back to
        /// its plain ToString.
        /// </summary>
        private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattableArg = arg as IFormattable;
            if (formattableArg != null)
            {
                return formattableArg.ToString(format, formatProvider);
            }
            return arg.ToString();
        }
    }

    public static class ExtensionMethods
    {
        /// <summary>
        /// 5,242,880 exceeds 1,048,576, so it becomes 5 and is shown as "5.00MB".
        /// </summary>
        public static string ToFileSize(this Int64 l)
        {
            return String.Format(new FileSizeFormatProvider(), "{0:fs}", l);
        }
    }
}
