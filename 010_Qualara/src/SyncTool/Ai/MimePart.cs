using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Minimal MIME reader for the mail drop connection: enough for headers, nesting and transfer encoding, without pulling
/// a mail library into the import tool. Decoding is byte-faithful, so binary attachments survive the round trip.
/// </summary>
internal sealed class MimePart
{
   private readonly Dictionary<string, string> _headers;

   private MimePart(Dictionary<string, string> headers, byte[] body, List<MimePart> children)
   {
      _headers = headers;
      Body = body;
      Children = children;
   }

   /// <summary>Raw (undecoded) body bytes.</summary>
   public byte[] Body { get; }

   /// <summary>Nested parts when the media type is multipart; empty otherwise.</summary>
   public List<MimePart> Children { get; }

   /// <summary>Media type of the part, for example text/plain, defaulting to text/plain.</summary>
   public string MediaType => (RawHeader("Content-Type") ?? "text/plain").Split(';')[0].Trim().ToLowerInvariant();

   /// <summary>Attachment name from Content-Disposition, else Content-Type name; null for the message body itself.</summary>
   public string FileName => Parameter(RawHeader("Content-Disposition"), "filename") ?? Parameter(RawHeader("Content-Type"), "name");

   /// <summary>Decoded value of a header, null when absent.</summary>
   public string Header(string name)
   {
      string raw = RawHeader(name);
      return raw == null ? null : DecodeWords(raw);
   }

