/*
 * Builds and positions a floating name tag over a character by creating its own UI panel and label
 * under the scene effect root, and converting the character's world position into UI space. Start
 * requests the font asynchronously and chooses the text: a localized key when no role data is set,
 * otherwise the role name. For the player's own character, LateUpdate rebuilds a multi-line tag
 * each frame with peerage, guild, VIP or GM tag, and name. OnWillRenderObject sets a coloured-name
 * tag whenever any other character is rendered. Both paths do nothing until the font, both cameras,
 * the effect root and the hero object exist.
 */
using UnityEngine;
using System;

public class UINormalHeadInfor : MonoBehaviour
{
    /// <summary>
    /// Localization key used as the tag text when no role data is assigned; Start and OnLocalize
    /// read it only in that case.
    /// </summary>
    public string szKey;

    public Color m_Color = Color.white;
    /// <summary>
    /// World-space offset added to the character's position before projecting, e.g. (0, 2, 0)
    /// anchors the tag two units above the transform.
    /// </summary>
    public Vector3 m_Offset;
    /// <summary>
    /// Local scale given to the created label.
    /// </summary>
    public Vector3 font_Size = new Vector3(24, 24, 1);

    UIFont m_Font;

    Transform m_tr;
    Vector3 m_rPos;

    UILabel lb_infor;
    Camera uiCamera;
    string m_text;

    GameObject go_Pannel;

    public RoleData m_roleData;

    void OnFontLoaded(UnityEngine.Object go, System.Object arg)
    {
        m_Font = (go as GameObject).GetComponent <UIFont>();
    }

    void Start ()
    {
        m_tr = transform;
        // The font arrives through OnFontLoaded; until then every tag-building path returns early
        // because m_Font is null.
        ResourceManager.MyResMgr.AddRequest("yh_font", "Font", OnFontLoaded, null, false, true);
        // Re-projects the tag when the camera moves even if the character stands still; OnDestroy
        // removes this handler.
        CameraController.onCameraPosChange += this.onCameraPosChange;

        if (null == m_roleData)
        {
            m_text = Localization.instance.Get(szKey);
        }
        else
        {
            if (null != m_roleData && m_roleData.DataRaw != null)
            {
                m_text = m_roleData.DataRaw.RoleName;
                if (m_roleData.DataRaw.RoleID == Hero.MyHero.RoleId)
                {
                    ShowHeroHeadInfo();
                }
            }
        }
    }

    void LateUpdate()
    {
        if (null != m_roleData && m_roleData.DataRaw != null)
        {
            if (m_roleData.DataRaw.RoleID == Hero.MyHero.RoleId)
            {
                ShowHeroHeadInfo();
            }
        }
    }

    static NavMeshAgent heroAgent;

