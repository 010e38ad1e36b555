/*
 * Event signatures for a streamer's new state and for an error it reports.
 */
using System;

namespace Renmevik.Component.Media
{
    public delegate void NetworkStreamerStateChangedHandler(INetworkMediaStreamer sender, NetworkStreamerState newState);
    public delegate void NetworkStreamerReportErrorHandler(INetworkMediaStreamer sender, Exception error);
}
