/*
 * The guided screens whose first opening the client reports to the server
 * (NetLogic.GetIfGuidUIOpened), so that the tutorial hint of each is shown once.
 */
namespace GamePfls
{
    public enum GuidUIType
    {
        Skills = 1,
        EquipmentStrengthen = 2,
        Socket = 3,
    }
}
