/*
 * Reads one worksheet of an Excel workbook with ExcelDataReader, exposing sheet names, column
 * names and a lazy stream of rows converted to strings. The effective sheet, header row index and
 * columns are cached per instance, and all of them reset when SelectedSheetName changes. The sheet
 * name list stays cached, because the workbook itself does not change. Every read opens a fresh
 * reader, moves to the effective sheet with SeekToSheet, skips the rows above the header with
 * SkipRows and then reads. The header index comes from HeaderRowLocator, which samples up to 100
 * raw rows of that sheet.
 */
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using ExcelDataReader;

namespace Qualara.SyncTool.DataProviders
{
    /// <summary>
    /// Reads Excel workbooks (xls/xlsx/xlsm) natively via ExcelDataReader - streaming row by row,
    /// applying the configured sheet, header row and decimal separator, without COM or ACE OLE DB.
    /// </summary>
    public sealed class ExcelFileDataSource : IFileDataSource
    {
        private readonly FileDataSourceOptions _options;
        private readonly NumberFormatInfo _numberFormat;
        private IReadOnlyList<string>? _sheetNames;
        private IReadOnlyList<string>? _columns;
        private string? _selectedSheetName;
        /// <summary>
        /// _effectiveSheetName is valid only while _effectiveResolved is true, because null is
        /// itself a possible resolved result for a workbook with no sheets.
        /// </summary>
        private string? _effectiveSheetName;
        private bool _effectiveResolved;
        private int? _headerRowIndex;
        private bool _headerTextNotFound;

