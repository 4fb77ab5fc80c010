/*
 * Converts Excel input files to semicolon-separated CSV files by default, one CSV per input file
 * with the same base name in the output folder. The step action reads the sheet, delimiter,
 * decimal separator and header flag from the step parameters and passes them to the static
 * converter. The converter reads the sheet through ExcelFileDataSource, writes every row as a CSV
 * line to a temporary file, and moves it over the target only after the whole sheet is written.
 * Fields are quoted only when they contain the delimiter, a quote or a line break.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Qualara.Core.Contract.Logging;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ExcelToCsvAction
{
    public class ExcelToCsvAction : BaseFileStepAction
    {
        public override string ActionName { get; } = "ExcelToCsv";

        private const string DefaultDelimiter = ";";
        private const string DefaultDecimalSeparator = ",";

        public ExcelToCsvAction(ModelController modelController) : base(modelController)
        {
        }

        protected override string DefaultInputFileMask => "*.xlsx";

        public override string GetLocalizedActionName()
        {
            return Resource.ActionExcelToCsv;
        }

        public override List<ParameterInfo> GetParameters()
        {
            var parameters = base.GetParameters();

            parameters.Add(new ParameterInfo
            {
                ParameterName = "SheetName"
            });
            parameters.Add(new ParameterInfo
            {
                ParameterName = "CsvDelimiter",
                ParameterValue = DefaultDelimiter
            });
            parameters.Add(new ParameterInfo
            {
                ParameterName = "CsvDecimalSeparator",
                ParameterValue = DefaultDecimalSeparator
            });
            parameters.Add(new ParameterInfo
            {
                ParameterName = "HasHeaderRow",
                ParameterValue = "true",
                ParameterType = ParameterType.Boolean
            });

            return parameters;
        }

        protected override IEnumerable<string> ProcessFile(string inputFile, string outputFolder, StepSettings settings, CancellationToken cancellationToken)
        {
            var sheetName = settings.GetParameterValue("SheetName");
            var delimiter = ValueOrDefault(settings.GetParameterValue("CsvDelimiter"), DefaultDelimiter);
            var decimalSeparator = ValueOrDefault(settings.GetParameterValue("CsvDecimalSeparator"), DefaultDecimalSeparator);
            // Only the text "false", in any case, turns the header off; empty, missing or any
            // other value keeps it on.
            var hasHeaderRow = !string.Equals(settings.GetParameterValue("HasHeaderRow"), "false", StringComparison.OrdinalIgnoreCase);

            Directory.CreateDirectory(outputFolder);
            // Example: "C:\in\stock.xlsx" with output folder "C:\out" gives "C:\out\stock.csv"; an
            // existing file of that name is replaced.
            var outputFile = Path.Combine(outputFolder, Path.GetFileNameWithoutExtension(inputFile) + ".csv");

            // The returned count is data rows only, not the header line.
            var rowCount = ExcelToCsvConverter.Convert(inputFile, outputFile, sheetName, delimiter, decimalSeparator, hasHeaderRow, cancellationToken);

            return new[] { $"Converted '{Path.GetFileName(inputFile)}' to '{outputFile}' ({rowCount} rows)." };
        }

        private static string ValueOrDefault(string value, string defaultValue)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            // The two characters backslash and t become a real tab, since a literal tab is hard to
            // enter as a parameter; every other value is used as given.
            return value == "\\t" ? "\t" : value;
        }
    }

    public static class ExcelToCsvConverter
    {
        public static int Convert(string excelFile, string csvFile, string sheetName, string delimiter, string decimalSeparator, bool hasHeaderRow, CancellationToken cancellationToken = default)
        {
            var options = new FileDataSourceOptions
            {
                FilePath = excelFile,
                SheetName = sheetName,
                DecimalSeparator = decimalSeparator,
                FirstRowIsHeader = hasHeaderRow
            };

            using var source = new ExcelFileDataSource(options);
            var columns = source.GetColumns();

            // Writing to the .tmp file first means the target CSV is replaced only after the full
            // sheet has been written.
            var tempFile = csvFile + ".tmp";
            int rowCount = 0;

            // The UTF-8 encoding is created with a byte order mark, so the file starts with one.
            using (var writer = new StreamWriter(tempFile, false, new UTF8Encoding(true)))
            {
                if (hasHeaderRow)
                {
                    // The header line comes from the column names, so it is written only when the
                    // first row was read as header.
                    writer.WriteLine(ToCsvLine(columns, delimiter));
                }

                // One buffer is reused for every row; each slot is overwritten before the line is
                // written, so no value carries over between rows.
                var values = new string[columns.Count];
                foreach (IDataRecord row in source.StreamRows(cancellationToken))
                {
                    for (int i = 0; i < columns.Count; i++)
                    {
                        // Database nulls become null, which Escape writes as an empty field.
                        values[i] = row.IsDBNull(i) ? null : row.GetString(i);
                    }
                    writer.WriteLine(ToCsvLine(values, delimiter));
                    rowCount++;
                }
            }

            // The overwrite flag lets a rerun replace an earlier CSV of the same name.
            File.Move(tempFile, csvFile, overwrite: true);
            return rowCount;
        }

        public static string ToCsvLine(IEnumerable<string> values, string delimiter)
        {
            return string.Join(delimiter, values.Select(it => Escape(it, delimiter)));
        }

        private static string Escape(string value, string delimiter)
        {
            // Null and empty both produce an empty field, so the two cannot be told apart in the
            // output.
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }

            // The delimiter is checked as a whole string, so multi-character delimiters also
            // trigger quoting.
            var needsQuoting = value.Contains(delimiter) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0;
            if (!needsQuoting)
            {
                return value;
            }

            // Embedded quotes are doubled inside the quoted field: with delimiter ";", a;"b"
            // becomes "a;""b""".
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
