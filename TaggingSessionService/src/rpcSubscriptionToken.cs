// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcSubscriptionToken
{
  /// <summary>Constructor for a new rpcSubscriptionToken with field initialization.</summary>
  public rpcSubscriptionToken(string value) {
    Value = value;
  }
}

}