        static ExcelFileDataSource()
        {
            // allow legacy code pages used by old xls workbooks
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public ExcelFileDataSource(FileDataSourceOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
            if (String.IsNullOrWhiteSpace(_options.FilePath))
            {
                throw new ArgumentException("FilePath is required.", nameof(options));
            }
            _selectedSheetName = _options.SheetName;
            // Used by CellToString for double and decimal cells; the decimal separator defaults to
            // ".".
            _numberFormat = new NumberFormatInfo
            {
                NumberDecimalSeparator = String.IsNullOrEmpty(_options.DecimalSeparator) ? "." : _options.DecimalSeparator,
                NumberGroupSeparator = String.Empty,
            };
        }

        /// <summary>Sheet for this read - defaults to Settings.SheetName, can be switched for header-row detection.</summary>
        public string? SelectedSheetName
        {
            get => _selectedSheetName;
            set
            {
                // Clearing these caches makes the next GetColumns or StreamRows resolve sheet,
                // header row and columns again for the new sheet; _headerTextNotFound is refreshed
                // when HeaderRowIndex reruns.
                _selectedSheetName = value;
                _effectiveResolved = false;
                _effectiveSheetName = null;
                _columns = null;
                _headerRowIndex = null;
            }
        }

        public IReadOnlyList<string> GetSheetNames()
        {
            if (_sheetNames != null) return _sheetNames;
            var result = new List<string>();
            using (var reader = OpenReader())
            {
                // Each result set of the reader is one sheet in workbook order; the do-while
                // records the first sheet before NextResult moves on, and NextResult returns false
                // after the last one.
                do
                {
                    result.Add(reader.Name);
                }
                while (reader.NextResult());
            }
            _sheetNames = result;
            return _sheetNames;
        }

        public IReadOnlyList<string> GetColumns()
        {
            if (_columns != null) return _columns;
            using (var reader = OpenReader())
            {
                // The reader starts on the first sheet, so it must be moved to the effective sheet
                // before header rows are skipped.
                SeekToSheet(reader);
                if (!SkipRows(reader, HeaderRowIndex()) || !reader.Read())
                {
                    _columns = Array.Empty<string>();
                    return _columns;
                }
                // The header row's FieldCount fixes the column count; header cells Id, empty, Name
                // give Id, F2, Name after CleanHeader.
                var count = reader.FieldCount;
                if (_options.FirstRowIsHeader)
                {
                    var names = new List<string>(count);
                    for (var i = 0; i < count; i++)
                    {
                        var value = reader.GetValue(i)?.ToString();
                        names.Add(String.IsNullOrWhiteSpace(value)
                            ? "F" + (i + 1)
                            : HeaderRowLocator.CleanHeader(value));
                    }
                    _columns = names;
                }
                else
                {
                    var names = new List<string>(count);
                    for (var i = 0; i < count; i++) names.Add("F" + (i + 1));
                    _columns = names;
                }
                return _columns;
            }
        }

        public IEnumerable<IDataRecord> StreamRows(CancellationToken cancellationToken = default)
        {
            var columns = GetColumns();
            using var reader = OpenReader();
            SeekToSheet(reader);
            if (!SkipRows(reader, HeaderRowIndex()))
            {
                yield break;
            }
            // With a header, this Read consumes the header row so the loop starts at data rows.
            if (_options.FirstRowIsHeader && !reader.Read())
            {
                yield break;
            }
            // One record instance is yielded for every row after SetRow, so callers that keep rows
            // should copy them first.
            var record = new ArrayDataRecord(columns);
            while (reader.Read())
            {
                cancellationToken.ThrowIfCancellationRequested();
                var values = new string?[columns.Count];
                // Cells beyond the column list are dropped and missing cells stay null: a row of
                // five cells under three columns keeps only the first three.
                var max = Math.Min(columns.Count, reader.FieldCount);
                for (var i = 0; i < max; i++)
                {
                    values[i] = CellToString(reader.GetValue(i));
                }
                record.SetRow(values);
                yield return record;
            }
        }

        private IExcelDataReader OpenReader()
        {
            // FileShare.ReadWrite lets the workbook be read while another process still has it
            // open for writing.
            var stream = File.Open(_options.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            return ExcelReaderFactory.CreateReader(stream);
        }

        private void SeekToSheet(IExcelDataReader reader)
        {
            var target = EffectiveSheetName();
            // An empty target leaves the reader on its first sheet; otherwise it advances to the
            // case-insensitive name match taken from GetSheetNames.
            if (String.IsNullOrEmpty(target)) return;
            do
            {
                if (String.Equals(reader.Name, target, StringComparison.OrdinalIgnoreCase)) return;
            }
            while (reader.NextResult());
        }

        /// <summary>Resolved header row number (1 based).</summary>
        public int HeaderRowNumber => HeaderRowIndex() + 1;

        private static bool SkipRows(IExcelDataReader reader, int count)
        {
            for (var i = 0; i < count; i++)
            {
                // False means the sheet ended before the header row, which callers turn into no
                // columns or no rows.
                if (!reader.Read()) return false;
            }
            return true;
        }

        /// <summary>True when Header Text did not match any row (fallback row 1 used).</summary>
        public bool HeaderTextNotFound
        {
            get
            {
                HeaderRowIndex();
                return _headerTextNotFound;
            }
        }

        private int HeaderRowIndex()
        {
            // Resolved once per sheet selection; the lambda samples the current effective sheet
            // only when HeaderRowLocator needs it.
            _headerRowIndex ??= HeaderRowLocator.Resolve(
                _options.HeaderRow, () => ReadFirstRows(), out _headerTextNotFound);
            return _headerRowIndex.Value;
        }

        public IReadOnlyList<IReadOnlyList<string>> ReadFirstRows()
        {
            // Take(100) stops the lazy ReadRawRows after 100 rows, and ending the enumeration
            // disposes its reader.
            return ReadRawRows().Take(100).ToList();
        }

        private IEnumerable<IReadOnlyList<string>> ReadRawRows()
        {
            using var reader = OpenReader();
            SeekToSheet(reader);
            while (reader.Read())
            {
                // Raw rows keep their own width and null for empty cells, and the header row is
                // not skipped, so list positions match sheet row positions.
                var values = new string?[reader.FieldCount];
                for (var i = 0; i < values.Length; i++)
                {
                    values[i] = reader.GetValue(i)?.ToString();
                }
                yield return values;
            }
        }

        private string? EffectiveSheetName()
        {
            if (_effectiveResolved) return _effectiveSheetName;
            var sheets = GetSheetNames();
            // A trailing $ as in Sheet1$ is dropped before a case-insensitive match; an empty or
            // unmatched request falls back to the first sheet, so asking for Data in a workbook
            // holding only Sheet1 reads Sheet1.
            var requested = _selectedSheetName?.TrimEnd('$');
            _effectiveSheetName = String.IsNullOrEmpty(requested)
                ? sheets.FirstOrDefault()
                : sheets.FirstOrDefault(n => String.Equals(n, requested, StringComparison.OrdinalIgnoreCase))
                  ?? sheets.FirstOrDefault();
            _effectiveResolved = true;
            return _effectiveSheetName;
        }

        private string? CellToString(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    // Empty strings become null, the same as empty cells.
                    return s.Length == 0 ? null : s;
                case bool b:
                    return b ? "true" : "false";
                case DateTime dt:
                    // Values at midnight are written as yyyy-MM-dd only, others with the time of
                    // day, both culture-invariant.
                    return dt.TimeOfDay == TimeSpan.Zero
                        ? dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                        : dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case double d:
                    // Up to 15 decimals, no grouping and the configured separator: 1234.5 with
                    // separator "," becomes 1234,5, and 3.0 becomes 3.
                    return d.ToString("0.###############", _numberFormat);
                case decimal m:
                    return m.ToString("0.###############", _numberFormat);
                default:
                    return value.ToString();
            }
        }

        public void Dispose()
        {
        }
    }
}
