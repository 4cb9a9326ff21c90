/*
 * Physics layer masks of the scene's object kinds, as MonsterAI's queries use them: dropped items
 * on layer 13 (mask 8192).
 */
public enum SceneObjType
{
    SOT_ITEM = 1 << 13,
}
