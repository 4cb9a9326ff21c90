/*
 * Describes one player in a room, keyed by actor number, whose role data comes from the local hero
 * when IsMasterPlayer is set and from a private copy otherwise.
 */
using UnityEngine;

public class Player
{
    
	public Player(int actorNr)
	{
		// IsMasterPlayer is cleared before RoleType is set, so the -1 goes into this player's own
		// role data and not into the hero's.
		this.IsMasterPlayer=false;
		this.PlayerID = actorNr;
		this.PlayerName = "UNKNOWN";
        this.RoleType = -1;
        this.IsRoomMaster = false;
        this.m_AttrData = new int[20];
	}

    private int[] m_AttrData;
	public int PlayerID {get;set;}
	public string PlayerName {get;set;}
    public int nPlayerRoleId;
	
    public int RoleType 
	{
        get
        {
            return myRoleData.RoleType;
        }
		set
		{
			myRoleData.RoleType = value;
		}
	}
	
	public string m_szRoleType
	{
		get
		{
			// RoleType is 1-based, so role type 1 reads index 0; the initial -1 would read index
			// -2 and throw.
			return ProfessionDefine.proessions[RoleType - 1];
		}
	}
	
	public int Level
    {
    	get
		{
			return myRoleData.Level;
		}
    }
	
	
	private bool mIsMasterPlayer;
	public bool IsMasterPlayer 
	{
		get
		{
			return this.mIsMasterPlayer;	
		}
		set
		{
			this.mIsMasterPlayer = value;	
		}		
	}
	private RoleDataRaw mRoleData=new RoleDataRaw();
	
	public RoleDataRaw myRoleData 
	{
		get
		{
			if(IsMasterPlayer)
			{
				return Hero.MyHero.myRoleData;	
			}
			else
			{
				return mRoleData;
			}
		}
		set
		{
			// The setter replaces only the private copy; while IsMasterPlayer is true, the getter
			// keeps returning the hero's data.
			mRoleData = value;
		}
	}
	public bool IsRoomMaster{get;set;}
	
	public float[] Position;
	
	public int PetConfigId;
	public string PetName;
	public int PetClass;
	public string guildName;
    private int m_MaxHp = 1;
	public int MaxHP{get{return m_MaxHp;}set{m_MaxHp=value;}}
}
