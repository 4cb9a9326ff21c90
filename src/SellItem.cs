/*
 * One good of a shop page: the item, its price and the currency it costs.
 */
public class SellItem
{
    public int ItemID;
    public int ItemCost;
    public int CostType;
}
