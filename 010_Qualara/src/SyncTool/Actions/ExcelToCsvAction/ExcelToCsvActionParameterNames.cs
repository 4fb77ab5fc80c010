/*
 * Names of three parameters for converting a sheet to CSV: the sheet name, the field delimiter and
 * the decimal separator, each equal to its constant name.
 */
#nullable enable
using CsvHelper.Configuration;
using ExcelDataReader;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ExcelToCsvAction
{
    public static class ExcelToCsvActionParameterNames
    {
        public const string SheetName = "SheetName";
        public const string CsvDelimiter = "CsvDelimiter";
        public const string CsvDecimalSeparator = "CsvDecimalSeparator";
    }
}
