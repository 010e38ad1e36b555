// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcPeriodInitiatedNotification
{
  /// <summary>Constructor for a new rpcPeriodInitiatedNotification with field initialization.</summary>
  public rpcPeriodInitiatedNotification(rpcPeriodId periodId) {
    PeriodId = periodId;
  }
}

}
