/*
 * The model of a role or a pet shown inside a screen. The model art is not in the project: the
 * dummy keeps what it was asked to show (class, sex, dressed parts, weapon and wing, or a pet)
 * and names its model object after it, under mDummyPosition.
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
    public int PetID;
    public GameObject mModel;

    public void ClearData()
    {
        RoleType = 0;
        Sex = 0;
        DressingModels = new int[0];
        WeaponID = 0;
        WingID = 0;
        PetID = 0;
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
        PetID = 0;
        ShowModel("Role" + roleType + "_" + sex);
    }

    public void SetPet(int petID)
    {
        PetID = petID;
        ShowModel("Pet" + petID);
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
