/*
 * Names for item types that the screens compare an item's template type with: the store's kinds
 * (ItemType), the config kinds (ItemConfig) and the global item kinds (GameDefine_Globe).
 */
public static class ItemType
{
    public const ItemBase.Type WING = ItemBase.Type.E_ITEM_WING;
    public const ItemBase.Type SET = ItemBase.Type.E_ITEM_FASHION_SET;
}

public static class ItemConfig
{
    public const ItemBase.Type ItemType_SkillBook = ItemBase.Type.E_ITEM_SKILLBOOK;
}

public static class GameDefine_Globe
{
    public static class ITEM_TYPE
    {
        /// <summary>The stones that the gem bag holds and the conversion screen takes.</summary>
        public const ItemBase.Type STONE = ItemBase.Type.E_ITEM_GEM;
    }
}
