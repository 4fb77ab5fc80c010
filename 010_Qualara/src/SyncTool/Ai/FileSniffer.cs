/*
 * Turns a CSV, text or Excel file, chosen by its extension, into a SourceFileInfo holding column
 * names and a capped number of sample rows. For delimited text it first reads up to twelve
 * non-blank lines. It picks the delimiter by how evenly each candidate character recurs across
 * those lines, then judges from the first line whether it is a header. Those guesses configure a
 * CsvFileDataSource. Excel files go straight to an ExcelFileDataSource with a header row assumed.
 * Both sources feed one loop that copies rows into case-insensitive dictionaries keyed by column
 * name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Reads a source file into a <see cref="SourceFileInfo"/>: column headers plus a few sample rows. Reads CSV and
/// Excel files through the existing data source providers, and guesses the CSV delimiter and whether the first
/// line is a header.
/// </summary>
public static class FileSniffer
{
   private const int MaxSampleRows = 15;
   private const int MaxSniffLines = 12;
   /// <summary>
   /// Order matters: on a full tie in DetectDelimiter the earlier candidate is kept, so ';' beats
   /// ','.
   /// </summary>
   private static readonly string[] CandidateDelimiters = { ";", ",", "\t", "|" };

   /// <summary>
   /// Examines the file at <paramref name="path"/>. For CSV/TXT, <paramref name="characterSet"/> may name a specific
   /// encoding (for example "UTF-8" or "Windows-1252").
   /// </summary>
   public static SourceFileInfo Sniff(string path, int maxSampleRows = MaxSampleRows, string characterSet = null)
   {
      if (string.IsNullOrWhiteSpace(path))
      {
         throw new ArgumentException("Path is required.", nameof(path));
      }

      if (!File.Exists(path))
      {
         throw new FileNotFoundException($"Source file not found: {path}", path);
      }

      // Lower-casing lets "DATA.CSV" match the same cases as "data.csv".
      string extension = Path.GetExtension(path).ToLowerInvariant();
      switch (extension)
      {
         case ".csv":
         case ".txt":
         case ".tsv":
            return SniffCsv(path, maxSampleRows, characterSet);
         case ".xlsx":
         case ".xls":
            return SniffExcel(path, maxSampleRows);
         default:
            // Unknown extensions get a result instead of an exception: kind "Unsupported", no
            // delimiter, no columns and no rows.
            return new SourceFileInfo(path, "Unsupported", null, true, Array.Empty<string>(),
               Array.Empty<IReadOnlyDictionary<string, string>>());
      }
   }

   /// <summary>True when the file has an extension this sniffer understands.</summary>
   public static bool IsSupported(string path)
   {
      string extension = Path.GetExtension(path).ToLowerInvariant();
      return extension == ".csv" || extension == ".txt" || extension == ".tsv" || extension == ".xlsx" || extension == ".xls";
   }

   private static SourceFileInfo SniffCsv(string path, int maxSampleRows, string characterSet = null)
   {
      List<string> sample = ReadFirstLines(path, MaxSniffLines);
      string delimiter = DetectDelimiter(sample);
      bool header = GuessHeader(sample, delimiter);

      FileDataSourceOptions options = new FileDataSourceOptions
      {
         FilePath = path,
         Delimiter = delimiter,
         FirstRowIsHeader = header,
         CharacterSet = characterSet
      };

      using CsvFileDataSource source = new CsvFileDataSource(options);
      (IReadOnlyList<string> columns, IReadOnlyList<IReadOnlyDictionary<string, string>> rows) = ReadColumnsAndSample(source, maxSampleRows);
      return new SourceFileInfo(path, "Csv", delimiter, header, columns, rows);
   }

   private static SourceFileInfo SniffExcel(string path, int maxSampleRows)
   {
      FileDataSourceOptions options = new FileDataSourceOptions
      {
         FilePath = path,
         FirstRowIsHeader = true
      };

      using ExcelFileDataSource source = new ExcelFileDataSource(options);
      (IReadOnlyList<string> columns, IReadOnlyList<IReadOnlyDictionary<string, string>> rows) = ReadColumnsAndSample(source, maxSampleRows);
      // Excel results always report a header row and a null delimiter.
      return new SourceFileInfo(path, "Excel", null, true, columns, rows);
   }

   private static (IReadOnlyList<string> Columns, IReadOnlyList<IReadOnlyDictionary<string, string>> SampleRows)
      ReadColumnsAndSample(IFileDataSource source, int maxSampleRows)
   {
      IReadOnlyList<string> columns = source.GetColumns();
      List<IReadOnlyDictionary<string, string>> rows = new List<IReadOnlyDictionary<string, string>>();

      // The loop breaks once the cap is reached, so the rest of the stream is not enumerated.
      foreach (System.Data.IDataRecord record in source.StreamRows(default))
      {
         Dictionary<string, string> row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
         for (int i = 0; i < columns.Count; i++)
         {
            // Null marks a database null cell. Column names that differ only by case collide in
            // this dictionary, and the later column's value wins.
            row[columns[i]] = record.IsDBNull(i) ? null : record.GetString(i);
         }

         rows.Add(row);
         // The check runs after the add, so a cap of zero or less still yields one row when the
         // file has any.
         if (rows.Count >= maxSampleRows)
         {
            break;
         }
      }

      return (columns, rows);
   }

   private static List<string> ReadFirstLines(string path, int maxLines)
   {
      List<string> lines = new List<string>(maxLines);
      using (StreamReader reader = new StreamReader(path, detectEncodingFromByteOrderMarks: true))
      {
         string line;
         while (lines.Count < maxLines && (line = reader.ReadLine()) != null)
         {
            // Blank lines are dropped, so they do not use up the twelve-line budget or distort
            // delimiter counts.
            if (!string.IsNullOrWhiteSpace(line))
            {
               lines.Add(line);
            }
         }
      }

      return lines;
   }

   /// <summary>Picks the candidate delimiter with the most consistent, non-zero per-line count.</summary>
   private static string DetectDelimiter(IReadOnlyList<string> lines)
   {
      if (lines.Count == 0)
      {
         return ",";
      }

      string best = ",";
      int bestConsistent = -1;
      int bestCount = 0;
      foreach (string candidate in CandidateDelimiters)
      {
         char ch = candidate[0];
         // The first line sets the expected count; a candidate absent from it is never chosen. If
         // no candidate appears there, "," is returned.
         int firstCount = CountChar(lines[0], ch);
         if (firstCount == 0)
         {
            continue;
         }

         // Consistency counts the lines, including the first, whose count matches. For "a;b;c" and
         // "1;2;3", ';' scores 2 with count 2, while ',' is skipped.
         int consistent = lines.Count(line => CountChar(line, ch) == firstCount);
         // The most matching lines wins; on equal consistency the larger per-line count wins.
         if (consistent > bestConsistent || (consistent == bestConsistent && firstCount > bestCount))
         {
            best = candidate;
            bestConsistent = consistent;
            bestCount = firstCount;
         }
      }

      return best;
   }

   private static int CountChar(string line, char ch)
   {
      int count = 0;
      foreach (char c in line)
      {
         if (c == ch)
         {
            count++;
         }
      }

      return count;
   }

   /// <summary>A header row is assumed unless a cell of the first row looks numeric.</summary>
   private static bool GuessHeader(IReadOnlyList<string> lines, string delimiter)
   {
      if (lines.Count == 0)
      {
         return true;
      }

      string[] first = lines[0].Split(delimiter);
      if (first.Any(LooksNumeric))
      {
         return false;
      }

      if (lines.Count == 1)
      {
         return true;
      }

      string[] second = lines[1].Split(delimiter);
      return second.Any(LooksNumeric) || true;
   }

   private static bool LooksNumeric(string cell)
   {
      // Whitespace and surrounding quotes are stripped first, so a cell like " \"42\" " counts as
      // numeric and makes GuessHeader return false.
      string trimmed = cell.Trim().Trim('"');
      return trimmed.Length > 0 && double.TryParse(trimmed, NumberStyles.Any, CultureInfo.InvariantCulture, out _);
   }
}
