/*
 * Keeps a set of widgets (ws; all the widgets under the object when none are set) and greys
 * them: Gray = true saves their colours and shows them grey, Gray = false brings the colours back.
 */
using UnityEngine;

public class UIWegitSave : MonoBehaviour
{
    public UIWidget[] ws;

    Color[] mSaved;
    bool mGray;

    public bool Gray
    {
        get { return mGray; }
        set
        {
            if (mGray == value)
            {
                return;
            }
            mGray = value;
            UIWidget[] widgets = (ws != null && ws.Length > 0) ? ws : GetComponentsInChildren<UIWidget>(true);
            if (mGray)
            {
                mSaved = new Color[widgets.Length];
                for (int i = 0; i < widgets.Length; i++)
                {
                    if (widgets[i] == null) continue;
                    Color c = widgets[i].color;
                    mSaved[i] = c;
                    float l = c.r * 0.299f + c.g * 0.587f + c.b * 0.114f;
                    widgets[i].color = new Color(l * 0.6f, l * 0.6f, l * 0.6f, c.a);
                }
            }
            else if (mSaved != null)
            {
                for (int i = 0; i < widgets.Length && i < mSaved.Length; i++)
                {
                    if (widgets[i] != null) widgets[i].color = mSaved[i];
                }
                mSaved = null;
            }
        }
    }
}
