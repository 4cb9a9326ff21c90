/*
 * Builds and keeps the name plate above another player: one panel with outlined labels for the VIP
 * tag and name, the guild, and the peerage title. Start loads the shared font, finds the shared UI
 * camera, registers with NetworkController, and runs CheckInfor once a second. CheckInfor creates
 * the panel once data, camera and font are ready, and rewrites the text when the name or peerage
 * level changes. LateUpdateHeader is called from outside; it follows the role's visibility and
 * reprojects the plate when needed. OnDisable unregisters and destroys the panel.
 */
using UnityEngine;
/// <summary>
/// 用於顯示角色名稱以及成就稱號爵位等信息的UI
/// </summary>
public class UIHeaderInfor : MonoBehaviour
{

    #region 自己控制要顯示的代碼
    // 字體尺寸
    public Vector3 font_Size = new Vector3(24, 24, 1);

    /// <summary>
    /// 此UI所要顯示的對象的數據
    /// </summary>
    public RoleData m_roleData;

    /// <summary>
    /// 顯示用的標籤
    /// </summary>
    private UILabel lb_infor;                   // 他人的信息

    /// <summary>
    /// Created together with lb_infor in CheckInfor, so any code that finds lb_infor set also
    /// relies on this label existing.
    /// </summary>
    private UILabel lb_guildinfo;               // 公會信息

    private UILabel lb_HonorName;               // 稱號稱號

    /// <summary>
    /// 頭頂信息面板
    /// </summary>
    private GameObject go_Pannel;

    /// <summary>
    /// 原來的字體
    /// </summary>
    private static UIFont m_Font;

    /// <summary>
    /// NGUI主攝影機
    /// </summary>
    private static Camera uiCamera;

    /// <summary>
    /// 上次更新的爵位等級
    /// </summary>
    private int curPerage = -1;

    /// <summary>
    /// 強制刷新位置
    /// </summary>
    private bool mUpdatePos = false;

    /// <summary>
    /// 關聯英雄導航對象
    /// </summary>
    private static UnityEngine.NavMeshAgent heroAgent;

    #endregion

    /// <summary>
    /// Cached panel transform; the plate moves by setting this transform, never the owner's.
    /// </summary>
    private Transform m_PTr;                  // UIPosition
    private Transform m_myTr;                 // 自己的Transform

    /// <summary>
    /// Taken lazily from CameraController.m_Can and checked again while it stays null.
    /// </summary>
    private Camera mainCam;                     // Show_Camera 用於投影信息

    /// <summary>
    /// Start requests the font only while this static field is still null, so once it is set every
    /// header shares it.
    /// </summary>
    void OnFontLoaded(UnityEngine.Object go, object arg)                           // 字型加載完成的通知
    {
        m_Font = ((GameObject)go).GetComponent<UIFont>();
    }

    /// <summary>
    /// Compared with the owner's position in each LateUpdateHeader to detect movement; it is
    /// updated only when a projection actually runs.
    /// </summary>
    private Vector3 lastPostion;        // 上一次的位置

    /// <summary>
    /// Stays null until UpdateInfor runs; after that, CheckInfor compares it with the role name to
    /// decide on a rewrite.
    /// </summary>
    private string curName = null;

    /// <summary>
    /// 初始化數據
    /// </summary>
    private void Start()
    {
        // 判斷是否加載字體
        if (null == m_Font)
        {
            // Headers that start before the font arrives each send a request; CheckInfor builds
            // nothing until the font is set.
            ResourceManager.MyResMgr.AddRequest("yh_font", "Font", OnFontLoaded, null, false, true);
        }

        // 獲取NGUI主攝影機
        if (uiCamera == null)
        {
            // Looks up the camera for layer 10 once and keeps it in a static field shared by all
            // headers.
            UICamera temp = UICamera.FindCameraForLayer(10);

            if (null != temp)
            {
                uiCamera = temp.camera;
            }
        }

        // 加入頭頂信息刷新隊列
        NetworkController.AddHeaderInfo(this);

        // 啟動信息自動而重複信息探查
        InvokeRepeating("CheckInfor", 0f, 1f);

        // The handler only raises mUpdatePos; it is unsubscribed in OnDestroy.
        Hero.onOpStateChanged += this.OnHeroMove;
    }

    void OnEnable()
    {
        // OnDisable removes this header from NetworkController's list, so enabling it again puts
        // the header back.
        NetworkController.AddHeaderInfo(this);
    }

