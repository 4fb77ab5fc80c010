using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Actions.SplitCsvAction;

/// <summary>
/// Splits a big CSV file into several smaller CSV files, each with (at most) a given number of
/// lines, without changing the format (separator, header, quoting, line endings, encoding),
/// so every part can be imported on its own.
/// </summary>
public static class CsvSplitter
{
    /// <summary>
    /// Work is done on raw bytes, not decoded text, which holds for UTF-8 and single-byte encodings
    /// since quote, LF and CR never appear inside multi-byte sequences; UTF-16 is rejected in
    /// ReadBom for this reason.
    /// </summary>
    private const byte Quote = (byte)'"';
    private const byte NewLine = (byte)'\n';
    private const byte CarriageReturn = (byte)'\r';
    private static readonly byte[] Utf8Bom = { 0xEF, 0xBB, 0xBF };

    /// <summary>
    /// Splits <paramref name="sourceFile"/> into parts of at most <paramref name="rowsPerFile"/>
    /// lines, starting new parts only at line breaks that are not inside a quoted field
    /// (a multi-line string stays together). If <paramref name="firstRowIsHeader"/> is set,
    /// the header is repeated at the start of every part. Existing parts of a previous run
    /// (the source file name suffixed with "_" and a number) are deleted first.
    /// Returns the paths of the created parts.
    /// </summary>
    public static List<string> Split(string sourceFile, string destinationFolder, int rowsPerFile, bool firstRowIsHeader, CancellationToken cancellationToken = default)
    {
        // A value below 1 would make the part count divide by zero and no part could ever be
        // closed.
        if (rowsPerFile < 1)
            throw new ArgumentOutOfRangeException(nameof(rowsPerFile), rowsPerFile, "Rows per file must be at least 1.");

        Directory.CreateDirectory(destinationFolder);

        var baseName = Path.GetFileNameWithoutExtension(sourceFile);
        var extension = Path.GetExtension(sourceFile);
        // Old parts are removed before writing so a run producing fewer parts doesn't leave stale
        // higher-numbered files behind.
        DeleteEarlierParts(destinationFolder, baseName, extension);

        var totalRows = CsvRowCounter.Count(sourceFile, firstRowIsHeader);
        // Ceiling division: 120001 rows at 50000 per file gives 3 parts. At least 1 keeps the
        // padding width defined for an empty file.
        var totalParts = Math.Max(1, (totalRows + rowsPerFile - 1) / rowsPerFile);
        // At least four digits so names sort in order; e.g. 12345 parts gives five digits.
        // DeleteEarlierParts matches four or more digits for the same reason.
        var paddingDigits = Math.Max(4, totalParts.ToString().Length);

        using var source = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read, 64 * 1024, FileOptions.SequentialScan);
        var bom = ReadBom(source);
        var parts = new List<string>();
        byte[] headerRecord = null;
        FileStream destination = null;
        var rowsInCurrentPart = 0;

        try
        {
            foreach (var record in ReadRecords(source, cancellationToken))
            {
                // The first non-empty record is the header; it is kept instead of written so every
                // part can start with it.
                if (firstRowIsHeader && headerRecord == null)
                {
                    // A header at end of file without a line break would otherwise run into the
                    // first data row of each part.
                    headerRecord = EndWithNewLine(record);
                    continue;
                }

                // Parts are opened lazily, so a file with only a header produces no parts and an
                // empty list is returned.
                if (destination == null)
                {
                    // Part names are the source name plus "_" and a zero-padded 1-based number,
                    // e.g. data_0001.csv.
                    var partPath = Path.Combine(destinationFolder, baseName + "_" + (parts.Count + 1).ToString().PadLeft(paddingDigits, '0') + extension);
                    destination = new FileStream(partPath, FileMode.Create, FileAccess.Write, FileShare.None, 64 * 1024);
                    // The BOM is written to every part (empty if the source had none) so each part
                    // decodes like the source.
                    destination.Write(bom);
                    if (headerRecord != null)
                        destination.Write(headerRecord);
                    parts.Add(partPath);
                }

                destination.Write(record);
                rowsInCurrentPart++;
                if (rowsInCurrentPart >= rowsPerFile)
                {
                    destination.Dispose();
                    destination = null;
                    rowsInCurrentPart = 0;
                }
            }
        }
        finally
        {
            // Closes a part left open when the loop ends early, through cancellation or an
            // exception.
            destination?.Dispose();
        }

