/*
 * Item quality, as the item table numbers it: the name colour, the quality frame and the number
 * of sockets follow it.
 */
public enum Quality
{
    White = 0,
    Green = 1,
    Blue = 2,
    Violet = 3,
    Orange = 4,
    Gold = 5,
    Red = 6,
}
