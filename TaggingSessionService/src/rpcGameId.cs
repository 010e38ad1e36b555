// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameId
{
  /// <summary>Constructor for a new rpcGameId with field initialization.</summary>
  public rpcGameId(string value) {
    Value = value;
  }

  /// <summary>The identifier that stands for none (the empty Guid, as an empty string is not sent).</summary>
  public static rpcGameId Invalid {
    get {
      return new rpcGameId(global::System.Guid.Empty.ToString());
    }
  }
}

}
