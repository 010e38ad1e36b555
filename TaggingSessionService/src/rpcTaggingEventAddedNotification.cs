// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcTaggingEventAddedNotification
{
  /// <summary>Constructor for a new rpcTaggingEventAddedNotification with field initialization.</summary>
  public rpcTaggingEventAddedNotification(rpcTaggingEvent taggingEvent) {
    TaggingEvent = taggingEvent;
  }
}

}
