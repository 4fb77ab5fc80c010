using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Writes an extract with ';' as separator - not a translated list separator - CRLF
/// line endings, a UTF-8 byte order mark, and a header line. Quoting follows RFC 4180:
/// a field containing the delimiter, a quote or a line break is wrapped in quotes with
/// embedded quotes doubled; everything else, including the empty string, is written bare.
/// </summary>
public sealed class CsvExtractWriter : IDisposable
{
    public const char Delimiter = ';';
    private readonly StreamWriter _writer;

    public CsvExtractWriter(string path, IReadOnlyList<string> columns)
    {
        // UTF8Encoding(true) emits the BOM; 64 KiB write buffer.
        _writer = new StreamWriter(path, append: false, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true), bufferSize: 1 << 16);
        // The header is written at once, so every file has a first line even when no rows follow.
        WriteRow(columns);
    }

    public void WriteRow(IReadOnlyList<string> values)
    {
        // Values are written in the order given; the count is not checked against the header.
        for (int index = 0; index < values.Count; index++)
        {
            if (index > 0) _writer.Write(Delimiter);
            _writer.Write(Escape(values[index]));
        }
        _writer.Write("\r\n");
    }

    public static string Escape(string value)
    {
        // Only these four characters trigger quoting: a value of "a;b" becomes "\"a;b\"", while
        // leading spaces stay bare.
        if (value.IndexOfAny(new[] { Delimiter, '"', '\r', '\n' }) >= 0)
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        return value;
    }

    public void Dispose() => _writer.Dispose();
}
