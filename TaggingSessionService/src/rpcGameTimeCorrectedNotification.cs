// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameTimeCorrectedNotification
{
  /// <summary>Constructor for a new rpcGameTimeCorrectedNotification with field initialization.</summary>
  public rpcGameTimeCorrectedNotification(string gameTimeId, rpcGameTimePoint correctedTimePoint) {
    GameTimeId = gameTimeId;
    CorrectedTimePoint = correctedTimePoint;
  }
}

}
