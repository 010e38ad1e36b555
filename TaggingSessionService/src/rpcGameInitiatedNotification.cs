// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameInitiatedNotification
{
  /// <summary>Constructor for a new rpcGameInitiatedNotification with field initialization.</summary>
  public rpcGameInitiatedNotification(string gameId) {
    GameId = gameId;
  }
}

}
