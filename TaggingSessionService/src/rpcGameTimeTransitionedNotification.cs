// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameTimeTransitionedNotification
{
  /// <summary>Constructor for a new rpcGameTimeTransitionedNotification with field initialization.</summary>
  public rpcGameTimeTransitionedNotification(string gameTimeId, rpcGameTimeState transition, rpcGameTimePoint timePoint) {
    GameTimeId = gameTimeId;
    Transition = transition;
    TimePoint = timePoint;
  }
}

}
