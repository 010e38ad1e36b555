// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameTimePoint
{
  /// <summary>Constructor for a new rpcGameTimePoint with field initialization.</summary>
  public rpcGameTimePoint(long time, long gameTime) {
    Time = time;
    GameTime = gameTime;
  }
}

}
