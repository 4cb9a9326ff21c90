// Small working replacement of the Photon client, written from the callers: the value types,
// enums and callback interface that the game's code uses.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>Connection news handed to IPhotonPeerListener.OnStatusChanged inside Service.</summary>
    public enum StatusCode
    {
        Connect = 1,
        Disconnect,
        Exception,
        ExceptionOnConnect,
        SendError,
        InternalReceiveException,
        TimeoutDisconnect,
        DisconnectByServer,
        DisconnectByServerUserLimit,
        DisconnectByServerLogic,
        QueueOutgoingReliableWarning,
        QueueIncomingReliableWarning,
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }

    public enum DebugLevel
    {
        OFF,
        ERROR,
    }

    /// <summary>Accepted for the callers' sake; the replacement always uses loopback TCP.</summary>
    public enum ConnectionProtocol
    {
        Udp,
    }

    /// <summary>
    /// Keyed table sent inside operations and events. It is the framework Hashtable, so callers can
    /// walk it with foreach (DictionaryEntry ...) and read null for a missing key.
    /// </summary>
    public class Hashtable : System.Collections.Hashtable
    {
        public Hashtable()
        {
        }

        public override string ToString()
        {
            return WireFormat.Describe(this);
        }
    }

    /// <summary>The reply to one operation, matched to it by OperationCode.</summary>
    public class OperationResponse
    {
        public byte OperationCode { get; set; }
        public short ReturnCode { get; set; }
        public string DebugMessage { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }

        /// <summary>Null for a missing key or missing parameters.</summary>
        public object this[byte key]
        {
            get
            {
                object value;
                return Parameters != null && Parameters.TryGetValue(key, out value) ? value : null;
            }
            set
            {
                if (Parameters == null)
                {
                    Parameters = new Dictionary<byte, object>();
                }
                Parameters[key] = value;
            }
        }

        public override string ToString()
        {
            return "OperationResponse " + OperationCode + " rc=" + ReturnCode + " " + WireFormat.Describe(Parameters);
        }
    }

    /// <summary>An event pushed by the server.</summary>
    public class EventData
    {
        public byte Code { get; set; }
        public Dictionary<byte, object> Parameters { get; set; } = new Dictionary<byte, object>();

        /// <summary>Null for a missing key.</summary>
        public object this[byte key]
        {
            get
            {
                object value;
                return Parameters != null && Parameters.TryGetValue(key, out value) ? value : null;
            }
            set
            {
                if (Parameters == null)
                {
                    Parameters = new Dictionary<byte, object>();
                }
                Parameters[key] = value;
            }
        }

        public override string ToString()
        {
            return "EventData " + Code + " " + WireFormat.Describe(Parameters);
        }
    }

    /// <summary>Receives everything a peer reports; every call is made inside PhotonPeer.Service.</summary>
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }
}
