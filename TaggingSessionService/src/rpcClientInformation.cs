// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcClientInformation
{
  /// <summary>Constructor for a new rpcClientInformation with field initialization.</summary>
  public rpcClientInformation(string name, global::System.Version version) {
    Name = name;
    Version = version.ToString();
  }
}

}
