using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One piece of an assistant answer: prose, or a clickable link when Url is set.</summary>
public sealed record AssistantReplyPart(string Text, string? Url);

/// <summary>A help article the assistant cited, offered as a source to show the user.</summary>
public sealed record AssistantReplySource(string Url, string? Title);

/// <summary>
/// A completed assistant answer, with its links and cited articles pulled out.
/// </summary>
public sealed partial class AssistantReply
{
    AssistantReply(IReadOnlyList<AssistantReplyPart> parts, IReadOnlyList<AssistantReplySource> sources)
    {
        Parts = parts;
        Sources = sources;
    }

    public IReadOnlyList<AssistantReplyPart> Parts { get; }
    public IReadOnlyList<AssistantReplySource> Sources { get; }

    /// <summary>Accepts both link forms: [title](url) and a pasted URL.</summary>
    [GeneratedRegex(@"\[(?<title>[^\]\n]+)\]\((?<url>https?://[^\s)]+)\)|(?<bare>https?://[^\s)\]>""]+)")]
    private static partial Regex Link();

    [GeneratedRegex(@"/articles/\d+", RegexOptions.IgnoreCase)]
    private static partial Regex HelpArticle();

    public static AssistantReply Parse(string text)
    {
        var parts = new List<AssistantReplyPart>();
        var sources = new List<AssistantReplySource>();
        var at = 0;

        foreach (Match m in Link().Matches(text))
        {
            // Drops sentence punctuation that the bare-URL pattern swallows at the end.
            var url = (m.Groups["url"].Success ? m.Groups["url"].Value : m.Groups["bare"].Value).TrimEnd('.', ',', ';', ':', '!', '?');
            var title = m.Groups["title"].Success ? m.Groups["title"].Value.Trim() : null;

            // Skips empty prose between adjacent links or at the start.
            if (m.Index > at)
                parts.Add(new AssistantReplyPart(text[at..m.Index], null));

            parts.Add(new AssistantReplyPart(title ?? url, url));
            at = m.Groups["bare"].Success ? m.Groups["bare"].Index + url.Length : m.Index + m.Length;

            // Only help-article URLs become sources. Duplicates are compared ignoring case, and
            // the first citation's title is kept, which is null for a bare URL.
            if (HelpArticle().IsMatch(url) && sources.All(it => !string.Equals(it.Url, url, StringComparison.OrdinalIgnoreCase)))
                sources.Add(new AssistantReplySource(url, title));
        }

        // Empty input yields no parts at all.
        if (at < text.Length)
            parts.Add(new AssistantReplyPart(text[at..], null));

        return new AssistantReply(parts, sources);
    }
}
