/*
 * Loads the PayConfig table into dic keyed by Id, holding price and gem amounts plus per-platform
 * and per-region product codes. OnLoaded clears dic, skips the first three rows and fills each
 * field only when the row reaches its column. Numbers go through int.TryParse, two code columns
 * are split into string arrays with CsvHelper.ToStringArray, and the rest are copied as text.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class PayConfig
{
	public int Id;
	public int Platform;
	public string APPID;
	public string Icon;
	public int MoneyType;
	public int MoneyCost;
	public int GemGet;
	public int Off;
	/// <summary>
	/// Filled from column 8 by CsvHelper.ToStringArray and left null when the cell is empty.
	/// WOYXPayCode comes from column 10 the same way.
	/// </summary>
	public string[] KrProductId;
	public string CMPayPoint;
	public string[] WOYXPayCode;
	public string YDMMPayCode;
	public string RussiaProductID;
	public string RussiaIOSProductID;
	public string NorthernAmericaProductID;
	public string NorthernAmericaIOSProductID;
	public string ThailandAndroidProductID;
	public string ThailandIOSProductID;
	public string SouthAmericaAndroidProductId;
	public string SouthAmericaIOSProductId;
	public PayConfig()
	{
	}

	public static Dictionary<int, PayConfig> dic = new Dictionary<int, PayConfig>();
	public static void load()
	{
		CsvHelper.ParseCSV("PayConfig", OnLoaded, true);
	}

	public static void OnLoaded(List<CsvRow> rows)
	{
		dic.Clear();
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0)
				continue;
			PayConfig elem = new PayConfig();
			if(strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.Id);
			if(strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.Platform);
			// APPID and Icon are copied without an emptiness check, whereas columns 8 onward are
			// assigned only when non-empty and otherwise stay null.
			if(strs.Length > 2)elem.APPID = strs[2];
			if(strs.Length > 3)elem.Icon = strs[3];
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.MoneyType);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.MoneyCost);
            if (strs.Length > 6 && !string.IsNullOrEmpty(strs[6])) int.TryParse(strs[6], out elem.GemGet);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) int.TryParse(strs[7], out elem.Off);
            if (strs.Length > 8 && !string.IsNullOrEmpty(strs[8])) elem.KrProductId = CsvHelper.ToStringArray(strs[8]);
            if (strs.Length > 9 && !string.IsNullOrEmpty(strs[9])) elem.CMPayPoint = strs[9];
            if (strs.Length > 10 && !string.IsNullOrEmpty(strs[10])) elem.WOYXPayCode = CsvHelper.ToStringArray(strs[10]);
            if (strs.Length > 11 && !string.IsNullOrEmpty(strs[11])) elem.YDMMPayCode = strs[11];
			// Columns 12 to 19 come in pairs per region, with the second field of each pair named
			// for iOS. Each stays null when its cell is empty.
			if (strs.Length > 12 && !string.IsNullOrEmpty(strs[12])) elem.RussiaProductID = strs[12];
			if (strs.Length > 13 && !string.IsNullOrEmpty(strs[13])) elem.RussiaIOSProductID = strs[13];
			if (strs.Length > 14 && !string.IsNullOrEmpty(strs[14])) elem.NorthernAmericaProductID = strs[14];
			if (strs.Length > 15 && !string.IsNullOrEmpty(strs[15])) elem.NorthernAmericaIOSProductID = strs[15];
			if (strs.Length > 16 && !string.IsNullOrEmpty(strs[16])) elem.ThailandAndroidProductID = strs[16];
			if (strs.Length > 17 && !string.IsNullOrEmpty(strs[17])) elem.ThailandIOSProductID = strs[17];
			if (strs.Length > 18 && !string.IsNullOrEmpty(strs[18])) elem.SouthAmericaAndroidProductId = strs[18];
			if (strs.Length > 19 && !string.IsNullOrEmpty(strs[19])) elem.SouthAmericaIOSProductId = strs[19];
			// Rows with an empty or unparsable Id all land on key 0, and the last one read
			// replaces the others.
			dic[elem.Id] = elem;
		}
	}

}
