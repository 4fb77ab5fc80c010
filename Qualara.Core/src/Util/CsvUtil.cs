/*
 * Reads delimited text into objects and writes objects back out as delimited text. Reading first
 * splits the stream into logical rows, keeping line breaks that fall inside quotes. It then cuts
 * each row into inclusive column boundaries and hands each column's text to a setter chosen by
 * column index. Row problems are collected as CsvParseError entries, and a single error turns the
 * whole result into a failure that carries no entities. Writing emits one line per object from its
 * properties, in the order GetProperties returns them, with no header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Core.Util
{
    public static class CsvUtil
    {
        private const char DefaultSeparator = ',';

        /// <summary>
        /// Every non-empty row, a header line included, is parsed as data, and rowNumber counts
        /// these logical rows rather than physical lines. The unclosed-quote FormatException
        /// escapes instead of being collected, as do setter exceptions other than FormatException.
        /// </summary>
        public static CsvParserResult<T> GetEntityListFromCsvStream<T>(
            Stream stream,
            Dictionary<int, Action<T, string>> setters,
            char separator = DefaultSeparator)
            where T : new()
        {
            var dataRows = GetDataRowsFromStream(stream);
            var result = new List<T>();
            var rowNumber = 0;
            var csvParseErrors = new List<CsvParseError>();

            foreach (var row in dataRows)
            {
                rowNumber += 1;

                int i;
                // previousIndex marks the position after which the next column starts; -1 makes
                // the first column start at index 0.
                var previousIndex = -1;
                int lastIndex = -1;

                // Holds inclusive start and end indexes of each column of the current row; an
                // empty field gets end = start - 1, e.g. the middle column of a,,b is (2, 1).
                var columnBoundariesCache = new List<WordBoundary>(5);

                // Each pass handles the column that starts just after previousIndex, using the
                // next separator found from there.
                while ((i = row.IndexOf(separator, previousIndex + 1)) != -1)
                {
                    var index = previousIndex + 1;

                    int startIndex;
                    int endIndex;
                    // Quoted column: the separator IndexOf found may lie inside the quotes, so
                    // FindEndColumnIndex locates the real end, and startIndex skips the opening
                    // quote.
                    if (index < row.Length && row[index] == '"')
                    {
                        startIndex = index + 1;

                        // For the row a,"b,c",d the quoted column opens at index 2,
                        // FindEndColumnIndex returns 5, and the text b,c spans (3, 5).
                        endIndex = FindEndColumnIndex(row, index, separator);

                        if (endIndex == -1)
                        {
                            // For example, the row "abc,def ends up here.
                            throw new FormatException("Line must have closing quote.");
                        }

                        // Jumps past the closing quote to the separator after it (5 + 2 = 7 in the
                        // example), clamped to the last index so the next IndexOf start stays
                        // within the row.
                        previousIndex = Math.Min(endIndex + 2, row.Length - 1);
                    }
                    else
                    {
                        // Unquoted column: from just after the previous boundary to the character
                        // before the separator.
                        startIndex = lastIndex + 1;
                        endIndex = i - 1;

                        previousIndex = i;
                    }

                    lastIndex = previousIndex;

                    var word =
                        lastIndex == -1
                            ? new WordBoundary(0, i - 1)
                            : new WordBoundary(startIndex, endIndex);

                    columnBoundariesCache.Add(word);
                }

                // Whatever follows the last separator is the final column, even when empty, so a
                // row with n separators outside quotes yields n + 1 columns.
                var lastColumnStartIndex = previousIndex + 1;
                if (lastColumnStartIndex < row.Length && row[lastColumnStartIndex] == '"')
                {
                    // Let's skip first and last chars, which are surrounding quotes
                    columnBoundariesCache.Add(new WordBoundary(lastColumnStartIndex + 1, row.Length - 2));
                }
                else
                {
                    columnBoundariesCache.Add(new WordBoundary(previousIndex + 1, row.Length - 1));
                }

                var errors = string.Empty;

                var entity = Activator.CreateInstance<T>();

                foreach (var accessor in setters)
                {
                    // A setter index beyond the row's column count records a row error and stops
                    // the remaining setters; the half-filled entity is still added below, but the
                    // recorded error makes the final result a failure that omits it.
                    if (columnBoundariesCache.Count <= accessor.Key)
                    {
                        csvParseErrors.Add(
                            CsvParseError.Create(
                                rowNumber,
                                $"Error in row: {rowNumber}"));
                        break;
                    }

                    var wordBoundary = columnBoundariesCache[accessor.Key];

                    var startIndex = wordBoundary.Beginning;
                    var endIndex = wordBoundary.End;

                    // Boundaries are inclusive, hence the + 1 in the length.
                    var input = row.Substring(startIndex, endIndex - startIndex + 1);

                    try
                    {
                        // Doubled quotes inside a field become a single quote before the setter
                        // sees the text.
                        accessor.Value.Invoke(entity, input.Replace("\"\"", "\""));
                    }
                    catch (FormatException)
                    {
                        // Only a FormatException from a setter becomes a row error, reported by
                        // the column's start index; several such messages in one row are
                        // concatenated.
                        errors += $"Error in position: {startIndex}";
                    }
                }

                columnBoundariesCache.Clear();

                if (!string.IsNullOrWhiteSpace(errors))
                {
                    csvParseErrors.Add(CsvParseError.Create(rowNumber, errors));
                }
                else
                {
                    result.Add(entity);
                }
            }

            // Any error anywhere fails the whole parse, so callers get either all rows or only the
            // errors.
            return csvParseErrors.Any()
                ? CsvParserResult<T>.CreateFailed(csvParseErrors)
                : CsvParserResult<T>.CreateSuccess(result);
        }

        /// <summary>
        /// Returns the index of the last content character of a quoted column, or -1 when no
        /// closing quote can be placed. It counts quotes between the current position and the next
        /// separator. An odd count takes the separator index minus 2 as the end; an even count,
        /// zero included, treats the separator as inside the quotes and recurses from it.
        /// </summary>
        private static int FindEndColumnIndex(string row, int nextAfterSeparatorIndex, char separator)
        {
            var i = nextAfterSeparatorIndex + 1;
            // An opening quote as the row's final character yields the row's last index.
            if (i >= row.Length)
            {
                return row.Length - 1;
            }

            var indexOfDoubleQuotesSeparator = row.IndexOf(separator, i);
            // No further separator: the column ends just before the last quote in the row, which
            // gives -1 when the only quote is at index 0.
            if (indexOfDoubleQuotesSeparator == -1)
            {
                return row.LastIndexOf('"') - 1;
            }

            var inBetweenQuotes = false;
            for (; i < indexOfDoubleQuotesSeparator; i++)
            {
                if (row[i] == '"')
                {
                    inBetweenQuotes = !inBetweenQuotes;
                }
            }

            if (!inBetweenQuotes)
            {
                // IndexOf from the separator itself returns that same separator, so the recursion
                // resumes scanning just past it.
                return FindEndColumnIndex(row, row.IndexOf(separator, indexOfDoubleQuotesSeparator), separator);
            }

            // i now equals the separator index; minus 1 is the closing quote, minus 2 the last
            // content character.
            return i - 2;
        }

        /// <summary>
        /// Splits the stream into logical rows: CR and LF end a row unless they fall inside an open
        /// quoted run, and empty rows, such as the gap in a CR LF pair, are dropped. Quote
        /// characters stay in the row text for the column splitter.
        /// </summary>
        private static IEnumerable<string> GetDataRowsFromStream(Stream stream)
        {
            var dataRows = new List<string>();

            // insideQuotes turns on at a row's first quote and stays on until the row is flushed;
            // supposeEndQuote flips on every later quote. For "a" followed by LF the second quote
            // makes it false and the LF ends the row; for "a LF b" the LF is kept because no
            // closing quote has been seen yet.
            var insideQuotes = false;
            var sb = new StringBuilder();
            var supposeEndQuote = true;

            void FlushData()
            {
                var data = sb.ToString();

                if (!string.IsNullOrEmpty(data))
                {
                    dataRows.Add(data);
                }

                sb.Clear();

                insideQuotes = false;
                supposeEndQuote = true;
            }

            using (var streamReader = new StreamReader(stream))
            {
                int symbolCode;
                // Read returns -1 at end of stream; because only positive codes continue, a NUL
                // character also ends reading. Disposing the StreamReader also closes the caller's
                // stream.
                while ((symbolCode = streamReader.Read()) > 0)
                {
                    // 34 is the double quote character.
                    if (symbolCode == 34)
                    {
                        if (!insideQuotes)
                        {
                            // START
                            insideQuotes = true;
                            sb.Append((char)symbolCode);
                        }
                        else
                        {
                            // END
                            sb.Append((char)symbolCode);
                            supposeEndQuote = !supposeEndQuote;
                        }
                    }
                    // CHECK boundary signs! \n - 10, \r - 13
                    else if (symbolCode == 10 || symbolCode == 13)
                    {
                        if (!insideQuotes)
                        {
                            FlushData();
                        }
                        else if (!supposeEndQuote)
                        {
                            FlushData();
                        }
                        else
                        {
                            // is in quotes
                            sb.Append((char)symbolCode);
                        }
                    }
                    else
                    {
                        sb.Append((char)symbolCode);
                    }
                }
            }

            // The last row may lack a trailing line break.
            if (sb.Length > 0)
            {
                FlushData();
            }

            return dataRows;
        }

        /// <summary>
        /// Opens the file read-only and parses it like a stream; a missing file makes FileMode.Open
        /// throw FileNotFoundException.
        /// </summary>
        public static CsvParserResult<T> GetEntityListFromCsvFile<T>(
            string flatFilePath,
            Dictionary<int, Action<T, string>> setters,
            char separator = DefaultSeparator)
            where T : new()
        {
            using (var fileStream = new FileStream(flatFilePath, FileMode.Open, FileAccess.Read))
            {
                return GetEntityListFromCsvStream(fileStream, setters, separator);
            }
        }

        /// <summary>
        /// Only the last property is wrapped in quotes, with inner quotes doubled; every other
        /// property is written as its raw ToString text.
        /// </summary>
        public static MemoryStream CreateCsv<T>(IEnumerable<T> data, char separator = DefaultSeparator)
            where T : new()
        {
            var properties = typeof(T).GetProperties();
            var output = new MemoryStream();

            // leaveOpen keeps the MemoryStream usable after the writer is disposed; Encoding.UTF8
            // makes the writer emit a byte order mark first.
            using (var writer = new StreamWriter(output, Encoding.UTF8, 1024, leaveOpen: true))
            {
                var propertyIndex = properties.Length - 1;
                var rowData = new string[properties.Length];

                foreach (var entity in data)
                {
                    for (var i = 0; i < properties.Length; i++)
                    {
                        var propertyValue = properties[i].GetValue(entity);
                        // Null property values become empty fields.
                        var propertyData = propertyValue == null ? string.Empty : propertyValue.ToString();

                        rowData[i] = i == propertyIndex
                            ? "\"" + propertyData.Replace("\"", "\"\"") + "\""
                            : propertyData;
                    }

                    writer.WriteLine(string.Join(separator.ToString(), rowData));
                }

                writer.Flush();

                // Rewinds so the caller, who owns the returned stream, reads from the start.
                output.Position = 0;

                return output;
            }
        }

        /// <summary>
        /// Inclusive start and end indexes of one column within a row.
        /// </summary>
        private readonly struct WordBoundary
        {
            public readonly int Beginning;
            public readonly int End;

            public WordBoundary(int beginning, int end)
            {
                Beginning = beginning;
                End = end;
            }
        }
    }
}
