/*
 * Physics layer masks of the scene's object kinds, as MonsterAI's queries use them: players on
 * layer 8, monsters on 9, obstacles on 11, dropped items on 13 (mask 8192).
 */
public enum SceneObjType
{
    SOT_PLAYER = 1 << 8,
    SOT_MONSTER = 1 << 9,
    SOT_OBSTRUCT = 1 << 11,
    SOT_ITEM = 1 << 13,
}