    void OnDestroy()
    {
        NetworkController.RemoveHeaderInfo(this);

        Hero.onOpStateChanged -= this.OnHeroMove;
    }

    void OnHeroMove(Hero.OPERATER_STATES op)
    {
        if (op == Hero.OPERATER_STATES.MOVE_TO_POSITION)
        {
            // Forces one reprojection on the next LateUpdateHeader even if the owner has not
            // moved.
            mUpdatePos = true;
        }
    }

    /// <summary>
    /// Does nothing until CheckInfor has created the panel; for a hidden role, the panel is
    /// deactivated and no projection runs.
    /// </summary>
    public void LateUpdateHeader()
    {
        if (null == m_roleData)
        {
            return;
        }

        if (null == go_Pannel)
        {
            return;
        }

        if (!m_roleData.IsVisible)
        {
            if (go_Pannel.activeSelf)
            {
                go_Pannel.SetActive(false);
            }

            return;
        }
        else
        {
            if (!go_Pannel.activeSelf)
            {
                go_Pannel.SetActive(true);
            }
        }


        if (null == Hero.MyHero.heroObj)
        {
            return;
        }

        // heroAgent is static, so the first header that finds the hero object caches it for all
        // headers.
        if (null == heroAgent)
        {
            heroAgent = Hero.MyHero.heroObj.GetComponent<UnityEngine.NavMeshAgent>();
        }


        // Projection runs when the owner moved since the last projection, every frame while the
        // hero's nav agent is enabled, or after a move-to-position order; otherwise the plate
        // stays where it is.
        if ((lastPostion != this.transform.position) || ((null != heroAgent) && (heroAgent.enabled)) || mUpdatePos)
        {
            UpdatePos();
        }
    }

    private void UpdatePos()
    {
        // Returns until CheckInfor has built the labels, which also means go_Pannel is set below.
        if (null == lb_infor)
        {
            return;
        }

        if (null == uiCamera)
        {
            return;
        }

        if (m_PTr == null)
        {
            m_PTr = go_Pannel.transform;
        }

        if (null == m_myTr)
        {
            m_myTr = this.transform;
        }

        if (null == mainCam)
        {
            mainCam = CameraController.m_Can;
        }

        if (null == mainCam)
        {
            return;
        }
        else
        {
            // Labels are created disabled and switched on only here, so they become visible only
            // once the panel has been placed.
            if (go_Pannel.activeSelf)
            {
                if (!lb_infor.enabled)
                {
                    lb_infor.enabled = true;
                }

                if (!lb_guildinfo.enabled)
                {
                    lb_guildinfo.enabled = true;
                }

                if (!lb_HonorName.enabled)
                {
                    lb_HonorName.enabled = true;
                }

                lastPostion = m_myTr.position;

                // Projects world to screen through the scene camera, then screen to world through
                // the UI camera. The screen point's z from mainCam is passed through, and the
                // panel's local z is then forced to 0.
                Vector3 ScreenPosition = mainCam.WorldToScreenPoint(m_myTr.position);
                Vector3 uiPosition = uiCamera.ScreenToWorldPoint(ScreenPosition);

                if (m_PTr.position != uiPosition)
                {
                    m_PTr.position = uiPosition;
                    Vector3 Ptemp = m_PTr.localPosition;
                    Ptemp.z = 0;
                    m_PTr.localPosition = Ptemp;
                    // Cleared only when the position actually changed, so a forced update stays
                    // pending through a frame where the plate was already in place.
                    mUpdatePos = false;
                }
            }
        }
    }

