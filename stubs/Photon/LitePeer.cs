// Small working replacement of the Photon client, written from the callers: the Lite peer with
// its raise-event operation, and the LoadBalancing namespace that one file imports.

namespace ExitGames.Client.Photon.Lite
{
    /// <summary>Who a raised event is meant for; the server stand-in only records it.</summary>
    public enum ReceiverGroup : byte
    {
        Others,
        All,
        MasterClient,
    }

    public enum EventCaching : byte
    {
        DoNotCache,
    }

    public class LitePeer : PhotonPeer
    {
        public LitePeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType)
        {
        }

        /// <summary>Queues one raised event for the next Service; false when not connected.</summary>
        public virtual bool OpRaiseEvent(byte eventCode, Hashtable evData, bool sendReliable, byte channelId, EventCaching cache, ReceiverGroup receivers)
        {
            WireMessage message = new WireMessage();
            message.Kind = WireKind.RaiseEvent;
            message.Code = eventCode;
            message.Data = evData;
            message.Reliable = sendReliable;
            message.Receivers = (byte)receivers;
            return Enqueue(message);
        }
    }
}

namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>Present because a file imports this namespace; nothing in the code uses it.</summary>
    internal static class LoadBalancingStandIn { }
}
