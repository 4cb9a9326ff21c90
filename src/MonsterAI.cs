/*
 * Runs one monster or pet as a state machine ticked by timers. Start and OnEnable reset per-life
 * state and schedule repeating updates. DoEventCheckUpdate chooses the next MstAiAction through
 * the handler for the monster's AiType, then UpdateAI runs that action over a NavMeshAgent.
 * Animation callbacks such as AttackAniEnd, SkillAni0End and DieAniEnd advance the attack, skill,
 * death and fade sequences. In a networked copy only the master instance decides: it broadcasts
 * AI, animation, target, patrol and destination changes, and the other instances apply them
 * through the Sync* methods and the Copy* updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Condition kinds for monster events, grouped as health levels, available skill slots, nearness to
/// a player and times attacked; Mst_ES_Invalid is 0.
/// </summary>
public enum MonsterEvtState
{
	Mst_ES_Invalid = 0,
	//leve1
	Mst_ES_HpLowerLev1,
	Mst_ES_HplowerLev2,
	Mst_ES_HplowerLev3,
	Mst_ES_HplowerLev4,
	// skill
	Mst_ES_HaveSkill1,
	Mst_ES_HaveSkill2,
	Mst_ES_HaveSkill3,
	Mst_ES_HaveSkill4,
	Mst_ES_HaveSkill5,
	Mst_ES_HaveSkill6,
	// near player-character
	Mst_ES_NearDistance,
	Mst_ES_NearDistance2,
	// be attack count
	Mst_ES_AttackedTime5,
	Mst_ES_AttackedTime4,
	Mst_ES_AttackedTime3,
	Mst_ES_AttackedTime2,
	Mst_ES_AttackedTime1,
}
/// <summary>
/// Reactions an event can trigger. TriggerEvent acts on Mst_ED_ActiveSkill, which adds a skill to
/// the usable pool, and on Mst_ED_Scale, which starts a grow or shrink.
/// </summary>
public enum MonsterEvtDo
{
	Mst_ED_Invalid = 0,
	Mst_ED_Warn,
	Mst_ED_ActiveSkill,
	Mst_ED_DoSkill,
	Mst_ED_Ring,
	Mst_ED_ChangeTarget,
	Mst_ED_Summons,
	Mst_ED_Scale,
}

/// <summary>
/// Most public fields are per-monster tuning values. Animation ids default to -1, and
/// SetAnimationStateId ignores negative ids, so a monster without a given clip simply never
/// switches to it.
/// </summary>
public class MonsterAI : AnimateMsgAccepter
{
	const int m_2pi = 6;
	/// <summary>
	/// Physics bit masks: layer 8 for players, layer 9 for monsters, and layer 11 for obstacles hit
	/// by the death-slide raycast.
	/// </summary>
	const int m_playerLayer = 1 << 8;
	const int m_monsterLayer = 1 << 9;
	const int m_ObstructLayer = 1 << 11;
	
	private PlayerController pconMonster;
	private PlayerAnimation m_AniScript;
	
	/// <summary>
	/// Pets follow the PetPosition slots of m_Master, pick up items, and return early from
	/// UpdateIdle.
	/// </summary>
	public bool m_bIsPet = false;
	//AI类型(这里的类型是对应于怪物配置表的)   修改此类型的时候，要注意检查一下使用了此类型的地方
	public int  m_MonsterType = 0;
	/// <summary>
	/// Chooses which event handler CheckEvent runs on each event tick.
	/// </summary>
	public MstAiType m_AiType = MstAiType.Ai_ActiveAttack;
	public int m_AniIdStand=-1;
	public int m_AniIdExStand=-1;
	public int m_AniIdMove=-1;
	public int m_AniIdRun=-1;
	public int m_AniIdAttack=-1;
	public int m_AniIdHurted=-1;
	public int m_AniIdDie=-1;
	public int m_AniIdCd=-1;
	public int m_AniIdScale=-1;
	public int m_AniIdSleep=-1;
	public int m_AniIdActive=-1;
	public int m_AniIdGeBuLinDie=-1;
	public int m_AniIdGeBuLinIdle=-1;
	public int m_AniIdPetAppear = -1;
	public string m_szName = "monster";
	/// <summary>
	/// Percent chance that DoHurted plays the hurt clip. Random.Range(0,100) &lt;= 20 passes for 21
	/// of the 100 possible values.
	/// </summary>
	public int HurtAniPercent = 20;
	//移动速度
	public float		m_SlowSpeed = 1.0f;
	/// <summary>
	/// Patrol and close following use walk speed; chasing, fleeing and returning home use run
	/// speed. DoSpeedUpdate multiplies whichever applies by m_MoveSpeedRate.
	/// </summary>
	public float		m_walkSpeed = 2.2f;
	public float		m_runSpeed	= 4.4f;

	//巡逻相关参数
	public int			m_MaxRefreshPosTick = 5;
	/// <summary>
	/// When true, an idle monster is switched to AiAct_Patrol on the next event check. Reaching a
	/// MoveTo destination also resumes patrol instead of going idle.
	/// </summary>
	public bool			m_CanPatrol			= true;
	public bool			m_PatrolRun			= false;
	private float		m_PatrolStopDis 	= 0.2f;
	/// <summary>
	/// Fixed waypoints. When the list is non-empty it replaces the random ring around m_PosBorn.
	/// The waypoints are stepped through by m_PatrolStep, whose sign flips when the next index
	/// would leave the array.
	/// </summary>
	public Vector3[]	m_PatrolPosList;
	private int			m_PatrolStep;
	private int			m_NextPatrolPos;
	private float PatrolCD;
	private float PatrolRandCD;
	//巡逻移动 相关参数，怪物会在半径为m_Range - m_Range/2  的中间位置巡逻，个人建议巡逻半径设为20,
	//这样的话，怪物会在半径为20 到半径为10  的空心圆中巡逻。
	public int			m_PatrolRange = 20;
	/// <summary>
	/// Horizontal (x, z) distance at which AiAttackEvent notices a living player.
	/// </summary>
	public float		m_ViewRang	= 7.0f;
	/// <summary>
	/// Seconds between attacks. The next allowed attack is now + interval + a random extra in [0,
	/// attackRandInterval].
	/// </summary>
	private float attackInterval = 0f;
	private float attackRandInterval = 0f;
	private float attackRange = 1.0f;
	public float damageRadius = 0f;
	public bool		m_IsCallSupport = false;
	/// <summary>
	/// Radius in which CallSupport asks MonsterAI instances on this monster's own camp layer to
	/// join the attack.
	/// </summary>
	private float m_CallRange = 10f;
	private float attackPow = 1.0f;
	public int attackType=1;
	public int m_bloodBarNum;
	public float m_AttackInterval
	{
		get{
			return attackInterval;
		}
		set{
			attackInterval = value;
		}
	}
	public float m_PatrolCD{
		get{
			return PatrolCD;
		} set{
			PatrolCD = value;
		}
	}

	public float m_PatrolRandCD{
		get{
			return PatrolRandCD;
		}set{
			PatrolRandCD = value;
		}
	}

	public float m_AttackRandInterval
	{
		get{
			return attackRandInterval;
		}
		set{
			attackRandInterval = value;
		}
	}
	public float m_AttackRange{
		get{
			return attackRange;
		}
		set{
			attackRange = value;
		}
	}
	public float m_AttackPow
	{
		set{
			attackPow = value;
		}
		get {
			float total = 0.0f;

			return total;
		}
	}
	public int m_AttackType{
		get{
			return attackType;
		}set{
			attackType = value;
		}
	}

	public int m_BloodBarNum{
		get{
			return m_bloodBarNum;
		}set{
			m_bloodBarNum = value;
		}
	}
	public bool m_AttackShoot = false;
	public GameObject m_BulletPre;
	public Transform m_BulletPos;
	public ParticleSystem m_AttackEffect;
	public int maxMp = 999;
	/// <summary>
	/// When set, a monster that stays in LoseTarget for more than 10 s runs back to m_PosBorn.
	/// </summary>
	[HideInInspector] public bool m_isBackWhenLoseTarget = true;
	
	public bool m_bRefreshTargetPos = false; 
	public float m_bulletSpped = 3.5f;
	public float m_BulletLifeTime = 3;
	/// <summary>
	/// OnTargetDie stamps the time here. With the default 0, any Time.time above 10 passes the
	/// return-home check, so only a recent OnTargetDie delays the return.
	/// </summary>
	private float LoseTargetTime = 0;
	
	private NavMeshAgent navagent;
	/// <summary>
	/// Fetched on first use, so callers work even before Start has cached the agent.
	/// </summary>
	private NavMeshAgent m_NavAgent{
		get {
			if(navagent==null) {
				navagent=this.transform.gameObject.GetComponent<NavMeshAgent>();
			}
			return navagent;
		}
		set {
			navagent=value;
		}
	}
	private DestroyObject m_DestroyObj;
	private Health mhealth;
	private Health m_Health{
		get {
			if(mhealth==null) {
				mhealth=this.transform.GetComponent<Health>();
			}
			return mhealth;
		}
		set {
			mhealth=value;
		}
	}
	private Transform localTrans = null;	//*PERF cache transform
	private Transform m_localTrans {get{if(localTrans == null) localTrans = this.transform; return localTrans;} set{localTrans = value;}}
	
	private NavMeshPath m_NavMeshPathFind;
    //确定当前所选择的目标
    private int mTargetid = -1;

    //确定目标
    private Transform privateMonsterTarget;
    
	/// <summary>
	/// The setter also records the target's RoleData.nPlayerId in mTargetid, or -1 when the target
	/// is null or has no RoleData; m_AiAction sends that id with AI changes. Assigning this
	/// property does not move Health event subscriptions; ChangeMonsterTarget does that.
	/// </summary>
	public Transform m_MonsterTarget {
		get {
			return privateMonsterTarget; 
		}
		set {
			privateMonsterTarget = value;
            if (privateMonsterTarget != null)
            {
                RoleData rd = privateMonsterTarget.gameObject.GetComponent<RoleData>();
                if (rd != null)
                {
                	mTargetid = rd.nPlayerId;
                }
                else
                {
                    mTargetid = -1;
                }
            }
            else
            {
                mTargetid = -1;
            }
		}
	}

    private MstAiAction mAiAction;

    /// <summary>
    /// Only a real change sends anything. On a networked master it sends the new action with
    /// mTargetid, and entering FollowAttack or Attack also sends the target event. Set
    /// m_MonsterTarget before the action so the id sent is current.
    /// </summary>
    private MstAiAction m_AiAction {
		get {
			return mAiAction;
		}
		set {
			if(mAiAction != value) {
				mAiAction = value;
				if(m_bNetGame && m_bIsMasterMonster) {
					NetSendAIChange(mAiAction,mTargetid);
				}
				if(mAiAction == MstAiAction.AiAct_FollowAttack || mAiAction == MstAiAction.AiAct_Attack) {
					if(m_bNetGame && m_bIsMasterMonster) {
						NetSend_MonsterTargetEvent();
					}
				}
			}
		}
	}
	private int m_curAniState;

	private Transform m_autoBind;

	/// <summary>
	/// Spawn point stored as (x, z) in a Vector2: .x is world x and .y is world z, which is how
	/// UpdateIdle, patrol and the return-home destination read it.
	/// </summary>
	public Vector2	m_PosBorn;
	[HideInInspector]
	private bool m_bDieing = false;
	private Vector3 m_DieMoveDir;
	public float m_DieMoveSpeed;
	public int m_DieMoveMaxForce;
	/// <summary>
	/// Remaining death-slide ticks. Each step is direction × 0.1 × m_DieMoveSpeed × force, and the
	/// force drops by one per tick. Example: max force 3 and speed 10 give steps of 3, 2 and 1
	/// units, 6 units in all.
	/// </summary>
	private int m_DieMoveForce;
	private int m_RefreshPosTick = 0;
	
	//巡逻相关参数
	private float m_PatrolIdleTime = 0;
	private bool m_bPatrolArrived = false;
	private int m_PatrolRandRange = 0;
	private int m_PatrolRange2 = 0;
	private int m_PatrolRandDegree = 0;
	private Vector3 m_PatrolNewPos = Vector3.zero;

	private float m_AtkInterval = 0;

	/// <summary>
	/// Agent run flag. 0 means stopped by NavAgent_Stop; 1 is set by OnEnable so the first patrol
	/// tick plays the move clip; 2 means moving. NavAgent_Desti resumes the agent for an unchanged
	/// destination only when this is 0.
	/// </summary>
	private int m_nNavRun = 0;
	
	private int m_intTmp = 0;
	private int m_ViewTick = 0;
	private float m_TargetTick = 0;
	private int m_TargetInterval = 0;
	/// <summary>
	/// Gate used by OnAttack. While it is false, hits from other attackers do not retarget. It
	/// reopens when m_TargetInterval seconds (random 5..11 or 8..11) have passed since
	/// m_TargetTick.
	/// </summary>
	private bool m_CanChangeTarget = false;
	private Vector3 m_PosRecord;
	
	private Transform m_FollowTarget = null;
	private bool m_isFollowing = false;
	private bool m_AgentNeedResume = false;
	private BuffManager		mbuffmana;
	public BuffManager m_buffManager{
		get {
			if(mbuffmana==null) {
				mbuffmana=this.gameObject.GetComponent<BuffManager>();
			}
			return mbuffmana;
		}
		set {
			mbuffmana=value;
		}
	}
	
	/// <summary>
	/// True on the instance that runs the decision logic. Start forces it true outside multi-copy
	/// games, and SetMasterMonster changes it.
	/// </summary>
	public bool m_bIsMasterMonster=false;
	private bool m_bNetGame=false;
	
	public int m_nMonsterID = -1;
	private Vector3 vdir_t1;
	
	private bool m_bDieSignal=false;
	private int m_nj = 0;
	//技能相关
	public MonsterSkill[] m_Skills;
	/// <summary>
	/// Indices into m_Skills that PerformSkills may pick. OnEnable fills it with the m_AddAtOnce
	/// skills, and ActiveSkill extends it.
	/// </summary>
	private List<int> m_validSkills = new List<int>();
	private int		m_CurrentSkIdx;	// -1=none
	private int		m_SkState;	// 0-attack,1-skill0,2-skill1,3-skilltail
	private float	m_CurrentSkEndHoldTime;	// -1=none
	private GameObject m_CurrentSkBullet = null;
	public GameObject[] m_ObjUnactiveList;
	
	public ParticleSystem m_Fire2;
	public int m_nAttackEffect1;
	public int m_nAttackEffect2;
	public KeyParticleInfo[] m_HitEffect;
	//缩放动画
	private int		m_ScaleState = 0;
	private float	m_ScaleSpeed;
	private Vector3 m_ScaleDst;
	public MonsterSkillAI SkillAI
	{
		get {
			if(m_SkillAI == null) {
				m_SkillAI = this.gameObject.GetComponent<MonsterSkillAI>();
			}
			return m_SkillAI;
		}
	}
	
	private float m_ScaleVal = 1;
	private RaycastHit m_hitInfo;

	private float m_testHitLen = 0.5f;
	//消失
	public float m_DisappearSpeed = 1.0f;
	public Renderer[] m_BodyRenders;
	
	private bool m_disappearing;
	private Shader shader2;
	
	/// <summary>
	/// Alpha during fade-out. BeginDisappear sets 0.7 and UpdateDisappear lowers it by
	/// fDisapperTime × m_DisappearSpeed per tick, so at speed 1 it loses 0.1 every 0.1 s and
	/// reaches 0 after about 7 ticks.
	/// </summary>
	private float m_tmpa;
	private Color m_tmpColor;

	private MonsterSkillAI m_SkillAI;
	/// <summary>
	/// Critical chance in units of 1/10000. AttackTarget crits when Random.Range(0,10000) &lt;=
	/// HitRate, so 500 passes on 501 of 10000 values, about 5%.
	/// </summary>
	public int HitRate{get;set;}
	/// <summary>
	/// Set by BeginFaint; DoScaleUpdate clears it once Time.time reaches m_FaintEnd.
	/// </summary>
	private bool	m_Fainting=false;
	private float	m_FaintEnd=0;

	public int m_ShoujiEffectID = 0;
	public int m_AudioId = 0;

	public bool			m_Sleepby=false;	// 沉睡OR沉默,是否坐立不动就不攻击
	/// <summary>
	/// Becomes true only in ActiveAniEnd. Until then UpdateAiStandAttack does nothing, so a
	/// sleeping monster fights only after its wake clip has finished.
	/// </summary>
	private bool		m_SleepActive=false;
	
	public float		m_MoveSpeedRate = 1.0f;
	
	private bool bRuning = false;

	private bool m_bDoingSkill = false;
	private bool m_bDoingAttack = false;
	/// <summary>
	/// Knockback. SetHurtMove sets ForceBack and ForceDir, and BeginHurtMove sets bHurtMove.
	/// DoFoceBackUpdate then lowers ForceBack by 0.5 per tick and moves by the lowered value.
	/// Example: force 1.2 moves 0.7, then 0.2, then stops, followed by a 0.5 s pause.
	/// </summary>
	private bool		bHurtMove = false;
	private float		ForceBack = 0f;
	private Vector3		ForceDir;
	private float ForceBackStun = 0.0f;
	public float m_GeBuLinRunRange=4f;
	public int m_GeBuLinDropId = 0;
	public int m_GeBuLinCanDropTime = 0;
	private int m_GeBuLinDropCount = 0;
	/// <summary>
	/// Seconds a GeBuLin may stay in LoseTarget before AiGeBuLinEvent plays its warn clip.
	/// </summary>
	public float	m_GeBuLinDieCountTime = 5.0f;
	private bool	m_GeBuLinActive = false;

	//// AI 攻击其他对象时的回调
	public voidDelegate OnTargetChange;
	public delegate void voidDelegate();	
	
	/// <summary>
	/// Owner of a pet; its PetPosition transforms are the follow slots.
	/// </summary>
	public PlayerController m_Master;
	public GameObject m_PetClassEffect;
	
	/// <summary>
	/// Marker effect shown over the monster the hero has targeted. This flag keeps a second load
	/// request from starting while one is pending.
	/// </summary>
	bool m_BLoadingAuto = false;
	GameObject ef_Auto = null;
	PlayerController m_ptr = null;

	private Camera uiCamera;

	/// <summary>
	/// Repeat periods in seconds for the InvokeRepeating updates. The death slide, knockback and
	/// fade-out multiply by these, so changing a period changes how far or fast that effect goes
	/// per second.
	/// </summary>
	private float fDieingTime = 0.1f;
	private float fScaleTime = 0.1f;
	private float fFoceBackTime = 0.1f;
	private float fDisapperTime = 0.1f;
	private float fEventTime = 0.1f;
	private float fAiTime = 0.1f;
	private float fSpeedCheckTime = 0.1f;
	private float fSkillend = 0.1f;
	private Vector2 m_TempOtherV2 = new Vector2();
	private Vector2 m_TempSelfV2 = new Vector2();
	
	Vector3 m_TargetPlace;
	public Quaternion m_TurnRotation;
	private bool m_CopyNavAgentStop = false;
	private bool m_bContinueHurt = false;
	private EffectSet m_EffectSet = null;
	
	/// <summary>
	/// Path end last sent while chasing or following. It starts far away so the first send passes
	/// the 2-unit check in NavAgent_Desti.
	/// </summary>
	Vector3 m_LastEndPos = new Vector3(1000,0,1000);
	private void Awake()
	{
	}
	/// <summary>
	/// Caches components, configures the agent and schedules the repeating updates. OnEnable calls
	/// it again each time the object is enabled, and OnDisable cancels every invoke.
	/// </summary>
	private void Start()
	{
		m_localTrans = transform;
		m_bNetGame = Game.Instance.IsMultiCopy();
		// Without a network session there are no other instances, so this one always decides.
		if( !m_bNetGame )		// not in network, must be master always
			m_bIsMasterMonster = true;	
		pconMonster = gameObject.GetComponent<PlayerController>();
		m_AniScript = m_localTrans.GetComponentInChildren<PlayerAnimation>();
		m_NavAgent  = m_localTrans.gameObject.GetComponent<NavMeshAgent>();
		if(m_NavAgent) 
		{
			NavAgent_SetStopDist(m_PatrolStopDis);
			m_NavAgent.acceleration = 8f;
			m_NavAgent.angularSpeed = 360f;
			// The agent may walk only on the Default and wayfinding navmesh layers.
			m_NavAgent.walkableMask = (1<<NavMesh.GetNavMeshLayerFromName("Default")) | (1 << NavMesh.GetNavMeshLayerFromName("wayfinding"));
			m_NavAgent.autoRepath = true;
		}
		// A sleeping monster keeps its agent disabled, so it stays in place.
		if(m_Sleepby)
		{
			if(m_NavAgent)
			{
				m_NavAgent.enabled = false;
			}
			else if(m_NavAgent)
			{
				m_NavAgent.enabled = true;
			}
		}
		m_DestroyObj = m_localTrans.GetComponent<DestroyObject>();
        m_Health = m_localTrans.GetComponent<Health>();
        m_NavMeshPathFind = new NavMeshPath();
        
        m_buffManager = this.gameObject.GetComponent<BuffManager>();
        m_SkillAI = this.gameObject.GetComponent<MonsterSkillAI>();
		
		InitInvokeEvent();
	}
	
	private void CancelInvokeEvent()
	{
		CancelInvoke();
	}	
	
	/// <summary>
	/// The alternate idle is picked when Random.Range(1,100) exceeds 80, which is 19 of 99 values.
	/// The returned 0 or 1 is passed directly to SetAnimationStateId as an animation id. Choosing
	/// stand while already standing makes stand loop; otherwise the loop flag on stand is cleared
	/// before switching.
	/// </summary>
	public void RandomIdleAction()
	{
		if(m_AniScript)
		{
			if(m_curAniState == m_AniIdStand || m_curAniState == m_AniIdExStand || m_curAniState == m_AniIdPetAppear)
			{
				int action = GetRandomIdleAction();
				if(action == m_AniIdStand && m_curAniState == m_AniIdStand)
				{
					m_AniScript.AniSets[action].bLoop = true;
				}
				else
				{
					m_AniScript.AniSets[m_AniIdStand].bLoop = false;
					SetAnimationStateId(action);
				}
			}
		}
	}
	
	public int GetRandomIdleAction()
	{
		int rnd = Random.Range(1,100);
		return rnd > 80 ? 1 : 0;
	}
	
	/// <summary>
	/// Resets all per-life state so the object can be reused after being disabled. It revives
	/// Health, restores the initial skill pool and re-runs Start.
	/// </summary>
	public void OnEnable()
	{
		m_autoBind = this.transform.FindChild("touding2");
		// With m_PatrolRange 20 this is 10, the inner radius of the patrol ring.
		m_PatrolRange2 = m_PatrolRange/2;
		
		// Goes through the property, so a networked master sends the reset to Idle when the
		// previous action differed.
		m_AiAction =  MstAiAction.AiAct_Idle;
		m_curAniState = 0;
		m_bDieing = false;
		m_RefreshPosTick = 0;
		m_PatrolIdleTime = 0;
		m_bPatrolArrived = false;
		m_PatrolRandRange = 0;
		m_PatrolRandDegree = 0;
		m_PatrolNewPos = Vector3.zero;
		m_PatrolStep = m_PatrolPosList.Length > 1 ? 1 : 0;
		m_MonsterTarget = null;
		m_AtkInterval = 0;
		m_nNavRun=1;
		m_intTmp=0;
		m_ViewTick=0;
		m_PosRecord=Vector3.zero;

		if(m_Health)
			m_Health.Revive();
		if(m_Sleepby)
		{
			SetAnimationStateId(m_AniIdSleep);
		}
		else
		{
			SetAnimationStateId(m_AniIdStand);
		}	
		m_bDieSignal = false;
		m_SkState = 0;
		m_CurrentSkIdx = -1;
		m_CurrentSkEndHoldTime = -1;
		m_CurrentSkBullet = null;
		
		for(int i=0;i<m_ObjUnactiveList.Length;i++)
		{
			m_ObjUnactiveList[i].SetActive(false);
		}		
		
		m_validSkills.Clear();
		for(int i=0;i<m_Skills.Length;i++)
		{
			if(m_Skills[i].m_AddAtOnce)
			{
				m_validSkills.Add(i);
			}
		}
		
		if(m_Fire2)
			m_Fire2.Stop();		
		if(m_Sleepby)
		{
			if(m_NavAgent)
				m_NavAgent.enabled = false;
		}
		else if(gameObject.layer != 10)
		{
			if(m_NavAgent)
				m_NavAgent.enabled = true;
		}
		m_DieMoveForce = 0;
		// BeginDie and BeginGeBuLinDie turn the collider off; it is restored here.
		this.collider.enabled = true;
		m_SleepActive = false;
		m_MoveSpeedRate = 1.0f;
		m_CanChangeTarget = true;
		LoseTargetTime = 0;
		m_GeBuLinActive = false;
		Start();
	}
	
	public MstAiAction GetAiAction()
	{
		return m_AiAction;
	}
	
	public Transform GetTarget()
	{
		return m_MonsterTarget;
	}
	
	/// <summary>
	/// Non-master copies get m_nNavRun 0, so the next NavAgent_Desti to the same destination
	/// resumes their agent.
	/// </summary>
	public void SetMasterMonster(bool bl,int nMonterID)
	{
		m_bIsMasterMonster = bl;
		m_nMonsterID = nMonterID;
		if (!m_bIsMasterMonster && m_NavAgent)
		{
			m_nNavRun = 0;
		}
	}

	/// <summary>
	/// Runs every frame. It drops an inactive target and keeps the auto-attack marker over the
	/// touding2 child while this monster is the hero's target. The marker is projected from the
	/// main camera to screen space, then back through the UI camera for layer 10, and its local z
	/// is zeroed. It is loaded once and returned to the pool on death or when the hero's target
	/// changes.
	/// </summary>
	private void UpdateAutoStatus()
	{
		if(m_MonsterTarget != null && !m_MonsterTarget.gameObject.activeSelf)
		{
			m_MonsterTarget = null;
		}
		
		if(null == m_ptr && null != Hero.MyHero.heroObj)
		{
			m_ptr = Hero.MyHero.heroObj.GetComponent<PlayerController>();
		}
		
		if(m_bDieing || (m_ptr != null && m_ptr.Target != this.gameObject  ))
		{
			if(null != ef_Auto)
			{
				ObjectPool.poolHandle.DestroyObject(ef_Auto);
				ef_Auto = null;
			}
		}
		else
		{
			if(m_autoBind != null)
			{
				if(null != ef_Auto)
				{
					if(null == uiCamera)
					{
						uiCamera = UICamera.FindCameraForLayer(10).camera;
					}

					Camera mainCamera = Camera.main;
					// Falls back to the object named Main Camera when Camera.main is null, and
					// skips this frame if that object has no Camera.
					if( Camera.main == null ) 
					{
						GameObject mainCameraObj = GameObject.Find("Main Camera");
						mainCamera = mainCameraObj.GetComponent<Camera>();
						if( mainCamera == null ) {
							return;
						}
					}

					Vector3 v = mainCamera.WorldToScreenPoint(m_autoBind.position);
					Vector3 newPos = uiCamera.ScreenToWorldPoint(v);
					ef_Auto.transform.position = newPos;
					Vector3 pos = ef_Auto.transform.localPosition;
					pos.z = 0;
					ef_Auto.transform.localPosition = pos;
				}
				else if(!m_BLoadingAuto)
				{
					m_BLoadingAuto = true;
					
					ResourceManager.MyResMgr.AddRequest("autoAttackEffect", "Effect", OnLoadAutoAttackEffect, null, true, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Load callback. It clears the pending flag and parents the pooled instance under
	/// SceneEffectRoot; the next UpdateAutoStatus positions it.
	/// </summary>
	private void OnLoadAutoAttackEffect(Object assert,object arg)
	{
		m_BLoadingAuto = false;
		ef_Auto = ObjectPool.poolHandle.CreateObject((GameObject)assert, Vector3.zero, Quaternion.identity);
		ef_Auto.transform.parent = SceneEffectRoot.Instance.transform;
		ef_Auto.transform.localPosition = Vector3.zero;
		ef_Auto.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// With the default periods, every update starts after 1 s and repeats every 0.1 s. The methods
	/// are invoked by name, so renaming any Do*Update method silently stops it. Earlier invokes
	/// are cancelled first: at the first enable both OnEnable and the engine call Start.
	/// </summary>
	private void InitInvokeEvent()
	{
		CancelInvokeEvent();
		InvokeRepeating("DoDieUpdate", 1.0f, fDieingTime);
		InvokeRepeating("DoScaleUpdate", 1.0f, fScaleTime);
		InvokeRepeating("DoFoceBackUpdate", 1.0f, fFoceBackTime);
		InvokeRepeating("DoDisapperingUpdate", 1.0f, fDisapperTime);
		InvokeRepeating("DoEventCheckUpdate", 1.0f, fEventTime);
		InvokeRepeating("DoAiUpdate", 1.0f, fAiTime);
		InvokeRepeating("DoSpeedUpdate", 1.0f, fSpeedCheckTime);
		InvokeRepeating("DoSkillendUpdate", 1.0f, fSkillend);
	}
	
	/// <summary>
	/// A death signal from DoDie is acted on here on the next tick rather than at once. While
	/// dying, the body slides along m_DieMoveDir, away from the attacker.
	/// </summary>
	private void DoDieUpdate()
	{
		if(m_bDieSignal)
		{
			BeginDie();
			m_bDieSignal = false;
			return;
		}
		
		//死亡前冲刺
		if(m_bDieing)	// monster死亡移动
		{
			if(m_DieMoveForce > 0)
			{
				Vector3 moveVal = m_DieMoveDir * fDieingTime * m_DieMoveSpeed * m_DieMoveForce;

				float rayLen = moveVal.magnitude + m_testHitLen;
				// Casts backward over the step length plus m_testHitLen against obstacles. On a
				// hit, the body moves up to the wall minus that margin and the slide ends.
				Physics.Raycast(m_localTrans.position,-m_localTrans.forward, out m_hitInfo, rayLen, m_ObstructLayer);
				if(m_hitInfo.collider)
				{
					transform.position +=m_DieMoveDir.normalized * (m_hitInfo.distance - m_testHitLen);
					m_DieMoveForce = 0;
				}
				else
				{
					transform.position += moveVal;
					m_DieMoveForce--;
				}
			}
			return;
		}
	}
	
	/// <summary>
	/// Scaling takes priority: state 1 switches to the scale clip, and state 2 steps the scale each
	/// tick. The faint timeout is checked only when no scaling is running.
	/// </summary>
	private void DoScaleUpdate()
	{
		if(m_ScaleState == 1)
		{
			SetAnimationStateId(m_AniIdScale);
			m_ScaleState = 2;
			return;
		}
		else if(m_ScaleState == 2)
		{
			UpdateScaling();
			return;
		}
		if(m_Fainting)
		{
			if(Time.time >= m_FaintEnd)
			{
				m_Fainting = false;
				m_FaintEnd = 0;
			}
			else
			{
				return;
			}
		}		
	}
	
	private void DoFoceBackUpdate()
	{
		if(bHurtMove && ForceBack > 0)
		{
			ForceBack -= 5f*fFoceBackTime;
			if(ForceBack <= 0)
			{
				ForceBack = 0;
				ForceBackStun = Time.time;
			}
			m_NavAgent.enabled = true;
			m_NavAgent.Move(ForceDir.normalized * ForceBack);
		}
		else if(ForceBack == 0.0f && ForceBackStun > 0)
		{
			if(Time.time - ForceBackStun > 0.5f)
			{
				ForceBackStun = 0;
				bHurtMove = false;
				m_NavAgent.enabled = true;
				if(m_MonsterTarget!=null)
				{
					m_NavAgent.SetDestination(m_MonsterTarget.transform.position);
					m_NavAgent.Resume();
				}
				
				// After the pause, it aims the agent at the target and runs UpdateAI immediately
				// rather than waiting for the next event tick.
				UpdateAI();
			}
		}
	}
	
	private void DoDisapperingUpdate()
	{
		if(m_disappearing)
		{
			UpdateDisappear();
			return;
		}		
	}
	
	/// <summary>
	/// Decisions run only while the current clip is stand, move, run, sleep, GeBuLin idle or pet
	/// appear. Attack, skill, hurt and death clips therefore finish before the AI acts again, and
	/// their end callbacks reopen the gate by setting a stand clip.
	/// </summary>
	private void DoEventCheckUpdate()
	{
		if(!CanCurAniUpdate())
			return;
		
		CheckEvent();
		UpdateAI();
	}
	
	private void DoAiUpdate()
	{
		
	}
	
	/// <summary>
	/// Recomputes speed from scratch each tick: base run or walk speed × m_MoveSpeedRate, plus the
	/// fixed value of the speed buff. This overwrites speeds set elsewhere. Example: walk 2.2 at
	/// rate 0.3 gives 0.66 before buffs. It is skipped when there is no BuffManager.
	/// </summary>
	private void DoSpeedUpdate()
	{
		// check rolespeed buff
		if(m_buffManager)
		{
			if(bRuning)
				m_NavAgent.speed = m_runSpeed * m_MoveSpeedRate;
			else
				m_NavAgent.speed = m_walkSpeed * m_MoveSpeedRate;
			
			m_NavAgent.speed += m_buffManager.BuffFixValue((int)GameDefine.effect_result.Eff_SpeedN,m_NavAgent.speed);
		}
	}
	
	/// <summary>
	/// Ends the held middle phase of a skill (state 2) once its hold time has passed, moving to the
	/// tail clip.
	/// </summary>
	private void DoSkillendUpdate()
	{
		if(m_SkState == 2 && m_CurrentSkEndHoldTime>0 && Time.time > m_CurrentSkEndHoldTime)
		{
			SkillHoldTimeEnd();
		}
	}
	
	private void Update()
	{
		//autobind damage
		UpdateAutoStatus();
	}
	
	/// <summary>
	/// Adds m_ScaleSpeed to every axis each 0.1 s tick until x passes the target; a positive speed
	/// grows and a negative one shrinks. Only x is compared. At the end, attack range and stopping
	/// distance are multiplied by the same factor, so range 1 scaled by 2 becomes 2.
	/// </summary>
	private void UpdateScaling()
	{
		transform.localScale +=new Vector3(m_ScaleSpeed,m_ScaleSpeed,m_ScaleSpeed);
		if(m_ScaleSpeed>0)
		{
			if(transform.localScale.x >= m_ScaleDst.x)
			{
				m_ScaleState = 0;
				SetAnimationStateId(m_AniIdStand);
				m_AttackRange = m_AttackRange * m_ScaleVal;
				NavAgent_SetStopDist(m_AttackRange);
			}
		}
		else if(transform.localScale.x <= m_ScaleDst.x)
		{
			m_ScaleState = 0;
			SetAnimationStateId(m_AniIdStand);
			m_AttackRange = m_AttackRange * m_ScaleVal;
			NavAgent_SetStopDist(m_AttackRange);
		}
	}
	
	private bool CanCurAniUpdate()
	{
		// The -1 check keeps animation ids left at the default -1 from matching a -1 current
		// state.
		if(m_curAniState != -1)
		{
			if(m_curAniState == m_AniIdMove || m_curAniState == m_AniIdStand || m_curAniState == m_AniIdExStand  || m_curAniState == m_AniIdRun || 
				m_curAniState == m_AniIdSleep || m_curAniState == m_AniIdGeBuLinIdle || m_curAniState == m_AniIdPetAppear)		// idle and walking can do check
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Objects on layer 9 target layer 8; anything on another layer targets layer 9.
	/// </summary>
	private int GetTargetLayerByCamp()
	{
		if(this.gameObject.layer == 9)
			return 8;
		else
			return 9;
	}
	
	private int GetTargetMaskByCamp()
	{
		if(this.gameObject.layer == 9)
			return m_playerLayer;
		else
			return m_monsterLayer;
	}

	/// <summary>
	/// Pet item search within 10 units of the hero. With backpack space, it takes the first
	/// reachable collider on mask 8192, and tries mask 16384 only when 8192 finds nothing at all.
	/// With a full backpack, it takes only non-jumping drops whose item config type is 7, then
	/// falls back to 16384. It returns true after issuing a run destination.
	/// </summary>
	private bool CheckPickUpItem()
	{
		if(!Hero.MyHero.isBackPackFull())
		{
			Collider[] gameObjects = Physics.OverlapSphere(Hero.MyHero.heroObj.transform.position, 10, 8192);
			if(gameObjects.Length > 0)
			{
				foreach(Collider  gameObj in gameObjects)
				{
					if(m_NavAgent.CalculatePath(gameObj.gameObject.transform.position, m_NavMeshPathFind))
					{
						NavAgent_Desti(gameObj.gameObject.transform.position, 0.2f, m_runSpeed, true);
						return true;
					}	
				}
			}
			else
			{
				gameObjects = Physics.OverlapSphere(Hero.MyHero.heroObj.transform.position, 10, 16384);
				if(gameObjects.Length > 0)
				{
					foreach(Collider  gameObj in gameObjects)
					{
						if(m_NavAgent.CalculatePath(gameObj.gameObject.transform.position, m_NavMeshPathFind))
						{
							NavAgent_Desti(gameObj.gameObject.transform.position, 0.2f, m_runSpeed, true);
							return true;
						}	
					}
				}
			}
		}
		else
		{
			Collider[] gameObjects = Physics.OverlapSphere(Hero.MyHero.heroObj.transform.position, 10.0f, (int)(SceneObjType.SOT_ITEM));
			int i = 0;
			while(i < gameObjects.Length)
			{
				DropItemInfo info = gameObjects[i].gameObject.GetComponent<DropItemInfo>();
				if(info)
				{
					if(info.m_jumping)
					{
						++i;
						continue;
					}
					else
					{
						if(info.m_ItemID > 0 && itemconfig.dic.ContainsKey(info.m_ItemID))
						{
							itemconfig config = itemconfig.dic[info.m_ItemID];
							if(config!=null)
							{
								if(config.type == 7)
								{
									if(m_NavAgent.CalculatePath(gameObjects[i].gameObject.transform.position, m_NavMeshPathFind))
									{
										NavAgent_Desti(gameObjects[i].gameObject.transform.position, 0.2f, m_runSpeed, true);
										return true;
									}										
								}
							}
						}
					}
				}
				++i;
			}
			gameObjects = Physics.OverlapSphere(Hero.MyHero.heroObj.transform.position, 10.0f, 16384);
			if(gameObjects.Length > 0)
			{
				foreach(Collider  gameObj in gameObjects)
				{
					if(m_NavAgent.CalculatePath(gameObj.gameObject.transform.position, m_NavMeshPathFind))
					{
						NavAgent_Desti(gameObj.gameObject.transform.position, 0.2f, m_runSpeed, true);
						return true;
					}	
				}
			}
		}
		return false;
	}
	
	//check monsterAI
	private void CheckEvent()
	{
		// Only the deciding instance runs this. An idle monster that can patrol is moved to Patrol
		// first, and the type handler waits for the next tick.
		if(m_bNetGame && !m_bIsMasterMonster)
			return;
		if(!CanDoAi(mAiAction))
			return;
		
		//怪物如果没有已经设置为巡逻状态，则其最初的状态设置为巡逻状态
		if(m_CanPatrol)
		{
			if(m_AiAction == MstAiAction.AiAct_Idle)
			{
				if(m_MonsterTarget!=null) m_MonsterTarget=null;
				m_AiAction = MstAiAction.AiAct_Patrol;
				return;
			}
		}
		
		switch(m_AiType)
		 {
		 case MstAiType.Ai_ActiveAttack:
			AiAttackEvent();
			break;
		 case MstAiType.Ai_GeBuLin:
			AiGeBuLinEvent();
			break;
		 case MstAiType.Ai_NoReaction:
		 case MstAiType.Ai_NoReaction_myself:
			AiNoReactionEvent();
			break;
		case MstAiType.Ai_CanFollow:
			AiFollowingEvent();
			break;
		case MstAiType.Ai_FollowActive:
			AiFollowActiveEvent();
			break;
		default:
			break;
		}
	}
	
	// events changed
	private void AiAttackEvent()
	{
		// Event logic for active attackers and pets. Idle, patrolling and target-lost monsters
		// scan the living players and chase the first one within m_ViewRang, or stand-attack if
		// sleeping. Fighters that lose their target enter LoseTarget with a fresh retarget window.
		// After 10 s in LoseTarget they return to their spawn point.
		if(m_bIsPet && m_bIsMasterMonster && m_Master!=null)
		{
			// A pet 15 or more units from its master teleports to a follow slot. The loop does not
			// stop at the first reachable slot, so the last reachable slot is where it ends up.
			foreach(Transform tr in m_Master.PetPosition)
			{
				if(m_NavAgent.CalculatePath(tr.position, m_NavMeshPathFind))
				{
					float dist = Vector3.Distance(gameObject.transform.position, m_Master.transform.position);
					if (dist >= 15.0f)
					{
						if (m_MonsterTarget != null) m_MonsterTarget = null;
						MovePosTo(tr.position);
					}	
				}
			}
		}

		switch(m_AiAction)
		{
		case MstAiAction.AiAct_Idle:
		case MstAiAction.AiAct_Patrol:
		case MstAiAction.AiAct_LoseTarget:
			// Pets not on layer 10 fight if a target is set, otherwise collect items, otherwise
			// head for the first reachable follow slot; within 0.5 units of the slot they idle.
			if(m_bIsPet && gameObject.layer != 10)
			{
				if(m_MonsterTarget != null)
				{
					m_AiAction = MstAiAction.AiAct_FollowAttack;
				}
				else if(m_Master)
				{
					if(m_curAniState == m_AniIdPetAppear)
						return;
					else if(CheckPickUpItem())
					{
						m_AiAction = MstAiAction.AiAct_MoveTo;
					}
					else
					{
						foreach(Transform tr in m_Master.PetPosition)
						{
							if(m_NavAgent.CalculatePath(tr.position, m_NavMeshPathFind))
							{
								float dist = Vector3.Distance(gameObject.transform.position, tr.position);
								if (dist >= 0.5f)
								{
									m_MonsterTarget = null;
									m_AiAction = MstAiAction.AiAct_Following;
								}
								else
								{
									if(m_curAniState != m_AniIdPetAppear)
									{
										if(m_curAniState != m_AniIdStand && m_curAniState != m_AniIdExStand)
											SetAnimationStateId(m_AniIdStand);
									}
									m_AiAction = MstAiAction.AiAct_Idle;
								}
								return;
							}
						}
					}
				}
				else
				{
					if(m_curAniState != m_AniIdPetAppear)
					{
						if(m_curAniState != m_AniIdStand && m_curAniState != m_AniIdExStand)
							SetAnimationStateId(m_AniIdStand);
					}

					m_AiAction = MstAiAction.AiAct_Idle;
				}
				return;
			}
			else
			{
				// Distance uses only x and z, so a player above or below the monster is still
				// seen.
				foreach (PlayerController pc in  PlayerController.m_AllPlayers)
				{
					if (pc == null || !pc.gameObject.activeSelf || null == pc.m_MainHealth || 0 >= pc.m_MainHealth.health)
					{
						continue;
					}
					m_TempOtherV2.x = m_localTrans.position.x;
					m_TempOtherV2.y = m_localTrans.position.z;
					m_TempSelfV2.x = pc.transform.position.x;
					m_TempSelfV2.y = pc.transform.position.z;
					if(Vector2.Distance(m_TempOtherV2, m_TempSelfV2) <= m_ViewRang)
					{
						if(m_MonsterTarget != pc.transform)
							ChangeMonsterTarget(pc.transform);
						
						//findenemy,attack them
						CallSupport(m_MonsterTarget);
						// A sleeping monster does not chase. It plays its wake clip and waits in
						// StandAttack until ActiveAniEnd sets m_SleepActive.
						if(m_Sleepby)
						{
							if(CanDoAi(MstAiAction.AiAct_StandAttack) == false)
								return;
							m_AiAction = MstAiAction.AiAct_StandAttack;
							SetAnimationStateId(m_AniIdActive);
						}
						else
						{
							m_PosRecord = m_localTrans.position;
							
							m_intTmp = 0;
							if(CanDoAi(MstAiAction.AiAct_FollowAttack) == false)
								return;
							
							SetAnimationStateId(m_AniIdRun);
							m_AiAction = MstAiAction.AiAct_FollowAttack;
						}
						return;
					}
				}
			}
			break;
		case MstAiAction.AiAct_FollowAttack:
		case MstAiAction.AiAct_StandAttack:
		case MstAiAction.AiAct_Attack:
			// Losing the target opens retargeting and picks a random window of 5..11 s. While a
			// target is held, the window is renewed to 8..11 s whenever it expires, which lets
			// OnAttack switch to a new attacker.
			if(m_MonsterTarget == null)
			{
				m_TargetTick = 0;
				m_TargetInterval = Random.Range(5,12);
				m_CanChangeTarget = true;
				m_AiAction = MstAiAction.AiAct_LoseTarget;
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
				return;
			}
			else
			{
				if((Time.time - m_TargetTick)>=m_TargetInterval)
				{
					m_TargetInterval = Random.Range(8,12);
					m_TargetTick = Time.time;
					m_CanChangeTarget = true;
				}			
			}
			break;
		}
		// Also applies to a LoseTarget entered in an earlier tick. It requires the move buff check
		// to pass before heading home.
		if(m_AiAction == MstAiAction.AiAct_LoseTarget)
		{
			if((Time.time - LoseTargetTime) > 10)
			{
				LoseTargetTime = 0;
				m_intTmp = 0;
				if(CanDoAi(MstAiAction.AiAct_MoveTo) == false)
					return;
				m_AiAction = MstAiAction.AiAct_MoveTo;
				if(m_isBackWhenLoseTarget)
				{
					NavAgent_Desti(new Vector3(m_PosBorn.x, m_localTrans.position.y, m_PosBorn.y), m_PatrolStopDis, m_runSpeed, true);
				}
			}
		}
	}

	private void AiNoReactionEvent()
	{

	}
	
	/// <summary>
	/// A struck GeBuLin (see OnAttack) flees to a random point within m_GeBuLinRunRange, offset by
	/// 1 on x and z, and stops patrolling. After arrival, UpdateIdle puts it in LoseTarget. The
	/// first tick there stamps LoseTargetTime, and after m_GeBuLinDieCountTime seconds the warn
	/// clip plays.
	/// </summary>
	private void AiGeBuLinEvent()
	{
		if(m_AiAction == MstAiAction.AiAct_RunAway)
		{
			Vector2 pos = Random.insideUnitCircle * m_GeBuLinRunRange;
			Vector3 newPos = new Vector3(pos.x + m_localTrans.position.x + 1.0f, m_localTrans.position.y, pos.y + m_localTrans.position.z + 1.0f);
			
			NavAgent_Desti(newPos, 1.0f, m_runSpeed, true);
			AgentRunOrMove(true);
			RunNavAgent();
			
			m_AiAction = MstAiAction.AiAct_MoveTo;
			m_CanPatrol = false;
			LoseTargetTime = 0;
		}
		else if(m_AiAction == MstAiAction.AiAct_LoseTarget)
		{
			if(LoseTargetTime == 0)
			{
				LoseTargetTime = Time.time;
			}
			else if((Time.time - LoseTargetTime) > m_GeBuLinDieCountTime)
			{
				StopNavAgent(false);
				BeginGeBuLinWarn();
			}
		}
	}
	
	/// <summary>
	/// Once FollowTarget has been called, any other action is pulled back to Following on each
	/// event check.
	/// </summary>
	private void AiFollowingEvent()
	{
		if(m_isFollowing && m_AiAction != MstAiAction.AiAct_Following)
		{
			m_intTmp = 0;
			SetAnimationStateId(m_AniIdRun);
			m_AiAction = MstAiAction.AiAct_Following;
		}
	}
	
	/// <summary>
	/// Followers that fight. The enemy scan runs on every sixth event check, since m_ViewTick
	/// counts 0..5 first, and it chases the first collider found. In a fight, the target is dropped
	/// at 10 or more units from the followed transform; with no target, the monster resumes
	/// following.
	/// </summary>
	private void AiFollowActiveEvent()
	{
		if(m_AiAction == MstAiAction.AiAct_Following)
		{
			if(m_ViewTick >= 5)
			{
				m_ViewTick = 0;
				Collider[] cols = Physics.OverlapSphere(m_localTrans.position, m_ViewRang, GetTargetMaskByCamp());
				if(cols.Length > 0)
				{
					if(m_MonsterTarget != cols[0].transform)
						ChangeMonsterTarget(cols[0].transform);
					
					//findenemy,attack them
					CallSupport(m_MonsterTarget);
					if(m_Sleepby)
					{
						m_AiAction = MstAiAction.AiAct_StandAttack;
						SetAnimationStateId(m_AniIdActive);
					}
					else
					{
						m_PosRecord = m_localTrans.position;
						
						NavAgent_Desti(m_MonsterTarget.position, m_AttackRange, m_runSpeed);

						m_intTmp = 0;
						SetAnimationStateId(m_AniIdRun);
						m_AiAction = MstAiAction.AiAct_FollowAttack;
					}
					return;
				}
			}
			else
			{
				m_ViewTick++;
			}
		}
		
		if(m_AiAction == MstAiAction.AiAct_FollowAttack || m_AiAction == MstAiAction.AiAct_StandAttack || m_AiAction == MstAiAction.AiAct_Attack)
		{
			//if the boss moved too far from the dest,go back
			if(Vector3.Distance(transform.position, m_FollowTarget.position) >= 10.0f)
			{
				ChangeMonsterTarget(null);
				NetSend_MonsterTargetEvent();
			}
				
			
			//change monstarTarget,just in following atkTarget
			if(m_MonsterTarget != null)
			{
				if((Time.time - m_TargetTick) >= m_TargetInterval)
				{
					m_TargetInterval = Random.Range(5,12);
					m_TargetTick = Time.time;
					m_CanChangeTarget = true;
				}
			}
			else
			{
				m_TargetTick = 0;
				m_TargetInterval = Random.Range(5,12);
				m_CanChangeTarget = true;
				FollowTarget(m_FollowTarget);
			}
		}
		else if(m_AiAction != MstAiAction.AiAct_Following)
		{
			FollowTarget(m_FollowTarget);
		}
	}	
	
	/// <summary>
	/// For Mst_ED_Scale, Val1 is the per-tick step and Val2 the factor on the current scale; a Val1
	/// of 0 is ignored. Example: step 0.05 and factor 1.5 on scale 1 grow by 0.05 per 0.1 s until x
	/// reaches 1.5, about 10 ticks. For ActiveSkill, Val1 is the skill id.
	/// </summary>
	private void TriggerEvent(MonsterEvtDo ed,float Val1,float Val2)
	{
		if(ed == MonsterEvtDo.Mst_ED_ActiveSkill)
		{
			ActiveSkill((int)Val1);
		}
		else if(ed == MonsterEvtDo.Mst_ED_ChangeTarget)
		{
		}
		else if(ed == MonsterEvtDo.Mst_ED_DoSkill)
		{
		}
		else if(ed == MonsterEvtDo.Mst_ED_Scale)
		{
			if(Val1 != 0)
			{
				m_ScaleState = 1;
				m_ScaleSpeed = Val1;
				m_ScaleDst = transform.localScale * Val2;
				m_ScaleVal = Val2;
			}
		}
	}
	
	/// <summary>
	/// Matches by m_SkId and adds the first matching slot index at most once. Unknown ids are
	/// ignored.
	/// </summary>
	private void ActiveSkill(int skid)
	{
		for(int i=0;i<m_Skills.Length;i++)
		{
			if(m_Skills[i].m_SkId == skid)
			{
				if(!m_validSkills.Contains(i))
				{
					m_validSkills.Add(i);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Unregisters from RegionManager as a pet or a monster and returns the marker effect. BeginDie
	/// already performs the same unregistration earlier.
	/// </summary>
	void OnDestroy()
	{
		if(null != RegionManager.Instance)
		{
			if(m_bIsPet)
			{
				RegionManager.Instance.RemovePet(m_nMonsterID);
			}
			else
			{
				RegionManager.Instance.RemoveMonster(m_nMonsterID);
			}
		}
		
		if(null != ef_Auto)
		{
			ObjectPool.poolHandle.DestroyObject(ef_Auto);
		}
	}
	
	/// <summary>
	/// Runs the per-tick body of the current action. The deciding instance runs the full logic.
	/// Copies run the Copy* variants for MoveTo, FollowAttack, Following and Attack, and nothing
	/// for Patrol and StandAttack. A buff limit in CanDoAi can cancel the whole tick.
	/// </summary>
	private void UpdateAI()
	{
		if(CanDoAi(mAiAction) == false)
			return;
		
		switch(m_AiAction)
		{
		case MstAiAction.AiAct_MoveTo:
			if (!m_bNetGame || m_bIsMasterMonster)
			{
				UpdateAiMoveTo();
			}
			else
			{
				CopyUpdateAiMoveTo();
			}
			break;
		case MstAiAction.AiAct_Patrol:
			if (!m_bNetGame || m_bIsMasterMonster)
			{
				UpdateAiPatrol();
			}
			break;
		case MstAiAction.AiAct_FollowAttack:
			if (!m_bNetGame || m_bIsMasterMonster)
			{
				UpdateAiFollowAttack();
			}
			else
			{
				CopyUpdateAiFollowAttack();
			}
			break;
		case MstAiAction.AiAct_StandAttack:
			if (!m_bNetGame || m_bIsMasterMonster)
			{
				UpdateAiStandAttack();
			}
			break;
		case MstAiAction.AiAct_Following:
			if (!m_bNetGame || m_bIsMasterMonster)
			{
				UpdateAiFollowing();
			}
			else
			{
				CopyUpdateAiFollowing();
			}
			break;
		case MstAiAction.AiAct_Attack:
			if(!m_bNetGame || m_bIsMasterMonster)
			{
				UpdateAttack();
			}
			else
			{
				CopyUpdateAiAttack();
			}
			break;
		case MstAiAction.AiAct_Idle:
			UpdateIdle();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// An active attacker farther than m_PatrolStopDis from its spawn with no target enters
	/// LoseTarget, which later sends it home. An activated GeBuLin enters LoseTarget to start its
	/// countdown. The no-reaction types with monster id 0 turn toward m_TargetPlace; the myself
	/// variant first sets that place to the hero's position.
	/// </summary>
	private void UpdateIdle()
	{
		if(m_bIsPet == true)
			return;
		
		if(m_AiType == MstAiType.Ai_ActiveAttack)
		{
			// Packs (x, z) into a Vector3's x and y, so the distance ignores height.
			Vector3 p1 = new Vector3(m_localTrans.position.x, m_localTrans.position.z,0);
			Vector3 p2 = new Vector3(m_PosBorn.x, m_PosBorn.y,0);
			float velocity=Vector3.Distance(p1, p2);
			
			if(velocity>m_PatrolStopDis && m_MonsterTarget==null)
			{
				m_AiAction  = MstAiAction.AiAct_LoseTarget;
				if(m_curAniState != m_AniIdPetAppear)
					SetAnimationStateId(m_AniIdStand);
			}
		}
		else if(m_AiType == MstAiType.Ai_GeBuLin)
		{
			if(m_GeBuLinActive)
			{
				m_MonsterTarget = null;
				m_AiAction = MstAiAction.AiAct_LoseTarget;
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
			}
		}
		else if(m_AiType == MstAiType.Ai_NoReaction)
		{
			if(m_nMonsterID == 0 )
			{
				FaceToTargetPlace(m_TargetPlace);
			}
		}
		else if(m_AiType == MstAiType.Ai_NoReaction_myself)
		{
			if(m_nMonsterID == 0)
			{
				SetBossTargetPlace(Hero.MyHero.heroObj.transform.position);
				FaceToTargetPlace(m_TargetPlace);
			}
		}
	}
	
	public void SetBossTargetPlace(Vector3 place)
	{
		m_TargetPlace = place;
	}
	
	/// <summary>
	/// On a networked master, once the agent is within stopping distance, sends the current
	/// position with stop distance 0 so copies settle on the same spot.
	/// </summary>
	private void UpdateMovement()
	{
		if (m_bNetGame && m_bIsMasterMonster && m_NavAgent.remainingDistance <= m_NavAgent.stoppingDistance)
		{

			NetSend_NavAgentDest(m_localTrans.position, 0, m_NavAgent.speed);
		}
	}

	/// <summary>
	/// Attack tick for the deciding instance. Out of range, it falls back to chasing. In range, it
	/// faces the target, lets MonsterSkillAI fire a ready skill, and when the timer allows runs a
	/// weighted local skill or a basic attack. The basic attack plays m_AniIdAttack after setting
	/// skill id 10603 on the controller; a monster without an attack clip calls AttackTarget
	/// directly.
	/// </summary>
	private void UpdateAttack()
	{
		if(m_MonsterTarget == null)
		{
			return;
		}
		if(!InAttackDist())
		{
			FaceToTarget(m_MonsterTarget);
			m_AiAction = MstAiAction.AiAct_FollowAttack;
			return;
		}
		FaceToTarget(m_MonsterTarget);

		// m_bDoingSkill stays true until SkillAniEnd and blocks all attacks until then.
		// m_bDoingAttack blocks the skill AI until AttackAniEnd.
		if(SkillAI != null && m_bDoingAttack == false)
		{
			if(SkillAI.NextSkillReady() == true)
			{
				SkillAI.SendMonsterSkillEvent();
				if(SkillAI.DoSkillAI() == true)
				{
					m_bDoingSkill = true;
					return;
				}
			}
		}
		if(Time.time >= m_AtkInterval && m_bDoingSkill == false)
		{
			m_CurrentSkIdx = -1;
			bool skss = PerformSkills();
			if(skss == false)
			{
				if(m_AniIdAttack >= 0)
				{
					if(pconMonster != null)
					{
						pconMonster.SetSkillId(10603);
					}
					FaceToTarget(m_MonsterTarget);
					SetAnimationStateId(m_AniIdAttack,true);
					m_bDoingAttack = true;
					m_CurrentSkIdx = -1;
				}
				else
				{
					AttackTarget();	
				}
			}			
			
			// The timer is renewed even when a local skill was used. Example: interval 2 and
			// random interval 1 allow the next attack 2..3 s later.
			m_AtkInterval = Time.time + m_AttackInterval + Random.Range(0f, m_AttackRandInterval);
		}
	}
	
	/// <summary>
	/// Copies only turn toward the target. The master broadcasts its attack clips through
	/// NetSendAniChange.
	/// </summary>
	private void CopyUpdateAiAttack()
	{
		if(m_MonsterTarget == null)
		{
			return;
		}
		FaceToTarget(m_MonsterTarget);
	}

	/// <summary>
	/// Arrival means the remaining distance is within the stopping distance or the agent has no
	/// path. Non-pets run while 7 or more units remain and walk the rest, then continue patrolling
	/// from the arrival point or go idle.
	/// </summary>
	private void UpdateAiMoveTo()
	{
		if(m_bIsPet == true)
		{
			if(m_curAniState != m_AniIdRun)
				SetAnimationStateId(m_AniIdRun);
			if((m_NavAgent.remainingDistance <= m_NavAgent.stoppingDistance || !(m_NavAgent.hasPath)))
			{
				if(m_MonsterTarget!=null) m_MonsterTarget=null;
				m_AiAction = MstAiAction.AiAct_Idle;
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
			}
		}
		else
		{
			if(m_NavAgent.remainingDistance >= 7)
			{
				SetAnimationStateId(m_AniIdRun);
			}
			else
			{
				SetAnimationStateId(m_AniIdMove);
			}

			if((m_NavAgent.remainingDistance <= m_NavAgent.stoppingDistance || !(m_NavAgent.hasPath)))
			{
				if(m_MonsterTarget!=null) m_MonsterTarget=null;
				if(m_CanPatrol)
				{
					m_AiAction = MstAiAction.AiAct_Patrol;
					m_bPatrolArrived = true;
				}
				else
				{
					m_AiAction = MstAiAction.AiAct_Idle;
					StopNavAgent(false);
				}
				SetAnimationStateId(m_AniIdStand);
			}
		}
	}
	
	/// <summary>
	/// Plays the same clips as UpdateAiMoveTo, but on arrival the copy only stops; its next action
	/// comes from SyncMonsterAI.
	/// </summary>
	private void CopyUpdateAiMoveTo()
	{
		if(m_bIsPet == true)
		{
			if(m_curAniState != m_AniIdRun)
				SetAnimationStateId(m_AniIdRun);
			if((m_NavAgent.remainingDistance <= m_NavAgent.stoppingDistance || !(m_NavAgent.hasPath)))
			{
				if(m_MonsterTarget!=null) m_MonsterTarget=null;
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
			}
		}
		else
		{
			if(m_NavAgent.remainingDistance >= 7)
			{
				SetAnimationStateId(m_AniIdRun);
			}
			else
			{
				SetAnimationStateId(m_AniIdMove);
			}

			if((m_NavAgent.remainingDistance <= m_NavAgent.stoppingDistance || !(m_NavAgent.hasPath)))
			{
				if(m_MonsterTarget!=null) m_MonsterTarget=null;
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
			}
		}
	}
	
	/// <summary>
	/// After the idle wait, an arrived patroller picks the next waypoint or a random ring point and
	/// walks there if a path exists. On reaching it, it stands for m_PatrolCD plus a random
	/// 0..m_PatrolRandCD seconds. With no path, m_bPatrolArrived stays true and a new point is
	/// tried on the next tick.
	/// </summary>
	private void UpdateAiPatrol()
	{
		if(gameObject.layer == 10)
			return;
		
		if(m_NavAgent == null)
			return;
		
		if(m_NavAgent.enabled == false)
			return;
		
		if(m_nNavRun == 1)
		{
			m_nNavRun = 2;
			SetAnimationStateId(m_AniIdMove);
		}
		
		if(m_PatrolIdleTime>0 && Time.time<m_PatrolIdleTime)
		{
			return;
		}
		
		if(m_bPatrolArrived)
		{
			m_PatrolIdleTime = 0;
			if(m_PatrolPosList.Length > 0) {
				m_PatrolNewPos = m_PatrolPosList[m_NextPatrolPos];
				if((m_NextPatrolPos+m_PatrolStep)>=m_PatrolPosList.Length || (m_NextPatrolPos+m_PatrolStep)<0)
				{
					m_PatrolStep = -m_PatrolStep;
				}
				m_NextPatrolPos += m_PatrolStep;
			} else {
				m_PatrolRandRange = Random.Range(m_PatrolRange2, m_PatrolRange);
				// Integer Random.Range(0, 6) gives 0..5, used directly as radians, so there are
				// six possible headings. Example: radius 15 and heading 2 give about (PosBorn.x −
				// 6.24, PosBorn.y + 13.64).
				m_PatrolRandDegree = Random.Range(0, 6);
				m_PatrolNewPos.x = m_PosBorn.x + m_PatrolRandRange*Mathf.Cos(m_PatrolRandDegree);	
				m_PatrolNewPos.y = m_localTrans.position.y;	
				m_PatrolNewPos.z = m_PosBorn.y + m_PatrolRandRange*Mathf.Sin(m_PatrolRandDegree);
			}
			
			if(m_NavAgent.CalculatePath(m_PatrolNewPos, m_NavMeshPathFind))
			{
				SetAnimationStateId(m_AniIdMove);
				m_bPatrolArrived = false;
				m_nNavRun = 2;
				NavAgent_Desti(m_PatrolNewPos, m_PatrolStopDis, m_walkSpeed);
				AgentRunOrMove(m_PatrolRun);
				// Copies receive the point through SyncMonsterPatrol.
				if(m_bNetGame)
				{
					NetSendPatrolInfo(m_PatrolNewPos);
				}
			}
		}
		else
		{
			if(m_NavAgent.remainingDistance <= m_NavAgent.stoppingDistance)
			{
				m_bPatrolArrived = true;
				SetAnimationStateId(m_AniIdStand);
				StopNavAgent(false);
				m_PatrolIdleTime = Time.time + m_PatrolCD + UnityEngine.Random.Range(0f, m_PatrolRandCD);
			}
		}
	}
	
	/// <summary>
	/// Chase tick. It aims at the target's x and z at this monster's own height, with attack range
	/// as the stopping distance; NavAgent_Desti treats a repeated point only as a resume. In range
	/// it stops and switches to Attack. Otherwise it runs at 7 or more units and walks when closer,
	/// unless the hurt clip is playing.
	/// </summary>
	private void UpdateAiFollowAttack()
	{
		if(m_MonsterTarget == null)
		{
			return;
		}
		
		// While a boss intro is playing, chasers hold still.
		if(BossAppearControl.BossAppearing)
		{
			StopNavAgent(false);
			return;
		}

		if(m_NavAgent.enabled == false)
		{
			m_NavAgent.enabled = true;
		}	
		Vector3 pos = new Vector3(m_MonsterTarget.position.x, this.gameObject.transform.position.y, m_MonsterTarget.position.z);
		NavAgent_Desti(pos,m_AttackRange,m_NavAgent.speed);
		
		//判断是否在攻击范围 
		if(InAttackDist())
		{
			StopNavAgent(false);
			m_AiAction = MstAiAction.AiAct_Attack;
			FaceToTarget(m_MonsterTarget);
		}
		else if(m_curAniState != m_AniIdHurted)
		{
			Vector3 v1 = m_MonsterTarget.position;
			Vector3 v2 = m_localTrans.position;
			v2.y = v1.y;
			float dist = Vector3.Distance(v1,v2);
			if(dist >= 7)
			{
				SetAnimationStateId(m_AniIdRun);
			}
			else
			{
				SetAnimationStateId(m_AniIdMove);
			}
		}
	}
	
	/// <summary>
	/// Stationary attacker. Mode 1 attacks; mode 2 only turns toward a target seen within
	/// m_ViewRang but beyond m_AttackRange; mode 0 does nothing. A target that changed layer is
	/// dropped first. New targets are the first collider returned by OverlapSphere, and a target
	/// switch is sent to copies at the end.
	/// </summary>
	private void UpdateAiStandAttack()
	{
		if(!m_SleepActive)
			return;	
		
		int mode = 0;
		
		Transform tempTarget = m_MonsterTarget;
		if(m_MonsterTarget != null)
        {
			if(m_MonsterTarget.gameObject.layer != GetTargetLayerByCamp())
				ChangeMonsterTarget(null);			
		}
		
		if(m_MonsterTarget != null)
		{
			float velocity=DistToTarget(m_MonsterTarget ,true);
			if(velocity<=m_AttackRange)
			{
				mode = 1;		// attack
			}
			else if(velocity < m_ViewRang)
			{
				Collider[] cols = Physics.OverlapSphere(m_localTrans.position, m_AttackRange, GetTargetMaskByCamp());
				//check it is in camp-enemies
				if(cols.Length>0)
				{
					ChangeMonsterTarget(cols[0].transform);
					mode = 1;	// attack
				}
				else
				{
					mode = 2;
				}
			}
		}
		else
		{
			Collider[] cols = Physics.OverlapSphere(m_localTrans.position, m_AttackRange, GetTargetMaskByCamp());
			if(cols.Length>0)
			{
				ChangeMonsterTarget(cols[0].transform);
				mode = 1;	// attack
			}
			else
			{
				Collider[] cols2 = Physics.OverlapSphere(m_localTrans.position, m_ViewRang, GetTargetMaskByCamp());
				if(cols2.Length>0)
				{
					ChangeMonsterTarget(cols2[0].transform);
					mode = 2;
				}
				else
				{
					mode = 0;
				}
			}
		}
			
		//Face m_MonsterTarget
		if(mode == 2)			// face to m_MonsterTarget
		{
			FaceToTarget(m_MonsterTarget);

			return;
		}
		else if(mode == 1)		// attack
		{
			// A dot of 0.8 is about a 37° half-angle cone; 0.9 is about 26°.
			float fdot = 0.8f;
			if(m_AttackShoot) fdot = 0.9f;
			if(AInfrontB(m_MonsterTarget, m_localTrans, fdot))
			{
				if(m_AtkInterval>0)
				{
					if(Time.time<m_AtkInterval)
					{
						return;
					}
				}
				
				SetAnimationStateId(m_AniIdAttack,true);
				
				m_AtkInterval = Time.time + m_AttackInterval + Random.Range(0f, m_AttackRandInterval);
			}
			else
			{
				FaceToTarget(m_MonsterTarget);
			}
		}
			
		if(m_MonsterTarget != tempTarget)
		{
			NetSend_MonsterTargetEvent();
		}         
	}
	
	/// <summary>
	/// Pet follow, using the first reachable PetPosition slot. At 0.5..3 units it walks with the
	/// run clip at normal speed. At 3..15 it runs with the clip at 1.5×. At 15 or more it
	/// teleports, and under 0.5 it stands and goes idle. With no reachable slot it teleports onto
	/// the master if 0.5 or more away. It does nothing while the master is jumping.
	/// </summary>
	private void UpdateAiFollowing()
	{
		if(m_Master == null)
		{
			return;
		}
		if(m_Master.m_Jump)
		{
			return;
		}
		foreach(Transform tr in m_Master.PetPosition)
		{
			if(m_NavAgent.CalculatePath(tr.position, m_NavMeshPathFind))
			{
				float dist = Vector3.Distance(gameObject.transform.position, tr.position);
				if (dist >= 0.5f && dist < 3.0f)
				{
					if(m_curAniState != m_AniIdRun)
					{
						SetAnimationStateId(m_AniIdRun,true);
					}				
					else
					{
						if(m_AniScript != null)
						{
							m_AniScript.UpdateAniSpeed(m_AniIdRun, 1f);
						}
					}
					NavAgent_Desti(tr.position, 0.2f, m_walkSpeed);	
				}
				else if(dist >= 3.0f && dist < 15.0f)
				{
					if(m_curAniState != m_AniIdRun)
					{
						SetAnimationStateId(m_AniIdRun,true, 1.5f);
					}			
					else
					{
						if(m_AniScript != null)
						{
							m_AniScript.UpdateAniSpeed(m_AniIdRun, 1.5f);
						}
					}
					
					NavAgent_Desti(tr.position, 0.2f, m_runSpeed);	
				}
				else if(dist >= 15.0f)
				{
					MovePosTo(tr.position);
				}
				else if(dist < 0.5f)
				{
					SetAnimationStateId(m_AniIdStand);
					StopNavAgent(false);
					m_AiAction = MstAiAction.AiAct_Idle;
				}
				return;
			}
		}
		float dist2 = Vector3.Distance(m_localTrans.position, m_Master.transform.position);
		if(dist2 >= 0.5f)
		{
			m_MonsterTarget = null;
			MovePosTo(m_Master.transform.position);
		}
		return;
	}
	
	/// <summary>
	/// Copy version of the follow tick, without the switch to Idle. An exception in the slot loop
	/// is logged, and the code falls through to the teleport-to-master check.
	/// </summary>
	private void CopyUpdateAiFollowing()
	{
		if(m_Master == null || m_NavAgent == null)
		{
			return;
		}
		if(m_NavAgent.enabled == false)
		{
			m_NavAgent.enabled = true;
		}
		if(m_Master.m_Jump)
		{
			return;
		}
		try
		{
			foreach(Transform tr in m_Master.PetPosition)
			{
				if(m_NavAgent.CalculatePath(tr.position, m_NavMeshPathFind))
				{
					float dist = Vector3.Distance(gameObject.transform.position, tr.position);
					if (dist >= 0.5f && dist < 3.0f)
					{
						if(m_curAniState != m_AniIdRun)
						{
							SetAnimationStateId(m_AniIdRun,true);
						}			
						else
						{
							if(m_AniScript != null)
							{
								m_AniScript.UpdateAniSpeed(m_AniIdRun, 1f);
							}
						}
						NavAgent_Desti(tr.position, 0.2f, m_walkSpeed);	
					}
					else if(dist >= 3.0f && dist < 15.0f)
					{
						if(m_curAniState != m_AniIdRun)
						{
							SetAnimationStateId(m_AniIdRun,true, 1.5f);
						}			
						else
						{
							if(m_AniScript != null)
							{
								m_AniScript.UpdateAniSpeed(m_AniIdRun, 1.5f);
							}
						}
						
						NavAgent_Desti(tr.position, 0.2f, m_runSpeed);	
					}
					else if(dist >= 15.0f)
					{
						MovePosTo(tr.position);
					}
					return;
				}
			}
		}
		catch(System.Exception)
		{
			UTools.__LogInfo("m_NavAgent.enabled " + m_NavAgent.enabled);
		}
		float dist2 = Vector3.Distance(m_localTrans.position, m_Master.transform.position);
		if(dist2 >= 0.5f)
		{
			m_MonsterTarget = null;
			MovePosTo(m_Master.transform.position);
		}
	}
	
	/// <summary>
	/// Copies keep chasing the synced target at run speed with attack range as the stopping
	/// distance; an unchanged destination only resumes a stopped agent.
	/// </summary>
	private void CopyUpdateAiFollowAttack()
	{
		if(m_MonsterTarget == null)
		{
			return;
		}
	
		FaceToTarget(m_MonsterTarget);
		NavAgent_Desti(m_MonsterTarget.position,m_AttackRange,m_runSpeed);
	}
	
	
	/// <summary>
	/// Re-enables the agent except on layer 10. It does not resume a stopped agent.
	/// </summary>
	private void RunNavAgent()
	{
		if(gameObject.layer != 10)
		{
			m_NavAgent.enabled = true;
		}
	}
	
	private void StopNavAgent(bool send = false)
	{
		NavAgent_Stop(send);
	}
	
	/// <summary>
	/// True when Ta lies inside the cone around Tb's forward whose cosine is fdot. Height is not
	/// flattened, so a target above or below lowers the dot product.
	/// </summary>
	public bool AInfrontB(Transform Ta, Transform Tb, float fdot)
	{
		Vector3 vDir = Ta.transform.position - Tb.position;
		vDir.Normalize();
		Vector3 vThis = Tb.forward;
		vThis.Normalize();
		float fDot = Vector3.Dot(vThis, vDir);
		if(fDot>= fdot) 
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Strict (&lt;) range on positions flattened to y = 0, plus the facing cone.
	/// </summary>
	private bool CanAttack()
	{
		if(!m_MonsterTarget)
		{
			return false;
		}
		if(m_bDieing)
		{
			return false;
		}
		Vector3 target = m_MonsterTarget.position;
		target.y = 0;
		Vector3 self = m_localTrans.position;
		self.y = 0;
		
		float dist = Vector3.Distance(target, self);
		if(dist < m_AttackRange)
		{
			float fdot = 0.8f;
			if(m_AttackShoot) fdot = 0.9f;
			if(AInfrontB(m_MonsterTarget, m_localTrans, fdot))
				return true;
			else
				return false;
		}
		return false;
	}
	
	/// <summary>
	/// Inclusive range check with this monster's height set to the target's, so only horizontal
	/// distance counts.
	/// </summary>
	private bool InAttackDist()
	{
		if(!m_MonsterTarget)
		{
			return false;
		}
		if(m_bDieing)
		{
			return false;
		}
		
		Vector3 target = m_MonsterTarget.position;
		Vector3 self = m_localTrans.position;
		self.y = target.y;
		
		float dist = Vector3.Distance(target, self);
		if(dist <= m_AttackRange)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Measures from this monster to m_MonsterTarget, with y optionally zeroed; the only call
	/// passes m_MonsterTarget as tr.
	/// </summary>
	private float DistToTarget(Transform tr, bool IgnoreY)
	{
		Vector3 target = m_MonsterTarget.position;
		if(IgnoreY)
		{
			target.y = 0;
		}
		Vector3 self = m_localTrans.position;
		if(IgnoreY)
		{
			self.y = 0;	
		}
		float dist = Vector3.Distance(target, self);
		return dist;
	}
	
	/// <summary>
	/// Applies one basic or skill hit. Shooters spawn a pooled SimpleBullet carrying range, damage,
	/// type, speed and life time. Melee resolves dodge, defence reduction, a random spread and a
	/// critical roll, then calls Health.OnDamage. A non-master pet deals no melee damage, and layer
	/// 9 attackers damage players only when the target's Health reports IsMasterPlayer.
	/// </summary>
	public void AttackTarget()
	{	
		if(m_AttackShoot)
		{
			if(m_BulletPre)
			{
				GameObject shotbullet = ObjectPool.poolHandle.CreateObject(m_BulletPre, m_BulletPos.position, Quaternion.identity);
				shotbullet.SetActive(true);
				SimpleBullet bullet = shotbullet.GetComponent<SimpleBullet>();
				if(bullet == null)
					bullet = shotbullet.AddComponent<SimpleBullet>();
				
				if(null != m_MonsterTarget)
				{
					bullet.transform.right = -(m_MonsterTarget.position-transform.position);	//set bullet facing to target
				}
				else
				{
					bullet.transform.right = -transform.forward;
				}
				
				bullet.m_Shooter = gameObject;
				bullet.dist = m_AttackRange;
				bullet.bulletType = m_AttackType;
				bullet.damageValue = GetAttackPow();
				bullet.lifeTime = 1.0f;
				bullet.IsPlayerBullet = gameObject.layer==9?false:true;
				bullet.Target = m_MonsterTarget;
				bullet.rangeType = 3;
				bullet.damageradiu = damageRadius;
				bullet.m_ShoujiEffectID = m_ShoujiEffectID;
				bullet.speed = m_bulletSpped;
				bullet.lifeTime = m_BulletLifeTime;
				// Shooters read the first skill's id, so m_Skills must hold at least one entry.
				bullet.m_curSkillID = m_Skills[0].m_SkId;
				
				if(null != m_MonsterTarget)
				{
					bullet.StartPositon = m_MonsterTarget.transform.position;
				}
			}
			else
			{
				MonoBehaviour.print("enemy no bullet prefab!");
			}
		}
		else
		{
			//用于主客户端职责切换
			if(!m_bIsMasterMonster)
			{
				if(m_bIsPet)
				{
					return;
				}
			}
			if(m_MonsterTarget)
			{
				Health health  = m_MonsterTarget.gameObject.GetComponent<Health>();
				Health myHealth = m_Health;
				
				if(gameObject.layer == 9 && health.m_IsPlayer)
				{
					if(!health.IsMasterPlayer())
						return;
				}
				
				
				// Skills flagged m_HitFly launch a player target before damage is computed.
				if(m_CurrentSkIdx>=0 && m_Skills[m_CurrentSkIdx].m_HitFly)
				{
					PlayerController ptc = m_MonsterTarget.gameObject.GetComponent<PlayerController>();
					if(ptc)
						ptc.BeHitFly(gameObject);
				}
				
				if(health)
				{
					//attach the health to attacker
					health.m_Attacker = gameObject;
					
					
					// A dodge still calls OnDamage with 0 damage and type 1, so the hit effect and
					// sound still play.
					if(health.onDodge(myHealth.MonsterLevel)==true)//闪避判定
					{
						
						//do damage with no damage,just be self the show the effect
						int shouji = 0;
						int audioId = m_AudioId;
						if(m_CurrentSkIdx>=0)
						{
							shouji = m_Skills[m_CurrentSkIdx].m_ShoujiEffectID;
							audioId = m_Skills[m_CurrentSkIdx].audioID;
						}
						else
						{
							shouji = m_ShoujiEffectID;
						}
						health.OnDamage(0,-m_localTrans.forward,shouji,1,0,0,audioId);
					}
					else		//攻击命中对方判定
					{
						//--damage monster
						
						//物理公式类
						
						float Coefficient = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_AC_Reduce,0);
						float Coefficient1 = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_AC_Reduce,1);
						float Coefficient2 = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_AC_Reduce,2);
						float shootingDamagePoint = health.GetDefence(m_AttackType);
						// Reduction rate = D / (D + (c0 + c1·L)·L + c2), where D is the target's
						// defence for this attack type and L is this monster's level; it is capped
						// at the configured maximum. Example: D 100, L 10, c0 5, c1 1, c2 50 give
						// 100 / (100 + 150 + 50) ≈ 0.33.
						float reductDamageRate   = shootingDamagePoint / (shootingDamagePoint + (Coefficient + Coefficient1 * m_Health.MonsterLevel) * m_Health.MonsterLevel + Coefficient2);
						float maxDamageRate      = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Damage_ReduceMax,0);
						if(reductDamageRate > maxDamageRate)
						{
							reductDamageRate = maxDamageRate;
						}
						
						float baseDamageValue    = GetAttackPow();
						// Damage = (attack − D / divisor) × (1 − rate), with a separate divisor
						// for master pets. Example: attack 200, D 100, divisor 5 and rate 0.33
						// give 180 × 0.67 ≈ 120.
						if(health.m_IsMasterPet)
							baseDamageValue = (baseDamageValue - health.GetDefence(m_AttackType) / SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_PetHurt_Percent,0)) * (1 - reductDamageRate);
						else
							baseDamageValue = (baseDamageValue - health.GetDefence(m_AttackType) / SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Damage_Reduce,0)) * (1 - reductDamageRate);
						
						// Integer Random.Range(-10, 10) gives -10..9, so damage varies from −10%
						// to +9%. Any result at or below 0 becomes 1.
						float atkRandVal = UnityEngine.Random.Range(-10, 10);	// -10 ~ 10
						baseDamageValue += baseDamageValue*atkRandVal*0.01f;
						if(baseDamageValue <= 0)
						{
							baseDamageValue = 1;
						}

						// A critical hit switches to the critical hit type and multiplies by the
						// configured critical multiple, after the random spread.
						int nHit = Random.Range(0,10000);
						int atype = health.GetBeAttackType();
						if(nHit<=HitRate)
						{
							atype = health.GetCriticalBeAttackType();	
							baseDamageValue *= SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Cri_Multiple,0);//暴击伤害
						}
						
						
						// The int cast truncates, so 120.7 deals 120.
						if(m_CurrentSkIdx >=0 )
						{
							health.OnDamage((int)baseDamageValue,						
							            -m_localTrans.forward,
							            m_Skills[m_CurrentSkIdx].m_ShoujiEffectID,
							            atype,
							            0,0,
							            m_Skills[m_CurrentSkIdx].audioID);
						}
						else
						{
							health.OnDamage((int)baseDamageValue,						
							           -m_localTrans.forward,
							           m_ShoujiEffectID,
							           atype,
							           0,0,
							           m_AudioId);
						}
					}
				}
			}
		}
	}
	
	public float GetBaseDamage()
	{
		return GetAttackPow();
	}
	
	/// <summary>
	/// Each call slerps 30% of the remaining turn on the horizontal plane, so repeated ticks ease
	/// toward the target; after 3 ticks about 66% of the turn is done (1 − 0.7³).
	/// </summary>
	public void FaceToTarget(Transform targetCur)
	{
		vdir_t1 = targetCur.position - m_localTrans.position;
		vdir_t1.y = 0;
		vdir_t1 /= vdir_t1.magnitude;
		if(m_localTrans.forward != vdir_t1)	m_localTrans.rotation = Quaternion.Slerp(m_localTrans.rotation, Quaternion.LookRotation(vdir_t1), 0.3f);	
	}
	
	/// <summary>
	/// Same easing as FaceToTarget, aimed at a fixed point.
	/// </summary>
	public void FaceToTargetPlace(Vector3 targetPos)
	{
		vdir_t1 = targetPos - m_localTrans.position;
		vdir_t1.y = 0;
		vdir_t1 /= vdir_t1.magnitude;
		if(m_localTrans.forward != vdir_t1)	m_localTrans.rotation = Quaternion.Slerp(m_localTrans.rotation, Quaternion.LookRotation(vdir_t1), 0.3f);	
	}
	
	/// <summary>
	/// Notifies MonsterSkillAI, then ignores hits from anyone but the current target. With
	/// HurtAniPercent chance it plays the hurt clip from stand, move, run or hurt and drops to 30%
	/// speed. A hurt during hurt sets m_bContinueHurt so HurtedAniEnd can chain into an attack.
	/// </summary>
	public void DoHurted()
	{
		if(m_bDieing)
		{
			return;
		}
		if(m_SkillAI != null)
		{
			m_SkillAI.TriggerHealthEvent();
		}
		if(m_MonsterTarget != null)
		{
			if(m_MonsterTarget.gameObject != m_Health.m_Attacker)
			{
				return;
			}
		}
		int tmp = Random.Range(0,100);
		if(tmp <= HurtAniPercent)
		{
			if(m_curAniState == m_AniIdRun || m_curAniState == m_AniIdStand || m_curAniState == m_AniIdMove || m_curAniState == m_AniIdHurted)
			{
				if(m_AniScript != null && m_AniIdHurted >= 0)
				{
					if(m_curAniState == m_AniIdHurted)
						m_bContinueHurt = true;
					else
						m_bContinueHurt = false;
					
					SetAnimationStateId(m_AniIdHurted,true, 1, true);
					SetMoveSpeedRate(0.3f);
				}
			}
			else
			{
				tmp = 0;
			}
		}
	}
	
	/// <summary>
	/// Only raises a flag; DoDieUpdate calls BeginDie on its next tick.
	/// </summary>
	public void DoDie()
	{
		m_bDieSignal = true;
	}
	
	/// <summary>
	/// Turns off collision and navigation and clears the target. It writes mAiAction directly, so
	/// no AI change is sent. It also hides a held type-2 skill bullet, unregisters from
	/// RegionManager, clears the hero's target if it was this monster, and reports m_MonsterType to
	/// mission logic. The slide only moves once ResetDieMoveForce arms the force.
	/// </summary>
	public void BeginDie()
	{
		//remove collider
		this.collider.enabled = false;
		

		// Must come before m_bDieing is set, because SetAnimationStateId ignores every call while
		// dying.
		SetAnimationStateId(m_AniIdDie);
		StopNavAgent(false);
		m_NavAgent.enabled = false;
		m_MonsterTarget = null;
		mAiAction = MstAiAction.AiAct_Idle;
		
		if(m_Health.m_Attacker)
		{
			Vector3 moveDir = transform.position - m_Health.m_Attacker.transform.position;
			moveDir.y = 0;
			m_DieMoveDir = moveDir.normalized;
		}
		
		m_bDieing = true;
		
		
		if(m_CurrentSkIdx>=0 && m_SkState == 2 )
		{
			if(m_Skills[m_CurrentSkIdx].m_BulletType == 2)	// sift bullet
			{
				if( m_Skills[m_CurrentSkIdx].m_Bullet )
					m_Skills[m_CurrentSkIdx].m_Bullet.SetActive(false);
			}
		}
		
		if(null != RegionManager.Instance)
		{
			if(m_bIsPet)
			{
				RegionManager.Instance.RemovePet(m_nMonsterID);
			}
			else
			{
				RegionManager.Instance.RemoveMonster(m_nMonsterID);
			}
		}
		
        if (this.gameObject == Hero.MyHero.m_Controller.Target)
        {
            Hero.MyHero.m_Controller.Target = null;
        }
		
		MissionLogic_Agent.instance.MissionActive(Hero.MyHero.myRoleData.getCurrMission(),ActiveSource.Source_Monster,new int[1]{m_MonsterType});
	}
	
	public void BeginGeBuLinWarn()
	{
		SetAnimationStateId(m_AniIdGeBuLinIdle);
	}
	
	/// <summary>
	/// Shows the disappear text event, disables collision, notifies Health, then plays the GeBuLin
	/// death clip and disables navigation.
	/// </summary>
	public void BeginGeBuLinDie()
	{
		
		object[] o = new object[]{"GeBuLinDisappear", null, true};
		Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, o);
		this.collider.enabled = false;

		m_Health.GeBuLinDie();
		
		SetAnimationStateId(m_AniIdGeBuLinDie);
		StopNavAgent(false);
		m_NavAgent.enabled = false;
	}
	
	/// <summary>
	/// true clears the death slide; false arms it with m_DieMoveMaxForce ticks.
	/// </summary>
	public void ResetDieMoveForce(bool bZero)
	{
		if(bZero)
		{
			m_DieMoveForce = 0;
		}
		else
		{
			m_DieMoveForce = m_DieMoveMaxForce;
		}
	}
	
	/// <summary>
	/// Clears attack and skill state and returns to stand. If the attack timer is still running and
	/// a cooldown clip exists, the cooldown clip plays 1 time in 5 (Random.Range(0,5) == 0).
	/// </summary>
	public void AttackAniEnd()
	{
		if(m_bDieing)
		{
			return;
		}
		
		m_bDoingAttack = false;
		
		// return to stand
		m_SkState = 0;
		m_CurrentSkIdx = -1;
		
		m_CurrentSkBullet = null;
		//设置攻击CD
		if(Time.time < m_AtkInterval)
		{
			
			if(m_AniIdCd > 0)
			{
				int tmp = Random.Range(0,5);
				if(tmp == 0)
				{
					SetAnimationStateId(m_AniIdCd);
				}
				else
				{
					SetAnimationStateId(m_AniIdStand);
				}
			}
			else
			{
				SetAnimationStateId(m_AniIdStand, true);
			}
		}
		else
		{
			SetAnimationStateId(m_AniIdStand, true);
		}
	}
	
	/// <summary>
	/// Ends a MonsterSkillAI skill, which unblocks UpdateAttack, then picks the cooldown clip 1
	/// time in 5 when one is set.
	/// </summary>
	public void SkillAniEnd()
	{
		if(m_bDieing)
		{
			return;
		}
		m_bDoingSkill = false;
		m_SkillAI.DoSkillEnd();
		if(m_AniIdCd > 0)
		{
			int tmp = Random.Range(0,5);
			if(tmp == 0)
			{
				SetAnimationStateId(m_AniIdCd);
			}
			else
			{
				SetAnimationStateId(m_AniIdStand);
			}
		}
		else
		{
			SetAnimationStateId(m_AniIdStand);
		}
	}
	
	/// <summary>
	/// A chained hurt resumes attacking when the target is in range during a fight, or replays hurt
	/// outside a fight. Otherwise the monster returns to stand at full speed. The agent is
	/// re-enabled in every case.
	/// </summary>
	public void HurtedAniEnd()
	{
		if(m_bDieing)
		{
			return;
		}
		
		if(m_bContinueHurt)
		{
			if(m_AiAction == MstAiAction.AiAct_FollowAttack || m_AiAction == MstAiAction.AiAct_StandAttack || m_AiAction == MstAiAction.AiAct_Attack)
			{
				if(InAttackDist())
				{
					SetAnimationStateId(m_AniIdAttack,true);
					SetMoveSpeedRate(1.0f);
				}
				else
				{
					SetAnimationStateId(m_AniIdStand);
					SetMoveSpeedRate(1.0f);
				}
			}
			else
			{
				SetAnimationStateId(m_AniIdHurted, true);
			}
		}
		else
		{
			SetAnimationStateId(m_AniIdStand);
			SetMoveSpeedRate(1.0f);
		}
		m_bContinueHurt = false;
		RunNavAgent();
	}
	
	/// <summary>
	/// For the master's own pet, starts a 40 s re-summon cooldown and detaches the pet from its
	/// master. Then it fades the body when renderers are listed, or signals DestroyObject at once.
	/// </summary>
	public void DieAniEnd()
	{
		if(m_disappearing)
			return;
		
		//恢复宠物
		if(m_bIsMasterMonster && m_bIsPet &&  null != m_Master && m_Master.PetOutside != null && null != m_Master.PetOutside.m_Ai)
		{
			m_Master.PetTime = Time.time;
			m_Master.PetCD = Time.time + 40f;
			m_MonsterTarget = null;
            m_Master.PetOutside.PetObj = null;
            m_Master.PetOutside.m_Ai = null;
			m_Master.PetOutside = null;
			if(PetManager.MyPetManager.onPetBack!=null)
			{
				PetManager.MyPetManager.onPetBack(true);
			}
		}
		
		// Cleared before the fade so SetAnimationStateId accepts calls again.
		m_bDieing = false;
		if(m_BodyRenders.Length > 0)
		{
			// play dissappering
			m_AniScript.Stop();
			BeginDisappear();
		}
		else if(m_DestroyObj != null)
		{
			m_DestroyObj.OnSignal();
		}
	}
	
	/// <summary>
	/// Same ending path as DieAniEnd, without the pet handling.
	/// </summary>
	public void DisappearAniEnd()
	{
		if(m_disappearing)
			return;
		
		if(m_BodyRenders.Length > 0)
		{
			// play dissappering
			m_AniScript.Stop();
			BeginDisappear();
		}
		else if(m_DestroyObj != null)
		{
			m_DestroyObj.OnSignal();
		}
	}
	
	public void BeginDisappear()
	{
		m_disappearing = true;
		m_tmpa = 0.7f;
	}
	
	public void EndDisappear()
	{
		m_disappearing = false;
		if(m_DestroyObj != null)
		{
			m_DestroyObj.OnSignal();
		}
	}
	
	/// <summary>
	/// Writes the alpha into every material of each listed renderer. Renderer.materials returns
	/// per-renderer material instances, so objects sharing the source material are not faded.
	/// </summary>
	public void UpdateDisappear()
	{
		if(m_tmpa <= 0f)
		{
			EndDisappear();
			return;
		}
		m_tmpa -= fDisapperTime * m_DisappearSpeed;
		if(m_tmpa < 0)m_tmpa = 0;
		
		for(int i=0;i<m_BodyRenders.Length;i++)
		{
			if(null == m_BodyRenders[i])
				continue;
			for(int j=0;j<m_BodyRenders[i].materials.Length;j++)
			{
				m_tmpColor = m_BodyRenders[i].materials[j].color;
				m_tmpColor.a = m_tmpa;
				m_BodyRenders[i].materials[j].color = m_tmpColor;
			}
		}
	}
	
	/// <summary>
	/// Clears the agent's path so the Move calls in DoFoceBackUpdate act without a pending
	/// destination.
	/// </summary>
	public void BeginHurtMove()
	{
		if(m_bDieing)
		{
			return;
		}
		bHurtMove = true;
		//break navAgent
		if(m_NavAgent.enabled)
		{
			m_NavAgent.ResetPath();
			m_NavAgent.Resume();
		}
	}
	
	/// <summary>
	/// Knockback is skipped when a collider within 2 units behind the monster is not on layer 9. A
	/// wall therefore blocks it, while a monster behind does not.
	/// </summary>
	public void SetHurtMove(Vector3 Dir, float Force)
	{
		if(m_bDieing)
		{
			return;
		}
		RaycastHit hitInfo;
		Physics.Raycast(m_localTrans.position, -m_localTrans.forward, out hitInfo,2f);
		if(hitInfo.collider && hitInfo.collider.gameObject.layer != 9)
		{
			return;
		}
		
		ForceBack = Force;
		ForceDir = Dir;
	}
	
	public void EndHurtMove()
	{
	}
	
	/// <summary>
	/// Switching to run after the cooldown clip also marks the agent as running and re-enables it.
	/// </summary>
	public void CdAniEnd()
	{
		if(m_bDieing == true)
		{
			return;
		}
		SetAnimationStateId(m_AniIdRun);
	}
	
	/// <summary>
	/// Enters LoseTarget, after which AiAttackEvent sends the monster home.
	/// </summary>
	public void RandomMove()
	{
		m_AiAction = MstAiAction.AiAct_LoseTarget;
	}

	
	public void ShootBullet()
	{
	}
	
	//播放攻击特效 
	public void PlayAttackEffect()
	{
		if(m_AttackEffect)
		{
			m_AttackEffect.Play();
		}
	}
	
	//关闭播放攻击特效 
	public void StopAttackEffect()
	{
		if(m_AttackEffect)
		{
	    	m_AttackEffect.Stop();
		}
	}
	
	/// <summary>
	/// Stops the agent and, on a networked master, tells copies to stop. The faint timer is set by
	/// BeginFaint.
	/// </summary>
	public void DoFaint(float ftTime)
	{
		StopNavAgent(true);
	}
	
	public void DoSummon()
	{
	}
	
	/// <summary>
	/// Central clip switch. It is ignored while dying, for negative ids, and for the current id
	/// unless bStop forces a restart. The run clip also marks the agent as running and re-enables
	/// it. A networked master sends every clip except stand, move, run, hurt and die to copies. A
	/// hurt request during an attack is dropped.
	/// </summary>
	public void SetAnimationStateId(int nId, bool bStop = false, float speedrate = 1, bool breset = false)
	{
		
		if(m_bDieing)
		{
			return;
		}
		if(m_AniScript == null)
		{
			m_AniScript = GetComponent<PlayerAnimation>();
		}
		if(m_AniScript == null)
		{
			return;
		}
		
		if(nId < 0)
		{
			return;
		}
		
		if(m_curAniState == nId && !bStop)
			return;
		
		if(nId == m_AniIdRun)
		{
			AgentRunOrMove(true);
			RunNavAgent();
		}			

		if(nId != m_AniIdStand && nId != m_AniIdMove && nId != m_AniIdRun 
			&& nId != m_AniIdHurted && nId != m_AniIdDie  && m_bNetGame && m_bIsMasterMonster)				// 站立 走路 跑都是由移动控制改变的
		{
			NetSendAniChange(nId);
		}
		
		//attack的时候，一般是有attack动作获取事件切到hurt 的，不能直接切换
		if(m_curAniState == m_AniIdAttack && nId == m_AniIdHurted)
			return;

		m_curAniState = nId;
		m_AniScript.SetAniState(nId,bStop,breset, speedrate);
	}

	// action - ai - net-target effect
	public void NetSendAniChange(int nId)
	{
		// Nothing is sent for monsters without a network id (negative m_nMonsterID).
		if(m_nMonsterID < 0)
		{
			return;
		}
		
		RaiseEventData raycast_data = new RaiseEventData((byte)NetEventType.LOGIC_MONSTER_ANI_ACT_CHANGE, (byte)(ExitGames.Client.Photon.Lite.ReceiverGroup.Others));
		raycast_data.HashData.Add((byte)(ParameterCode.monsterId), (short)m_nMonsterID);
		raycast_data.HashData.Add((byte)(ParameterCode.nowAni), (byte)nId);
		EventDataQueue.Instance.EnRaiseData(raycast_data);		
	}
	
	/// <summary>
	/// Sent reliably, with the target's player id or -1.
	/// </summary>
	public void NetSendAIChange(MstAiAction nowAi, int nTargetId)
	{
		if(!m_bNetGame)
		{
			return;
		}
		
		if(m_nMonsterID < 0)
		{
			return;
		}
		
		RaiseEventData raycast_data = new RaiseEventData((byte)NetEventType.LOGIC_SERVER_MONSTER_AI_CHANGE, (byte)(ExitGames.Client.Photon.Lite.ReceiverGroup.Others));
		raycast_data.HashData.Add((byte)(ParameterCode.monsterId), (short)m_nMonsterID);
		raycast_data.HashData.Add((byte)(ParameterCode.nowAI), (byte)nowAi);
		raycast_data.HashData.Add((byte)(ParameterCode.playerId), ((short)nTargetId));
		raycast_data.bReliable = true;
		EventDataQueue.Instance.EnRaiseData(raycast_data);		
	}
	
	/// <summary>
	/// Only x and z are sent.
	/// </summary>
	public void NetSendPatrolInfo(Vector3 newPos)
	{
		if(!m_bNetGame)
		{
			return;
		}
		
		if(m_nMonsterID < 0)
		{
			return;
		}
		
		float[] coord = new float[2];
		coord[0] = (newPos.x);
		coord[1] = (newPos.z);
		
		RaiseEventData raycast_data = new RaiseEventData((byte)NetEventType.LOGIC_MONSTER_PATROL_CHANGE, (byte)(ExitGames.Client.Photon.Lite.ReceiverGroup.Others));
		raycast_data.HashData.Add((byte)(ParameterCode.monsterId), (short)m_nMonsterID);
		raycast_data.HashData.Add((byte)(ParameterCode.patrol_new_pos), coord);
		EventDataQueue.Instance.EnRaiseData(raycast_data);
	}
	
	
	/// <summary>
	/// Copy side of NetSendAIChange. On a real change it sets the clip, run flag, target and agent
	/// for the new action before storing it. For an unchanged action it only adopts a new target
	/// while fighting or a new follow transform while following. Storing through m_AiAction sends
	/// nothing on a copy, because copies are not masters.
	/// </summary>
	public void SyncMonsterAI(ExitGames.Client.Photon.Hashtable ht, Transform target)
	{
		if(m_bDieing)
		{
			return;
		}
		byte newAI = (byte)ht[(byte)ParameterCode.nowAI];
		short targetID = (short)ht[(byte)ParameterCode.playerId];
		
		if((byte)m_AiAction != newAI)
		{
			switch((MstAiAction)newAI)
			{
			case MstAiAction.AiAct_Idle:
				m_nNavRun = 0;
				
				SetAnimationStateId(m_AniIdStand);
				break;
			case MstAiAction.AiAct_Patrol:			
				m_bPatrolArrived = false;
				m_nNavRun = 2;
				this.AgentRunOrMove(false);
				SetAnimationStateId(m_AniIdMove);
				if(m_NavAgent != null)
				{
					m_NavAgent.Resume();
					m_NavAgent.stoppingDistance = (float)m_PatrolRange;
				}
				break;
			case MstAiAction.AiAct_MoveTo:
				AgentRunOrMove(true);
				m_nNavRun = 2;
				SetAnimationStateId(m_AniIdRun);
				break;		
			case MstAiAction.AiAct_FollowAttack:
				if(target!=null)
				{
					ChangeMonsterTarget(target);
					
					if(m_NavAgent != null && m_NavAgent.enabled == true)
					{
						NavAgent_Desti(m_MonsterTarget.position,m_AttackRange,m_runSpeed);
					}
				}
				AgentRunOrMove(true);
				m_intTmp = 0;
				m_nNavRun = 2;
				SetAnimationStateId(m_AniIdRun);
				break;
			case MstAiAction.AiAct_Attack:
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
				if(target!=null)
				{
					ChangeMonsterTarget(target);
				}
				break;
			case MstAiAction.AiAct_LoseTarget:
				m_nNavRun = 0;
				
				StopNavAgent(false);
				SetAnimationStateId(m_AniIdStand);
				ChangeMonsterTarget(null);
				break;	
			case MstAiAction.AiAct_Following:
				if(m_NavAgent != null)
				{
					m_NavAgent.stoppingDistance = m_AttackRange;
				}
			
				AgentRunOrMove(true);
			
				m_intTmp = 0;
				SetAnimationStateId(m_AniIdRun);
				break;
			default:
				break;
			}
			m_AiAction = (MstAiAction)newAI;
		}
		else
		{
			if(target != null)
			{
				if(m_AiAction == MstAiAction.AiAct_FollowAttack || m_AiAction == MstAiAction.AiAct_Attack 
					|| m_AiAction == MstAiAction.AiAct_StandAttack)
				{
					if(m_MonsterTarget != target)
					{
						ChangeMonsterTarget(target);
					}
				}
				else if(newAI == (byte)MstAiAction.AiAct_Following)
				{
					if(m_FollowTarget != target)
					{
						m_FollowTarget = target;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches targets and moves the OnDie and OnHurt subscriptions from the old target's Health
	/// to the new one. Handlers are removed before being added, so they are never attached twice.
	/// It then raises OnTargetChange. Both targets need a Health component.
	/// </summary>
	private void ChangeMonsterTarget(Transform target)
	{
		if(m_MonsterTarget != target)
		{
			Transform tempTarget = m_MonsterTarget;
			m_MonsterTarget = target;
            if (tempTarget != null)
            {
                Health health = tempTarget.GetComponent<Health>();
                health.OnDie -= OnTargetDie;
                health.OnHurt -= OnTargetHurt;
            }
            if (m_MonsterTarget != null)
            {
                Health health = m_MonsterTarget.GetComponent<Health>();
                health.OnDie -= OnTargetDie;
                health.OnHurt -= OnTargetHurt;

                health.OnDie += OnTargetDie;
                health.OnHurt += OnTargetHurt;
            }

            if (OnTargetChange != null)
                OnTargetChange();
		}
	}
	
	/// <summary>
	/// Copy side of NetSendPatrolInfo: stores the received point at this monster's height, clears
	/// arrival, re-enables the agent and walks there.
	/// </summary>
	public void SyncMonsterPatrol(ExitGames.Client.Photon.Hashtable ht)
	{
		if(m_bDieing)
		{
			return;
		}

		float[] patrol_pos = (float[])(ht[(byte)ParameterCode.patrol_new_pos]);
		m_PatrolNewPos.x = patrol_pos[0];
		m_PatrolNewPos.y = m_localTrans.position.y;
		m_PatrolNewPos.z = patrol_pos[1];
		AgentRunOrMove(false);
		m_bPatrolArrived = false;
		RunNavAgent();
		NavAgent_Desti(m_PatrolNewPos, m_PatrolStopDis, m_walkSpeed);
	}
	
	
	//SKILL
	private bool PerformSkills()
	{
		// Weighted pick from cumulative m_Rate values against a roll of 1..100; when the rates sum
		// to less than 100, the remainder means a basic attack. Example: rates 30 and 20 give
		// skill A on 1..30, skill B on 31..50 and a basic attack on 51..100.
		if(m_validSkills.Count <= 0)
			return false;
		
		int tmpval = Random.Range( 1, 101);
		int rsum = 0;
		foreach(int val in m_validSkills)
		{
			rsum += m_Skills[val].m_Rate;
			if(tmpval <= rsum)
			{
				PerformSkill(val);
				return true;
			}
		}
		
		return false;
	}
	
	// act skills
	private void PerformSkill(int idx)
	{
		// Starts phase 1 with the wind-up clip m_AniId0; SkillAni0End and SkillAni1End advance the
		// later phases.
		if(idx < 0 || idx >= m_Skills.Length)
		{
			MonoBehaviour.print("PerformSkill out of Index " + idx + " length " + m_Skills.Length);
			return;
		}
		
		m_CurrentSkIdx = idx;
		SetAnimationStateId(m_Skills[idx].m_AniId0);
		m_SkState = 1;
	}
	
	/// <summary>
	/// Enters the held phase. Only the deciding instance plays m_AniId1. The bullet depends on
	/// type: 1 spawns a pooled bullet at m_PosBullet, 2 activates a child object, 3 spawns one kept
	/// for CancleSkill. It also sets the hold deadline checked by DoSkillendUpdate; with no hold
	/// time, the phase lasts until SkillAni1End is called.
	/// </summary>
	private void SkillAni0End()
	{
		if(m_CurrentSkIdx == -1)
		{
			MonoBehaviour.print("wrong call SkillAni0End when attack !");
			SetAnimationStateId(m_AniIdStand);
			m_SkState = 0;
			return;
		}
		
		if(!m_bNetGame)				// photon-state-net-play
		{
			SetAnimationStateId(m_Skills[m_CurrentSkIdx].m_AniId1);
		}
		else if(m_bIsMasterMonster)		// master-photon-net-play
		{
			SetAnimationStateId(m_Skills[m_CurrentSkIdx].m_AniId1);
		}

		m_SkState = 2;
		
		// 子弹 生成
		if(m_Skills[m_CurrentSkIdx].m_BulletType == 1)
		{
			if(m_Skills[m_CurrentSkIdx].m_Bullet)
			{
				ObjectPool.poolHandle.CreateObject(m_Skills[m_CurrentSkIdx].m_Bullet, m_Skills[m_CurrentSkIdx].m_PosBullet.position, Quaternion.identity);
			}
		}
		else if(m_Skills[m_CurrentSkIdx].m_BulletType == 2)
		{
			if(m_Skills[m_CurrentSkIdx].m_Bullet)
			{
				m_Skills[m_CurrentSkIdx].m_Bullet.SetActive(true);
			}
		}
		else if(m_Skills[m_CurrentSkIdx].m_BulletType == 3)
		{
			if(m_Skills[m_CurrentSkIdx].m_Bullet)
			{
				m_CurrentSkBullet = ObjectPool.poolHandle.CreateObject(m_Skills[m_CurrentSkIdx].m_Bullet, m_Skills[m_CurrentSkIdx].m_PosBullet.position, Quaternion.identity);
			}
		}
		
		//攻击有持续时间的话
		if(m_Skills[m_CurrentSkIdx].m_HoldTime > 0)
		{
			m_CurrentSkEndHoldTime = Time.time + m_Skills[m_CurrentSkIdx].m_HoldTime;
		}
		else
		{
			m_CurrentSkEndHoldTime = -1;
		}
	}

	/// <summary>
	/// Tail phase: the deciding instance plays m_AniId2 and a type-2 bullet is hidden. AttackAniEnd
	/// later resets the state to 0.
	/// </summary>
	private void SkillAni1End()
	{
		if(!m_bNetGame)
		{
			SetAnimationStateId(m_Skills[m_CurrentSkIdx].m_AniId2);
		}
		else if(m_bIsMasterMonster)
		{
			SetAnimationStateId(m_Skills[m_CurrentSkIdx].m_AniId2);
		}
		if(m_Skills[m_CurrentSkIdx].m_BulletType == 2)
		{
			if(m_Skills[m_CurrentSkIdx].m_Bullet)
				m_Skills[m_CurrentSkIdx].m_Bullet.SetActive(false);
		}
		m_SkState = 3;
	}	
	
	private void SkillHoldTimeEnd()
	{
		SkillAni1End();
	}
	
	/// <summary>
	/// Returns a type-3 skill bullet to the pool, then moves to the tail phase.
	/// </summary>
	private void CancleSkill()
	{
		if(m_CurrentSkBullet != null)
		{
			ObjectPool.poolHandle.DestroyObject(m_CurrentSkBullet);
		}
		SkillAni1End();
	}
	
	private void PlayFire2()
	{
		if(m_Fire2)
		{
			m_Fire2.Play();
		}
	}
	
	/// <summary>
	/// Uses the current skill's hit effect id, or the basic attack's id when no skill is running;
	/// negative ids mean no effect.
	/// </summary>
	public void HitEffect()
	{
		int hitEffectId = -1;
		if(m_CurrentSkIdx>=0)
		{
			hitEffectId = m_Skills[m_CurrentSkIdx].nHitEffectId;
		}
		else
		{
			hitEffectId = m_nAttackEffect1;
		}
		if(hitEffectId>=0)
		{
			ShowHitEffect(hitEffectId);
		}
	}
	
	public void HitEffect2()
	{
		int hitEffectId = -1;
		if(m_CurrentSkIdx>=0)
		{
			hitEffectId = m_Skills[m_CurrentSkIdx].nHitEffectId2;
		}
		else
		{
			hitEffectId = m_nAttackEffect2;
		}
		if(hitEffectId>=0)
		{
			ShowHitEffect(hitEffectId);
		}
	}
	
	/// <summary>
	/// Every m_HitEffect entry with the id fires. Object entries are activated in place; the others
	/// are spawned from the pool at their show point, facing this monster's forward only for ids up
	/// to 100.
	/// </summary>
	public void ShowHitEffect(int nId)
	{
		foreach(KeyParticleInfo info in m_HitEffect)
		{
			if(info.m_nId == nId)
			{
				if(info.m_IsObj)
				{
					info.m_preEffect.SetActive(true);
				}
				else
				{
					
					if(nId > 100)
						ObjectPool.poolHandle.CreateObject(info.m_preEffect,info.m_ShowPos.position, Quaternion.identity);
					else
					{
						Quaternion angle =  Quaternion.LookRotation(transform.forward);
						ObjectPool.poolHandle.CreateObject(info.m_preEffect,info.m_ShowPos.position, angle);
					}
					
				}
			}
		}
	}
	
	public void OnHateChange(GameObject newTag)
	{
	}
	
	public void OnHateClear()
	{
		MonoBehaviour.print("-- OnHateClear --");
	}
	
	/// <summary>
	/// Plays hurt, stops, and sets the faint end time that DoScaleUpdate later clears.
	/// </summary>
	public void BeginFaint(float tm)
	{
		SetAnimationStateId(m_AniIdHurted);
		StopNavAgent(false);
		m_Fainting = true;
		m_FaintEnd = Time.time + tm;
	}
	

	/// <summary>
	/// The wake clip has ended, so UpdateAiStandAttack may now attack.
	/// </summary>
	public void ActiveAniEnd()
	{
		m_SleepActive = true;
		SetAnimationStateId(m_AniIdStand);
	}
	
	public void AgentRunOrMove(bool bRun)
	{
		bRuning = bRun;
	}
	
	/// <summary>
	/// Rescales the current speed by new rate ÷ old rate. Example: 4.4 at rate 1 becomes 1.32 at
	/// 0.3 and returns to 4.4 at 1. DoSpeedUpdate later recomputes from the base speed with this
	/// rate. The stored rate becomes the divisor on the next call, so it must not be 0.
	/// </summary>
	public void SetMoveSpeedRate(float val){
		if(val == m_MoveSpeedRate)
			return;
		m_NavAgent.speed = m_NavAgent.speed/m_MoveSpeedRate*val;
		m_MoveSpeedRate = val;
	}

	// follow network
	public void OnAttack(Transform target)
	{
		// Called with the attacker after a hit, on the deciding instance only. Active attackers
		// switch to the attacker only while m_CanChangeTarget is open, then close it and call
		// allies. A GeBuLin starts fleeing unless it is already moving. In multiplayer outside
		// challenges, any type may request a drop until m_GeBuLinCanDropTime is used up.
		if(m_bNetGame && !m_bIsMasterMonster)
			return;
		
		if(m_AiType == MstAiType.Ai_ActiveAttack)
		{
			if(m_CanChangeTarget)
			{
				if(target != null)
				{
					m_CanChangeTarget = false;
					FollowAttack(target.transform);
					CallSupport(target.transform);
				}
			}
		}
		else if(m_AiType == MstAiType.Ai_GeBuLin)
		{
			m_GeBuLinActive = true;
			if(m_AiAction != MstAiAction.AiAct_MoveTo)
			{
				if(m_MonsterTarget != null) 
					m_MonsterTarget=null;
				m_AiAction = MstAiAction.AiAct_RunAway;
			}
		}
		
		if(m_GeBuLinCanDropTime > m_GeBuLinDropCount && Game.Instance.IsMultiPlayer() && !CopyManager.MyCopyManager.m_bIsInChallenge)
		{
			m_GeBuLinDropCount++;
			NetLogic.Instance.AskDropItem(m_GeBuLinDropId, m_MonsterType, this.transform.position);
		}
	}
	
	/// <summary>
	/// Records where the chase started and switches to FollowAttack; CallSupport also calls this on
	/// allies.
	/// </summary>
	public void FollowAttack(Transform target)
	{
		if(m_bNetGame && !m_bIsMasterMonster)
			return;
		
		m_PosRecord = m_localTrans.position;
		ChangeMonsterTarget(target);
		m_AiAction = MstAiAction.AiAct_FollowAttack;
	}
	
	/// <summary>
	/// Marks following as active, so AiFollowingEvent keeps pulling the monster back to Following.
	/// </summary>
	public void FollowTarget(Transform target)
	{
		if(m_bNetGame && !m_bIsMasterMonster)
			return;
		
		if(target == null)
		{
			return;
		}
		
		m_isFollowing = true;
		m_FollowTarget = target;
		m_intTmp = 0;
		AgentRunOrMove(true);
		RunNavAgent();
		
		SetAnimationStateId(m_AniIdRun);
		m_AiAction = MstAiAction.AiAct_Following;
	}
	
	/// <summary>
	/// Asks every MonsterAI within m_CallRange on this monster's own camp layer to chase ts,
	/// including this monster when its own collider lies in range.
	/// </summary>
	public void CallSupport(Transform ts)
	{
		if(m_bNetGame && !m_bIsMasterMonster)
			return;
		
		if(m_IsCallSupport)
		{
			int layer = 0;
			if(this.gameObject.layer == 9) 
			{
				layer = m_monsterLayer;
			} 
			else 
			{
				layer = m_playerLayer;
			}
			
            Collider[] cols = Physics.OverlapSphere(m_localTrans.position, m_CallRange, layer);
    		if (cols.Length> 0)
    		{
				for(int i=0;i<cols.Length;i++)
				{
	    			MonsterAI ai = cols[i].gameObject.GetComponent<MonsterAI>();
	    			if(ai!=null)
	                {
	    				ai.FollowAttack(ts);
    				}
    			}
    		}
		}
	}
	
	public float GetAttackPow()
	{
		return 0;
	}
	
	/// <summary>
	/// Movement actions are checked against BUFF_LIMIT_CANT_MOVE and attacks against
	/// BUFF_LIMIT_CANT_USESKILL; other actions always pass. A refusal also stops the monster and
	/// sets it to stand.
	/// </summary>
	public bool CanDoAi(MstAiAction action)
	{
		bool bret = true;
		
		if(m_buffManager)
		{
			if(action == MstAiAction.AiAct_MoveTo || action == MstAiAction.AiAct_Patrol || action == MstAiAction.AiAct_FollowAttack)
			{
				bret = m_buffManager.CanDoActioon(BUFF_LIMIT.BUFF_LIMIT_CANT_MOVE);
			}
			else if(action == MstAiAction.AiAct_Attack || action == MstAiAction.AiAct_StandAttack)
			{
				bret = m_buffManager.CanDoActioon(BUFF_LIMIT.BUFF_LIMIT_CANT_USESKILL);
			}
		}
		
		if(!bret)
		{
			SetAnimationStateId(m_AniIdStand);
			StopNavAgent(false);
		}
		
		return bret;
	}
	
	public void OnTargetHurt(Health h)
	{
	}
	
	/// <summary>
	/// Clears the target through the property and stamps LoseTargetTime, so the return home waits
	/// 10 s.
	/// </summary>
	public void OnTargetDie(Health h)
	{
		m_MonsterTarget=null;
		LoseTargetTime = Time.time;
	}
	
    /// <summary>
    /// Disables the agent and cancels every InvokeRepeating; OnEnable restarts them through Start.
    /// </summary>
    void OnDisable()
    {
		if(m_NavAgent)
		{
			m_NavAgent.enabled = false;
		}
        CancelInvokeEvent();
    }
	
	/// <summary>
	/// Teleports by disabling the agent, setting the position and re-enabling the agent, so the
	/// agent attaches at the new spot instead of walking there.
	/// </summary>
	public void MovePosTo(Vector3 pos)
	{
		DisableAgent();
		m_localTrans.position = pos;
		EnableAgent();
	}
	
	public void DisableAgent()
	{
		if(m_NavAgent)
			m_NavAgent.enabled = false;
	}
	
	public void EnableAgent()
	{
		if(m_NavAgent)
			m_NavAgent.enabled = true;
	}
	
	/// <summary>
	/// Spawns the loaded effect under the child whose name matches the effect set's bind node, or
	/// under the root if none matches, and attaches AutoDestroy.
	/// </summary>
	private void OnHitSetEffectLoaded(UnityEngine.Object go, object arg){
		if( go == null ) return;

		Transform tr = m_localTrans;	// default bind to root

		Transform[] trans = GetComponentsInChildren<Transform>();	// find bind point node, if found, use it
		foreach(Transform t in trans)
		{
			if(t.name == m_EffectSet.m_bindNode)
			{
				tr = t;
				break;
			}
		}
		
		GameObject partic = ObjectPool.poolHandle.CreateObject((GameObject)go, tr.position ,Quaternion.identity);
       	partic.SetActive(true);
		
		partic.transform.parent = tr;  // if effect don't bind to skilleffect root, it's moving will influenced by bind node
		partic.transform.localPosition = Vector3.zero;
		partic.transform.localRotation = Quaternion.identity;
		partic.transform.localScale = Vector3.one;
		
		AutoDestroy destroy = partic.GetComponent<AutoDestroy>();
		if(null == destroy)
		{
			destroy = partic.AddComponent<AutoDestroy>();
		}
	}
	/// <summary>
	/// Looks up the effect set on the animation script and loads its prefab by name. The load
	/// callback reads m_EffectSet, so overlapping requests all use the latest set.
	/// </summary>
	public void HitSetEffect(int id)
	{
		EffectSet effSet = m_AniScript.GetEffectSetById(id);
		if( effSet == null ) return;
		m_EffectSet = effSet;
		string effectName = SkillPrefabConfig.dic[effSet.m_effectId].m_Name;
		ResourceManager.MyResMgr.AddRequest(effectName, "Effect", OnHitSetEffectLoaded, null, false, true);
	}
	
	/// <summary>
	/// Lunge during an attack clip. The clip's walk factor becomes the speed, acceleration is twice
	/// that, the destination is one speed-length ahead, and the stopping distance is 0. Example:
	/// factor 2 gives speed 2, acceleration 4 and a point 2 units forward.
	/// </summary>
	public void MonsterAttackWalkStart()
	{
		if(m_AniScript == null)
			return;
		
		float speed = m_AniScript.GetLastAniWalkSpeedFactor();
		Vector3 forward = m_localTrans.forward.normalized;
				
		m_NavAgent.speed = speed;
		m_NavAgent.acceleration = speed + speed;
		m_NavAgent.stoppingDistance = 0.0f;
		
		m_NavAgent.destination = m_localTrans.position + forward.normalized*speed;
		m_NavAgent.updatePosition = true;
	}
	
	/// <summary>
	/// Restores run speed, the default acceleration of 8 and attack range as the stopping distance,
	/// then aims at the target again.
	/// </summary>
	public void MonsterAttackWalkEnd()
	{
		m_NavAgent.speed = m_runSpeed;
		m_NavAgent.acceleration = 8f;
		m_NavAgent.stoppingDistance = m_AttackRange;
		if(m_MonsterTarget != null)
		{
			m_NavAgent.destination = m_MonsterTarget.position;
		}
			
		m_NavAgent.updatePosition = true;
	}
	
	private void NavAgent_SetStopDist(float fdist)
	{
		if(m_NavAgent != null)
		{
			m_NavAgent.stoppingDistance = fdist;
		}
	}
	
	/// <summary>
	/// Only the deciding instance resumes its agent here.
	/// </summary>
	public void NavAgent_Resume()
	{
		if (!m_bNetGame || m_bIsMasterMonster)
		{
			m_nNavRun = 2;
			if(m_NavAgent != null && m_NavAgent.enabled)
			{
				m_NavAgent.Resume();
			}
		}
	}
	
	/// <summary>
	/// Does nothing while the agent is disabled, so m_nNavRun then stays unchanged.
	/// </summary>
	public void NavAgent_Stop(bool send = false)
	{
		if(m_NavAgent != null && m_NavAgent.enabled)
		{
			m_nNavRun = 0;
			m_NavAgent.Stop(true);
			
			if (send && m_bNetGame && m_bIsMasterMonster)
			{
				NetSend_NavAgent_Stop();
			}
		}
	}
	
	/// <summary>
	/// Central movement call. Repeating the current destination only resumes a stopped agent and
	/// sends nothing. A new destination sets the destination, stopping distance and any positive
	/// speed, and a networked master with send requested broadcasts it. While chasing or following,
	/// it is sent only when the path end moved 2 or more units from the last one sent, so a
	/// 1.5-unit move sends nothing.
	/// </summary>
	private void NavAgent_Desti(Vector3 pos, float stopDistance, float speed = -1, bool send = false)
	{
		if(m_NavAgent != null && m_NavAgent.enabled)
		{
			if(pos == m_NavAgent.destination)
			{
				if(m_nNavRun == 0)
				{
					m_NavAgent.Resume();
					m_nNavRun = 2;
				}
				return;
			}
			m_NavAgent.destination = pos;
			m_NavAgent.stoppingDistance = stopDistance;
			if(speed > 0f)
			{
				m_NavAgent.speed = speed;
			}
			m_NavAgent.Resume();
			m_NavAgent.updatePosition = true;
			
			if (send && m_bNetGame && m_bIsMasterMonster)
			{
				if(m_AiAction == MstAiAction.AiAct_FollowAttack || m_AiAction == MstAiAction.AiAct_Following)
				{
					Vector3 pathEndPos = m_NavAgent.pathEndPosition;
					float dist = Vector2.Distance(new Vector2(pathEndPos.x, pathEndPos.z), new Vector2(m_LastEndPos.x, m_LastEndPos.z));
					if(dist >= 2.0f)
					{
						NetSend_NavAgentDest(pos, stopDistance, m_NavAgent.speed);	
						m_LastEndPos = pathEndPos;
					}
				}
				else
				{
					NetSend_NavAgentDest(pos, stopDistance, m_NavAgent.speed);
				}
			}
		}
	}
	
	/// <summary>
	/// Tells copies to stop; monsters without a network id send nothing.
	/// </summary>
	void NetSend_NavAgent_Stop()
	{
		if(!m_bNetGame)
		{
			return;
		}		
		if(m_nMonsterID < 0)
		{
			return;
		}
		RaiseEventData raycast_data = new RaiseEventData((byte)NetEventType.LOGIC_SERVER_NAVAGENT_STOP, (byte)(ExitGames.Client.Photon.Lite.ReceiverGroup.Others));
		raycast_data.HashData.Add((byte)(ParameterCode.monsterId), (short)m_nMonsterID);
		EventDataQueue.Instance.EnRaiseData(raycast_data);		
	}
	
	/// <summary>
	/// Sends destination x and z, stop distance and speed with bReliable false; only the master
	/// sends.
	/// </summary>
	public void NetSend_NavAgentDest(Vector3 v3, float stopDis, float sp)
	{
		if(!m_bNetGame)
		{
			return;
		}		
		if(m_nMonsterID < 0)
		{
			return;
		}
		if(m_bIsMasterMonster)
		{
			float[] coord = new float[2];
			coord[0] = (v3.x);
			coord[1] = (v3.z);
			
			RaiseEventData raycast_data = new RaiseEventData((byte)NetEventType.LOGIC_SERVER_NAVAGENT_DEST_CHANGE, (byte)(ExitGames.Client.Photon.Lite.ReceiverGroup.Others));
			raycast_data.HashData.Add((byte)(ParameterCode.monsterId), (short)m_nMonsterID);
			raycast_data.HashData.Add((byte)(ParameterCode.nav_dest), coord);
			raycast_data.HashData.Add((byte)ParameterCode.nav_stopdis, stopDis);
			raycast_data.HashData.Add((byte)ParameterCode.nav_speed, sp);
			raycast_data.bReliable = false;
			EventDataQueue.Instance.EnRaiseData(raycast_data);			
		}
	}
	
	/// <summary>
	/// Copy side of NetSend_NavAgentDest. It uses the copy's own height for the destination and
	/// adopts any positive speed. A standing copy switches to the move clip for Patrol or
	/// FollowAttack, and to run otherwise.
	/// </summary>
	public void SyncMonsterPos(ExitGames.Client.Photon.Hashtable ht)
	{
		if(m_NavAgent == null || m_NavAgent.enabled == false)
		{
			return;
		}
		float[] nav_dest = (float[])(ht[(byte)ParameterCode.nav_dest]);
		float nav_stopdis = (float)(ht[(byte)ParameterCode.nav_stopdis]);
		float nav_speed = (float)(ht[(byte)ParameterCode.nav_speed]);

		m_NavAgent.Resume();
		m_NavAgent.stoppingDistance = nav_stopdis;
		Vector3 dest = new Vector3(nav_dest[0], m_localTrans.position.y, nav_dest[1]);
		m_NavAgent.destination = dest;
		
		if(nav_speed > 0f)
		{
			m_NavAgent.speed = nav_speed;
		}
		m_NavAgent.updatePosition = true;
		m_NavAgent.updateRotation = true;
		
		if(m_curAniState == m_AniIdStand)
		{
			if(m_AiAction == MstAiAction.AiAct_Patrol || m_AiAction == MstAiAction.AiAct_FollowAttack)
			{
				SetAnimationStateId(m_AniIdMove);
			}
			else
			{
				SetAnimationStateId(m_AniIdRun);
			}
		}
	}
	
	/// <summary>
	/// Sends the target's player id, or -1 when there is no target; a target without a
	/// PlayerController sends nothing.
	/// </summary>
	public void NetSend_MonsterTargetEvent()
	{
		if(m_nMonsterID < 0)
		{
			return;
		}
		
		if(!m_bNetGame || m_bIsMasterMonster)
		{
			int playerId = -1;
			if(null != m_MonsterTarget)
			{
				PlayerController pc = m_MonsterTarget.GetComponent<PlayerController>();
				if(null == pc)
				{
					return;
				}
				playerId = pc.mRoleData.nPlayerId;
			}
			RaiseEventData raycast_data = new RaiseEventData((byte)NetEventType.LOGIC_SERVER_CHANGE_TARGET, (byte)(ExitGames.Client.Photon.Lite.ReceiverGroup.Others));
			raycast_data.HashData.Add((byte)(ParameterCode.monsterId), (short)m_nMonsterID);
			
			raycast_data.HashData.Add((byte)(ParameterCode.playerId), (short)(playerId));
			
			EventDataQueue.Instance.EnRaiseData(raycast_data);			
		}
	}
	
	/// <summary>
	/// Goes through ChangeMonsterTarget so the Health subscriptions follow the synced target.
	/// </summary>
	public void SyncMonsterTargetEvent(Transform target)
	{
		if(target != m_MonsterTarget)
		{
			ChangeMonsterTarget(target);
		}
	}
	
	/// <summary>
	/// Stops the agent without changing m_nNavRun and sets the stand clip.
	/// </summary>
	public void SyncNavStopEvent()
	{
		if(m_NavAgent != null && m_NavAgent.enabled)
		{
			m_NavAgent.Stop();
		}
		SetAnimationStateId(m_AniIdStand);
	}
	
	/// <summary>
	/// Without a BuffManager the buff is dropped.
	/// </summary>
	public void MonsterBuffInput(int id, int nSkillid, GameObject attacker)
	{
		if(null == m_buffManager)
		{
			return;
		}
		
		m_buffManager.AddBuff(id, attacker, nSkillid);
	}
	
	/// <summary>
	/// The destination is set and sent before the action changes, so the previous action decides
	/// whether the 2-unit send filter in NavAgent_Desti applies.
	/// </summary>
	public void MonsterMoveTo(Vector3 dest, float stopdis)
	{
		NavAgent_Desti(dest, stopdis, m_runSpeed, true);
		AgentRunOrMove(true);
		RunNavAgent();
		if(m_MonsterTarget != null) 
			m_MonsterTarget=null;
		m_AiAction = MstAiAction.AiAct_MoveTo;
	}

	/// <summary>
	/// Grades 2 and above load effect config id 918 + index − 2, so index 4 loads 920; lower grades
	/// keep the current effect.
	/// </summary>
	public void UpdatePetClassEffect(int index)
	{
		if(index < 2) return;
        int id = 918 + index - 2;
        int skId = 0;
        SkillPrefabConfig config = null;
        if (SkillPrefabConfig.dic.TryGetValue(id, out config))
        {
			ResourceManager.MyResMgr.AddRequest(config.m_Name, "Effect", OnPetClassEffectLoaded, null, false, true);
		}
	}
	
	/// <summary>
	/// Replaces the previous class effect, removing it with GameObject.Destroy rather than
	/// returning it to the pool.
	/// </summary>
	private void OnPetClassEffectLoaded(UnityEngine.Object go, object arg)
	{
		if(go != null)
		{
			Transform tr = this.transform;
			GameObject goEffect = ObjectPool.poolHandle.CreateObject((GameObject)go, tr.position,this.transform.rotation);
			goEffect.transform.parent = tr;
			
			if(null != m_PetClassEffect)
			{
				GameObject.Destroy(m_PetClassEffect);
			}
			m_PetClassEffect = goEffect;
		}
	}
}