    /// <summary>
    /// /主角
    /// </summary>
    void ShowHeroHeadInfo()
    {
        // The text is rebuilt from empty on every call, so each line below is appended once per
        // refresh.
        m_text = string.Empty;

        if (null == mainCamera)
        {
            mainCamera = CameraController.m_Can;
        }

        if (null == mainCamera)
            return;

        if (null == m_Font)
            return;

        if (SceneEffectRoot.Instance == null)
            return;

        if (uiCamera == null)
        {
            // The UI camera is found by the same layer the created panel and label are put on.
            uiCamera = UICamera.FindCameraForLayer(10).camera;
        }

        if (null == uiCamera)
            return;

        if (null == Hero.MyHero.heroObj)
            return;

        if (null == heroAgent)
        {
            heroAgent = Hero.MyHero.heroObj.GetComponent<NavMeshAgent>();
        }

        //配置obj
        if (lb_infor == null)
        {
            go_Pannel = new GameObject();
            UIPanel sPanel = go_Pannel.AddComponent<UIPanel>();
            sPanel.widgetsAreStatic = true;
            go_Pannel.layer = 10;
         
            
            
            go_Pannel.transform.parent = SceneEffectRoot.Instance.transform;
            go_Pannel.transform.localPosition = Vector3.zero;
            go_Pannel.transform.localRotation = Quaternion.identity;
            go_Pannel.transform.localScale = Vector3.one;


            GameObject labelObj = new GameObject();
            labelObj.layer = 10;
            labelObj.transform.parent = go_Pannel.transform;
            lb_infor = labelObj.AddComponent<UILabel>();

            lb_infor.font = m_Font;

            lb_infor.pivot = UIWidget.Pivot.Bottom;
            labelObj.transform.localScale = font_Size;

            labelObj.transform.localRotation = Quaternion.identity;
            labelObj.transform.localPosition = Vector3.zero;


            lb_infor.effectStyle = UILabel.Effect.Outline;
            lb_infor.effectColor = Color.black;
        }

        if (null != lb_infor)
        {
            if (null != m_roleData && m_roleData.DataRaw != null)
            {
                // Any peerage level of zero or above gets a peerage line; negative levels skip it.
                if(m_roleData.DataRaw.mHeroPeerage.m_nLevel >= 0)
                {
                    string peerage = PeeragesManager.MyPeeragesManager.GetPeerageName(m_roleData.DataRaw.mHeroPeerage.m_nLevel);
                    m_text += "[00d2ff]" + Localization.instance.Get(peerage) + "[-]\n";
                }

                // The guild line uses the local hero's own role data, not m_roleData.
                if(Hero.MyHero.myRoleData.GuildName != null && Hero.MyHero.myRoleData.GuildName != string.Empty)
                {
                    m_text += "[FFCC33]<"+ Hero.MyHero.myRoleData.GuildName + ">[-]\n";
                }

                // VIP levels 1–4, 5–8, 9–11 and 12–13 each get their own colour; any other
                // positive level uses the first group's colour. For example, level 6 gives "vip.6"
                // in the second group's colour, and level 13 shows "GM" instead of "vip.13".
                if (m_roleData.DataRaw.mVIPLevel > 0)
                {
                    string color = string.Empty;
                    switch(m_roleData.DataRaw.mVIPLevel)
                    {
                        case 1: case 2: case 3: case 4:
							color = "00ff0c";
                            break;
                        case 5: case 6: case 7: case 8:
                            color = "00BFFF";
                            break;
                        case 9: case 10: case 11:
                            color = "890b88";
                            break;
                        case 12: case 13:
                            color = "ffa500";
                            break;
                       default:
                            color = "00ff0c";
                            break;
                    }

                    if (m_roleData.DataRaw.mVIPLevel == 13)
                        m_text += "[" + color + "]GM[-] ";
                    else
                        m_text +=  "[" + color + "]vip." + m_roleData.DataRaw.mVIPLevel + "[-] ";
                }

				m_text += "[" + "ffffff" +  "]" + m_roleData.DataRaw.RoleName + "[-]";
            }

            // The panel's widgets are marked static, so its OnEnable is invoked by hand each time
            // the text actually changes.
            if (lb_infor.text != m_text)
            {
                go_Pannel.GetComponent<UIPanel>().OnEnable();
                lb_infor.text = m_text;
            }

            // lasPos holds the position last projected, so the costly re-projection runs only
            // after the character has moved.
            if (lasPos != m_tr.position)
            {
                UpdatePos();
            }
        }
    }

    void onCameraPosChange()
    {
        UpdatePos();
    }

    void OnDestroy()
    {
        CameraController.onCameraPosChange -= this.onCameraPosChange;
    }

    void OnBecameInvisible()
    {
        if (go_Pannel != null && go_Pannel.activeSelf)
        {
            go_Pannel.SetActive(false);
        }
        UpdatePos();
    }

    void OnBecameVisible()
    {
        if (go_Pannel != null && !go_Pannel.activeSelf)
        {
            go_Pannel.SetActive(true);
        }
        UpdatePos();
    }

    /// <summary>
    /// Tags driven by role data take their text from that data, so only key-based tags are
    /// re-localized.
    /// </summary>
    void OnLocalize(Localization loc)
    {
        if (null == m_roleData)
        {
            m_text = loc.Get(szKey);
        }
    }
    /// <summary>
    /// The panel is parented to the effect root, not to this object, so it must be destroyed
    /// explicitly.
    /// </summary>
    private void OnDisable()
    {
        if(null != go_Pannel)
        {
            GameObject.Destroy(go_Pannel);
        }
    }

