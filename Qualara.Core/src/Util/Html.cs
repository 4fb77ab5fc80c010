/*
 * Holds two HTML helpers. ConvertToPlainText parses markup with HtmlAgilityPack and walks the node
 * tree recursively, with ConvertTo dispatching on node type and ConvertContentTo looping over
 * children, all writing into one shared StringWriter. IsHtml5ByDoctype instead uses two regexes to
 * find the first tag outside comments and tests whether it is an HTML5 doctype.
 */
using HtmlAgilityPack;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Qualara.Core.Util
{
    public static class Html
    {
        /// <summary>
        /// Converts html document to plain text, including numbers, lists and bullets
        /// </summary>
        public static string ConvertToPlainText(string sourceHtml)
        {
            // Null comes back as null and empty as empty, without parsing.
            if (string.IsNullOrEmpty(sourceHtml))
            {
                return sourceHtml;
            }

            HtmlDocument htmlDoc = new();
            htmlDoc.LoadHtml(sourceHtml);

            using StringWriter sw = new();
            ConvertTo(htmlDoc.DocumentNode, sw);
            sw.Flush();
            return sw.ToString();
        }

        private static void ConvertContentTo(HtmlNode node, TextWriter outText)
        {
            foreach (HtmlNode subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }

        private static void ConvertTo(HtmlNode node, TextWriter outText)
        {
            // Node types other than document, text and element, such as comments, produce no
            // output.
            switch (node.NodeType)
            {
                case HtmlNodeType.Document:
                    ConvertContentTo(node, outText);
                    break;
                case HtmlNodeType.Text:
                    // script and style must not be output
                    string parentName = node.ParentNode.Name;
                    if (parentName == "script" || parentName == "style")
                    {
                        break;
                    }

                    // get text
                    string html = ((HtmlTextNode)node).Text;

                    // is it in fact a special closing node output as text?
                    if (HtmlNode.IsOverlappedClosingElement(html))
                    {
                        break;
                    }

                    // check the text is meaningful and not a bunch of empty whitespaces
                    if (html.Trim().Length > 0)
                    {
                        // Writes the text with its own whitespace kept and its entities decoded,
                        // so <p>Hi &amp; bye</p> yields \r\nHi & bye; whitespace-only nodes are
                        // skipped, so <b>a</b> <i>b</i> yields ab.
                        outText.Write(HtmlEntity.DeEntitize(html));
                    }

                    break;
                case HtmlNodeType.Element:
                    switch (node.Name)
                    {
                        // The CRLF goes before the element's children and nothing follows them, so
                        // <p>a</p><p>b</p> gives \r\na\r\nb.
                        case "p":
                            // treat paragraphs as crlf
                            outText.Write("\r\n");
                            break;
                        case "br":
                            outText.Write("\r\n");
                            break;
                    }

                    // Children of every element are visited, including script and style, whose
                    // text is then filtered out in the text case.
                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);
                    }
                    break;
            }
        }


        private static readonly Regex _htmlTagRegex = new("<[^>]+>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Singleline lets . cross line breaks, and the lazy .*? stops at the first --&gt;, so each
        /// comment, even a multi-line one, is removed on its own.
        /// </summary>
        private static readonly Regex _htmlCommentRegex = new("<!--.*?-->", RegexOptions.Singleline);

        public static bool IsHtml5ByDoctype(string content)
        {
            const string doctypePrefix = "<!doctype html";
            const StringComparison comparison = StringComparison.InvariantCultureIgnoreCase;

            // Null, empty or whitespace-only content is never treated as HTML5.
            if (string.IsNullOrWhiteSpace(content))
            {
                return false;
            }

            // Comments are removed first, so a comment placed before the doctype is not taken as
            // the first tag.
            string contentWithoutHtmlComments = _htmlCommentRegex.Replace(content, "");
            Match htmlTagRegexMatch = _htmlTagRegex.Match(contentWithoutHtmlComments);

            if (!htmlTagRegexMatch.Success)
            {
                return false;
            }

            // Line breaks are removed and tabs become spaces before the case-insensitive prefix
            // test, so <!-- x -->\r\n<!DOCTYPE\thtml> is accepted while <html> is not.
            string firstNonCommentedTag = htmlTagRegexMatch.Value
                .Trim()
                .Replace("\r", "")
                .Replace("\n", "")
                .Replace("\t", " ")
                .Trim();
            return firstNonCommentedTag.StartsWith(doctypePrefix, comparison);
        }
    }
}
