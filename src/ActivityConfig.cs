/*
 * Loads the ActivityConfig table into dic keyed by nDActiveID: one row per activity with its texts,
 * kind, dates, display flags, entry limits, gifts, costs and extra parameters. OnLoaded clears dic,
 * skips the first three rows and fills each field only when the row reaches its column; list
 * columns go through CsvHelper.ToIntArray / ToStringArray. ActivityManager builds one
 * SingleActivity per row when the table has loaded.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class ActivityConfig
{
    public int nDActiveID;
    public string namekey;
    public string namedescription;
    public string description;
    public int nType;
    public int nSubType;
    public int nSubParam;
    /// <summary>
    /// 1 for a timed activity: starttime, continuetime and nStaticTime then hold yyyyMMdd dates.
    /// </summary>
    public int nTimeType;
    public string starttime;
    public string continuetime;
    public string nStaticTime;
    public int nMark;
    public int IsShow;
    public int IsGift;
    public int IsGroupbuy;
    public int AboutPayment = -1;
    public int LimitType;
    public int LimitNum;
    public int openUI = -1;
    public string ButtonStr;
    public int VipLevel;
    /// <summary>
    /// The gifts of the activity, one per reward tier; a lone -1 means none.
    /// </summary>
    public int[] nGiftID = new int[] { -1 };
    public string[] GiftIcon = new string[0];
    public string ActivityIcon;
    public int TableID;
    public string[] RewardIcon = new string[0];
    public string[] RewardDes = new string[0];
    public int nCondition;
    public int nwardtime;
    /// <summary>
    /// Costs or other numbers of the activity: real and original price of a gift, draw prices of
    /// the wishing tree, rank bands of a rank activity.
    /// </summary>
    public int[] nParam = new int[0];
    public int nAdditionParam;

    public ActivityConfig()
    {
    }

    public static Dictionary<int, ActivityConfig> dic = new Dictionary<int, ActivityConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("ActivityConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            ActivityConfig elem = new ActivityConfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nDActiveID);
            if (strs.Length > 1) elem.namekey = strs[1];
            if (strs.Length > 2) elem.namedescription = strs[2];
            if (strs.Length > 3) elem.description = strs[3];
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.nType);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.nSubType);
            if (strs.Length > 6 && !string.IsNullOrEmpty(strs[6])) int.TryParse(strs[6], out elem.nSubParam);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) int.TryParse(strs[7], out elem.nTimeType);
            if (strs.Length > 8) elem.starttime = strs[8];
            if (strs.Length > 9) elem.continuetime = strs[9];
            if (strs.Length > 10) elem.nStaticTime = strs[10];
            if (strs.Length > 11 && !string.IsNullOrEmpty(strs[11])) int.TryParse(strs[11], out elem.nMark);
            if (strs.Length > 12 && !string.IsNullOrEmpty(strs[12])) int.TryParse(strs[12], out elem.IsShow);
            if (strs.Length > 13 && !string.IsNullOrEmpty(strs[13])) int.TryParse(strs[13], out elem.IsGift);
            if (strs.Length > 14 && !string.IsNullOrEmpty(strs[14])) int.TryParse(strs[14], out elem.IsGroupbuy);
            if (strs.Length > 15 && !string.IsNullOrEmpty(strs[15])) int.TryParse(strs[15], out elem.AboutPayment);
            if (strs.Length > 16 && !string.IsNullOrEmpty(strs[16])) int.TryParse(strs[16], out elem.LimitType);
            if (strs.Length > 17 && !string.IsNullOrEmpty(strs[17])) int.TryParse(strs[17], out elem.LimitNum);
            if (strs.Length > 18 && !string.IsNullOrEmpty(strs[18])) int.TryParse(strs[18], out elem.openUI);
            if (strs.Length > 19) elem.ButtonStr = strs[19];
            if (strs.Length > 20 && !string.IsNullOrEmpty(strs[20])) int.TryParse(strs[20], out elem.VipLevel);
            if (strs.Length > 21 && !string.IsNullOrEmpty(strs[21])) elem.nGiftID = CsvHelper.ToIntArray(strs[21]);
            if (strs.Length > 22 && !string.IsNullOrEmpty(strs[22])) elem.GiftIcon = CsvHelper.ToStringArray(strs[22]);
            if (strs.Length > 23) elem.ActivityIcon = strs[23];
            if (strs.Length > 24 && !string.IsNullOrEmpty(strs[24])) int.TryParse(strs[24], out elem.TableID);
            if (strs.Length > 25 && !string.IsNullOrEmpty(strs[25])) elem.RewardIcon = CsvHelper.ToStringArray(strs[25]);
            if (strs.Length > 26 && !string.IsNullOrEmpty(strs[26])) elem.RewardDes = CsvHelper.ToStringArray(strs[26]);
            if (strs.Length > 27 && !string.IsNullOrEmpty(strs[27])) int.TryParse(strs[27], out elem.nCondition);
            if (strs.Length > 28 && !string.IsNullOrEmpty(strs[28])) int.TryParse(strs[28], out elem.nwardtime);
            if (strs.Length > 29 && !string.IsNullOrEmpty(strs[29])) elem.nParam = CsvHelper.ToIntArray(strs[29]);
            if (strs.Length > 30 && !string.IsNullOrEmpty(strs[30])) int.TryParse(strs[30], out elem.nAdditionParam);
            dic[elem.nDActiveID] = elem;
        }
    }
}
