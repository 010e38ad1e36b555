#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TaggingSessionService {

#region Messages
/// <summary>
/// Notifies that a new event has been filtered for a Tagging Session.
/// </summary>
public sealed partial class rpcEventFilterAddedNotification : pb::IMessage<rpcEventFilterAddedNotification>
    , pb::IBufferMessage
{
  /// <summary>Constructor for a new rpcEventFilterAddedNotification with field initialization.</summary>
  public rpcEventFilterAddedNotification(rpcFilter filter) {
    // Stores the passed reference without cloning, so later changes to that filter object show
    // through this message.
    Filter = filter;
  }

}

#endregion

}

#endregion Designer generated code
