/*
 * Splits a Transport header value at commas into RtspHeaderTransport entries, trimming each one
 * and skipping blank items, and ToString joins the entries' string forms with commas in the same
 * order; "a, ,b" yields two entries.
 */
using System;
using System.Collections.Generic;

namespace VAST.RTSP
{
    /// <summary>
    /// The Transport header: transport specifications separated by commas, in order of
    /// preference.
    /// </summary>
    internal class RtspHeaderTransportList
    {
        public RtspHeaderTransportList()
        {
            List = new List<RtspHeaderTransport>();
        }

        public RtspHeaderTransportList(string data) : this()
        {
            foreach (string item in data.Split(RtspGlobal.COMMA))
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    List.Add(new RtspHeaderTransport(item.Trim()));
                }
            }
        }

        public List<RtspHeaderTransport> List { get; set; }

        public override string ToString()
        {
            return string.Join(",", List);
        }
    }
}
