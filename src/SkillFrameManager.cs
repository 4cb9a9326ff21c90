/*
 * The skill screen's shared selection: the chosen skill element and custom slot (-1 for none)
 * and whether a skill is picked up to be put in a custom slot. Elements raise the events that the
 * screen handles: OnActivedSpecialEffect (highlight the targets, or clear them) and OnCustomSkill
 * (put the picked skill in the chosen custom slot).
 */
public class SkillFrameManager
{
    public delegate void BoolDelegate(bool active);
    public delegate void VoidDelegate();

    private static SkillFrameManager instance;

    public static SkillFrameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SkillFrameManager();
            }
            return instance;
        }
    }

    public int selected_skllitem = -1;
    public int selected_customskillitem = -1;
    public bool isselected;

    public BoolDelegate OnActivedSpecialEffect;
    public VoidDelegate OnCustomSkill;

    /// <summary>A skill element was clicked: it is picked up and the custom slots light up.</summary>
    public void SelectSkill(int index)
    {
        selected_skllitem = index;
        isselected = true;
        if (OnActivedSpecialEffect != null)
        {
            OnActivedSpecialEffect(true);
        }
    }

    /// <summary>A custom slot was clicked: with a skill picked up, it goes there.</summary>
    public void SelectCustomSlot(int index)
    {
        if (!isselected)
        {
            return;
        }
        selected_customskillitem = index;
        if (OnCustomSkill != null)
        {
            OnCustomSkill();
        }
    }
}
