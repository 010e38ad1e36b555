// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcPeriodEndedNotification
{
  /// <summary>Constructor for a new rpcPeriodEndedNotification with field initialization.</summary>
  public rpcPeriodEndedNotification(rpcPeriodId periodId) {
    PeriodId = periodId;
  }
}

}