   /// <summary>Parses one MIME message or embedded part: unfolded headers, then multipart children or a leaf body.</summary>
   public static MimePart Parse(byte[] bytes)
   {
      // Latin1 maps every byte to one char and back, so substrings can be turned into the same
      // bytes again and binary parts stay intact.
      string text = Encoding.Latin1.GetString(bytes);
      // The first blank line ends the header block; with none, the whole text is headers and the
      // body is empty.
      Match split = Regex.Match(text, @"\r?\n\r?\n");
      string rawHeaders = split.Success ? text.Substring(0, split.Index) : text;
      string rawBody = split.Success ? text.Substring(split.Index + split.Length) : string.Empty;

      Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      string current = null;
      foreach (string line in Regex.Split(rawHeaders, @"\r?\n"))
      {
         // A line starting with whitespace continues the previous header (folding); a continuation
         // before any header is dropped.
         if (line.Length > 0 && char.IsWhiteSpace(line[0]) && current != null)
         {
            headers[current] += " " + line.Trim();
            continue;
         }
         int colon = line.IndexOf(':');
         // Lines without a colon, or with one at position zero, are not headers and are skipped.
         if (colon <= 0)
         {
            continue;
         }
         current = line.Substring(0, colon).Trim();
         // A repeated header name keeps only its last value.
         headers[current] = line.Substring(colon + 1).Trim();
      }

      List<MimePart> children = new List<MimePart>();
      string type = headers.GetValueOrDefault("Content-Type") ?? "";
      if (type.TrimStart().StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
      {
         string boundary = Parameter(type, "boundary");
         if (boundary != null)
         {
            string delimiter = "--" + boundary;
            // Everything before the first delimiter is the preamble: it is MIME prose, not a part.
            IEnumerable<string> rawParts = rawBody.Split(delimiter).Skip(1).TakeWhile(it => !it.StartsWith("--"));
            foreach (string raw in rawParts)
            {
               // The line break after the delimiter belongs to the delimiter line, not to the
               // child part's headers.
               children.Add(Parse(Encoding.Latin1.GetBytes(Regex.Replace(raw, @"^\r?\n", ""))));
            }
         }
      }

      // Body keeps the raw multipart text even when Children were parsed from it.
      return new MimePart(headers, Encoding.Latin1.GetBytes(rawBody), children);
   }

   /// <summary>Body bytes with the transfer encoding undone.</summary>
   public byte[] DecodedBytes()
   {
      string encoding = (RawHeader("Content-Transfer-Encoding") ?? "").Trim().ToLowerInvariant();
      string text = Encoding.Latin1.GetString(Body);
      switch (encoding)
      {
         case "base64":
            // Line breaks and any other non-alphabet characters are stripped first, since
            // FromBase64String rejects embedded line breaks inside the encoded lines.
            return Convert.FromBase64String(Regex.Replace(text, @"[^A-Za-z0-9+/=]", ""));
         case "quoted-printable":
            return QuotedPrintable(text);
         default:
            // 7bit, 8bit, binary and an absent header all pass the bytes through unchanged.
            return Body;
      }
   }

   /// <summary>Body decoded as text, using the part's own charset.</summary>
   public string DecodedText()
   {
      // An absent or unknown charset falls back to UTF-8.
      return Charset(Parameter(RawHeader("Content-Type"), "charset")).GetString(DecodedBytes());
   }

   private string RawHeader(string name) => _headers.GetValueOrDefault(name);

   private static byte[] QuotedPrintable(string text)
   {
      // Soft line breaks: a trailing = joins the next line back together.
      text = Regex.Replace(text, @"=\r?\n", "");
      List<byte> bytes = new List<byte>(text.Length);
      for (int i = 0; i < text.Length; i++)
      {
         // An = not followed by two hex digits is kept as a literal byte. The bound i + 2 <
         // text.Length needs one character after the pair, so "=41" at the very end stays literal
         // text.
         if (text[i] == '=' && i + 2 < text.Length
             && byte.TryParse(text.AsSpan(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte value))
         {
            bytes.Add(value);
            i += 2;
            continue;
         }
         // Chars come from Latin1, so each is at most 0xFF and the cast keeps the byte.
         bytes.Add((byte)text[i]);
      }

      return bytes.ToArray();
   }

   // RFC 2231 continuations (name*0=...; name*1=...) are not joined: the simple value or the encoded form is read.
   private static string Parameter(string header, string name)
   {
      if (header == null)
      {
         return null;
      }
      // filename*=utf-8''%C3%86ndring.xlsx: RFC 2231 extended value, charset'language'percent-encoded.
      Match extended = Regex.Match(header, $@"(?:^|;)\s*{name}\*=(?<charset>[^']*)'[^']*'(?<value>[^;]+)", RegexOptions.IgnoreCase);
      if (extended.Success)
      {
         // Each %XX becomes the char with that byte value, giving a Latin1 string whose bytes
         // equal the escaped bytes.
         string percentEncoded = Regex.Replace(extended.Groups["value"].Value.Trim().Trim('"'), "%([0-9A-Fa-f]{2})", escape =>
            ((char)Convert.ToByte(escape.Groups[1].Value, 16)).ToString());
         // The percent-decoding yields the charset's own bytes: take them 1:1 from Latin1, not as UTF-8.
         return Charset(extended.Groups["charset"].Value).GetString(Encoding.Latin1.GetBytes(percentEncoded));
      }
      // The name is inserted into the pattern unescaped, so it must hold no regex metacharacters;
      // only literal names such as "filename" and "charset" are passed.
      Match match = Regex.Match(header, $@"(?:^|;)\s*{name}\s*=\s*(?:""(?<value>[^""]*)""|(?<value>[^;\s]+))", RegexOptions.IgnoreCase);
      return match.Success ? DecodeWords(match.Groups["value"].Value) : null;
   }

   // Adjacent encoded-words separated by whitespace belong to one token (RFC 2047 §6.2): Danish "Æ" can arrive
   // split as two separately-encoded chunks, which decoded independently would lose the join.
   private static string DecodeWords(string value)
   {
      // Joining "?= =?" to "?==?" lets the whole sequence decode as one run of adjacent words
      // rather than leaving the spaces between them.
      value = Regex.Replace(value, @"\?=\s+=\?", "?==?");
      return Regex.Replace(value, @"=\?(?<charset>[^?]+)\?(?<kind>[BbQq])\?(?<text>[^?]*)\?=", match =>
      {
         Encoding charset = Charset(match.Groups["charset"].Value);
         string text = match.Groups["text"].Value;
         byte[] bytes = match.Groups["kind"].Value.Equals("B", StringComparison.OrdinalIgnoreCase)
            ? Convert.FromBase64String(text)
            : QuotedPrintable(text.Replace('_', ' '));
         return charset.GetString(bytes);
      });
   }

   private static Encoding Charset(string name)
   {
      if (string.IsNullOrWhiteSpace(name))
      {
         return Encoding.UTF8;
      }
      try
      {
         // Quotes around the charset name are stripped, so "utf-8" in quotes resolves like utf-8.
         return Encoding.GetEncoding(name.Trim().Trim('"'));
      }
      catch (ArgumentException)
      {
         // An unknown charset name falls back to UTF-8 instead of failing the whole part.
         return Encoding.UTF8;
      }
   }
}
