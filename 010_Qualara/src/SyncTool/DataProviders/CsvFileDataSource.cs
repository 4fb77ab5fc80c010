/*
 * Reads a delimited text file with CsvHelper and exposes its column names and a lazy stream of
 * IDataRecord rows, decoding text with the encoding named by the configured character set. The
 * header row position is resolved once through HeaderRowLocator, which may sample up to 100 raw
 * lines via ReadFirstRows. That position is cached, and so is the column list. GetColumns and
 * StreamRows each open their own StreamReader and skip the lines above the header as raw text
 * before CsvReader reads anything, so no file handle is held between calls.
 */
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using Qualara.Core.Config;

namespace Qualara.SyncTool.DataProviders
{
    /// <summary>
    /// Reads CSV files natively using CsvHelper - robust parsing of quoted fields, embedded
    /// separators and CRLF line endings, including very large files via streaming.
    /// </summary>
    public sealed class CsvFileDataSource : IFileDataSource
    {
        private readonly FileDataSourceOptions _options;
        private readonly Encoding _encoding;
        /// <summary>
        /// Filled by the first GetColumns call and returned as-is afterwards.
        /// </summary>
        private IReadOnlyList<string>? _columns;
        /// <summary>
        /// Zero-based header line index, set lazily by HeaderRowIndex; _headerTextNotFound is
        /// written in the same call.
        /// </summary>
        private int? _headerRowIndex;
        private bool _headerTextNotFound;

        static CsvFileDataSource()
        {
            // allow legacy code pages (850/1252/...) resolved by CharacterSet
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public CsvFileDataSource(FileDataSourceOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
            if (String.IsNullOrWhiteSpace(_options.FilePath))
            {
                throw new ArgumentException("FilePath is required.", nameof(options));
            }
            // The encoding is resolved once here, and an unrecognised character set falls back to
            // UTF-8 rather than failing construction.
            _encoding = ResolveEncoding(_options.CharacterSet);
        }

        public IReadOnlyList<string> GetColumns()
        {
            if (_columns != null) return _columns;
            // SkipLines consumes raw lines before CsvReader has read anything, so the parser's
            // first record is the header line. If the file ends before that line or has no record
            // there, an empty column list is cached.
            using (var reader = OpenReader())
            using (var csv = new CsvReader(reader, BuildConfiguration()))
            {
                // skip metadata lines above the header row (unparsed)
                if (!SkipLines(reader, HeaderRowIndex()) || !csv.Read())
                {
                    _columns = Array.Empty<string>();
                    return _columns;
                }
                if (_options.FirstRowIsHeader)
                {
                    csv.ReadHeader();
                    _columns = NormalizeHeader(csv.HeaderRecord);
                }
                else
                {
                    // Without a header, names come from the field count of the row at the header
                    // index: a first row of three fields yields F1, F2, F3, and StreamRows reads
                    // only that many fields per row.
                    var count = csv.Parser.Count;
                    var names = new List<string>(count);
                    for (var i = 0; i < count; i++) names.Add("F" + (i + 1));
                    _columns = names;
                }
                return _columns;
            }
        }

        public IEnumerable<IDataRecord> StreamRows(CancellationToken cancellationToken = default)
        {
            // Columns are fetched first because each row array is sized by their count; GetColumns
            // uses and closes its own reader.
            var columns = GetColumns();
            using var reader = OpenReader();
            using var csv = new CsvReader(reader, BuildConfiguration());
            if (!SkipLines(reader, HeaderRowIndex()))
            {
                yield break;
            }
            // With a header, the header record is read and consumed here so the loop below starts
            // at the first data row.
            if (_options.FirstRowIsHeader && !csv.Read())
            {
                yield break;
            }
            if (_options.FirstRowIsHeader)
            {
                // positions the parser after the header row
                csv.ReadHeader();
            }
            // The same record instance is yielded for every row after SetRow is called with that
            // row's values, so callers that keep rows should copy them before advancing.
            var record = new ArrayDataRecord(columns);
            while (csv.Read())
            {
                cancellationToken.ThrowIfCancellationRequested();
                var values = new string?[columns.Count];
                for (var i = 0; i < columns.Count; i++)
                {
                    // Missing fields and empty strings both become null: with four columns, the
                    // line a,,c gives a, null, c, null.
                    values[i] = csv.TryGetField<string>(i, out var value) && !String.IsNullOrEmpty(value)
                        ? value
                        : null;
                }
                record.SetRow(values);
                yield return record;
            }
        }

        /// <summary>Resolved header row number (1 based).</summary>
        public int HeaderRowNumber => HeaderRowIndex() + 1;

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
            // Resolution runs at most once per instance, because the result is a non-null int; the
            // lambda defers reading sample rows until HeaderRowLocator asks for them.
            _headerRowIndex ??= HeaderRowLocator.Resolve(
                _options.HeaderRow, () => ReadFirstRows(), out _headerTextNotFound);
            return _headerRowIndex.Value;
        }

