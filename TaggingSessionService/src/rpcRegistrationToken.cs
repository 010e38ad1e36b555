// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcRegistrationToken
{
  /// <summary>Constructor for a new rpcRegistrationToken with field initialization.</summary>
  public rpcRegistrationToken(string value) {
    Value = value;
  }

  /// <summary>Each new registration token gets a unique identifier; a parsed message takes the one it carries.</summary>
  partial void OnConstruction() {
    value_ = global::System.Guid.NewGuid().ToString();
  }
}

}
