/*
 * One event that the client raises in its room: its code, its data and who receives it.
 * EventDataQueue keeps it until the connection's loop sends it.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;

public class RaiseEventData
{
    public byte ID;
    public Hashtable HashData = new Hashtable();
    public ReceiverGroup sendGroup = ReceiverGroup.Others;
    public bool bReliable = true;

    public RaiseEventData(byte id)
    {
        ID = id;
    }

    public RaiseEventData(byte id, byte group)
    {
        ID = id;
        sendGroup = (ReceiverGroup)group;
    }
}
