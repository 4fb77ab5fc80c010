/*
 * Runs the step's SQL query and writes the rows of Model.InputSourceDataTable to a file: as XML
 * when an XML element name is set, otherwise as separator-delimited text lines formatted per
 * column type. ProcessInternal chooses between one live run and a rerun that repeats the export
 * once per calendar day. For a rerun it sets a date window on the model controller before each day
 * and clears it in a finally block. Each run executes the query, builds an ExportConfiguration,
 * writes the file and adds a summary to the job result. The step's OutputFileName is shared state:
 * it is reset before every rerun day and restored at the end.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Qualara.SyncTool.Actions.CustomSqlExportAction
{
    public class ExportCustomSqlAction : BaseAction
    {
        public override string ActionName { get; } = "Export Custom SQL";

        // Declares the input parameters that rerun the export query for a range of days. The SQL must
        // reference @currentExecutionTime, @latestExecutionTime or @lastExecutionTime for them to apply.
        // Leave both empty to export normally ("live mode").
        public const string ReRunFromDateParameterName = "ReRunFromDate";
        public const string ReRunToDateParameterName = "ReRunToDate";
        /// <summary>
        /// Lower-case names matched by GetCorrectEncoding. The configured name is lower-cased
        /// first, so 'UTF32' or 'Utf16' also match, while any other non-blank name falls back to
        /// UTF-8.
        /// </summary>
        private const string Unicode = "unicode";
        private const string Utf7 = "utf7";
        private const string Utf16 = "utf16";
        private const string Utf32 = "utf32";
        private const string BigEndianUnicode = "bigendianunicode";

        public ExportCustomSqlAction(ModelController modelController) : base(modelController)
        {
            // Marks the action as export-only with SQL input; import, compare and the UI data
            // table are switched off.
            SupportImport = false;
            SupportCompare = false;
            SupportSqlInput = true;
            SupportExport = true;
            SupportUiDataTable = false;
        }

        public override List<ParameterInfo> GetParameters()
        {
            // The two rerun inputs are appended after whatever parameters the base action
            // declares.
            var parameters = base.GetParameters();
            // The rerun date inputs are blanked again on save, so ReRun only applies to the run where both dates were entered.
            parameters.Add(new ParameterInfo { ParameterName = ReRunFromDateParameterName, SupportOverwrite = true, ClearValueOnSave = true });
            parameters.Add(new ParameterInfo { ParameterName = ReRunToDateParameterName, SupportOverwrite = true, ClearValueOnSave = true });
            return parameters;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionExportCustomSql;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // Base processing runs first, before any rerun state is set on the model controller.
            base.ProcessInternal(cancellationToken);

            // When both rerun dates are entered, the query is executed once per calendar day
            // (@currentExecutionTime <= X < @currentExecutionTime + 1 day), each day gets its own
            // export file, and the live watermark is not persisted.
            var originalOutputFileName = Model.Settings.ActiveStepSettings.ExportCustomSqlOptions.OutputFileName;
            // Everything after this point sits inside try. The finally block therefore restores
            // the file name and clears the rerun state even when parsing throws, a day's export
            // fails or cancellation is requested.
            try
            {
                List<DateTime> reRunDays = GetReRunDaysOrNull();
                if (reRunDays == null)
                {
                    // A normal (live) run.
                    RunSingleDayExport(null);
                    return;
                }

                // GetReRunDaysOrNull returns either null or at least one day, so reading the first
                // and last entry cannot go out of range. Entering the 1st and the 3rd of a month
                // reports three days.
                AddToJobResult($"ReRun: exporting one file per day for {reRunDays[0]:yyyy-MM-dd}..{reRunDays[^1]:yyyy-MM-dd} ({reRunDays.Count} days). The live watermark is left untouched.");
                // Both flags are set once for the whole loop and are reset only in the finally
                // block.
                _modelController.ReRunActive = true;
                _modelController.SuppressExecutionWatermarkPersist = true;
                foreach (var day in reRunDays)
                {
                    // Cancellation is checked between days; files already written for earlier days
                    // stay on disk.
                    cancellationToken.ThrowIfCancellationRequested();
                    // The output file name is derived from the original one for every single day.
                    Model.Settings.ActiveStepSettings.ExportCustomSqlOptions.OutputFileName = originalOutputFileName;
                    // A day's window runs from its midnight to the next midnight, both with a zero
                    // offset: day D gives last = D 00:00 and current = D+1 00:00.
                    _modelController.ReRunWindowLast = new DateTimeOffset(day, TimeSpan.Zero);
                    _modelController.ReRunWindowCurrent = new DateTimeOffset(day.AddDays(1), TimeSpan.Zero);
                    _modelController.ReRunAsOfDate = day;
                    // Passing the day makes the job result line carry a Date tag for this file.
                    RunSingleDayExport(day);
                }
            }
            finally
            {
                // Runs after live, rerun and failed runs alike, so later work sees no rerun window
                // and no suppressed watermark.
                _modelController.ReRunActive = false;
                _modelController.SuppressExecutionWatermarkPersist = false;
                _modelController.ReRunWindowLast = null;
                _modelController.ReRunWindowCurrent = null;
                _modelController.ReRunAsOfDate = null;
                Model.Settings.ActiveStepSettings.ExportCustomSqlOptions.OutputFileName = originalOutputFileName;
            }
        }

        /// <summary>
        /// The query must run before the input table is read. The configuration is rebuilt on every
        /// call, so the output file name is resolved again through SetParameters for each rerun
        /// day.
        /// </summary>
        private void RunSingleDayExport(DateTime? asOfDate)
        {
            BuildQueryAndExecuteWithReader(Model.Settings.ActiveStepSettings.PreviewCount);

            var sourceData = GetInputSourceDataTable();
            var exportConfiguration = PrepareExportConfiguration(Model.Settings.ActiveStepSettings, sourceData);
            var exportLinesToFile = ExportLinesToFile(exportConfiguration, sourceData);

            AddExportSummaryToJobResult(exportConfiguration.FullFilePath, exportLinesToFile, asOfDate);
        }

        /// <summary>
        /// Returns null when either rerun parameter is left empty or the query references no execution
        /// time placeholder; otherwise one entry per calendar day of the inclusive range.
        /// </summary>
        private List<DateTime> GetReRunDaysOrNull()
        {
            var settings = Model.Settings.ActiveStepSettings;
            string fromText = settings.GetParameterValue(ReRunFromDateParameterName);
            string toText = settings.GetParameterValue(ReRunToDateParameterName);
            // One blank date is enough to fall back to a live run; the other value is then
            // ignored.
            if (string.IsNullOrWhiteSpace(fromText) || string.IsNullOrWhiteSpace(toText))
            {
                return null;
            }

            // Without a date placeholder in the query the date window would have no effect.
            string query = settings.Query ?? string.Empty;
            // string.Contains is ordinal and case-sensitive, so a placeholder written with
            // different casing does not count.
            if (!(query.Contains("@currentExecutionTime") || query.Contains("@latestExecutionTime") || query.Contains("@lastExecutionTime")))
            {
                return null;
            }

            // Dates are parsed with the fixed da-DK culture, independent of the export's
            // CultureName setting.
            var culture = CultureInfo.GetCultureInfo("da-DK");
            if (!DateTime.TryParse(fromText, culture, DateTimeStyles.None, out DateTime from) ||
                !DateTime.TryParse(toText, culture, DateTimeStyles.None, out DateTime to))
            {
                throw new Exception($"ReRun: could not parse {ReRunFromDateParameterName}='{fromText}' / {ReRunToDateParameterName}='{toText}' as dates (expected e.g. 2026-06-01).");
            }

            // Any time of day is dropped so the range counts whole calendar days.
            from = from.Date;
            to = to.Date;
            if (to < from)
            {
                // A reversed range throws rather than producing no days.
                throw new Exception($"ReRun: {ReRunToDateParameterName} ({to:yyyy-MM-dd}) is before {ReRunFromDateParameterName} ({from:yyyy-MM-dd}).");
            }

            var result = new List<DateTime>();
            // Both ends are inclusive: equal dates give one day, and the 1st to the 3rd gives
            // three.
            for (var day = from; day <= to; day = day.AddDays(1))
            {
                result.Add(day);
            }

            return result;
        }

        private ExportConfiguration PrepareExportConfiguration(StepSettings settings, DataTable sourceData)
        {
            var exportCustomSqlOptions = settings.ExportCustomSqlOptions;

            // A missing directory setting falls back to the process's current directory, which is
            // created if it does not exist.
            string outputDirectoryName = PrepareDirectory(exportCustomSqlOptions.OutputDirectoryName ?? Environment.CurrentDirectory);
            string fullFilePath = PrepareFilePath(exportCustomSqlOptions, outputDirectoryName);
            // CultureName defaults to da-DK. This culture formats dates and decimals in text
            // output, and an unknown name makes the constructor throw CultureNotFoundException.
            var culture = new CultureInfo(exportCustomSqlOptions.CultureName ?? "da-DK");

            var exportConfiguration = new ExportConfiguration
            {
                FullFilePath = fullFilePath,
                Encoding = GetEncoding(settings),
                FirstRowIsHeader = exportCustomSqlOptions.FirstRowIsHeader,
                XmlOutputElement = exportCustomSqlOptions.XmlOutputElement,
                FieldSeparator = exportCustomSqlOptions.FieldSeparator,
                QuoteCharacter = exportCustomSqlOptions.QuoteCharacter,
                BooleanYes = exportCustomSqlOptions.BooleanTrue,
                BooleanNo = exportCustomSqlOptions.BooleanFalse,
                DateFormat = exportCustomSqlOptions.DateFormat,
                DecimalFormat = exportCustomSqlOptions.DecimalFormat,
                CultureInfo = culture
            };
            return exportConfiguration;
        }

        private void BuildQueryAndExecuteWithReader(int previewCount)
        {
            _modelController.BuildSourceQuery(previewCount);
            _modelController.ExecuteWithDataReader(fetchOnly: true);
        }

        /// <summary>
        /// Adds the exported file and line count to the job result; a rerun day also carries its date.
        /// </summary>
        private void AddExportSummaryToJobResult(string fullFilePath, int lineCount, DateTime? asOfDate)
        {
            // Only a rerun passes a date, so live runs produce the summary without a Date tag.
            string dateTag = asOfDate.HasValue ? $" Date: {asOfDate.Value:yyyy-MM-dd}" : string.Empty;
            AddToJobResult($"File exported successfully: {fullFilePath}{dateTag} Lines: {lineCount}");
        }

        protected StepSettings GetActiveStepSettings()
        {
            return Model.Settings.ActiveStepSettings;
        }

        private DataTable GetInputSourceDataTable()
        {
            return Model.InputSourceDataTable;
        }

        private string PrepareDirectory(string directoryName)
        {
            if (!Directory.Exists(directoryName))
            {
                // CreateDirectory also creates any missing parent directories.
                Directory.CreateDirectory(directoryName);
            }

            return directoryName;
        }

        private string PrepareFilePath(ExportCustomSqlOptions options, string directory)
        {
            // The model controller substitutes parameters in the configured name before it is
            // joined to the directory. If the result is a rooted path, Path.Combine returns it
            // unchanged and the directory is ignored.
            string fileName = _modelController.SetParameters(options.OutputFileName);
            string result = Path.Combine(directory, fileName);
            return result;
        }

        public static string RemoveUnsupportedXmlChars(string input)
        {
            // Keeps tab, LF, CR and the BMP ranges allowed by XML 1.0 and drops everything else,
            // including control characters and all surrogates. Characters outside the BMP are
            // therefore removed as well; A, U+0001, B becomes AB.
            return new string(input.Where(c => c != '\u001E'
                                               && (c == '\t' || c == '\n' || c == '\r'
                                                   || (c >= ' ' && c <= '\uD7FF')
                                                   || (c >= '\uE000' && c <= '\uFFFD'))).ToArray());
        }

        private int ExportLinesToFile(ExportConfiguration exportConfiguration, DataTable sourceData)
        {
            // FileMode.Create truncates an existing file, so an export to the same name overwrites
            // the earlier output.
            using var stream = new FileStream(exportConfiguration.FullFilePath, FileMode.Create, FileAccess.Write);
            using var fileWriter = new StreamWriter(stream, exportConfiguration.Encoding);

            {
                // XML output takes precedence: when an element name is set, the text settings
                // below are not used and the XML row count is returned.
                if (ExportAsXml(exportConfiguration, sourceData, fileWriter, out var linesExported))
                    return linesExported;
            }

            // The returned count covers data rows only; the header line is not counted.
            int exportLinesToFile = 0;
            if (exportConfiguration.FirstRowIsHeader)
            {
                string headerLine = BuildHeaderRow(sourceData, exportConfiguration.FieldSeparator);
                fileWriter.WriteLine(headerLine);
            }

            foreach (DataRow sourceDataRow in sourceData.Rows)
            {
                exportLinesToFile++;
                string lineRow = BuildLineRow(sourceDataRow, sourceData, exportConfiguration);
                fileWriter.WriteLine(lineRow);
            }

            return exportLinesToFile;
        }

        private static bool ExportAsXml(ExportConfiguration exportConfiguration, DataTable sourceData, StreamWriter fileWriter, out int exportLinesToFile)
        {
            exportLinesToFile = 0;
            // With no element name the method writes nothing and returns false, so the caller
            // continues with text output.
            if (string.IsNullOrEmpty(exportConfiguration.XmlOutputElement))
            {
                return false;
            }

            //Support character's that are not xml compatible
            foreach (DataRow row in sourceData.Rows)
            {
                // The source table is altered in place. String columns are made writable and each
                // string cell is rewritten, so a DBNull cell in such a column becomes an empty
                // string, because DBNull.ToString() returns empty.
                foreach (DataColumn col in sourceData.Columns)
                {
                    if (col.DataType == typeof(string))
                    {
                        col.ReadOnly = false;
                        row[col] = RemoveUnsupportedXmlChars(row[col].ToString());
                    }
                }
            }
            // The table name becomes the element name that WriteXml uses for each row.
            sourceData.TableName = exportConfiguration.XmlOutputElement;
            sourceData.WriteXml(fileWriter);
            exportLinesToFile = sourceData.Rows.Count;
            return true;
        }

        private static Encoding GetEncoding(StepSettings settings)
        {
            // The name is lower-cased before matching; a null setting stays null and leads to the
            // code page branch.
            string encodingName = settings.ExportCustomSqlOptions.Encoding?.ToLower();
            int? textCodePage = settings.ExportCustomSqlOptions.TextCodePage;
            return GetCorrectEncoding(encodingName, textCodePage);
        }

        private static Encoding GetCorrectEncoding(string encodingName, int? textCodePage)
        {
            if (string.IsNullOrWhiteSpace(encodingName))
            {
                // With no name, a configured code page wins; otherwise UTF-16 little-endian is
                // used.
                return textCodePage == null ? Encoding.Unicode : Encoding.GetEncoding(textCodePage.Value);
            }
            else
            {
                switch (encodingName)
                {
                    case Unicode:
                    case Utf16:
                        return Encoding.Unicode;
                    case Utf7:
                        return Encoding.UTF7;
                    case Utf32:
                        return Encoding.UTF32;
                    case BigEndianUnicode:
                        return Encoding.BigEndianUnicode;
                    default:
                        // Any unrecognized name, including utf8, ends here as UTF-8. StreamWriter
                        // writes the encoding's preamble, so the UTF-8, UTF-16 and UTF-32 choices
                        // start the file with a byte order mark.
                        return Encoding.UTF8;
                }
            }
        }

        private static string ProcessStringField(object dataField, ExportConfiguration exportConfiguration)
        {
            // With no quote character the value is written as is. Otherwise every occurrence of
            // the quote is removed before wrapping, so with a double quote He said "hi" becomes
            // "He said hi".
            if (string.IsNullOrWhiteSpace(exportConfiguration.QuoteCharacter))
            {
                return dataField?.ToString();
            }
            else
            {
                string quote = dataField?.ToString().Replace(exportConfiguration.QuoteCharacter, "");
                string result = $"{exportConfiguration.QuoteCharacter}{quote}{exportConfiguration.QuoteCharacter}";
                return result;
            }
        }

        private static string ProcessBooleanField(object dataField, ExportConfiguration exportConfiguration)
        {
            // Reached only through the bool pattern in ProcessFieldData, so the cast holds; true
            // maps to BooleanYes and false to BooleanNo.
            var boolValue = (bool)dataField;
            return boolValue ? exportConfiguration.BooleanYes : exportConfiguration.BooleanNo;
        }

        private static string ProcessDateTimeField(object dataField, ExportConfiguration exportConfiguration)
        {
            var dateTimeValue = (DateTime)dataField;
            return dateTimeValue.ToString(exportConfiguration.DateFormat, exportConfiguration.CultureInfo);
        }

        private static string ProcessDecimalField(object dataField, ExportConfiguration exportConfiguration)
        {
            var decimalValue = (decimal)dataField;
            // The decimal format and the configured culture decide digits and decimal separator; a
            // null format gives the general format.
            return decimalValue.ToString(exportConfiguration.DecimalFormat, exportConfiguration.CultureInfo);
        }

        /// <summary>
        /// Only strings, booleans, DateTime and decimal values get the configured formatting. Every
        /// other type, such as int or double, uses its own ToString() and so the thread's current
        /// culture, not the export culture.
        /// </summary>
        private static string ProcessFieldData(object dataField, ExportConfiguration exportConfiguration) => dataField switch
        {
            string => ProcessStringField(dataField, exportConfiguration),
            bool => ProcessBooleanField(dataField, exportConfiguration),
            DateTime dateTimeValue => dateTimeValue.ToString(exportConfiguration.DateFormat, exportConfiguration.CultureInfo),
            decimal => ProcessDecimalField(dataField, exportConfiguration),
            _ => dataField.ToString(),
        };

        private static string BuildLineRow(DataRow row, DataTable sourceData, ExportConfiguration exportConfiguration)
        {
            var lineRowBuilder = new StringBuilder();
            foreach (DataColumn column in sourceData.Columns)
            {
                object dataField = row.ItemArray[column.Ordinal];
                // DBNull becomes an empty field, so ProcessFieldData never receives DBNull.
                string dataFieldString = dataField is DBNull
                    ? ""
                    : ProcessFieldData(dataField, exportConfiguration);

                // A separator goes before every field except the first, so N columns give N-1
                // separators.
                if (column.Ordinal > 0)
                {
                    //not first field
                    lineRowBuilder.Append(exportConfiguration.FieldSeparator);
                }
                lineRowBuilder.Append(dataFieldString);
            }
            string lineRow = lineRowBuilder.ToString();
            return lineRow;
        }

        private static string BuildHeaderRow(DataTable sourceData, string fieldSeparator)
        {
            var lineRowBuilder = new StringBuilder();
            foreach (DataColumn column in sourceData.Columns)
            {
                // The separator is added only once the builder holds non-blank text. Blank
                // captions at the start therefore add no separators: captions "" and A give the
                // header A, while data lines have one separator.
                if (!string.IsNullOrWhiteSpace(lineRowBuilder.ToString()))
                {
                    //not first field
                    lineRowBuilder.Append(fieldSeparator);
                }
                // Caption returns the column name when no caption was set.
                lineRowBuilder.Append(column.Caption);
            }

            string lineRow = lineRowBuilder.ToString();
            return lineRow;
        }
    }
}
