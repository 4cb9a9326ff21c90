/*
 * Shows one reward tier of a SingleActivity. Set stores the activity and index, then fills in the
 * description, button label, button alpha, icon and optional amount. Set must run before either
 * button is clicked, because both click handlers read m_Activty and m_Index. The claim button
 * requests the gift only when the status is Gift_CanGet. The contents button opens the bag content
 * frame, which OnOpenContent fills once it is shown.
 */
using UnityEngine;

public class UIServiceActionElement : MonoBehaviour{

    public UILocalize loc_des;
    public UISprite sp_icon;
    public UIEventListener btn;
    public UILocalize loc_btn;

    public UIEventListener btn_Gift;
    public UILabel lb_Num;

    public SingleActivity m_Activty;
    private int m_Index;

    public UISprite sp_btn;

    private void Awake()
    {
        // Clearing the name makes the first Set always see a change and request the icon's atlas.
        sp_icon.spriteName = string.Empty; 
    }


    private void Start()
    {
        btn.onClick += delegate(GameObject go)
            {
                GiftStatus status = m_Activty.m_GetGift[m_Index];
                if (status == GiftStatus.Gift_CanGet)
                {
                    m_Activty.ApplyGetGift(m_Index);
                }
            };

        btn_Gift.onClick += delegate(GameObject go)
            {
                if(m_Activty.HaveGiftItem(m_Index))
                {
                    CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BAG_CONTENT_FRAME,
                    new CommonUIManager.VOIDDELEGATE(OnOpenContent), false);
                }
            };
    }


    private void OnOpenContent()
    {
        BagContentFrame m_ContentFrm = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_BAG_CONTENT_FRAME) as BagContentFrame;

        m_ContentFrm.Set(m_Activty, m_Index);
    }



    #region Set
    public void Set(SingleActivity ac,int index)
    {
        m_Index = index;
        m_Activty = ac;
        loc_des.Key = ac.GetGiftDesc(m_Index);
        GiftStatus status = ac.m_GetGift[index];

        // Visibility comes from the activity as a whole, not from this tier's status.
        btn.gameObject.SetActive(m_Activty.IsShowAwardBtn);
        //setstatus
        switch (status)
        {
            case GiftStatus.Gift_None:
                {
                    loc_btn.Key = "Obtain";
                    sp_btn.enabled = true;
                    Gray = true;

                } break;
            case GiftStatus.Gift_Got:
                {

                    sp_btn.enabled = false;
                    loc_btn.Key = "Obtained";
                    Gray = true;

                } break;
            case GiftStatus.Gift_CanGet:
                {
                    sp_btn.enabled = true;
                    loc_btn.Key = "Obtain";
                    Gray = false;
                } break;
            // Any other status keeps the label, sprite and alpha left by the previous call.
            default:
                break;
        }
        string sp_name = ac.GetGiftIcon(index);
        // Skipping an unchanged name avoids loading the atlas again when Set is called for the
        // same icon.
        if (sp_icon.spriteName != sp_name)
        {
            sp_icon.spriteName = sp_name; 

            GameConfig.Instance.IconSet.FindAtlasBySpriteName(sp_name, OnIconLoaded);
        }

        //判断是否是充值返回
        if (ac.IsAboutPayback)
        {
            // Uses the second entry of m_TempValue, so every tier of the activity shows the same
            // number.
            lb_Num.text = ac.m_TempValue[1].ToString();
            lb_Num.gameObject.SetActive(true);
        }
        else
        {
            lb_Num.gameObject.SetActive(false);
        }
    }

    #endregion Set


    private void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        sp_icon.atlas = atlas;
    }


    /// <summary>
    /// Write-only. True sets every widget under the claim button to alpha 0.15 and false restores
    /// 1, keeping each widget's RGB.
    /// </summary>
    private bool Gray
    {
        set
        {
            UIWidget[] widgets = btn.gameObject.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget item in widgets)
            {
                Color m_WidgetsColor = item.color;
                m_WidgetsColor.a = value ? 0.15f : 1f;
                item.color = m_WidgetsColor;
            }
        }
    }
}
