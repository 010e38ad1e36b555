// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcSessionId
{
  /// <summary>Constructor for a new rpcSessionId with field initialization.</summary>
  public rpcSessionId(string value) {
    Value = value;
  }

  /// <summary>Each new session gets a unique identifier; a parsed message takes the one it carries.</summary>
  partial void OnConstruction() {
    value_ = global::System.Guid.NewGuid().ToString();
  }
}

}
