/*
 * The tables that roll an item's extra attributes and a seal's attributes, held by
 * GameConfig.Instance.ItemExAttr: creation rules (which attribute groups an item rolls, with what
 * chance and at what quality table), quality weights, attribute groups (names and weights) and the
 * value bands of each attribute name, for items and for seals. Loaded from the CSVs ItemCreate,
 * ItemQualityRate, ItemAttr, ItemValue and SealValue.
 */
using System.Collections.Generic;
using CSVHelper;

/// <summary>One creation rule: per slot an attribute group id (-1 none), a chance in 10000 and a quality table id.</summary>
public class CreateItem
{
    public int m_nID;
    public int[] m_ID;
    public int[] m_Chance;
    public int[] m_Level;
}

/// <summary>Weights in 1000000 of each quality level.</summary>
public class QualityItem
{
    public int m_nID;
    public int[] m_WeaponQ;
}

/// <summary>An attribute group: attribute names and their weights in 100000.</summary>
public class AttrItem
{
    public int m_nID;
    public string[] m_Attr;
    public int[] m_Chance;
}

/// <summary>The value of an attribute name at each quality level.</summary>
public class ValueItem
{
    public int m_nID;
    public string m_Name;
    public int[] m_Level;
}

public class ItemExAttr
{
    public Dictionary<int, CreateItem> m_ItemCreate = new Dictionary<int, CreateItem>();
    public Dictionary<int, QualityItem> m_ItemQuality = new Dictionary<int, QualityItem>();
    public Dictionary<int, AttrItem> m_ItemAttr = new Dictionary<int, AttrItem>();
    public Dictionary<int, ValueItem> m_ItemValue = new Dictionary<int, ValueItem>();
    public Dictionary<int, ValueItem> m_SealValue = new Dictionary<int, ValueItem>();

    public ItemExAttr()
    {
        load();
    }

    public void load()
    {
        CsvHelper.ParseCSV("ItemCreate", OnCreateLoaded, true);
        CsvHelper.ParseCSV("ItemQualityRate", OnQualityLoaded, true);
        CsvHelper.ParseCSV("ItemAttr", OnAttrLoaded, true);
        CsvHelper.ParseCSV("ItemValue", delegate(List<CsvRow> rows) { LoadValues(rows, m_ItemValue); }, true);
        CsvHelper.ParseCSV("SealValue", delegate(List<CsvRow> rows) { LoadValues(rows, m_SealValue); }, true);
    }

    private static int[] Ints(string[] strs, int i)
    {
        return strs.Length > i && !string.IsNullOrEmpty(strs[i]) ? CsvHelper.ToIntArray(strs[i]) : new int[0];
    }

    private static int ReadRowId(string[] strs)
    {
        int id = -1;
        if (strs.Length > 0)
        {
            int.TryParse(strs[0], out id);
        }
        return id;
    }

    private void OnCreateLoaded(List<CsvRow> rows)
    {
        m_ItemCreate.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            CreateItem elem = new CreateItem();
            elem.m_nID = ReadRowId(strs);
            elem.m_ID = Ints(strs, 1);
            elem.m_Chance = Ints(strs, 2);
            elem.m_Level = Ints(strs, 3);
            m_ItemCreate[elem.m_nID] = elem;
        }
    }

    private void OnQualityLoaded(List<CsvRow> rows)
    {
        m_ItemQuality.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            QualityItem elem = new QualityItem();
            elem.m_nID = ReadRowId(strs);
            elem.m_WeaponQ = Ints(strs, 1);
            m_ItemQuality[elem.m_nID] = elem;
        }
    }

    private void OnAttrLoaded(List<CsvRow> rows)
    {
        m_ItemAttr.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            AttrItem elem = new AttrItem();
            elem.m_nID = ReadRowId(strs);
            elem.m_Attr = strs.Length > 1 && !string.IsNullOrEmpty(strs[1]) ? CsvHelper.ToStringArray(strs[1]) : new string[0];
            elem.m_Chance = Ints(strs, 2);
            m_ItemAttr[elem.m_nID] = elem;
        }
    }

    private static void LoadValues(List<CsvRow> rows, Dictionary<int, ValueItem> table)
    {
        table.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            ValueItem elem = new ValueItem();
            elem.m_nID = ReadRowId(strs);
            elem.m_Name = strs.Length > 1 ? strs[1] : string.Empty;
            elem.m_Level = Ints(strs, 2);
            table[elem.m_nID] = elem;
        }
    }
}
