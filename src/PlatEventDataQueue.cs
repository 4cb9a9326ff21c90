/*
 * Holds two thread-safe FIFO queues shared through the static Instance: one for received Photon
 * EventData and one for RaiseEventData waiting to be sent. Producers enqueue, and a consumer polls
 * the counts and dequeues, with every access locking the queue it touches through Monitor. The
 * dequeue methods hand back null through the out parameter when the queue is empty instead of
 * throwing. Raise data normally passes a CheckNeedToSend filter for the current copy type, while
 * the _Ex variant always enqueues.
 */
using System.Collections.Generic;
using System.Threading;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PlatEventDataQueue
{
    private Queue<EventData> m_DataQueue = new Queue<EventData>();
    private Queue<RaiseEventData> m_RaiseDataQueue = new Queue<RaiseEventData>();

    public static readonly PlatEventDataQueue Instance = new PlatEventDataQueue();


    public void PlatEnEventData(EventData ed)
    {
        Monitor.Enter(this.m_DataQueue);
        this.m_DataQueue.Enqueue(ed);
        Monitor.Exit(this.m_DataQueue);
    }

    public void PlatDeEventData(out EventData outdata)
    {
        EventData data = null;
        try
        {
            Monitor.Enter(this.m_DataQueue);
            if (this.m_DataQueue.Count > 0)
            {
                data = this.m_DataQueue.Dequeue();
            }
        }
        finally
        {
            Monitor.Exit(this.m_DataQueue);
        }
        outdata = data;
    }

    /// <summary>
    /// The count can change as soon as the lock is released, so a later dequeue may still return
    /// null.
    /// </summary>
    public int GetPlatEventCount()
    {
        int nCount = 0;
        Monitor.Enter(this.m_DataQueue);
        nCount = this.m_DataQueue.Count;
        Monitor.Exit(this.m_DataQueue);
        return nCount;
    }

    public void ClearPlatEventData()
    {
        Monitor.Enter(m_DataQueue);
        m_DataQueue.Clear();
        Monitor.Exit(m_DataQueue);

    }

    public void PlatEnRaiseData(RaiseEventData red)
    {
        // Data rejected for the current copy type is dropped without notice.
        bool flag = GlobalTools.Instance.CheckNeedToSend((SCENETYPE)(byte)CopyManager.MyCopyManager.m_nCurrentCopyType,red.ID, true);
        if (flag)
        {
            Monitor.Enter(this.m_RaiseDataQueue);
            this.m_RaiseDataQueue.Enqueue(red);
            Monitor.Exit(this.m_RaiseDataQueue);
        }
    }

    public void PlatEnRaiseData_Ex(RaiseEventData red)
    {
        Monitor.Enter(this.m_RaiseDataQueue);
        this.m_RaiseDataQueue.Enqueue(red);
        Monitor.Exit(this.m_RaiseDataQueue);
    }

    public void PlatDeRaiseData(out RaiseEventData outdata)
    {
        RaiseEventData data = null;
        Monitor.Enter(this.m_RaiseDataQueue);
        try
        {
            if (this.m_RaiseDataQueue.Count > 0)
            {
                data = this.m_RaiseDataQueue.Dequeue();
            }
        }
        finally
        {
            Monitor.Exit(this.m_RaiseDataQueue);
        }
        outdata = data;
    }    

    public int GetPlatRaiseCount()
    {
        int nCount = 0;
        Monitor.Enter(this.m_RaiseDataQueue);
        nCount = this.m_RaiseDataQueue.Count;
        Monitor.Exit(this.m_RaiseDataQueue);
        return nCount;
    }
}
