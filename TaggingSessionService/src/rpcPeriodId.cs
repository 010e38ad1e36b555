// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcPeriodId
{
  /// <summary>The identifier that stands for none (the empty Guid, as an empty string is not sent).</summary>
  public static rpcPeriodId Invalid {
    get {
      return new rpcPeriodId() { Id = global::System.Guid.Empty.ToString(), ParentGameId = global::System.Guid.Empty.ToString() };
    }
  }
}

}
