using System.Net;

namespace Qualara.SyncTool.Common
{
    /// <summary>Notes are stored as the HTML of the server's rich-text editor (TinyMCE).</summary>
    public static class TinyMceHtml
    {
        /// <summary>Each line of the text becomes an encoded paragraph; null or blank stays as it is.</summary>
        public static string FromPlainText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            var lines = text.Replace("\r\n", "\n").Split('\n');
            return string.Concat(lines.Select(line => "<p>" + (line.Length == 0 ? "&nbsp;" : WebUtility.HtmlEncode(line)) + "</p>"));
        }
    }
}
