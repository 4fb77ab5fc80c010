using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// The AI's *estimated*, source-specific rules — what it has learned about each place we read data from
/// (Business Central, JMA, …) — and how it writes those back. Two layers, merged on read:
/// the rules we ship with the tool (embedded markdown), and the notes it has added in a local folder
/// (<c>%LocalAppData%\SyncTool\ai-knowledge</c>). The rules are deliberately *estimates*: the AI is
/// told to verify them with the source tools before trusting them, and to say so when it has to guess.
/// </summary>
public sealed class SourceKnowledge
{
    private const string ResourcePrefix = "Qualara.SyncTool.Ai.SourceDb.Knowledge.";
    private const int MaxNoteLength = 2000;

    // Topic names: lower-case words like "bc" or "jma". They become file names, so nothing else is allowed.
    private static readonly Regex TopicPattern = new(@"^[a-z0-9_-]{1,40}$", RegexOptions.Compiled);

    private readonly string _folder;

    public SourceKnowledge(string folder) { _folder = folder; }

    /// <summary>The local folder the notes are kept in, under the user's local application data.</summary>
    public static string DefaultFolder => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyncTool", "ai-knowledge");

    public KnowledgeTopics Topics()
    {
        // A local file name that fails the topic pattern is still listed, but Read rejects it.
        var local = Directory.Exists(_folder)
            ? Directory.GetFiles(_folder, "*.md").Select(Path.GetFileNameWithoutExtension).OfType<string>()
            : [];
        // Shipped and local names are merged ignoring case, so a topic present in both is listed
        // once.
        return new KnowledgeTopics(Shipped().Keys.Union(local, StringComparer.OrdinalIgnoreCase)
            .OrderBy(it => it).ToList());
    }

    public KnowledgeText Read(string topic)
    {
        // Normalising first means "BC " and "bc" reach the same shipped entry and the same notes
        // file.
        topic = CheckTopic(topic);
        var shipped = Shipped().GetValueOrDefault(topic);
        var local = LocalPath(topic);
        var notes = File.Exists(local) ? File.ReadAllText(local) : null;
        // Missing on both sides is not an error: the caller gets a message listing the known
        // topics instead of an exception.
        return shipped is null && notes is null
            ? new KnowledgeText(topic, null, null, $"Nothing known about '{topic}' yet. Topics: {string.Join(", ", Topics().Names)}")
            : new KnowledgeText(topic, shipped, notes, null);
    }

    /// <summary>
    /// The only thing that is ever written: an append to the notes file, stamped and dated. The shipped
    /// knowledge can't be edited through this — it ships with the tool, and changes only by a new release.
    /// </summary>
    public KnowledgeNoteResult Note(string topic, string note)
    {
        topic = CheckTopic(topic);
        // Line breaks become spaces so each note stays one "- date: text" list item; the limits
        // apply after trimming.
        var text = note.Trim().ReplaceLineEndings(" ");
        if (text.Length == 0) throw new ArgumentException("The note is empty.");
        if (text.Length > MaxNoteLength) throw new ArgumentException($"Keep a note under {MaxNoteLength} characters — one rule or fact per note.");

        Directory.CreateDirectory(_folder);
        var path = LocalPath(topic);
        // The heading is written only when the file is new, so later notes only append; both
        // writes use UTF-8 without a byte order mark.
        if (!File.Exists(path)) File.WriteAllText(path, $"# {topic} — noter fra konverteringer\r\n\r\n", new UTF8Encoding(false));
        // The date is local time, not UTC.
        File.AppendAllText(path, $"- {DateTime.Now:yyyy-MM-dd}: {text}\r\n", new UTF8Encoding(false));
        return new KnowledgeNoteResult(topic, path);
    }

    private string LocalPath(string topic) => Path.Combine(_folder, topic + ".md");

    // The bar that keeps anything away from path traversal: only a lower-case name that can be a file name.
    private static string CheckTopic(string topic)
    {
        // Leading or trailing spaces and capitals are accepted and folded, so "  JMA" becomes
        // "jma".
        var name = topic.Trim().ToLowerInvariant();
        return TopicPattern.IsMatch(name)
            ? name
            : throw new ArgumentException("A topic is a short lower-case name like 'bc' or 'jma' (letters, digits, '-', '_').");
    }

    /// <summary>The knowledge we ship with the tool, one entry per embedded <c>.md</c> resource: <c>Knowledge/bc.md</c> → <c>bc</c>.</summary>
    private static Dictionary<string, string> Shipped()
    {
        // Resources are read again on every call, nothing is cached.
        var assembly = typeof(SourceKnowledge).Assembly;
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var name in assembly.GetManifestResourceNames()
                     .Where(it => it.StartsWith(ResourcePrefix, StringComparison.Ordinal)
                                  && it.EndsWith(".md", StringComparison.Ordinal)))
        {
            using var stream = assembly.GetManifestResourceStream(name);
            if (stream is null) continue;
            using var reader = new StreamReader(stream, Encoding.UTF8);
            // Prefix and ".md" are cut off, so "…Knowledge.bc.md" gives "bc"; a name with further
            // dots keeps them.
            result[name[ResourcePrefix.Length..^".md".Length]] = reader.ReadToEnd();
        }
        return result;
    }
}

/// <summary>What we know about, across both kinds of knowledge.</summary>
public sealed record KnowledgeTopics(IReadOnlyList<string> Names);

/// <summary>One topic, whichever of its sources there is — shipped with the tool, noted locally, or both.</summary>
public sealed record KnowledgeText(string Topic, string? Shipped, string? Notes, string? Note);

public sealed record KnowledgeNoteResult(string Topic, string File);
