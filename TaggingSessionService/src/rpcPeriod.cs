// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcPeriod
{
  /// <summary>Constructor for a new period of the specified game, with a new unique identifier.</summary>
  public rpcPeriod(string parentGameId) {
    Id = new rpcPeriodId() { Id = global::System.Guid.NewGuid().ToString(), ParentGameId = parentGameId };
  }
}

}
