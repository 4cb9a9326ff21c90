/*
 * Locked queue of players entering the scene: the connection thread queues the local player when
 * the game is entered.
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
}
