// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameEndedNotification
{
  /// <summary>Constructor for a new rpcGameEndedNotification with field initialization.</summary>
  public rpcGameEndedNotification(string gameId) {
    GameId = gameId;
  }
}

}
