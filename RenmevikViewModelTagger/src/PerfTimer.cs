/*
 * Measures elapsed wall-clock time for a labelled task. Each Lap logs the seconds since
 * construction and the seconds since the previous lap, both read from DateTime.UtcNow, after an
 * indent of spaces.
 */
using System;
using Renmevik.Component.Media;


namespace Renmevik.ViewModel.Tagger
{
    public class PerfTimer
    {
        string m_text;
        DateTime now00, now0;
        string m_indent;

        /// <summary>
        /// The indent argument is a count of spaces. Zero or a negative value gives no indent.
        /// </summary>
        public PerfTimer(int indent, string s)
        {
            m_indent = "";
            for (int i = 0; i < indent; i++)
            {
                m_indent += " ";
            }
            m_text = s;

            now00 = DateTime.UtcNow;
            now0 = now00;
        }

        public void Lap(string t)
        {
            DateTime now1 = DateTime.UtcNow;

            long t0 = (now1 - now0).Ticks;
            long t00 = (now1 - now00).Ticks;
            double s0 = (now1 - now0).TotalSeconds;
            double s00 = (now1 - now00).TotalSeconds;

            // Example: a timer built at 0 s with laps at 1.5 s and 2.0 s logs "1.5000 1.5000" and
            // then "2.0000 0.5000", each followed by the label and the lap text.
            Logger.LogInfo(string.Format("*****{4}{0:0.0000} {1:0.0000} {2} {3}", s00, s0, m_text, t, m_indent));
            // Only now0 moves forward, so the second figure restarts from this lap while the first
            // keeps counting from construction.
            now0 = now1;
        }
    }
}
