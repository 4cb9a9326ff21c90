/// <summary>
/// Plain holder of a room's RoomID, RoomName, SceneID, HardLevel and MemberCount.
/// </summary>
public class MPRoomData
{
    public int RoomID;
    public string RoomName;
    public int SceneID;
    public int HardLevel;
    public int MemberCount;
}
