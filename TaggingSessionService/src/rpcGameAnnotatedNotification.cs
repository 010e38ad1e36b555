// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameAnnotatedNotification
{
  /// <summary>Constructor for a new rpcGameAnnotatedNotification with field initialization.</summary>
  public rpcGameAnnotatedNotification(string gameId, rpcMetadata metadata) {
    GameId = gameId;
    Metadata = metadata;
  }
}

}
