/*
 * Keeps a table of open sockets keyed by their local endpoint and runs each one on its own
 * background receive thread. Connect (TCP) and Bind (UDP) both go through open, which registers
 * the connection, raises Connected and starts receiveLoop. Send puts packets on a per-connection
 * queue that is drained by a single sendLoop task at a time. Disconnect, Stop, a receive error or
 * the peer closing all end in close, which drops queued packets, disposes the socket and raises
 * Disconnected once.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VAST.Common;
using VAST.Media;
using VAST.Network;

namespace VAST.Transport
{
    /// <summary>
    /// TCP connections and UDP sockets with a receive loop and a send queue each. Every
    /// connection is named by an IPEndPoint (its local endpoint); events carry its TransportArgs.
    /// </summary>
    public class SocketTransport
    {
        /// <summary>
        /// Per-socket state; its queue, size and speed counters are guarded by locking the
        /// Connection object itself, and the dictionary by syncObject.
        /// </summary>
        private class Connection
        {
            public Socket Socket;
            public bool IsUdp;
            public TransportArgs Args;
            public Queue<PacketBuffer> SendQueue = new Queue<PacketBuffer>();
            public long SendQueueSize;
            public int MaxSendQueueSize = int.MaxValue;
            /// <summary>
            /// True while a sendLoop task owns the queue, so at most one task sends on a socket at
            /// a time.
            /// </summary>
            public bool Sending;
            /// <summary>
            /// Start of the AverageSendSpeed window in GetStatistics.
            /// </summary>
            public DateTime Opened = DateTime.UtcNow;
            public long BytesSent;
            /// <summary>
            /// Bytes sent since LastSecond; turned into LastSendSpeed once at least a second has
            /// passed.
            /// </summary>
            public long LastSecondBytes;
            public DateTime LastSecond = DateTime.UtcNow;
            public double LastSendSpeed;
            /// <summary>
            /// Volatile so the receive thread sees it without taking the lock; once set it never
            /// goes back to false.
            /// </summary>
            public volatile bool Closed;
        }

        /// <summary>
        /// Guards only the connections dictionary; per-connection state uses the Connection as its
        /// lock.
        /// </summary>
        private object syncObject = new object();
        private Dictionary<IPEndPoint, Connection> connections = new Dictionary<IPEndPoint, Connection>();
        private volatile bool running = false;

        public event EventHandler<TransportArgs> Connected;
        public event EventHandler<TransportArgs> Disconnected;
        public event EventHandler<TransportArgs> Received;

        public int MaxConnections { get; set; } = 100;
        public int ReceiveContextPoolSize { get; set; } = 10;
        public int SendContextPoolSize { get; set; } = 10;

        public void Start()
        {
            running = true;
        }

        /// <summary>
        /// Closes every connection.
        /// </summary>
        public void Stop()
        {
            running = false;
            // Keys are copied under the lock and disconnected outside it, because Disconnect takes
            // the same lock and close raises Disconnected.
            List<IPEndPoint> all;
            lock (syncObject)
            {
                all = new List<IPEndPoint>(connections.Keys);
            }
            foreach (var endPoint in all)
            {
                Disconnect(endPoint);
            }
        }

        /// <summary>
        /// Opens a TCP connection in the background; Connected reports it, Disconnected a failure.
        /// </summary>
        public void Connect(IPEndPoint remoteEndPoint, object userContext)
        {
            // NoDelay turns off Nagle batching so small packets leave at once.
            var socket = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            Task.Run(async () =>
            {
                try
                {
                    await socket.ConnectAsync(remoteEndPoint);
                }
                catch (SocketException e)
                {
                    socket.Dispose();
                    // No local endpoint exists after a failed connect, so all three endpoint
                    // fields carry the remote one.
                    Disconnected?.Invoke(this, new TransportArgs()
                    {
                        EndPoint = remoteEndPoint, RemoteEndPoint = remoteEndPoint, LocalEndPoint = remoteEndPoint,
                        UserContext = userContext, SocketError = (ExtendedSocketError)(int)e.SocketErrorCode
                    });
                    return;
                }
                // On success the connection is keyed by its local endpoint, not remoteEndPoint, so
                // callers must use EndPoint from the Connected args for Send and Disconnect.
                open(socket, false, (IPEndPoint)socket.RemoteEndPoint, userContext);
            });
        }

        /// <summary>
        /// Opens a UDP socket on the local port (0 for any free port, joining the multicast
        /// group if one is given); Connected reports it before this returns.
        /// </summary>
        public IPEndPoint Bind(int localPort, object userContext, IPAddress multicastGroup = null)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            if (multicastGroup != null)
            {
                // ReuseAddress must be set before Bind so several sockets can share the multicast
                // port.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            }
            socket.Bind(new IPEndPoint(IPAddress.Any, localPort));
            if (multicastGroup != null)
            {
                // Membership is added after Bind, on the socket already bound to the port.
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(multicastGroup));
            }
            return open(socket, true, null, userContext).Args.EndPoint;
        }

        /// <summary>
        /// Queues the packet for sending; the transport adds its own reference.
        /// </summary>
        public void Send(IPEndPoint endPoint, PacketBuffer packet)
        {
            Connection connection = find(endPoint);
            if (connection == null || connection.Closed)
            {
                throw new SocketException((int)SocketError.NotConnected);
            }
            lock (connection)
            {
                // The limit counts queued bytes, not packets: with MaxSendQueueSize 1000 and 900
                // bytes queued, a 200-byte packet gives 1100 and is refused.
                if (connection.SendQueueSize + packet.ActualSize > connection.MaxSendQueueSize)
                {
                    throw new SendQueueOverflowException(string.Format("Send queue of {0} is full ({1} bytes)", endPoint, connection.SendQueueSize));
                }
                // The transport's own reference is released by sendLoop after sending or by close
                // if the packet is still queued, so the caller keeps and releases its own.
                packet.AddRef();
                connection.SendQueue.Enqueue(packet);
                connection.SendQueueSize += packet.ActualSize;
                // A running sendLoop will pick up this packet; only the call that flips Sending
                // from false starts a new task.
                if (connection.Sending)
                {
                    return;
                }
                connection.Sending = true;
            }
            Task.Run(() => sendLoop(connection));
        }

        public void Update(IPEndPoint endPoint, ConnectionParameters parameters)
        {
            Connection connection = find(endPoint);
            if (connection == null)
            {
                return;
            }
            if (parameters.RemoteEndPoint != null)
            {
                connection.Args.RemoteEndPoint = parameters.RemoteEndPoint;
            }
            // Zero or negative leaves the current limit unchanged.
            if (parameters.MaxSendQueueSize > 0)
            {
                connection.MaxSendQueueSize = parameters.MaxSendQueueSize;
            }
        }

        public TransportStat GetStatistics(IPEndPoint endPoint)
        {
            Connection connection = find(endPoint);
            if (connection == null)
            {
                return null;
            }
            lock (connection)
            {
                // Average speed covers the whole life of the connection, e.g. 50000 bytes over 10
                // s gives 5000 bytes per second.
                double seconds = (DateTime.UtcNow - connection.Opened).TotalSeconds;
                return new TransportStat()
                {
                    SendQueueLength = connection.SendQueue.Count,
                    SendQueueSize = connection.SendQueueSize,
                    AverageSendSpeed = seconds > 0 ? connection.BytesSent / seconds : 0,
                    LastSendSpeed = connection.LastSendSpeed
                };
            }
        }

        /// <summary>
        /// Closes the connection and reports it through Disconnected.
        /// </summary>
        public void Disconnect(IPEndPoint endPoint)
        {
            if (endPoint == null)
            {
                return;
            }
            Connection connection;
            lock (syncObject)
            {
                if (!connections.TryGetValue(endPoint, out connection))
                {
                    return;
                }
                // Removed before close so no further Send or GetStatistics finds it while it shuts
                // down.
                connections.Remove(endPoint);
            }
            close(connection, ExtendedSocketError.ShutdownRequested);
        }

        private Connection open(Socket socket, bool isUdp, IPEndPoint remoteEndPoint, object userContext)
        {
            var local = (IPEndPoint)socket.LocalEndPoint;
            var connection = new Connection()
            {
                Socket = socket,
                IsUdp = isUdp,
                Args = new TransportArgs() { EndPoint = local, LocalEndPoint = local, RemoteEndPoint = remoteEndPoint, UserContext = userContext }
            };
            lock (syncObject)
            {
                // The indexer replaces any earlier entry with the same local endpoint.
                connections[local] = connection;
            }
            // Raised before the receive thread starts, so a handler can set ReceiveEventHandler
            // before any data arrives.
            Connected?.Invoke(this, connection.Args);
            var thread = new Thread(() => receiveLoop(connection)) { IsBackground = true, Name = "SocketTransport " + local };
            thread.Start();
            return connection;
        }

        private void receiveLoop(Connection connection)
        {
            ExtendedSocketError error = ExtendedSocketError.Success;
            // 65536 bytes holds any single UDP datagram; TCP reads just take whatever part of the
            // stream is available.
            byte[] data = new byte[65536];
            try
            {
                while (!connection.Closed)
                {
                    int size;
                    IPEndPoint from = connection.Args.RemoteEndPoint;
                    if (connection.IsUdp)
                    {
                        EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                        // Each datagram may come from a different sender, so the packet's address
                        // is taken from ReceiveFrom instead of the stored remote endpoint.
                        size = connection.Socket.ReceiveFrom(data, ref sender);
                        from = (IPEndPoint)sender;
                    }
                    else
                    {
                        size = connection.Socket.Receive(data);
                        // Zero bytes from Receive means the peer closed its side of the stream.
                        if (size == 0)
                        {
                            error = ExtendedSocketError.Hv_error_resource_limit;
                            break;
                        }
                    }

                    // Data is copied into a fresh buffer so the same byte array can be reused for
                    // the next read.
                    PacketBuffer packet = MediaGlobal.LockBuffer(size);
                    packet.Append(data, 0, size);
                    packet.RemoteAddr = from;
                    var args = new TransportArgs()
                    {
                        EndPoint = connection.Args.EndPoint, LocalEndPoint = connection.Args.LocalEndPoint,
                        RemoteEndPoint = from, Packet = packet, UserContext = connection.Args.UserContext
                    };
                    try
                    {
                        // A handler set on the connection's Args takes the place of the Received
                        // event for this socket.
                        var handler = connection.Args.ReceiveEventHandler;
                        if (handler != null)
                        {
                            handler(this, args);
                        }
                        else
                        {
                            Received?.Invoke(this, args);
                        }
                    }
                    finally
                    {
                        // The packet is released as soon as the handler returns; a handler that
                        // keeps it longer needs its own AddRef.
                        packet.Release();
                    }
                }
            }
            catch (SocketException e)
            {
                error = (ExtendedSocketError)(int)e.SocketErrorCode;
            }
            catch (ObjectDisposedException)
            {
            }

            // Only a loop that ended on its own removes and closes the connection; close also
            // checks Closed, so a race with Disconnect still reports once.
            if (!connection.Closed)
            {
                lock (syncObject)
                {
                    connections.Remove(connection.Args.EndPoint);
                }
                close(connection, error);
            }
        }

        private void sendLoop(Connection connection)
        {
            while (true)
            {
                PacketBuffer packet;
                lock (connection)
                {
                    // Sending is cleared under the same lock Send uses, so a packet queued after
                    // this check starts a new task instead of being stranded.
                    if (connection.SendQueue.Count == 0 || connection.Closed)
                    {
                        connection.Sending = false;
                        return;
                    }
                    packet = connection.SendQueue.Dequeue();
                    connection.SendQueueSize -= packet.ActualSize;
                }
                try
                {
                    if (connection.IsUdp)
                    {
                        // A UDP socket with no remote endpoint yet drops the packet, which is
                        // still released below.
                        if (connection.Args.RemoteEndPoint != null)
                        {
                            connection.Socket.SendTo(packet.Buffer, 0, packet.ActualSize, SocketFlags.None, connection.Args.RemoteEndPoint);
                        }
                    }
                    else
                    {
                        int sent = 0;
                        // Send may accept only part of the buffer, so it is called again from the
                        // first unsent byte until the whole packet is out.
                        while (sent < packet.ActualSize)
                        {
                            sent += connection.Socket.Send(packet.Buffer, sent, packet.ActualSize - sent, SocketFlags.None);
                        }
                    }
                    lock (connection)
                    {
                        connection.BytesSent += packet.ActualSize;
                        connection.LastSecondBytes += packet.ActualSize;
                        double seconds = (DateTime.UtcNow - connection.LastSecond).TotalSeconds;
                        // Speed is only recomputed when a send happens: 3000 bytes over 1.5 s
                        // gives 2000 bytes per second.
                        if (seconds >= 1)
                        {
                            connection.LastSendSpeed = connection.LastSecondBytes / seconds;
                            connection.LastSecondBytes = 0;
                            connection.LastSecond = DateTime.UtcNow;
                        }
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    Log.DebugFormat("Send to {0} failed: {1}", connection.Args.EndPoint, e.Message);
                }
                finally
                {
                    packet.Release();
                }
            }
        }

        private void close(Connection connection, ExtendedSocketError error)
        {
            lock (connection)
            {
                // close can be reached from both Disconnect and receiveLoop; the flag makes the
                // second call a no-op so Disconnected is raised once.
                if (connection.Closed)
                {
                    return;
                }
                connection.Closed = true;
                // Each queued packet holds the reference added in Send, so dropping the queue must
                // release them.
                while (connection.SendQueue.Count > 0)
                {
                    connection.SendQueue.Dequeue().Release();
                }
                connection.SendQueueSize = 0;
            }
            try
            {
                if (!connection.IsUdp)
                {
                    // Only TCP has a connection to shut down; errors here are ignored because the
                    // socket is disposed anyway.
                    connection.Socket.Shutdown(SocketShutdown.Both);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            // Disposing unblocks the receive thread's pending Receive or ReceiveFrom.
            connection.Socket.Dispose();
            // The error is written on the shared Args instance that Connected handed out, so the
            // same object reaches Disconnected handlers.
            connection.Args.SocketError = error;
            Disconnected?.Invoke(this, connection.Args);
        }

        private Connection find(IPEndPoint endPoint)
        {
            // A null key would make TryGetValue throw, so it is treated as not found.
            if (endPoint == null)
            {
                return null;
            }
            lock (syncObject)
            {
                Connection connection;
                connections.TryGetValue(endPoint, out connection);
                return connection;
            }
        }
    }
}
