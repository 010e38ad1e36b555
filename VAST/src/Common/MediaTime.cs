/*
 * Provides a monotonic media clock based on Stopwatch, started when the class is first used, and
 * reports elapsed time in any number of ticks per second. Get scales raw Stopwatch ticks by a
 * Rational of the target resolution over Stopwatch.Frequency, and Convert rescales timestamps
 * between two Rational timescales the same way. ParseAbsoluteTime reads ISO 8601-style date/time
 * strings into UTC DateTime values and returns null, after a debug log entry, when a string can't
 * be parsed.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace VAST.Common
{
    /// <summary>
    /// Manages media clock.
    /// </summary>
    public static class MediaTime
    {
        /// <summary>
        /// Ten million ticks per second, so one unit is 100 ns. Get() reports in this unit by
        /// default.
        /// </summary>
        public static readonly long DefaultResolution = 10000000;

        private static Stopwatch stopwatch = null;
        /// <summary>
        /// Set to Stopwatch.Frequency in the static constructor. When a caller asks for exactly
        /// this resolution, Get returns raw ticks with no scaling.
        /// </summary>
        private static long timerResolution = DefaultResolution;
        private static DateTime stopwatchStarted;
        /// <summary>
        /// Cached ratio for the default resolution, so the common Get() path does not build a
        /// Rational on every call.
        /// </summary>
        private static Rational defaultGcd = null;

        static MediaTime() {


            Log.DebugFormat("Initializing {0} resolution counter, actual resolution {1} ns", Stopwatch.IsHighResolution ? "high" : "low", 1e9 / Stopwatch.Frequency);

            timerResolution = Stopwatch.Frequency;

            defaultGcd = new Rational(DefaultResolution, timerResolution);

            stopwatch = Stopwatch.StartNew();
            // Wall-clock UTC time taken right after the stopwatch starts, so elapsed media time
            // can be related to real time through GetStartTime.
            stopwatchStarted = DateTime.UtcNow;

        }

        internal static DateTime GetStartTime() {
            return stopwatchStarted;
        }

        public static long Get()
        {
            return Get(DefaultResolution);
        }

        /// <summary>
        /// Returns elapsed ticks times Num divided by Den, multiplying first so precision is kept.
        /// For example, if Rational stores 10000000/3000000 for a 3 MHz stopwatch, 3,000,000 ticks
        /// (one second) become 10,000,000.
        /// </summary>
        public static long Get(long resolution)
        {
            long timestamp = stopwatch.ElapsedTicks;

            if (resolution == timerResolution) {
                return timestamp;
            }

            Rational gcd = resolution == DefaultResolution ? defaultGcd : 
                                     new Rational(resolution, timerResolution);

            return (timestamp * gcd.Num) / gcd.Den;
        }

        /// <summary>
        /// The result is timestamp * (from / to). For example, 500 in a 1/1000 timescale becomes
        /// 5,000,000 in the 1/10000000 timescale, since the ratio is 10000. Equal timescales return
        /// the input unchanged.
        /// </summary>
        public static long Convert(long timestamp, Rational fromTimescale, Rational toTimescale) 
        {
            if (fromTimescale == toTimescale) {
                return timestamp; 
            }
            Rational tmp = fromTimescale / toTimescale;
            return (timestamp * tmp.Num) / tmp.Den;
        }

        public static DateTime? ParseAbsoluteTime(string s)
        {
            // Example of s: "2016-04-12T11:58:59-07:00"
            try {
                Regex dateTimeRe = new Regex("^(?<y>[0-9]{4})-(?<mon>[0-9]{2})-(?<d>[0-9]{2})T(?<h>[0-9]{2}):(?<min>[0-9]{2}):(?<s>[0-9]{2})(?<rem>.*)$");
                Match match = dateTimeRe.Match(s);
                if (match.Success) {
                    // The parsed fields are first taken as UTC. Out-of-range values such as month
                    // 13 throw here and end in the catch, so the method returns null.
                    DateTime date = new DateTime(int.Parse(match.Groups["y"].Value), int.Parse(match.Groups["mon"].Value), int.Parse(match.Groups["d"].Value),
                                                 int.Parse(match.Groups["h"].Value), int.Parse(match.Groups["min"].Value), int.Parse(match.Groups["s"].Value), DateTimeKind.Utc);

                    string rem = match.Groups["rem"].Value;

                    // Up to three fractional digits are used; any further digits are skipped so
                    // the remainder still starts with the offset.
                    dateTimeRe = new Regex("^\\.(?<f>[0-9]{1,3})[0-9]*(?<rem>.*)$");
                    match = dateTimeRe.Match(rem);

                    if (match.Success) {
                        string sf = match.Groups["f"].Value;
                        // Pads the fraction to milliseconds: ".5" becomes "500" and ".05" becomes
                        // "050", so 500 ms and 50 ms are added.
                        if (sf.Length < 3) {
                            sf += "000".Substring(0, 3 - sf.Length);
                        }
                        date = date.AddMilliseconds(int.Parse(sf));
                        rem = match.Groups["rem"].Value;
                    }

                    // A remainder that starts with anything other than a sign, such as "Z", or an
                    // offset the pattern rejects, leaves the time as parsed, which is UTC.
                    if (rem.Length > 0 && (rem[0] == '+' || rem[0] == '-')) {
                        Regex utcOffsetRe = new Regex("^(?<sign>[\\+\\-]{1})(?<h>[0-9]{1,2}):?(?<min>[0-9]{1,2})?$");
                        Match utcOffsetMatch = utcOffsetRe.Match(rem);
                        if (utcOffsetMatch.Success) {
                            // The offset is subtracted to reach UTC. For example,
                            // "2016-04-12T11:58:59-07:00" gets +420 minutes and becomes 18:58:59
                            // UTC, while "+05:30" gets -330 minutes.
                            int sign = utcOffsetMatch.Groups["sign"].Value == "-" ? 1 : -1;
                            int minutes = int.Parse(utcOffsetMatch.Groups["h"].Value) * 60;
                            if (utcOffsetMatch.Groups["min"].Success) {
                                minutes += int.Parse(utcOffsetMatch.Groups["min"].Value);
                            }
                            date = date.AddMinutes(minutes * sign);

                        }
                    }

                    return date;
                } else { 
                    Log.DebugFormat("Wrong date/time format: {0}", s);
                }
            }
            catch (Exception ex)
            {
                Log.DebugFormat("Failed to parse date/time {0}, exception: {1}", s, ex.ToString());
            }
            return null;
        }
    }
}
