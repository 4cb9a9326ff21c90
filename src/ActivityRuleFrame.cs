/*
 * Shows the rules of an activity: the opener sets mKey to the activity's description key and calls
 * SetFrame, which puts the localized text on the label. Close and the back key close the screen.
 */
using UnityEngine;

public class ActivityRuleFrame : IFrame
{
    public UIEventListener btn_close;
    public UILabel lb_Rule;

    /// <summary>
    /// Localization key of the rules shown.
    /// </summary>
    public string mKey;

    public override void OnLoad()
    {
        base.OnLoad();
        CloseBy(btn_close);
    }

    public void SetFrame()
    {
        lb_Rule.text = Localization.Localize(mKey);
    }
}
