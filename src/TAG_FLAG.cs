/*
 * The marks that UITag puts on an object, so that code can tell tagged objects apart.
 */
public enum TAG_FLAG
{
    NONE = 0,
}
