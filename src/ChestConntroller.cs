/*
 * Shows one buyable chest. In Start it reads the mGift entry in NpcStore for the price, then the
 * item's config for its localized name, description, slot item and quality. The quality picks a
 * frame sprite and the title color. The buy button asks ExchangeActManager to buy the chest at
 * m_index.
 */
using UnityEngine;

public class ChestConntroller : IFrame 
{
    /// <summary>
    /// The NpcStore key of the chest. With -1 or an unknown key only the buy button is wired.
    /// </summary>
    public int mGift = -1;
    public UIRechargerSlot Materials;
    public UISprite mask_Quality;
    public UISprite icon;
    public UILabel lab_title;
    public UILabel lab_num;
    public UILabel lab_bz;
    public UIEventListener m_buy;
    public int m_index = 0;
    // Use this for initialization
    void Start()
    {
        m_buy.onClick = (a) =>
        {
            ExchangeActManager.MyManager.ApplyBuyChest(m_index);
        };
        if (mGift!=-1 && NpcStore.dic.ContainsKey(mGift))
        {
            lab_num.text = NpcStore.dic[mGift].CostNum[0].ToString();

            int type = NpcStore.dic[mGift].ItemId;

            // Without an item config the price is shown but the title, text and icon are left as
            // they are.
            if(!itemconfig.dic.ContainsKey(type))
            {
                return;
            }

            lab_title.text = Localization.Localize(itemconfig.dic[type].name);
            lab_bz.text = Localization.Localize(itemconfig.dic[type].description);

            Materials.RItem = InvGameItem.createNewItem((int)itemconfig.dic[type].uid, 1);
            Color colorResult = Color.white;
            // Qualities 0 to 6 each set a frame sprite and a color. Any other value keeps the
            // title white and leaves the frame sprite unchanged.
            switch ((int)itemconfig.dic[type].quality)
            {
                case 0:
                    mask_Quality.spriteName = "White";
                    colorResult = NGUIMath.HexToColor(0xf2e7a4ff);
                    break;
                case 1:
                    mask_Quality.spriteName = "Green";
                    colorResult = NGUIMath.HexToColor(0x00ff00ff);
                    break;
                case 2:
                    mask_Quality.spriteName = "Blue";
                    colorResult = NGUIMath.HexToColor(0x027b99ff);
                    break;
                case 3:
                    mask_Quality.spriteName = "Violet";
                    colorResult = NGUIMath.HexToColor(0x890b88ff);
                    break;
                case 4:
                    mask_Quality.spriteName = "Orange";
                    colorResult = NGUIMath.HexToColor(0xfe9b00ff);
                    break;
                case 5:
                    mask_Quality.spriteName = "Yellow";
                    colorResult = Color.yellow;
                    break;
                case 6:           //red
                    mask_Quality.spriteName = "Red";
                    colorResult = Color.red;
                    break;
            }
            lab_title.color = colorResult;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
