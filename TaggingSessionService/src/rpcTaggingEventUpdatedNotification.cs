// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcTaggingEventUpdatedNotification
{
  /// <summary>Constructor for a new rpcTaggingEventUpdatedNotification with field initialization.</summary>
  public rpcTaggingEventUpdatedNotification(rpcTaggingEvent taggingEvent) {
    TaggingEvent = taggingEvent;
  }
}

}
