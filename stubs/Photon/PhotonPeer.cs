// Small working replacement of the Photon client, written from the callers: a peer that talks to
// the server over loopback TCP (whatever protocol is asked for) and hands everything that arrives
// to its listener on the thread that calls Service.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Connect starts a background thread that opens the socket and reads the server's messages
    /// into a queue. Service delivers the queued status changes, responses and events to the
    /// listener, then writes the operations queued since the last call. Each Connect opens a new
    /// session; anything still queued from an older session is dropped.
    /// </summary>
    public class PhotonPeer
    {
        private readonly object gate = new object();
        private readonly object sendGate = new object();
        private readonly Queue<(int Session, Action Deliver)> incoming = new Queue<(int, Action)>();
        private readonly List<byte[]> outgoing = new List<byte[]>();
        private int session;
        private int lostSession;
        private int pending;
        private TcpClient client;
        private NetworkStream stream;
        private volatile PeerStateValue state = PeerStateValue.Disconnected;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; private set; }

        /// <summary>Failures are reported to DebugReturn when this is ERROR or above.</summary>
        public DebugLevel DebugOut { get; set; }

        /// <summary>Only holds the value.</summary>
        public bool TrafficStatsEnabled { get; set; }

        /// <summary>
        /// Connecting from Connect until Service delivers the outcome; Connected is set just before
        /// OnStatusChanged(Connect) and Disconnected just before any closing status.
        /// </summary>
        public PeerStateValue PeerState
        {
            get { return state; }
        }

        /// <summary>
        /// Operations of the open session that await their response: counted when queued, done
        /// when the listener's OnOperationResponse has returned for a response. A connect counts as
        /// one until the listener's OnStatusChanged has returned for its outcome. A response that
        /// the server pushes while none is awaited counts nothing; closing the session clears it.
        /// </summary>
        public int OutstandingOperations
        {
            get
            {
                lock (gate)
                {
                    return pending;
                }
            }
        }

        /// <summary>
        /// Starts connecting to "host:port" and returns at once. False when the address has no
        /// port or the peer is not Disconnected. The outcome arrives through Service as
        /// StatusCode.Connect or StatusCode.ExceptionOnConnect.
        /// </summary>
        public virtual bool Connect(string serverAddress, string applicationName)
        {
            int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
            int port;
            if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
            {
                return false;
            }
            string host = serverAddress.Substring(0, colon);
            lock (gate)
            {
                if (state != PeerStateValue.Disconnected)
                {
                    return false;
                }
                int current = ++session;
                state = PeerStateValue.Connecting;
                // The connect is awaited too, until the listener has had its outcome.
                pending = 1;
                Thread thread = new Thread(() => Run(current, host, port, applicationName));
                thread.IsBackground = true;
                thread.Name = "PhotonPeer " + serverAddress;
                thread.Start();
            }
            return true;
        }

        /// <summary>Closes the connection; StatusCode.Disconnect comes with the next Service.</summary>
        public virtual void Disconnect()
        {
            lock (gate)
            {
                if (state == PeerStateValue.Disconnected || state == PeerStateValue.Disconnecting)
                {
                    return;
                }
                int current = ++session;
                CloseSocket();
                state = PeerStateValue.Disconnecting;
                incoming.Enqueue((current, () => Close(StatusCode.Disconnect)));
            }
        }

        /// <summary>
        /// Delivers what was queued when the call began, then sends the queued operations. A
        /// callback that disconnects stops the delivery of the rest of that session's messages.
        /// </summary>
        public virtual void Service()
        {
            int count;
            lock (gate)
            {
                count = incoming.Count;
            }
            for (int i = 0; i < count; i++)
            {
                (int Session, Action Deliver) item;
                lock (gate)
                {
                    if (incoming.Count == 0)
                    {
                        break;
                    }
                    item = incoming.Dequeue();
                    if (item.Session != session)
                    {
                        continue;
                    }
                }
                item.Deliver();
            }
            SendOutgoing();
        }

        /// <summary>
        /// Queues one operation for the next Service; false when not connected. The parameters are
        /// serialized at once, so an unsupported value type throws here.
        /// </summary>
        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            WireMessage message = new WireMessage();
            message.Kind = WireKind.Operation;
            message.Code = customOpCode;
            message.Parameters = customOpParameters;
            message.Reliable = sendReliable;
            return Enqueue(message, true);
        }

        protected bool Enqueue(WireMessage message, bool awaitsResponse = false)
        {
            byte[] frame = WireFormat.Frame(message);
            lock (gate)
            {
                if (state != PeerStateValue.Connected || stream == null)
                {
                    return false;
                }
                outgoing.Add(frame);
                if (awaitsResponse)
                {
                    pending++;
                }
                return true;
            }
        }

        private void Run(int current, string host, int port, string applicationName)
        {
            TcpClient tcp = new TcpClient();
            NetworkStream net;
            try
            {
                tcp.NoDelay = true;
                tcp.Connect(host, port);
                net = tcp.GetStream();
                WireMessage hello = new WireMessage();
                hello.Kind = WireKind.Connect;
                hello.Text = applicationName;
                WireFormat.WriteMessage(net, hello);
            }
            catch (Exception e)
            {
                tcp.Dispose();
                Lost(current, StatusCode.ExceptionOnConnect, e.Message);
                return;
            }
            lock (gate)
            {
                if (session != current)
                {
                    tcp.Dispose();
                    return;
                }
                client = tcp;
                stream = net;
                incoming.Enqueue((current, () =>
                {
                    state = PeerStateValue.Connected;
                    Listener.OnStatusChanged(StatusCode.Connect);
                    Answered(current);
                }));
            }
            try
            {
                // What the server wrote at once (a response and what it pushes after it) is
                // queued at once, so that one Service delivers all of it.
                List<WireMessage> batch = new List<WireMessage>();
                WireMessage message;
                while ((message = WireFormat.ReadMessage(net)) != null)
                {
                    batch.Add(message);
                    if (!net.DataAvailable)
                    {
                        Receive(current, batch);
                        batch.Clear();
                    }
                }
                Lost(current, StatusCode.DisconnectByServer, "closed by server");
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
                Lost(current, StatusCode.DisconnectByServer, e.Message);
            }
            catch (Exception e)
            {
                Lost(current, StatusCode.InternalReceiveException, e.Message);
            }
        }

        private void Receive(int current, List<WireMessage> messages)
        {
            lock (gate)
            {
                foreach (WireMessage message in messages)
                {
                    Action deliver = Delivery(current, message);
                    if (session == current && deliver != null)
                    {
                        incoming.Enqueue((current, deliver));
                    }
                }
            }
        }

        private Action Delivery(int current, WireMessage message)
        {
            if (message.Kind == WireKind.Response)
            {
                OperationResponse response = new OperationResponse();
                response.OperationCode = message.Code;
                response.ReturnCode = message.ReturnCode;
                response.DebugMessage = message.Text;
                response.Parameters = message.Parameters;
                return () =>
                {
                    try
                    {
                        Listener.OnOperationResponse(response);
                    }
                    finally
                    {
                        Answered(current);
                    }
                };
            }
            if (message.Kind == WireKind.Event)
            {
                EventData data = new EventData();
                data.Code = message.Code;
                data.Parameters = message.Parameters ?? new Dictionary<byte, object>();
                return () => Listener.OnEvent(data);
            }
            return null;
        }

        private void Answered(int current)
        {
            lock (gate)
            {
                if (session == current && pending > 0)
                {
                    pending--;
                }
            }
        }

        /// <summary>Queues the one closing status of a session that failed on its own.</summary>
        private void Lost(int current, StatusCode code, string reason)
        {
            lock (gate)
            {
                if (session != current || lostSession == current)
                {
                    return;
                }
                lostSession = current;
                incoming.Enqueue((current, () =>
                {
                    if (DebugOut >= DebugLevel.ERROR)
                    {
                        Listener.DebugReturn(DebugLevel.ERROR, code + ": " + reason);
                    }
                    Close(code);
                }));
            }
        }

        private void Close(StatusCode code)
        {
            lock (gate)
            {
                CloseSocket();
                state = PeerStateValue.Disconnected;
            }
            Listener.OnStatusChanged(code);
        }

        private void CloseSocket()
        {
            outgoing.Clear();
            pending = 0;
            if (client != null)
            {
                client.Dispose();
            }
            client = null;
            stream = null;
        }

        private void SendOutgoing()
        {
            lock (sendGate)
            {
                byte[][] frames;
                NetworkStream net;
                int current;
                lock (gate)
                {
                    if (stream == null || outgoing.Count == 0)
                    {
                        return;
                    }
                    frames = outgoing.ToArray();
                    outgoing.Clear();
                    net = stream;
                    current = session;
                }
                try
                {
                    foreach (byte[] frame in frames)
                    {
                        net.Write(frame, 0, frame.Length);
                    }
                    net.Flush();
                }
                catch (Exception e)
                {
                    Lost(current, StatusCode.SendError, e.Message);
                }
            }
        }
    }
}
