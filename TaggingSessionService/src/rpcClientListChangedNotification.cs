// Hand-written part of the message that Grpc.Tools generates from TaggingSessionService.proto.
namespace TaggingSessionService {

public sealed partial class rpcClientListChangedNotification
{
  /// <summary>Constructor for a new rpcClientListChangedNotification with field initialization.</summary>
  public rpcClientListChangedNotification(rpcSessionClients clients) {
    Clients = clients;
  }
}

}
