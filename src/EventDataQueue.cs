/*
 * The game connection's queues: server events waiting for NetworkController, and raised events
 * waiting to be sent. The same locked queues as the account connection's PlatEventDataQueue.
 */
using ExitGames.Client.Photon;

public class EventDataQueue : PlatEventDataQueue
{
    public static new readonly EventDataQueue Instance = new EventDataQueue();

    public void EnEventData(EventData ed)
    {
        PlatEnEventData(ed);
    }

    public void DeEventData(out EventData outdata)
    {
        PlatDeEventData(out outdata);
    }

    public int GetEventCount()
    {
        return GetPlatEventCount();
    }

    public void EnRaiseData(RaiseEventData red)
    {
        PlatEnRaiseData(red);
    }

    public void DeRaiseData(out RaiseEventData outdata)
    {
        PlatDeRaiseData(out outdata);
    }
}
