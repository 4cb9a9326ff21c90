// Plain stand-in for the game's servers (login server and game server): answers each request
// from the replies rules, pushes the replies and events they name, and records every request.
// It computes nothing of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;

namespace GameServer
{
    public enum RequestKind
    {
        /// <summary>A client connected; AppName holds the application name it gave.</summary>
        Connect,
        /// <summary>An OpCustom: Code and Parameters.</summary>
        Operation,
        /// <summary>An OpRaiseEvent: Code, Data and Receivers.</summary>
        Event,
    }

    /// <summary>One request as it reached the server.</summary>
    public sealed class ReceivedRequest
    {
        public RequestKind Kind { get; set; }
        /// <summary>Number of the connection it came on, counted from 1.</summary>
        public int Client { get; set; }
        public string AppName { get; set; }
        public byte Code { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }
        public Hashtable Data { get; set; }
        public byte Receivers { get; set; }

        /// <summary>An operation's parameter, or a byte key of a raised event's data; null if absent.</summary>
        public object Get(byte key)
        {
            object value = null;
            if (Kind == RequestKind.Operation && Parameters != null)
            {
                Parameters.TryGetValue(key, out value);
            }
            else if (Kind == RequestKind.Event && Data != null)
            {
                value = Data[key];
            }
            return value;
        }

        public override string ToString()
        {
            switch (Kind)
            {
                case RequestKind.Operation: return "#" + Client + " op " + Code + " " + WireFormat.Describe(Parameters);
                case RequestKind.Event: return "#" + Client + " event " + Code + " to " + Receivers + " " + WireFormat.Describe(Data);
                default: return "#" + Client + " connect app=" + AppName;
            }
        }
    }

    /// <summary>
    /// Listens on 127.0.0.1. An operation gets the reply of the first rule that fits it, then that
    /// rule's pushed replies and events, all in one write; one that no rule fits gets return code
    /// -1 and the debug message "no reply". A raised event gets no reply, only the pushes of a
    /// fitting rule; a new connection gets the pushes of the first "connect" rule that fits. Every
    /// request is recorded and logged.
    /// </summary>
    public sealed class GameServerStandIn : IDisposable
    {
        private readonly object gate = new object();
        private readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();
        private readonly List<Connection> connections = new List<Connection>();
        private List<ReplyRule> rules;
        private TcpListener listener;
        private int clientCount;

        public GameServerStandIn(string repliesJson)
        {
            rules = Replies.Parse(repliesJson);
        }

        public static GameServerStandIn FromFile(string path)
        {
            return new GameServerStandIn(File.ReadAllText(path));
        }

        /// <summary>Where each request and each unmatched one is written; null for silence.</summary>
        public TextWriter Log { get; set; }

        /// <summary>The port listened on, known once Start returns.</summary>
        public int Port { get; private set; }

        /// <summary>Copy of the requests received so far, oldest first.</summary>
        public IReadOnlyList<ReceivedRequest> Requests
        {
            get
            {
                lock (gate)
                {
                    return requests.ToArray();
                }
            }
        }

        /// <summary>Replaces the rules; later requests use the new ones.</summary>
        public void SetReplies(string repliesJson)
        {
            List<ReplyRule> parsed = Replies.Parse(repliesJson);
            lock (gate)
            {
                rules = parsed;
            }
        }

        /// <summary>Port 0 picks a free port; read it from Port.</summary>
        public void Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Name = "GameServer accept";
            thread.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
            }
            lock (gate)
            {
                foreach (Connection connection in connections)
                {
                    connection.Tcp.Dispose();
                }
                connections.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        public void ClearRequests()
        {
            lock (gate)
            {
                requests.Clear();
            }
        }

        /// <summary>Sends one event to every connected client.</summary>
        public void PushEvent(byte code, Dictionary<byte, object> parameters)
        {
            Connection[] targets;
            lock (gate)
            {
                targets = connections.ToArray();
            }
            foreach (Connection connection in targets)
            {
                Send(connection, new WireMessage { Kind = WireKind.Event, Code = code, Parameters = parameters });
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                tcp.NoDelay = true;
                Connection connection = new Connection();
                connection.Tcp = tcp;
                connection.Stream = tcp.GetStream();
                lock (gate)
                {
                    connection.Number = ++clientCount;
                    connections.Add(connection);
                }
                Thread thread = new Thread(() => Serve(connection));
                thread.IsBackground = true;
                thread.Name = "GameServer client " + connection.Number;
                thread.Start();
            }
        }

        private void Serve(Connection connection)
        {
            try
            {
                WireMessage message;
                while ((message = WireFormat.ReadMessage(connection.Stream)) != null)
                {
                    Handle(connection, message);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Write("#" + connection.Number + " error: " + e.Message);
            }
            lock (gate)
            {
                connections.Remove(connection);
            }
            connection.Tcp.Dispose();
            Write("#" + connection.Number + " closed");
        }

        private void Handle(Connection connection, WireMessage message)
        {
            ReceivedRequest request = new ReceivedRequest();
            request.Client = connection.Number;
            request.Code = message.Code;
            switch (message.Kind)
            {
                case WireKind.Connect:
                    connection.AppName = message.Text;
                    request.Kind = RequestKind.Connect;
                    break;
                case WireKind.Operation:
                    request.Kind = RequestKind.Operation;
                    request.Parameters = message.Parameters;
                    break;
                case WireKind.RaiseEvent:
                    request.Kind = RequestKind.Event;
                    request.Data = message.Data;
                    request.Receivers = message.Receivers;
                    break;
                default:
                    return;
            }
            request.AppName = connection.AppName;
            ReplyRule rule;
            lock (gate)
            {
                rule = rules.FirstOrDefault(r => r.Fits(request));
                requests.Add(request);
            }
            Write(request.ToString());
            List<WireMessage> messages = new List<WireMessage>();
            if (request.Kind == RequestKind.Operation)
            {
                WireMessage reply = new WireMessage();
                reply.Kind = WireKind.Response;
                reply.Code = request.Code;
                reply.ReturnCode = rule == null ? (short)-1 : rule.ReturnCode;
                reply.Text = rule == null ? "no reply" : rule.DebugMessage;
                reply.Parameters = rule == null ? new Dictionary<byte, object>() : rule.Parameters;
                messages.Add(reply);
            }
            if (rule != null)
            {
                messages.AddRange(rule.Pushes);
            }
            else if (request.Kind != RequestKind.Connect)
            {
                Write("#" + connection.Number + " unmatched " + (request.Kind == RequestKind.Operation ? "op " : "event ") + request.Code);
            }
            Send(connection, messages.ToArray());
        }

        private void Send(Connection connection, params WireMessage[] messages)
        {
            byte[] frame = messages.SelectMany(WireFormat.Frame).ToArray();
            try
            {
                lock (connection)
                {
                    connection.Stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Write("#" + connection.Number + " send failed: " + e.Message);
            }
        }

        private void Write(string line)
        {
            TextWriter log = Log;
            if (log != null)
            {
                lock (log)
                {
                    log.WriteLine(line);
                    log.Flush();
                }
            }
        }

        private sealed class Connection
        {
            public int Number;
            public TcpClient Tcp;
            public NetworkStream Stream;
            public string AppName;
        }
    }
}
