/*
 * One hit effect of an animation: the effect id (in SkillPrefabConfig) and the name of the bone
 * it is bound to.
 */
[System.Serializable]
public class EffectSet
{
    /// <summary>The set's id, by which PlayerAnimation.GetEffectSetById finds it.</summary>
    public int m_Id;
    public int m_effectId;
    public string m_bindNode;
}
