/*
 * Turns an import plan into a standalone Danish-language document, either Markdown or HTML. The
 * three records carry the data: a model holds metadata and ordered steps, and each step holds its
 * file settings, parameters and field mappings. Both render methods walk the steps twice, first
 * for a numbered summary of the import order and then for one section per step with a mapping
 * table. Small helpers skip blank metadata and escape text for the target format. Nothing is
 * shared between calls, since each builds its own StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Qualara.SyncTool.Ai
{
    /// <summary>One step in the planned import, flattened for the doc.</summary>
    public sealed record DocStep(
        int Index,
        string Action,
        string File,                 // display path, or "" for system steps
        string FileType,             // friendly type name
        string Delimiter,            // "" when not applicable
        string Encoding,
        bool FirstRowIsHeader,
        IReadOnlyList<KeyValuePair<string, string>> Parameters,
        IReadOnlyList<DocMapping> Mappings);

    /// <summary>
    /// One row of a step's mapping table. Only DestinationLabel, SourceColumn and Notes are
    /// rendered, and a null SourceColumn or Notes becomes an empty cell.
    /// </summary>
    public sealed record DocMapping(string DestinationLabel, string DestinationColumn, string SourceColumn, string Notes);

    /// <summary>The full human-readable model for a converted preconfiguration.</summary>
    public sealed record DocModel(
        string Tenant,
        string OrganizationalUnit,
        string Definition,           // definition name, or a path/label when unsaved
        string Generated,            // timestamp
        IReadOnlyList<DocStep> Steps);

    /// <summary>
    /// Renders a <see cref="DocModel"/> as a self-contained Markdown or HTML document so the user can
    /// review exactly what got imported, for which tenant/OU. Pure string building; the caller
    /// writes the string where it needs it.
    /// </summary>
    public static class SetupDocumenter
    {
        /// <summary>
        /// Writes the metadata lines, then a summary list of the steps, then a section per step
        /// ending in a pipe table or a "no mappings" note. Steps, Parameters and Mappings must be
        /// non-null because their Count and enumeration are used directly.
        /// </summary>
        public static string ToMarkdown(DocModel m)
        {
            var sb = new StringBuilder();
            sb.AppendLine("# Konverteringsdokumentation").AppendLine();
            AppendMetaLine(sb, "Tenant", m.Tenant);
            AppendMetaLine(sb, "Organisatorisk enhed", m.OrganizationalUnit);
            AppendMetaLine(sb, "Definition", m.Definition);
            AppendMetaLine(sb, "Genereret", m.Generated);
            sb.AppendLine();

            sb.AppendLine("## Importrækkefølge").AppendLine();
            // The list numbers come from s.Index rather than list position, so the summary and the
            // section headings below use the same numbers.
            foreach (var s in m.Steps)
            {
                // A step with a null or empty File is a system step and shows only its action in
                // bold.
                sb.AppendLine($"{s.Index}. **{s.Action}**{(string.IsNullOrEmpty(s.File) ? "" : " — `" + s.File + "`")}");
            }
            sb.AppendLine();

            foreach (var s in m.Steps)
            {
                sb.AppendLine($"## {s.Index}. {s.Action}").AppendLine();
                if (!string.IsNullOrEmpty(s.File))
                {
                    sb.AppendLine($"- **Fil:** `{s.File}`");
                }
                sb.AppendLine($"- **Filtype:** {s.FileType}");
                if (!string.IsNullOrEmpty(s.Delimiter))
                {
                    sb.AppendLine($"- **Separator:** `{s.Delimiter}`");
                }
                sb.AppendLine($"- **Tegnsæt:** {s.Encoding}");
                sb.AppendLine($"- **Første række er overskrift:** {(s.FirstRowIsHeader ? "ja" : "nej")}");
                // The "Parametre" heading is written only when there is at least one parameter, so
                // an empty list leaves no dangling heading.
                if (s.Parameters.Count > 0)
                {
                    sb.AppendLine("- **Parametre:**");
                    foreach (var p in s.Parameters)
                    {
                        // The four-space indent nests each parameter under the "Parametre" bullet.
                        sb.AppendLine($"    - {p.Key}: `{p.Value}`");
                    }
                }
                sb.AppendLine();

                // The note line already ends with its own blank line, so continue skips both the
                // table and the blank line after it.
                if (s.Mappings.Count == 0)
                {
                    sb.AppendLine("_Ingen felttilknytninger._").AppendLine();
                    continue;
                }
                // A header row followed by the dashed separator row is what makes Markdown
                // renderers treat the following lines as a table.
                sb.AppendLine("| Destination | Kilde | Note |");
                sb.AppendLine("|---|---|---|");
                foreach (var mp in s.Mappings)
                {
                    // MdCell keeps cell text from breaking the row. For example, a label "a|b"
                    // with a newline and then "c" becomes "a\|b c".
                    sb.AppendLine($"| {MdCell(mp.DestinationLabel)} | {MdCell(mp.SourceColumn ?? "")} | {MdCell(mp.Notes ?? "")} |");
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same structure as ToHtml's Markdown counterpart, but the CSS is embedded so the file
        /// opens correctly on its own. Every model value passes through Enc before it is placed in
        /// markup.
        /// </summary>
        public static string ToHtml(DocModel m)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html><html lang=\"da\"><head><meta charset=\"utf-8\">");
            sb.AppendLine("<title>Konverteringsdokumentation</title>");
            sb.AppendLine("<style>");
            sb.AppendLine("body{font-family:Segoe UI,Arial,sans-serif;color:#222;max-width:980px;margin:24px auto;padding:0 16px;line-height:1.45}");
            sb.AppendLine("h1{font-size:1.7em;margin:0 0 .2em} h2{font-size:1.2em;margin:1.6em 0 .4em;border-bottom:1px solid #e3e3e3;padding-bottom:.2em}");
            sb.AppendLine(".meta{color:#555;font-size:.92em;margin:.1em 0} .meta b{color:#222}");
            sb.AppendLine("ol.plan{margin:.4em 0 1.2em} ol.plan li{margin:.15em 0}");
            sb.AppendLine("ul.props{list-style:none;padding:0;margin:.3em 0} ul.props li{margin:.1em 0}");
            sb.AppendLine("table{border-collapse:collapse;width:100%;margin:.4em 0 1em;font-size:.92em}");
            sb.AppendLine("th,td{border:1px solid #ddd;padding:5px 8px;text-align:left;vertical-align:top}");
            sb.AppendLine("th{background:#f5f6f8} code{background:#f2f3f5;padding:1px 4px;border-radius:3px}");
            sb.AppendLine(".note{color:#666}");
            sb.AppendLine("</style></head><body>");
            sb.AppendLine("<h1>Konverteringsdokumentation</h1>");
            AppendHtmlMeta(sb, "Tenant", m.Tenant);
            AppendHtmlMeta(sb, "Organisatorisk enhed", m.OrganizationalUnit);
            AppendHtmlMeta(sb, "Definition", m.Definition);
            AppendHtmlMeta(sb, "Genereret", m.Generated);

            // This ol numbers its items by position, while the h2 headings below use s.Index. The
            // two agree only when the indexes run 1, 2, 3 in order.
            sb.AppendLine("<h2>Importrækkefølge</h2><ol class=\"plan\">");
            foreach (var s in m.Steps)
            {
                sb.AppendLine($"<li><b>{Enc(s.Action)}</b>{(string.IsNullOrEmpty(s.File) ? "" : " — <code>" + Enc(s.File) + "</code>")}</li>");
            }
            sb.AppendLine("</ol>");

            foreach (var s in m.Steps)
            {
                sb.AppendLine($"<h2>{s.Index}. {Enc(s.Action)}</h2>");
                sb.AppendLine("<ul class=\"props\">");
                if (!string.IsNullOrEmpty(s.File))
                {
                    sb.AppendLine($"<li><b>Fil:</b> <code>{Enc(s.File)}</code></li>");
                }
                sb.AppendLine($"<li><b>Filtype:</b> {Enc(s.FileType)}</li>");
                if (!string.IsNullOrEmpty(s.Delimiter))
                {
                    sb.AppendLine($"<li><b>Separator:</b> <code>{Enc(s.Delimiter)}</code></li>");
                }
                sb.AppendLine($"<li><b>Tegnsæt:</b> {Enc(s.Encoding)}</li>");
                sb.AppendLine($"<li><b>Første række er overskrift:</b> {(s.FirstRowIsHeader ? "ja" : "nej")}</li>");
                // Unlike the Markdown output, parameters appear as flat items in the same list
                // with no heading, so an empty list adds nothing.
                foreach (var p in s.Parameters)
                {
                    sb.AppendLine($"<li><b>{Enc(p.Key)}:</b> <code>{Enc(p.Value)}</code></li>");
                }
                sb.AppendLine("</ul>");

                if (s.Mappings.Count == 0)
                {
                    sb.AppendLine("<p class=\"note\"><em>Ingen felttilknytninger.</em></p>");
                    continue;
                }
                sb.AppendLine("<table><thead><tr><th>Destination</th><th>Kilde</th><th>Note</th></tr></thead><tbody>");
                foreach (var mp in s.Mappings)
                {
                    sb.AppendLine($"<tr><td>{Enc(mp.DestinationLabel)}</td><td>{Enc(mp.SourceColumn ?? "")}</td><td class=\"note\">{Enc(mp.Notes ?? "")}</td></tr>");
                }
                sb.AppendLine("</tbody></table>");
            }
            sb.AppendLine("</body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// Null or whitespace-only values are left out entirely. The two trailing spaces force a
        /// Markdown hard line break so that consecutive metadata lines stay on separate lines.
        /// </summary>
        private static void AppendMetaLine(StringBuilder sb, string label, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                sb.AppendLine($"**{label}:** {value}  ");
            }
        }

        /// <summary>
        /// The HTML counterpart of AppendMetaLine. It also skips blank values, and it encodes the
        /// label as well as the value.
        /// </summary>
        private static void AppendHtmlMeta(StringBuilder sb, string label, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                sb.AppendLine($"<p class=\"meta\"><b>{Enc(label)}:</b> {Enc(value)}</p>");
            }
        }

        /// <summary>
        /// A null value becomes an empty string. WebUtility.HtmlEncode then escapes characters such
        /// as &lt;, &gt; and &amp;, so model text shows as literal text inside elements.
        /// </summary>
        private static string Enc(string s)
        {
            return WebUtility.HtmlEncode(s ?? "");
        }

        /// <summary>
        /// Pipes are backslash-escaped and carriage returns and line feeds become spaces, because
        /// an unescaped pipe would split the cell and a line break would end the table row.
        /// </summary>
        private static string MdCell(string s)
        {
            return (s ?? "").Replace("|", "\\|").Replace("\r", " ").Replace("\n", " ");
        }
    }
}
