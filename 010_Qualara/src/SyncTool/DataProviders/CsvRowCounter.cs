using System;
using System.IO;

namespace Qualara.SyncTool.DataProviders
{
    /// <summary>
    /// Fast data-row count for a CSV file: a byte scan counting records while tracking
    /// double-quote parity (RFC 4180-style embedded line breaks inside quoted fields),
    /// without splitting fields. Returns -1 when the file cannot be read.
    /// The header row, when declared, is not counted as data.
    /// </summary>
    public static class CsvRowCounter
    {
        private const byte Quote = (byte)'"';
        private const byte NewLine = (byte)'\n';
        private const byte CarriageReturn = (byte)'\r';

        // returns -1 when the file cannot be read
        public static int Count(string path, bool firstRowIsHeader)
        {
            try
            {
                using var stream = new FileStream(
                    path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, bufferSize: 64 * 1024,
                    options: FileOptions.SequentialScan);
                return Count(stream, firstRowIsHeader);
            }
            catch
            {
                return -1;
            }
        }

        public static int Count(Stream stream, bool firstRowIsHeader)
        {
            var buffer = new byte[64 * 1024];
            long records = 0;
            var inQuotes = false;
            // Blank lines, including bare CRLF pairs, are not counted as records.
            var recordDirty = false; // record has content beyond a bare line break
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (var i = 0; i < read; i++)
                {
                    var b = buffer[i];
                    if (b == Quote)
                    {
                        // A doubled quote toggles twice, so escaped quotes inside a field keep the
                        // parity right.
                        inQuotes = !inQuotes;
                        recordDirty = true;
                        continue;
                    }
                    if (b == NewLine && !inQuotes)
                    {
                        if (recordDirty) records++;
                        recordDirty = false;
                        continue;
                    }
                    if (b != CarriageReturn && b != NewLine) recordDirty = true;
                }
            }
            // A final record without a trailing line break still counts.
            if (recordDirty) records++; // file without a trailing line break
            if (firstRowIsHeader && records > 0) records--;
            // Counting is done in a long and clamped, so huge files report int.MaxValue instead of
            // overflowing.
            return (int)Math.Min(records, int.MaxValue);
        }
    }
}
