/*
 * Names of the item attribute kinds: the roll tables name an attribute by its kind's name without
 * the "ItemAttr_" prefix (e.g. "Attack"), the screens show it by its localization key (the kind's
 * full name, e.g. "ItemAttr_Attack").
 */
using System;

public class EquipPropertyDefine
{
    private static EquipPropertyDefine instance;

    public static EquipPropertyDefine Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EquipPropertyDefine();
            }
            return instance;
        }
    }

    private const string Prefix = "ItemAttr_";

    /// <summary>The kind of an attribute name ("Attack" or "ItemAttr_Attack"), or -1.</summary>
    public int getEquipPropertyIndex(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return -1;
        }
        string full = name.StartsWith(Prefix) ? name : Prefix + name;
        ItemAddAttr attr;
        if (Enum.TryParse(full, out attr) && Enum.IsDefined(typeof(ItemAddAttr), attr))
        {
            return (int)attr;
        }
        return -1;
    }

    /// <summary>The localization key of an attribute kind; empty for an unknown kind.</summary>
    public string getEquipPropertyName(int index)
    {
        if (Enum.IsDefined(typeof(ItemAddAttr), index))
        {
            return ((ItemAddAttr)index).ToString();
        }
        return string.Empty;
    }
}
