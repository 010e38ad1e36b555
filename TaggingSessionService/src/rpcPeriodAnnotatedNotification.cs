// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcPeriodAnnotatedNotification
{
  /// <summary>Constructor for a new rpcPeriodAnnotatedNotification with field initialization.</summary>
  public rpcPeriodAnnotatedNotification(rpcPeriodId periodId, rpcMetadata metadata) {
    PeriodId = periodId;
    Metadata = metadata;
  }
}

}
