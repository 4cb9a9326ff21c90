/*
 * The hero classes, from 0 (role type - 1), and their count.
 */
public enum IHERO_TYPE
{
    IHERO_TYPE_WORRIOR,
    IHERO_TYPE_ARCHER,
    IHERO_TYPE_MAGE,
    IHERO_TYPE_COUNT,
}
