/*
 * Sort state of an event-calendar tile. A tile puts the number in front of its object name, so that
 * sorting the tiles by name puts tiles with a reward first, then the open ones, then the rest.
 */
public enum TortchHotchEleSortType
{
    Gift = 0,
    Enable = 1,
    HalfEnable = 2,
    Disable = 3,
}
