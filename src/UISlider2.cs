/*
 * The game's bar (HP, MP, boss blood): Set(value, max) fills the bar sprite sp to value/max by
 * scaling it along x, and shows "value/max" on lb when the bar has a label.
 */
using UnityEngine;

public class UISlider2 : MonoBehaviour
{
    public UISprite sp;
    public UILabel lb;

    float mFullWidth = -1f;

    public void Set(float cur, float max)
    {
        float value = max > 0f ? Mathf.Clamp01(cur / max) : 0f;
        if (sp != null)
        {
            Transform t = sp.transform;
            if (mFullWidth < 0f)
            {
                mFullWidth = t.localScale.x;
            }
            t.localScale = new Vector3(mFullWidth * value, t.localScale.y, t.localScale.z);
        }
        if (lb != null)
        {
            string text = string.Format("{0}/{1}", (int)cur, (int)max);
            if (lb.text != text)
            {
                lb.text = text;
            }
        }
    }
}