        return parts;
    }

    private static void DeleteEarlierParts(string destinationFolder, string baseName, string extension)
    {
        // Case-insensitive to match how file names usually compare on Windows; only names with
        // four or more digits count as parts.
        var partName = new Regex($"^{Regex.Escape(baseName)}_\\d{{4,}}{Regex.Escape(extension)}$", RegexOptions.IgnoreCase);
        // ToList takes a snapshot before deleting so enumeration isn't changed underneath.
        foreach (var file in Directory.EnumerateFiles(destinationFolder).Where(it => partName.IsMatch(Path.GetFileName(it))).ToList())
            File.Delete(file);
    }

    /// <summary>
    /// Reads a UTF-8 byte order mark (kept with every part) and positions the stream behind it.
    /// </summary>
    private static byte[] ReadBom(Stream source)
    {
        var buffer = new byte[3];
        var read = source.Read(buffer, 0, 3);
        if (read >= 2 && ((buffer[0] == 0xFF && buffer[1] == 0xFE) || (buffer[0] == 0xFE && buffer[1] == 0xFF)))
            throw new NotSupportedException("UTF-16 files can't be split. Save the file as UTF-8 or ANSI first.");

        if (read == 3 && buffer.AsSpan().SequenceEqual(Utf8Bom))
            return Utf8Bom;

        // Without a UTF-8 BOM the first bytes are data, so reading restarts at 0.
        source.Position = 0;
        return Array.Empty<byte>();
    }

    /// <summary>
    /// Reads the file in chunks and yields its records: a record is a line (ending with LF or CRLF)
    /// that is not inside a quoted field. The line endings are kept as they are; empty lines are dropped.
    /// </summary>
    private static IEnumerable<byte[]> ReadRecords(Stream source, CancellationToken cancellationToken)
    {
        var buffer = new byte[64 * 1024];
        using var record = new MemoryStream();
        // quoteParityInRecord is true while inside a quoted field; an escaped quote "" flips it
        // twice and leaves it unchanged. newRecordSeen is true once the current line holds any
        // byte other than CR or LF.
        bool quoteParityInRecord = false, newRecordSeen = false;
        while (true)
        {
            var bytesRead = source.Read(buffer, 0, buffer.Length);
            if (bytesRead <= 0)
                break;
            cancellationToken.ThrowIfCancellationRequested();

            var blockStart = 0;
            for (var pos = 0; pos < bytesRead; pos++)
            {
                var c = buffer[pos];
                if (c == Quote)
                {
                    quoteParityInRecord = !quoteParityInRecord;
                    newRecordSeen = true;
                    continue;
                }

                switch (c)
                {
                    // LF inside quotes and every CR are not record ends; their bytes stay in the
                    // buffer and are written with the rest of the record.
                    case NewLine when quoteParityInRecord:
                    case CarriageReturn:
                        continue;
                    case NewLine:
                        record.Write(buffer, blockStart, pos + 1 - blockStart);
                        blockStart = pos + 1;
                        // Lines holding only CR/LF are dropped; their bytes are discarded with
                        // SetLength.
                        if (newRecordSeen)
                        {
                            yield return record.ToArray();
                        }
                        record.SetLength(0);
                        newRecordSeen = false;
                        break;
                    default:
                        newRecordSeen = true;
                        break;
                }
            }

            // The rest of the chunk carries over because a record can span two 64 KB reads.
            record.Write(buffer, blockStart, bytesRead - blockStart);
        }

        // Yields the last record when the file doesn't end with a line break.
        if (newRecordSeen)
            yield return record.ToArray();
    }

    private static byte[] EndWithNewLine(byte[] record)
    {
        return record.Length > 0 && record[record.Length - 1] == NewLine
            ? record
            : record.Concat(new[] { CarriageReturn, NewLine }).ToArray();
    }
}