        private static bool SkipLines(TextReader reader, int count)
        {
            for (var i = 0; i < count; i++)
            {
                // False means the file has fewer lines than the header index, which callers treat
                // as no columns or no rows.
                if (reader.ReadLine() == null) return false;
            }
            return true;
        }

        public IReadOnlyList<IReadOnlyList<string>> ReadFirstRows()
        {
            var result = new List<IReadOnlyList<string>>();
            using var reader = OpenReader();
            // Header handling is switched off so the header line comes back as an ordinary row for
            // HeaderRowLocator to inspect.
            var configuration = BuildConfiguration() with { HasHeaderRecord = false };
            while (result.Count < 100)
            {
                var line = reader.ReadLine();
                if (line == null) break;
                using var parser = new CsvParser(new StringReader(line), configuration);
                // A line the parser returns no record for becomes an empty array, so result
                // indexes stay aligned with line positions.
                result.Add(parser.Read() ? parser.Record ?? Array.Empty<string>() : Array.Empty<string>());
            }
            return result;
        }

        private StreamReader OpenReader()
        {
            // A byte order mark in the file takes precedence over the configured encoding.
            return new StreamReader(_options.FilePath, _encoding, detectEncodingFromByteOrderMarks: true);
        }

        private CsvConfiguration BuildConfiguration()
        {
            // Column count changes, bad quoting and missing fields are configured not to throw, so
            // ragged rows are read as far as they go; values keep their whitespace.
            return new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = String.IsNullOrEmpty(_options.Delimiter) ? "," : _options.Delimiter,
                HasHeaderRecord = _options.FirstRowIsHeader,
                DetectColumnCountChanges = false,
                BadDataFound = null,
                MissingFieldFound = null,
                TrimOptions = TrimOptions.None,
            };
        }

        private static IReadOnlyList<string> NormalizeHeader(string[]? header)
        {
            // Blank header cells get positional names: the header Id,,Name becomes Id, F2, Name,
            // with non-blank names passed through CleanHeader.
            if (header == null || header.Length == 0) return Array.Empty<string>();
            var result = new List<string>(header.Length);
            for (var i = 0; i < header.Length; i++)
            {
                var name = header[i];
                result.Add(String.IsNullOrWhiteSpace(name)
                    ? "F" + (i + 1)
                    : HeaderRowLocator.CleanHeader(name));
            }
            return result;
        }

        /// <summary>Resolves a character set name or code page number (legacy code pages allowed).</summary>
        internal static Encoding ResolveEncoding(string? characterSet)
        {
            if (String.IsNullOrWhiteSpace(characterSet)) return Encoding.UTF8;
            try
            {
                // Numeric input such as 850 is taken as a code page and anything else as an
                // encoding name; an ArgumentException from GetEncoding yields UTF-8.
                return Int32.TryParse(characterSet, NumberStyles.Integer, CultureInfo.InvariantCulture, out var codePage)
                    ? Encoding.GetEncoding(codePage)
                    : Encoding.GetEncoding(characterSet);
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }

        public void Dispose()
        {
            // reader is opened per enumeration - nothing to hold
        }
    }
}
