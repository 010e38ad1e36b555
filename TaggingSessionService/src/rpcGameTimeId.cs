// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcGameTimeId
{
  /// <summary>Constructor for a new rpcGameTimeId with field initialization.</summary>
  public rpcGameTimeId(string value) {
    Value = value;
  }

  /// <summary>The identifier that stands for none (the empty Guid, as an empty string is not sent).</summary>
  public static rpcGameTimeId Invalid {
    get {
      return new rpcGameTimeId(global::System.Guid.Empty.ToString());
    }
  }
}

}
