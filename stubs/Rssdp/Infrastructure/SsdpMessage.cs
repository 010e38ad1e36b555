// Part of the Rssdp stand-in: reads and writes the HTTP-over-UDP messages of SSDP (M-SEARCH,
// NOTIFY and search responses).
using System;
using System.Collections.Generic;
using System.Text;

namespace Rssdp.Infrastructure
{
    /// <summary>
    /// One SSDP message: a start line and headers whose names compare without case.
    /// </summary>
    internal class SsdpMessage
    {
        private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private SsdpMessage(string startLine)
        {
            StartLine = startLine;
        }

        public string StartLine { get; }

        /// <summary>
        /// The header's value, or null when the message has none of that name.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return m_headers.TryGetValue(name, out value) ? value : null;
            }
        }

        /// <summary>
        /// Null when the datagram holds no line ending its start line.
        /// </summary>
        public static SsdpMessage Parse(byte[] datagram)
        {
            string[] lines = Encoding.UTF8.GetString(datagram).Split(new[] { "\r\n" }, StringSplitOptions.None);
            if (lines.Length < 2)
                return null;
            var message = new SsdpMessage(lines[0].Trim());
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    message.m_headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            return message;
        }

        /// <summary>
        /// Writes the start line and the headers, one a line, and the empty line that ends them.
        /// </summary>
        public static byte[] Build(string startLine, params string[] headerNamesAndValues)
        {
            var text = new StringBuilder(startLine).Append("\r\n");
            for (int i = 0; i < headerNamesAndValues.Length; i += 2)
                text.Append(headerNamesAndValues[i]).Append(": ").Append(headerNamesAndValues[i + 1]).Append("\r\n");
            return Encoding.UTF8.GetBytes(text.Append("\r\n").ToString());
        }
    }
}
