/*
 * The client's shared configuration objects: the icon set that finds the atlas of an icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig
{
    private static GameConfig instance;

    public static GameConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameConfig();
            }
            return instance;
        }
    }

    public IconSet IconSet = new IconSet();

    /// <summary>The item templates by id, made from the item table (itemconfig).</summary>
    public ItemDatabase ItemDatabase = new ItemDatabase();

    /// <summary>The extra-attribute and seal-attribute roll tables.</summary>
    public ItemExAttr ItemExAttr = new ItemExAttr();
}

/// <summary>
/// Finds the atlas that holds an icon and hands both to the caller: every icon is found in one
/// atlas.
/// </summary>
public class IconSet
{
    public delegate void AtlasLoaded(UIAtlas atlas, string spriteName);

    private UIAtlas iconAtlas;

    public void FindAtlasBySpriteName(string spriteName, AtlasLoaded callback)
    {
        if (iconAtlas == null)
        {
            iconAtlas = Resources.Load<UIAtlas>("Atlas/Icons");
        }
        if (callback != null)
        {
            callback(iconAtlas, spriteName);
        }
    }
}