    /// <summary>
    /// 獲取數據
    /// </summary>
    private void CheckInfor()
    {
        // 是否有需要繪製的對象
        if (m_roleData == null)
        {
            return;
        }
       
        if (m_roleData.DataRaw == null)
        {
            return;
        }

        // Roles flagged IsMaster are skipped entirely, so no plate is ever built for them.
        if (m_roleData.DataRaw.IsMaster)
        {
            return;
        }

        if (!m_roleData.IsVisible)
        {
            return;
        }

        // 更新攝影機
        if (mainCam == null)
        {
            mainCam = CameraController.m_Can;
        }

        if (null == mainCam)
        {
            return;
        }

        // 字體是否加載
        if (null == m_Font)
        {
            return;
        }

        // 場景根節點是否存在
        if (null == SceneEffectRoot.Instance)
        {
            return;
        }

        // 創建標題
        if (null == lb_infor)
        {
            // The panel and labels use layer 10, the layer whose camera Start looked up. They are
            // parented under SceneEffectRoot, not under this object.
            GameObject pGO = new GameObject();
            pGO.layer = 10;
            pGO.transform.parent = SceneEffectRoot.Instance.transform;
            UIPanel tempPanel = pGO.AddComponent<UIPanel>();
            // Widgets are marked static; per-frame movement is applied to this panel's transform,
            // and the labels move only in UpdateInfor.
            tempPanel.widgetsAreStatic = true;
            go_Pannel = pGO;
            pGO.transform.localScale = Vector3.one;
            pGO.transform.localPosition = Vector3.zero;
            pGO.transform.localRotation = Quaternion.identity;
            
            // 建立英雄信息
            GameObject LabelGameObject = new GameObject();
            //创建对象层级
            LabelGameObject.layer = 10;
            lb_infor = LabelGameObject.AddComponent<UILabel>();
            // Starts disabled; UpdatePos enables it on the first projection with an active panel.
            lb_infor.enabled = false;

            lb_infor.font = m_Font;

            lb_infor.pivot = UIWidget.Pivot.Bottom;
            LabelGameObject.transform.parent = pGO.transform;
            // font_Size serves as the label's local scale, which is how these labels are sized.
            LabelGameObject.transform.localScale = font_Size;
            LabelGameObject.transform.localPosition = Vector3.zero;
            LabelGameObject.transform.localRotation = Quaternion.identity;

            lb_infor.effectStyle = UILabel.Effect.Outline;
            lb_infor.effectColor = Color.black;

            // 建立公會信息
            GameObject LabelGameObject1 = new GameObject();
            //创建对象层级
            LabelGameObject1.layer = 10;
            lb_guildinfo = LabelGameObject1.AddComponent<UILabel>();
            lb_guildinfo.enabled = false;
            lb_guildinfo.font = m_Font;

            lb_guildinfo.pivot = UIWidget.Pivot.Bottom;
            LabelGameObject1.transform.parent = pGO.transform;
            LabelGameObject1.transform.localScale = font_Size;
            LabelGameObject1.transform.localPosition = Vector3.zero;
            LabelGameObject1.transform.localRotation = Quaternion.identity;

            lb_guildinfo.effectStyle = UILabel.Effect.Outline;
            // The guild and title labels get an explicit 2,2 outline offset; the name label keeps
            // the default.
            lb_guildinfo.effectDistance = new Vector2(2f, 2f);
            lb_guildinfo.effectColor = Color.black;

            // 建立稱號信息
            GameObject LabelGameObject2 = new GameObject();
            //创建对象层级
            LabelGameObject2.layer = 10;
            lb_HonorName = LabelGameObject2.AddComponent<UILabel>();

            lb_HonorName.enabled = false;
            lb_HonorName.font = m_Font;

            lb_HonorName.pivot = UIWidget.Pivot.Bottom;
            LabelGameObject2.transform.parent = pGO.transform;
            LabelGameObject2.transform.localScale = font_Size;
            LabelGameObject2.transform.localPosition = Vector3.zero;
            LabelGameObject2.transform.localRotation = Quaternion.identity;

            lb_HonorName.effectStyle = UILabel.Effect.Outline;
            lb_HonorName.effectDistance = new Vector2(2f, 2f);
            lb_HonorName.effectColor = Color.black;

            // UpdatePos runs first and may place the panel at once; the label text is filled right
            // after by UpdateInfor.
            UpdatePos();
            UpdateInfor();
        }

        // 判斷是否需要更新
        if (curPerage != m_roleData.DataRaw.mHeroPeerage.m_nLevel
            || m_roleData.DataRaw.RoleName != curName)
        {
            // The check above watches only the peerage level and the name, so a change to the VIP
            // level or guild alone leaves the labels as they are.
            curPerage = m_roleData.DataRaw.mHeroPeerage.m_nLevel;
            UpdateInfor();
        }
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfor()
    {
        if (null != lb_infor)
        {
            curName = m_roleData.DataRaw.RoleName;
            curPerage = m_roleData.DataRaw.mHeroPeerage.m_nLevel;

            // 更新稱號窗口
            string s_HeroPreage = string.Empty;
            // A negative peerage level leaves the title empty; otherwise the localized peerage
            // name is wrapped in an NGUI colour tag.
            if (m_roleData.DataRaw.mHeroPeerage.m_nLevel >= 0)                  
            {
                //　加入爵位名稱
                string s_Preage = PeeragesManager.MyPeeragesManager.GetPeerageName(m_roleData.DataRaw.mHeroPeerage.m_nLevel);
                s_HeroPreage +=  "[00d2ff]" + Localization.instance.Get(s_Preage) + "[-]";
            }

            string s_roleInfor = string.Empty;                                  // 角色信息
            
            ///VIP
            if (m_roleData.DataRaw.mVIPLevel > 0)
            {
                string s_color = string.Empty;

                // VIP levels fall into four colour bands, 1-4, 5-8, 9-11 and 12-13; any other
                // positive level uses the first band's colour.
                switch (m_roleData.DataRaw.mVIPLevel)                           // VIP等級
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        s_color = "00ff0c";
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        s_color = "00BFFF";
                        break;
                    case 9:
                    case 10:
                    case 11:
                        s_color = "890b88";
                        break;
                    case 12:
                    case 13:
                        s_color = "ffa500";
                        break;
                    default:
                        s_color = "00ff0c";
                        break;
                }

                // Level 13 shows the literal GM tag instead of a number; level 6, for example,
                // shows vip.6 in the second band's colour.
                if (m_roleData.DataRaw.mVIPLevel == 13)
                {
                    s_roleInfor += "[" + s_color + "]GM[-] ";
                }
                else
                {
                    s_roleInfor += "[" + s_color + "]vip."+ m_roleData.DataRaw.mVIPLevel + "[-] ";
                }
            }

            ///玩家名稱
            s_roleInfor += "[ffffff]" + m_roleData.DataRaw.RoleName + "[-]";

            string s_guildInfo = string.Empty;

            ///公會
            for (int i = 0; i < MultiplayManager.Instance.MembersInRoom.Count; i++)
			{
			    // The guild comes from the room member whose PlayerID matches this role; empty
			    // guild names are skipped.
			    if (MultiplayManager.Instance.MembersInRoom[i].PlayerID == m_roleData.DataRaw.RoleID)
                {
                    if (MultiplayManager.Instance.MembersInRoom[i].guildName != string.Empty)
                    {
                        s_guildInfo = "[FFCC33]<" + MultiplayManager.Instance.MembersInRoom[i].guildName + ">[-]";
                    }
                }

            }

            ///時空之門
            for (int i = 0; i < ArenaManager.MyArenaManager.m_MultiOpponents.Count; i++)
            {
                // Arena opponents are checked after room members, so a match here replaces a guild
                // found in the room list.
                if (ArenaManager.MyArenaManager.m_MultiOpponents[i].RoleID == m_roleData.DataRaw.RoleID)
                {
                    if (ArenaManager.MyArenaManager.m_MultiOpponents[i].GuildName != string.Empty)
                    {
                        s_guildInfo = "[FFCC33]<" + ArenaManager.MyArenaManager.m_MultiOpponents[i].GuildName + ">[-]";
                    }
                }
            }

            // With a guild, the stack is name at -10, guild at 10 and title at 30. Without one,
            // the title drops to 10 and the guild label keeps its old place with empty text.
            if (s_guildInfo != string.Empty)
            {
                lb_infor.transform.localPosition = new Vector3(0, -10, 0);
                lb_guildinfo.transform.localPosition = new Vector3(0, 10, 0);

                lb_HonorName.transform.localPosition = new Vector3(0, 30, 0);
            }
            else
            {
                lb_infor.transform.localPosition = new Vector3(0, -10, 0);
                lb_HonorName.transform.localPosition = new Vector3(0, 10, 0);
            }

            // Each text is assigned only when it changed.
            if (lb_infor.text != s_roleInfor)
            {
                lb_infor.text = s_roleInfor;
            }

            if (lb_guildinfo.text != s_guildInfo)
            {
                lb_guildinfo.text = s_guildInfo;
            }

            if (lb_HonorName.text != s_HeroPreage)
            {
                lb_HonorName.text = s_HeroPreage;
            }
        }
    }

    private void OnDisable()
    {
        NetworkController.RemoveHeaderInfo(this);

        if (null != go_Pannel)
        {
            // The panel lives under SceneEffectRoot, so it and its labels are removed here rather
            // than along with this object.
            Destroy(go_Pannel);
        }
    }
}
