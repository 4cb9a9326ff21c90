/*
 * The role data component of a player character in the scene: the role's data as the server
 * sent it, its id in the room (the id that the monster sync events carry) and whether its
 * model is shown (name plates hide with it).
 */
using UnityEngine;

public class RoleData : MonoBehaviour
{
    public RoleDataRaw DataRaw;
    /// <summary>The player's number in the room; MonsterAI sends it as its target's id.</summary>
    public int nPlayerId = -1;
    public bool IsVisible = true;
}
