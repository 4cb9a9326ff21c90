/*
 * One line of a config table: its fields in column order, as CsvHelper.ParseCSV read them
 * (quotes removed). The loaders take them with ToArray().
 */
using System.Collections.Generic;

namespace CSVHelper
{
    public class CsvRow : List<string>
    {
        /// <summary>The line as written in the file.</summary>
        public string LineText;
    }
}
