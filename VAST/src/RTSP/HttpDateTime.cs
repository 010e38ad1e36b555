using System;
using System.Globalization;

namespace VAST.RTSP
{
    /// <summary>
    /// A date header value (RFC 1123 form, "Tue, 15 Nov 1994 08:12:31 GMT"), in UTC. A value
    /// that does not parse is empty.
    /// </summary>
    internal class HttpDateTime
    {
        private DateTime value;

        public HttpDateTime(long ticks)
        {
            value = new DateTime(ticks, DateTimeKind.Utc);
        }

        public HttpDateTime(string text)
        {
            DateTime parsed;
            value = DateTime.TryParse(text, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsed) ? parsed : DateTime.MinValue;
        }

        public bool IsEmpty()
        {
            return value == DateTime.MinValue;
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public long ToUnixTime()
        {
            return new DateTimeOffset(DateTime.SpecifyKind(value, DateTimeKind.Utc)).ToUnixTimeSeconds();
        }

        public override string ToString()
        {
            return value.ToString("r", CultureInfo.InvariantCulture);
        }
    }
}