    private bool m_UpdatePos = false;

    /// <summary>
    /// Runs once for each camera rendering this object; it shares the lazy panel setup with
    /// ShowHeroHeadInfo but replaces the text with the role name in its RoleNameColor, except for
    /// the player's own character.
    /// </summary>
    void OnWillRenderObject()
    {
        if(null == mainCamera)
        {
            mainCamera = CameraController.m_Can;
        }

        if (null == mainCamera)
            return;

        if (null == m_Font)
            return;

        if (SceneEffectRoot.Instance == null)
            return;

        if (uiCamera == null)
        {
            uiCamera = UICamera.FindCameraForLayer(10).camera;
        }

        if (null == uiCamera)
            return;

        if (null == Hero.MyHero.heroObj)
            return;

        if (null == heroAgent)
        {
            heroAgent = Hero.MyHero.heroObj.GetComponent<NavMeshAgent>();
        }

        if (lb_infor == null)
        {
            go_Pannel = new GameObject();
            UIPanel sPanel = go_Pannel.AddComponent<UIPanel>();
            sPanel.widgetsAreStatic = true;
            go_Pannel.layer = 10;
           
            go_Pannel.transform.parent = SceneEffectRoot.Instance.transform;
            go_Pannel.transform.localPosition = Vector3.zero;
            go_Pannel.transform.localRotation = Quaternion.identity;
            go_Pannel.transform.localScale = Vector3.one;

            GameObject labelObj = new GameObject();
            labelObj.layer = 10;
            labelObj.transform.parent = go_Pannel.transform;

            lb_infor = labelObj.AddComponent<UILabel>();

            lb_infor.font = m_Font;

            lb_infor.pivot = UIWidget.Pivot.Bottom;
            labelObj.transform.localScale = font_Size;

            labelObj.transform.localRotation = Quaternion.identity;
            labelObj.transform.localPosition = Vector3.zero;


            lb_infor.effectStyle = UILabel.Effect.Outline;
            lb_infor.effectColor = Color.black;
        }

        if (null != lb_infor)
        {
            if (null != m_roleData && m_roleData.DataRaw != null && m_roleData.DataRaw.RoleID != Hero.MyHero.RoleId)
            {
                if (m_roleData.DataRaw.Level <= 0)
                {
                    m_text = "[" + m_roleData.DataRaw.RoleNameColor + "]" + m_roleData.DataRaw.RoleName + "[-]";
                }
                else
                {
                    m_text = "[" + m_roleData.DataRaw.RoleNameColor + "]" + m_roleData.DataRaw.RoleName + "[-]";
                }
            }

            if (lb_infor.text != m_text)
            {
                go_Pannel.GetComponent<UIPanel>().OnEnable();
                lb_infor.text = m_text;
            }


            if (lasPos != m_tr.position)
            {
                UpdatePos();
            }
        }
    }

    /// <summary>
    /// Starts at the zero vector, so the first refresh of a character away from the origin always
    /// projects.
    /// </summary>
    private Vector3 lasPos = default(Vector3);
    Camera mainCamera;

    Transform m_Ptr;

    /// <summary>
    /// Projects the anchor point (position plus m_Offset) to the screen with the main camera, then
    /// back into the world with the UI camera. It then zeroes local z so the tag lies in the
    /// parent's plane. It does nothing while the panel is missing or inactive.
    /// </summary>
    void UpdatePos()
    {
        if (go_Pannel != null && go_Pannel.activeSelf)
        {
            if(null == m_Ptr)
            {
                m_Ptr = go_Pannel.transform;
            }

            if (null == uiCamera)
                return;

            m_UpdatePos = false;

            lasPos = m_tr.position;

            Vector3 tPos = m_tr.position + m_Offset;

            Vector3 sPos = mainCamera.WorldToScreenPoint(tPos);

            Vector3 TargetPos = uiCamera.ScreenToWorldPoint(sPos);
            
            m_Ptr.position = TargetPos;
            Vector3 oPos = m_Ptr.localPosition;
            oPos.z = 0;
            m_Ptr.localPosition = oPos;
        }
    }
}
