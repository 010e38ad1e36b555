// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcTaggingEventRemovedNotification
{
  /// <summary>Constructor for a new rpcTaggingEventRemovedNotification with field initialization.</summary>
  public rpcTaggingEventRemovedNotification(string eventId) {
    EventId = eventId;
  }
}

}
