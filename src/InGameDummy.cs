/*
 * The model of a role shown inside a screen: the dummy keeps what it was asked to show (class,
 * sex, dressed parts, weapon and wing) and names its model object after it, under mDummyPosition.
 */
using UnityEngine;

public class InGameDummy : MonoBehaviour
{
    public GameObject mDummyPosition;

    public int RoleType;
    public int Sex;
    public int[] DressingModels = new int[0];
    public int WeaponID;
    public int WingID;
    public GameObject mModel;

    public void ClearData()
    {
        RoleType = 0;
        Sex = 0;
        DressingModels = new int[0];
        WeaponID = 0;
        WingID = 0;
        if (mModel != null)
        {
            Destroy(mModel);
            mModel = null;
        }
    }

    public void SetRoleData(int roleType, int sex, int[] dressingModels, int weaponID, int wingID)
    {
        RoleType = roleType;
        Sex = sex;
        DressingModels = dressingModels != null ? (int[])dressingModels.Clone() : new int[0];
        WeaponID = weaponID;
        WingID = wingID;
        ShowModel("Role" + roleType + "_" + sex);
    }

    private void ShowModel(string modelName)
    {
        if (mModel != null)
        {
            Destroy(mModel);
        }
        if (mDummyPosition == null)
        {
            mDummyPosition = NGUITools.AddChild(gameObject);
            mDummyPosition.name = "DummyPosition";
        }
        mModel = NGUITools.AddChild(mDummyPosition);
        mModel.name = modelName;
    }
}
