/*
 * Locked queue of players entering the scene: the connection thread queues the local player when
 * the game is entered, and the scene takes them in order.
 */
using System.Collections.Generic;

public class PlayerDataQueue
{
    public static readonly PlayerDataQueue Instance = new PlayerDataQueue();

    private readonly Queue<Player> m_Players = new Queue<Player>();

    public void EnPlayerData(Player player)
    {
        lock (m_Players)
        {
            m_Players.Enqueue(player);
        }
    }

    /// <summary>The oldest queued player, or null when none waits.</summary>
    public void DePlayerData(out Player player)
    {
        lock (m_Players)
        {
            player = m_Players.Count > 0 ? m_Players.Dequeue() : null;
        }
    }

    public int GetPlayerCount()
    {
        lock (m_Players)
        {
            return m_Players.Count;
        }
    }
}
