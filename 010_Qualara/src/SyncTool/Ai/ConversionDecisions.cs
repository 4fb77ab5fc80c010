namespace Qualara.SyncTool.Ai;

using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The conversion's decision log. A bullet opens a point with <c>[ÅBENT]</c>, optionally carrying
/// a number (<c>#N</c>) and a priority (<c>prio A</c>). Later notes close points by number or by
/// quoting their text.
/// </summary>
public static class ConversionDecisions
{
    public const string Marker = "ÅBENT";

    private static readonly Regex Bullet = new(@"^(\s*)[-*]\s+(.*)$", RegexOptions.Compiled);
    private static readonly Regex OpenMarker = new($@"\[{Marker}(?<inner>[^\]]*)\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private static readonly Regex NumberIn = new(@"#(\d+)", RegexOptions.Compiled);
    private static readonly Regex PriorityIn = new(@"\bprio\s*(A|B|C|QUALARA)\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private static readonly Regex Lead = new(@"^\*\*([^*]+)\*\*", RegexOptions.Compiled);
    private static readonly Regex NoteDate = new(@"^\*\*[^*]+\*\*\s*\((\d{2}-\d{2}-\d{4})\)", RegexOptions.Compiled);
    /// The numbers a note closes: "lukker #3", "afløser #4 og #5".
    private static readonly Regex ClosesNumbers = new(@"\b(?:lukker|lukket|afløser)\s+((?:#\d+(?:\s*(?:,|og)\s*)?)+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private static readonly Regex ClosesQuoted = new(@"\bafløser\s+['‘""“]([^'’""”]*)['’""”]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private sealed record Mark(int Line, int Number, string Priority, string Text, string Lead, DateTime? Date);

    private static readonly Regex Heading = new(@"^\s*(#+)\s*(.*)$", RegexOptions.Compiled);
    private static readonly Regex Resolved = new(@"\bLØST\b", RegexOptions.Compiled);
    /// A note that replaces an earlier decision; older decisions under the same lead are then not kept.
    private static readonly Regex Replaces = new(@"\berstatter\b|\bafløser\b|\bRETTELSE\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    /// A note that records a decision.
    private static readonly Regex Decides = new(@"BESLUT|Beslutning|Besluttet|\(besluttet\b", RegexOptions.Compiled);
    /// The bookkeeping at the start of a note ("LUKKER #34.", "Besluttet 26/5-2026:"), removed
    /// for display.
    private static readonly Regex Bookkeeping = new(@"^(?:lukker\s+#\d+[^:.]*[:.]\s*)?(?:(?:ÆNDRET\s+)?(?:BESLUTTET|BESLUTNING|Beslutning(?:er)?|Besluttet|GÆLDENDE\s+for\s+\S+|#\d+)(?:\s+og\s+indlæst)?\s*(?:\(\d{1,2}/\d{1,2}-\d{4}[^)]*\)|\d{1,2}/\d{1,2}-\d{4})?\s*(?:\([^)]*\))?\s*[:.]\s*)?", RegexOptions.Compiled);
    /// A note that opens with a description of a run.
    private static readonly Regex RunNoteStart = new(@"^(?:Kørt|Kørsel|Tørkørsel|Tørkørt|Første forsøg)\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    /// A note that opens with a bold lead and a date: the lead with its date, and the rest.
    private static readonly Regex DatedLead = new(@"^(\*\*[^*]+\*\*\s*\(\d{2}-\d{2}-\d{4}\):\s*)(.*)$", RegexOptions.Compiled | RegexOptions.Singleline);
    /// A sentence that narrates a run or a tool call rather than a decision.
    private static readonly Regex LogSentence = new(@"tørkør|rigtig kørsel|verify_import|verificeret|health check|book_stock_draft|copy_category_accounts|set_financial_setup_accounts|propose_step|run_step|dry_run|finance_check|SyncTool|commit|\bkl\.\s*\d|\d+\s*gemt|\d+\s*fejl\b|\bdialogen\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private static readonly Regex SentenceSplit = new(@"(?<=[.!?])\s+(?=[A-ZÆØÅ0-9(#'""])|(?<=;)\s+", RegexOptions.Compiled);
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    private const int MaxTextLength = 600;
    private const int NoteGistLength = 400;

    /// The log lines to show and the open points: one point per number (or per unnumbered
    /// marker line), in order of first mention, each showing its newest mention.
    public static (IReadOnlyList<string> Decisions, IReadOnlyList<ConversionOpenPoint> Open) Read(string? path)
    {
        if (path is null || !File.Exists(path)) return ([], []);
        var lines = File.ReadAllLines(path);
        var (marks, closed) = Parse(lines);
        // Marks that later notes closed are dropped first. An unnumbered mark is grouped by the
        // key -1 - Line, which is always negative, so it can never share a group with a numbered
        // point. Groups come out in order of their earliest line. Within a group the newest date
        // wins, and on a tie the earlier line wins; an undated mark counts as oldest.
        var open = marks.Where(it => !closed.Contains(it))
            .GroupBy(it => it.Number > 0 ? it.Number : -1 - it.Line)
            .OrderBy(it => it.Min(mark => mark.Line)).Select(it => it.OrderByDescending(mark => mark.Date ?? DateTime.MinValue).ThenBy(mark => mark.Line).First())
            .Select(it => new ConversionOpenPoint(it.Number > 0 ? it.Number : null, it.Priority, it.Text)).ToList();
        // Shown gets the same marks and closed set, so a line is hidden exactly when all of its
        // points count as closed.
        return (Shown(lines, marks, closed), open);
    }

    /// Gives every unnumbered open marker the next free number. The file is written only when
    /// something changed, keeping its line endings and byte order mark.
    public static void Number(string? path)
    {
        if (path is null || !File.Exists(path)) return;
        // The raw bytes are read only to check for a UTF-8 byte order mark. The text itself is
        // read separately so it can be split and joined again.
        var original = File.ReadAllBytes(path);
        var content = File.ReadAllText(path);
        var preamble = original.Length >= 3 && original[0] == 0xEF && original[1] == 0xBB && original[2] == 0xBF;
        // The whole file is treated as CRLF if any CRLF appears, otherwise as LF. Mixed endings
        // become a single style on write.
        var newline = content.Contains("\r\n") ? "\r\n" : "\n";
        var lines = content.Split(newline);
        // Numbering continues from the highest number already on any open marker, including quoted
        // ones. This means a reused number never collides with one already present.
        var next = MaxNumber(content) + 1;
        var changed = false;
        foreach (var i in NumberingOrder(lines))
        {
            var numbered = NumberMarkers(lines[i], ref next);
            changed |= numbered != lines[i];
            lines[i] = numbered;
        }
        // An unchanged file is left untouched, so its timestamp and bytes stay the same.
        if (!changed) return;
        File.WriteAllText(path, string.Join(newline, lines), new UTF8Encoding(preamble));
    }

    /// The highest number any open marker in the log carries, or 0.
    public static int MaxNumber(string content) => OpenMarker.Matches(content)
        .Select(it => NumberIn.Match(it.Groups["inner"].Value)).Where(it => it.Success)
        .Select(it => int.Parse(it.Groups[1].Value, CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Max();

    /// Numbers every unnumbered open marker in the bullet part of the line.
    public static string NumberMarkers(string line, ref int next)
    {
        var bullet = Bullet.Match(line);
        if (!bullet.Success) return line;
        var text = bullet.Groups[2].Value;
        // The bullet's indent and dash are copied unchanged, and only the text after them is
        // rewritten.
        var sb = new StringBuilder(line[..bullet.Groups[2].Index]);
        var copied = 0;
        foreach (Match marker in OpenMarker.Matches(text))
        {
            // Quoted markers and markers that already carry a #N are passed over; they are copied
            // through as part of the next gap.
            if (!IsOpen(text, marker) || NumberIn.IsMatch(marker.Groups["inner"].Value)) continue;
            // The new number comes before the marker's existing inner text. For example "[ÅBENT
            // prio A]" with next = 7 becomes "[ÅBENT #7 prio A]".
            sb.Append(text, copied, marker.Index - copied).Append($"[{Marker} #{next.ToString(CultureInfo.InvariantCulture)}{marker.Groups["inner"].Value}]");
            next++;
            copied = marker.Index + marker.Length;
        }
        return sb.Append(text, copied, text.Length - copied).ToString();
    }

    /// Numbering order: undated bullets in file order, then dated bullets oldest first, a later
    /// line before an earlier one on the same date.
    private static IEnumerable<int> NumberingOrder(string[] lines)
    {
        // Dated bullets are held back so they can be numbered after every undated one.
        var notes = new List<(int Index, DateTime Date)>();
        for (var i = 0; i < lines.Length; i++)
        {
            var bullet = Bullet.Match(lines[i]);
            if (bullet is null || !bullet.Success) continue;
            if (DateOf(bullet.Groups[2].Value.Trim()) is { } date) notes.Add((i, date));
            else yield return i;
        }
        // Dated bullets go oldest first. On the same date a later line is numbered first, because
        // in this log lower lines are older.
        foreach (var it in notes.OrderBy(it => it.Date).ThenByDescending(it => it.Index)) yield return it.Index;
    }

    /// Reads the open markers of every bullet and the points later notes close, by number or by
    /// a quoted text under the same lead.
    private static (List<Mark> Marks, HashSet<Mark> Closed) Parse(string[] lines)
    {
        var marks = new List<Mark>();
        var notes = new List<(int Line, string Text, string Lead, DateTime? Date)>();
        string? heading = null;
        for (var line = 0; line < lines.Length; line++)
        {
            var bullet = Bullet.Match(lines[line]);
            if (bullet is not null && bullet.Success)
            {
                var bulletText = bullet.Groups[2].Value.Trim();
                // Any leading whitespace counts as indentation. Only top-level bullets set the
                // lead group that indented bullets inherit.
                var indented = bullet.Groups[1].Value.Length > 0;
                var leadMatch = Lead.Match(bulletText);
                var lead = leadMatch.Success ? leadMatch.Groups[1].Value.Trim().TrimEnd(':', '.') : null;
                // A top-level bullet without a bold lead resets the group to null, so its
                // sub-items carry no prefix.
                if (!indented) heading = lead; // a top-level bullet opens its own lead group
                var noteDate = DateOf(bulletText);
                // Bold and code markup is stripped before markers are searched. Marker indexes are
                // therefore positions in this cleaned text, not in the source line.
                var text = bulletText.Replace("**", "").Replace("`", "").Trim();
                notes.Add((line, text, lead, noteDate));
                // Each marker opens a point bearing its own number.
                var openMarkers = OpenMarker.Matches(text).Where(it => IsOpen(text, it)).ToList();
                for (var i = 0; i < openMarkers.Count; i++)
                {
                    var marker = openMarkers[i];
                    var inner = marker.Groups["inner"].Value;
                    var number = NumberIn.Match(inner) is { Success: true } numberMatch ? int.Parse(numberMatch.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
                    var priority = PriorityIn.Match(inner) is { Success: true } priorityMatch ? priorityMatch.Groups[1].Value.ToUpperInvariant() : null;
                    // A marker's own text runs up to the next open marker on the same line or to
                    // the end. Any quoted markers inside it are removed.
                    var end = i + 1 < openMarkers.Count ? openMarkers[i + 1].Index : text.Length;
                    var rest = OpenMarker.Replace(text[(marker.Index + marker.Length)..end], "").Trim();
                    var intro = text[..marker.Index].TrimEnd();
                    // An indented bullet takes the lead of its top-level bullet; a top-level bullet
                    // its own lead, unless that lead holds a marker itself.
                    var pointHeading = indented ? heading : lead is not null && !lead.Contains("[" + Marker, StringComparison.OrdinalIgnoreCase) ? lead : null;
                    // A point's text: a short rest after a long intro takes the intro's last
                    // sentence; a short rest otherwise takes the whole bullet.
                    var sentenceStart = rest.Length > 0 && rest.Length < 20 && intro.Length > 300 ? LastSentenceStart(intro) : -1;
                    // Worked case: a 350-character intro followed by the rest "mangler" (7
                    // characters) gives "Lead: <last sentence of the intro> mangler". Intro and
                    // rest are joined with a single space.
                    var pointText = sentenceStart > 0
                        ? Prefixed(pointHeading, intro[sentenceStart..] + " " + rest)
                        : intro.Length > 0 && (rest.Length < 20 || intro.EndsWith('—'))
                        ? Prefixed(indented ? heading : null, OpenMarker.Replace(text, "").Replace(" —  ", " — ").Trim())
                        : Prefixed(pointHeading, rest.Length > 0 ? rest : text);
                    pointText = Regex.Replace(pointText, @"\s{2,}", " "); // marker deletion can double a space
                    // keepLast keeps the closing sentence even when it narrates a run, because a
                    // point's question often ends there.
                    var shown = Shorten(Condense(pointText, keepLast: true));
                    // The number is 0 when the marker has no #N. The priority is null when it has
                    // no "prio", and is upper-cased otherwise.
                    marks.Add(new Mark(line, number, priority, shown, lead, noteDate));
                }
            }
        }
        var closed = new HashSet<Mark>();
        foreach (var (line, noteText, lead, date) in notes)
        {
            // Closure by number: "lukker #13, #14" closes those points on other lines, unless they
            // are dated after the closing note (or on the same date and above it).
            foreach (Match closer in ClosesNumbers.Matches(noteText))
                foreach (Match number in NumberIn.Matches(closer.Groups[1].Value))
                    closed.UnionWith(marks.Where(it => it.Number == int.Parse(number.Groups[1].Value, CultureInfo.InvariantCulture) && it.Line != line && (date is null || it.Date is not { } at || at < date || at == date && it.Line > line)));
            // Closure by quote: only a dated note with a lead closes earlier dated points under
            // the same lead whose text holds the quote.
            if (lead is not null && date is not null)
                foreach (Match match in ClosesQuoted.Matches(noteText))
                {
                    // The quote and each candidate text are compared after lower-casing and
                    // collapsing punctuation into single spaces.
                    var quoted = Normalized(OpenMarker.Replace(match.Groups[1].Value, ""));
                    // Only dated marks qualify, and their lead must match the note's own bold
                    // lead. A mark's lead is its bullet's lead and not the inherited heading.
                    var matching = marks.Where(it => it.Line != line && string.Equals(it.Lead, lead, StringComparison.OrdinalIgnoreCase)
                        && (it.Date is { } at && (at < date || at == date && it.Line > line)));
                    // A quote of fewer than eight characters closes every such point.
                    closed.UnionWith(quoted.Length < 8 ? matching : matching.Where(it => Normalized(it.Text).Contains(quoted, StringComparison.Ordinal)));
                }
        }
        return (marks, closed);
    }

    /// The log lines to show: sections headed "(intern)" and bullets marked LØST are skipped with
    /// their sub-items, dated notes only where kept, and lines whose markers are all closed.
    private static List<string> Shown(string[] lines, List<Mark> marks, HashSet<Mark> closed)
    {
        var kept = KeptNotes(lines);
        var shown = new List<string>();
        // resolvedLevel tracks an "(intern)" heading being skipped. replacedLevel tracks a LØST
        // bullet whose deeper bullets are being skipped.
        int? resolvedLevel = null; int? replacedLevel = null;
        for (var i = 0; i < lines.Length; i++)
        {
            var line = lines[i];

            if (Bullet.Match(line) is { Success: true } item)
            {
                var depth = item.Groups[1].Value.Length;
                // Only bullets deeper than the LØST bullet are skipped. A sibling bullet at the
                // same depth recomputes the level.
                if (replacedLevel is { } level && depth > level) continue;
                replacedLevel = Resolved.IsMatch(item.Groups[2].Value) ? depth : null;
                if (replacedLevel is not null) continue;
            }
            else if (line.Trim().Length > 0) replacedLevel = null;
            if (Heading.Match(line) is { Success: true } head)
            {
                var depth = head.Groups[1].Value.Length;
                // Headings deeper than an "(intern)" heading stay hidden. The next heading at the
                // same or a higher level ends the skip.
                if (resolvedLevel is { } level && depth > level) continue;
                resolvedLevel = head.Groups[2].Value.TrimEnd().EndsWith("(intern)", StringComparison.OrdinalIgnoreCase) ? depth : null;
                if (resolvedLevel is null) shown.Add(line);
            }
            else if (resolvedLevel is null)
            {
                // A dated bullet appears only if KeptNotes selected it; undated bullets are always
                // considered.
                if (Bullet.Match(line) is { Success: true } bullet && DateOf(bullet.Groups[2].Value.Trim()) is not null && !kept.Contains(i))
                    continue;
                var markers = marks.Where(it => it.Line == i).ToList();
                // A line with only closed markers is spent, unless it records a decision.
                if (markers.Count <= 0 || !markers.All(closed.Contains) || line.Contains("BESLUT", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var mark in markers.Where(it => it.Number > 0))
                        line = closed.Contains(mark)
                            ? Regex.Replace(line, $@"\[{Marker}(\s*#{mark.Number}\b[^\]]*)\]", it => "[LUKKET" + it.Groups[1].Value + "]", RegexOptions.IgnoreCase)
                            : Regex.Replace(line, $@"\[{Marker}\s*#{mark.Number}\b[^\]]*\](\*\*)?[^\[]*", $"(åbent punkt #{mark.Number}) ", RegexOptions.IgnoreCase).TrimEnd();
                    // A bullet is shown condensed; one that keeps no words once condensed is dropped.
                    if (Bullet.Match(line) is { Success: true } kept_title)
                    {
                        var body = Condense(kept_title.Groups[2].Value, keepLast: false);
                        // Date, lead, point labels, punctuation and whitespace are removed before
                        // the length test, so a bullet made up only of a lead and a date counts as
                        // empty.
                        var bare = Regex.Replace(Lead.Replace(NoteDate.Replace(body, ""), ""), @"\(åbent punkt #\d+\)|[*\s:().,–-]", "");
                        if (bare.Length == 0) continue;
                        // The bullet prefix is kept and the condensed body replaces the rest.
                        line = line[..kept_title.Groups[2].Index] + body;
                    }
                    shown.Add(line);
                }
            }
        }
        // Headings left with nothing under them after skipping are dropped here.
        return WithoutEmptyHeadings(shown);
    }

    /// A note cleaned for display: "(afløser '...')" asides and tool names drop, the assistant
    /// is named QUALARA, leading bookkeeping goes, and sentences that narrate a run are left out.
    /// A dated note keeps its lead and date and at most its first two sentences.
    private static string Condense(string text, bool keepLast = false)
    {
        text = Regex.Replace(text, @"\s*\(afløser\s+['‘""“][^)]*\)", "", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, @"Morten\s*/\s*Claude Code|Claude Code|assistenten(?!s)", "QUALARA").Replace("assistentens", "QUALARA'")
            .Replace("✓", "ens");
        text = Regex.Replace(text, @"\s+(?:med|via)\s+[a-z]+(?:_[a-z]+)+\b", "");
        var lead = text.Trim();
        // Only a dated bullet in the form "**Lead** (dd-MM-yyyy): rest" is handled as a gist. Its
        // lead-and-date prefix is kept aside from the body.
        var gist = DateOf(lead) is not null && DatedLead.Match(lead) is { Success: true } dated ? dated : null;
        var body = gist is not null ? gist.Groups[2].Value : text;
        // Only the first match at the start is removed. The pattern can match empty, so text with
        // no bookkeeping is unchanged.
        body = Bookkeeping.Replace(body, "", 1);
        if (body.Length > 0)
            body = char.ToUpper(body[0], Danish) + body[1..]; // the bookkeeping's lead-in had swallowed a sentence start
        var sentences = SentenceSplit.Split(body);
        // The first sentence and any question are always kept. Other sentences are dropped when
        // they match the run-narration pattern.
        var keep = sentences.Where((sentence, index) => index == 0 || (keepLast && index == sentences.Length - 1) || sentence.TrimEnd().EndsWith('?') || !LogSentence.IsMatch(sentence)).ToList();
        if (gist is not null)
        {
            var first = WithoutToolNames(Sentence(string.Join(" ", keep.Take(2))));
            // The gist is at most two kept sentences. " …" is added when more followed, and the
            // text is cut to 400 characters when longer.
            return gist.Groups[1].Value + (first.Length <= NoteGistLength ? first + (keep.Count > 2 ? " …" : "") : Cut(first, NoteGistLength));
        }
        return WithoutToolNames(Sentence(string.Join(" ", keep)));
    }

    /// Removes internal tool names: parenthesised snake_case names drop, the check tools are
    /// called "kontrollen".
    public static string WithoutToolNames(string text)
    {
        text = Regex.Replace(text, @"\s*\((?:[a-z]+_)+[a-z]+\)", "");
        // A tool name at the start of a sentence becomes a capitalised word; the next line handles
        // it anywhere else.
        text = Regex.Replace(text, @"(^|[.!?]\s+)(?:verify_import|validate_references)\b", "$1Kontrollen");
        text = Regex.Replace(text, @"\b(?:verify_import|validate_references)\b", "kontrollen");
        return Regex.Replace(text, @"\blist_sapera_only\b", "en liste");
    }

    /// A note's first two sentences, condensed and cut to the given length.
    public static string Gist(string text, int maxLength = 300)
    {
        var sentences = SentenceSplit.Split(Condense(text)).ToList();
        var head = Sentence(string.Join(" ", sentences.Take(2)));
        // A head longer than maxLength is cut and ends in " …". Otherwise " …" is added only when
        // more than two sentences followed.
        return head.Length > maxLength ? Cut(head, maxLength) : head + (sentences.Count > 2 ? " …" : "");
    }

    private static string Sentence(string text)
    {
        text = text.Trim();
        return text.EndsWith(';') ? text[..^1].TrimEnd() + "." : text;
    }

    /// Cuts a text to the given length at the last sentence, clause or word end.
    private static string Cut(string text, int maxLength)
    {
        // The caller guarantees text is longer than maxLength; a shorter text would throw here.
        var head = text[..maxLength];
        var cut = new[] { head.LastIndexOf(". ", StringComparison.Ordinal), head.LastIndexOf("; ", StringComparison.Ordinal), head.LastIndexOf(", ", StringComparison.Ordinal) }.Max();
        // A sentence or clause end in the first half is ignored in favour of the last space. For
        // maxLength 300, a ". " at 100 gives way to a word break near 300.
        if (cut < maxLength / 2) cut = head.LastIndexOf(' ');
        // If no space is found, the hard cut is kept.
        return (cut > 0 ? head[..(cut + 1)] : head).TrimEnd(' ', ',', ';') + " …";
    }

    /// The dated notes to show: per lead, the newest one unless it narrates a run, and every
    /// decision that no newer note under the same lead replaces.
    private static HashSet<int> KeptNotes(string[] lines)
    {
        var notes = lines.Select((line, index) => (Index: index, Text: Bullet.Match(line) is { Success: true } bullet ? bullet.Groups[2].Value.Trim() : null))
            .Where(it => it.Text is not null && DateOf(it.Text) is not null && Lead.IsMatch(it.Text))
            .Select(it => (it.Index, Text: it.Text!, Date: DateOf(it.Text!)!.Value, Lead: Lead.Match(it.Text!).Groups[1].Value.Trim()))
            .ToList();
        var kept = new HashSet<int>();
        // Notes whose lead begins with "Beslutningsfil" are never kept. Leads are grouped
        // case-insensitively.
        foreach (var group in notes.Where(it => !it.Lead.StartsWith("Beslutningsfil", StringComparison.OrdinalIgnoreCase)).GroupBy(it => it.Lead, StringComparer.OrdinalIgnoreCase))
        {
            var ordered = group.OrderByDescending(it => it.Date).ThenBy(it => it.Index).ToList();
            for (var i = 0; i < ordered.Count; i++)
            {
                // In a lead group, the newest note is kept unless it narrates a run. An older
                // decision is kept only when no newer note in the group replaces it.
                var keep = i == 0 && !IsRunNote(ordered[i].Text)
                    || Decides.IsMatch(ordered[i].Text) && !ordered.Take(i).Any(it => Replaces.IsMatch(it.Text));
                if (keep) kept.Add(ordered[i].Index);
            }
        }
        return kept;
    }

    private static bool IsRunNote(string note)
    {
        var body = DatedLead.Match(note) is { Success: true } dated ? dated.Groups[2].Value.Trim() : note;
        var first = SentenceSplit.Split(body).FirstOrDefault() ?? "";
        // A note counts as a run note if its body opens with a run word, or if its first sentence
        // narrates a run without recording a decision.
        return RunNoteStart.IsMatch(body) || LogSentence.IsMatch(first) && !Decides.IsMatch(first);
    }

    /// Drops headings with nothing below them before the next heading of the same or a higher level.
    private static List<string> WithoutEmptyHeadings(List<string> lines)
    {
        var result = new List<string>();
        for (var i = 0; i < lines.Count; i++)
        {
            if (Heading.Match(lines[i]) is { Success: true } heading)
            {
                var depth = heading.Groups[1].Value.Length;
                // A heading is dropped when it is the last non-blank line, or when the next
                // non-blank line is a heading at the same or a higher level.
                var next = lines.Skip(i + 1).FirstOrDefault(it => it.Trim().Length > 0);
                if (next is null) continue;
                if (Heading.Match(next) is { Success: true } nextHeading && nextHeading.Groups[1].Value.Length <= depth) continue;
            }
            result.Add(lines[i]);
        }
        return result;
    }

    /// A marker opens a point at the start of a bullet or after a sentence or clause end; a
    /// quoted marker does not.
    private static bool IsOpen(string text, Match marker)
    {
        // Asterisks and spaces are trimmed, so a marker right after a bold lead still counts as
        // the bullet's start.
        var before = text[..marker.Index].TrimEnd('*', ' ');
        if (before.Length == 0) return true;
        if (marker.Index > 0 && text[marker.Index - 1] is '"' or '\'' or '‘' or '“') return false;
        return before[^1] is '!' or ')' or '.' or ':' or '?' or '–' or '—';
    }

    private static DateTime? DateOf(string raw)
        => NoteDate.Match(raw) is { Success: true } match
           && DateTime.TryParseExact(match.Groups[1].Value, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
            ? date
            : null;

    private static string Prefixed(string? heading, string text)
        => heading is not null && !text.StartsWith(heading, StringComparison.OrdinalIgnoreCase) ? heading + ": " + text : text;

    /// Shortens a text beyond the cap, keeping its last sentence where that is short enough.
    private static string Shorten(string text)
    {
        if (text.Length <= MaxTextLength) return text;
        var start = LastSentenceStart(text);
        // The last sentence is kept only when it is at most 300 characters long. That leaves at
        // least 300 characters of the 600 cap for the head.
        var tail = start > 0 && text.Length - start <= 300 ? text[start..] : "";
        var head = text[..(MaxTextLength - tail.Length)]; var cut = head.LastIndexOf(' ');
        // The head is cut at a word break only when that break falls in its second half.
        if (cut > head.Length / 2) head = head[..cut];
        return head.TrimEnd() + (tail.Length > 0 ? " … " + tail : " …");
    }

    private static int LastSentenceStart(string text)
    {
        var end = text.TrimEnd();
        // The search runs right to left and returns the index after the space that follows a
        // sentence end. Index 0 is never checked, so a sentence boundary found there is still
        // skipped.
        for (var stop = end.Length - 2; stop > 0; stop--)
            if (end[stop] == ' ' && end[stop - 1] is '.' or '!' or '?') return stop + 1;
        return -1;
    }

    private static string Normalized(string text)
        => Regex.Replace(text.ToLowerInvariant(), @"[^\p{L}\p{N}]+", " ").Trim();
}
