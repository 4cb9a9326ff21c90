/*
 * Reads the config tables: ParseCSV loads Resources/<name> (a .csv text asset), splits it into
 * rows of fields and hands them to the table's loader, then raises onCSVLoaded with the table's
 * name. Fields are comma-separated; a field in double quotes may hold commas, line breaks and
 * doubled quotes (""). Blank lines are left out. The first three rows are the table's header
 * rows (the loaders start at the fourth). ToIntArray / ToStringArray split a list cell.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CSVHelper
{
    public class CsvHelper
    {
        public delegate void CSVLoadedDelegate(string name);
        public delegate void RowsDelegate(List<CsvRow> rows);

        /// <summary>Raised after a table's loader has run, with the table's name.</summary>
        public static CSVLoadedDelegate onCSVLoaded;

        /// <summary>The separators of the items in a list cell ("1,2,3" in quotes, or 1|2|3, 1;2;3).</summary>
        static readonly char[] ListSeparators = { ',', '|', ';' };

        /// <summary>
        /// Loads the table name from Resources and calls onLoaded with all its rows, header rows
        /// included. fromResources: the table is read from the Resources folder (the only source
        /// here), at once. A missing or empty table gives no rows.
        /// </summary>
        public static void ParseCSV(string name, RowsDelegate onLoaded, bool fromResources)
        {
            TextAsset asset = Resources.Load<TextAsset>(name);
            string text = asset != null ? asset.text : string.Empty;
            if (string.IsNullOrEmpty(text))
            {
                Debug.LogWarning("config table " + name + " is missing or empty");
            }
            List<CsvRow> rows = Parse(text);
            if (onLoaded != null)
            {
                onLoaded(rows);
            }
            if (onCSVLoaded != null)
            {
                onCSVLoaded(name);
            }
        }

        /// <summary>Splits CSV text into rows of fields.</summary>
        public static List<CsvRow> Parse(string text)
        {
            List<CsvRow> rows = new List<CsvRow>();
            if (string.IsNullOrEmpty(text))
            {
                return rows;
            }
            CsvRow row = new CsvRow();
            StringBuilder field = new StringBuilder();
            StringBuilder line = new StringBuilder();
            bool quoted = false;
            bool rowHasText = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            line.Append("\"\"");
                            i++;
                            continue;
                        }
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                    line.Append(c);
                    continue;
                }
                if (c == '"')
                {
                    quoted = true;
                    rowHasText = true;
                    line.Append(c);
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                    rowHasText = true;
                    line.Append(c);
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    EndRow(rows, ref row, field, line, rowHasText);
                    rowHasText = false;
                }
                else
                {
                    field.Append(c);
                    rowHasText = true;
                    line.Append(c);
                }
            }
            EndRow(rows, ref row, field, line, rowHasText);
            return rows;
        }

        static void EndRow(List<CsvRow> rows, ref CsvRow row, StringBuilder field, StringBuilder line, bool rowHasText)
        {
            if (rowHasText)
            {
                row.Add(field.ToString());
                row.LineText = line.ToString();
                rows.Add(row);
            }
            row = new CsvRow();
            field.Length = 0;
            line.Length = 0;
        }

        /// <summary>The numbers of a list cell; an empty cell gives an empty array, an item that is
        /// not a number gives 0.</summary>
        public static int[] ToIntArray(string cell)
        {
            string[] items = ToStringArray(cell);
            int[] values = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                int.TryParse(items[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]);
            }
            return values;
        }

        /// <summary>The numbers of a list cell, with '.' as the decimal point.</summary>
        public static float[] ToFloatArray(string cell)
        {
            string[] items = ToStringArray(cell);
            float[] values = new float[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                float.TryParse(items[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
            }
            return values;
        }

        /// <summary>The trimmed items of a list cell; an empty cell gives an empty array.</summary>
        public static string[] ToStringArray(string cell)
        {
            if (string.IsNullOrEmpty(cell) || cell.Trim().Length == 0)
            {
                return new string[0];
            }
            string[] items = cell.Split(ListSeparators);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Trim();
            }
            return items;
        }
    }
}
