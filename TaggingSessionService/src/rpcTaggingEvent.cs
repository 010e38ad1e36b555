// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcTaggingEvent
{
  /// <summary>Each new tagging event gets a unique identifier; a parsed message takes the one it carries.</summary>
  partial void OnConstruction() {
    id_ = global::System.Guid.NewGuid().ToString();
  }
}

}
