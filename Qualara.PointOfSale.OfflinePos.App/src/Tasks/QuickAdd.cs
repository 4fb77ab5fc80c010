/*
 * Turns a free-text task line into a QuickTask by running a fixed series of regex passes over the
 * original text. Each pass resolves one kind of metadata against the given clock, people and
 * types. All passes share one per-character claim map, so text taken by an earlier pass cannot be
 * reused by a later one. Pass order therefore sets precedence: priority, mention, hashtag,
 * relative day, weekday, "om N dage", month-name dates, clock, then numeric dates. Each field
 * keeps only its first accepted match, and later matches of the same kind stay in the title.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

using System.Globalization;
using System.Text.RegularExpressions;
using Qualara.Scheduling.Web.ServiceClients;

public sealed record TaskPriorityOption(int Id, string Name, TaskPriorityKind? Kind);

/// <summary>
/// Start and Length index into the original input text. Kind is one of "priority", "person",
/// "type", "date" or "time", and Meaning is the display text for what the span resolved to.
/// </summary>
public sealed record QuickToken(int Start, int Length, string Kind, string Meaning);

/// Naturligt sprog ind: "møde i morgen kl 10 !2 #fitness @navn" -> titel, dato, klokkeslæt, type,
/// person og prioritet. Hvert genkendt metadataord fjernes fra titlen og gemmes som en markering med hvad det blev til.
public sealed class TaskQuickAdd
{
    /// <summary>
    /// Sunday comes first so that an index into either weekday array equals the numeric DayOfWeek
    /// value used in the offset calculation.
    /// </summary>
    private static readonly string[] Weekdays = {"søndag", "mandag", "tirsdag", "onsdag", "torsdag", "fredag", "lørdag"};
    private static readonly string[] EnglishWeekdays = {"sunday", "monday", "tuesday", "wednesday", "thursday", "friday", "saturday"};
    private static readonly string[] Months = {"jan", "feb", "mar", "apr", "maj", "jun", "jul", "aug", "sep", "okt", "nov", "dec"};
    private static readonly Regex Relative = new("(?<![\\p{L}\\d])(i\\s+dag|idag|i\\s+morgen|imorgen|i\\s+overmorgen|overmorgen|today|tomorrow)(?![\\p{L}\\d])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private static readonly Regex Weekday = new("(?<![\\p{L}\\d])(?:(på|næste|next)\\s+)?(søndag|mandag|tirsdag|onsdag|torsdag|fredag|lørdag|sunday|monday|tuesday|wednesday|thursday|friday|saturday)(?![\\p{L}\\d])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private static readonly Regex InDays = new("(?<![\\p{L}\\d])om\\s+(\\d{1,3})\\s+(dag|dage|uge|uger)(?![\\p{L}\\d])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    /// <summary>
    /// The lookarounds reject digits, slashes and dots on either side, so a fragment of a longer
    /// dotted or slashed number is not read as a date.
    /// </summary>
    private static readonly Regex NumericDate = new(@"(?<![\p{L}\d/.])(\d{1,2})[/.](\d{1,2})(?:[/.](\d{2}|\d{4}))?(?![\d/])(?!\.\d)", RegexOptions.CultureInvariant);
    private static readonly Regex MonthDate = new("(?<![\\p{L}\\d])(\\d{1,2})\\.?\\s+(jan|feb|mar|apr|maj|jun|jul|aug|sep|okt|nov|dec)[\\p{L}]*\\.?(?:\\s+(\\d{4}))?(?![\\p{L}\\d])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private static readonly Regex Clock = new(@"(?<![\p{L}\d])(?:kl\.?\s*(\d{1,2})(?:[:.](\d{2}))?|(\d{1,2}):(\d{2}))(?![\d])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    /// <summary>
    /// Accepts "!1"–"!4" or "p1"/"P1"–"P4". The lookbehind excludes '!' and letters, so neither
    /// "!!2" nor "ap2" counts as a priority.
    /// </summary>
    private static readonly Regex PriorityMark = new(@"(?<![\p{L}\d!])(?:!([1-4])|[pP]([1-4]))(?![\p{L}\d])", RegexOptions.CultureInvariant);
    private static readonly Regex Mention = new(@"(?<![\p{L}\d])@([\p{L}\d_\-.]+)", RegexOptions.CultureInvariant);
    private static readonly Regex Hashtag = new(@"(?<![\p{L}\d])#([\p{L}\d_\-.]+)", RegexOptions.CultureInvariant);
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// The date passes resolve against the date part of now, and the clock fallback compares
    /// against its time part. The returned title is the text with every claimed span removed.
    /// </summary>
    public QuickTask Parse(string text, DateTime now, IReadOnlyList<QuickPerson> people, IReadOnlyList<QuickType> types)
    {
        var tokens = new List<QuickToken>();
        // This array runs parallel to the characters of text. It is shared by Claim and the title
        // builder.
        var taken = new bool[text.Length];
        var today = DateOnly.FromDateTime(now);
        DateOnly? date = null;
        TimeOnly? time = null;
        int? priority = null;
        QuickPerson? assignedTo = null;
        QuickType? type = null;

        // Hvert tegn kan kun tages én gang: et taget metadataord blankes i titlen
        // og gemmes som en markering med hvad det blev til.
        bool Claim(Match match, string kind, string meaning)
        {
            // If a match overlaps any already claimed character it is rejected outright. A partial
            // overlap never leaves a half-claimed span.
            if (Enumerable.Range(match.Index, match.Length).Any(index => taken[index]))
                return false;
            for (var index = match.Index; index < match.Index + match.Length; index++)
                taken[index] = true;
            tokens.Add(new QuickToken(match.Index, match.Length, kind, meaning));
            return true;
        }

        foreach (Match match in PriorityMark.Matches(text))
        {
            var number = int.Parse(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value, CultureInfo.InvariantCulture);
            // The null check comes before Claim, so once a priority is set, later marks are
            // neither claimed nor stripped from the title.
            if (priority is null && Claim(match, "priority", $"P{number}"))
                priority = number;
        }

        // Den første @-omtale der passer med en kendt person knyttes til opgaven.
        foreach (Match match in Mention.Matches(text))
        {
            var typed = match.Groups[1].Value;
            if (assignedTo is not null)
                continue;
            var person = FindPerson(people, typed);
            if (person is not null && Claim(match, "person", person.Name))
                assignedTo = person;
        }

        foreach (Match match in Hashtag.Matches(text))
        {
            // Underscore becomes a space before the prefix match. For example, "#fit" matches a
            // type named "Fitness", and the first type in list order wins.
            var name = match.Groups[1].Value.Replace('_', ' ');
            if (type is not null)
                continue;
            // Begyndelsen af typens navn er nok; understreg står for mellemrum.
            var found = types.FirstOrDefault(it => it.Name.StartsWith(name, StringComparison.CurrentCultureIgnoreCase));
            if (found is not null && Claim(match, "type", found.Name))
                type = found;
        }

        foreach (Match match in Relative.Matches(text))
        {
            // Whitespace is collapsed so that "i   morgen" still hits the switch arm. Every
            // non-"today"/"tomorrow" form falls through to 2, meaning overmorgen.
            var raw = match.Value.ToLowerInvariant();
            raw = Regex.Replace(raw, @"\s+", " ");
            var offset = raw switch
            {
                "i dag" or "idag" or "today" => 0,
                "i morgen" or "imorgen" or "tomorrow" => 1,
                _ => 2
            };
            if (date is null && Claim(match, "date", today.AddDays(offset).ToString("ddd d. MMM", Danish)))
                date = today.AddDays(offset);
        }

        foreach (Match match in Weekday.Matches(text))
        {
            var word = match.Groups[2].Value.ToLowerInvariant();
            var target = Array.IndexOf(Weekdays, word);
            if (target < 0)
                target = Array.IndexOf(EnglishWeekdays, word);
            // Example: if today is Wednesday (3) and the word is fredag (5), then (5 - 3 + 7) % 7
            // = 2 days. The same weekday as today yields 0, which becomes 7, so it means next
            // week.
            var offset = (target - (int)today.DayOfWeek + 7) % 7;
            if (offset == 0)
                offset = 7;
            // "næste fredag" from Wednesday becomes 2 + 7 = 9 days. A same-day weekday already at
            // 7 is not pushed further.
            var explicitNext = match.Groups[1].Value.ToLowerInvariant() is "næste" or "next";
            if (explicitNext && offset < 7)
                offset += 7;
            var resolved = today.AddDays(offset);
            if (date is null && Claim(match, "date", resolved.ToString("ddd d. MMM", Danish)))
                date = resolved;
        }

        foreach (Match match in InDays.Matches(text))
        {
            var count = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            // Example: "om 2 uger" gives 2 * 7 = 14 days, and "om 3 dage" gives 3 days.
            var resolved = today.AddDays(match.Groups[2].Value.StartsWith("uge", StringComparison.OrdinalIgnoreCase) ? count * 7 : count);
            if (date is null && Claim(match, "date", resolved.ToString("ddd d. MMM", Danish)))
                date = resolved;
        }

        foreach (Match match in MonthDate.Matches(text))
        {
            // The regex captures exactly the three-letter abbreviation, and its index plus one is
            // the month number, so "3. maj" gives month 5.
            var month = Array.IndexOf(Months, match.Groups[2].Value.ToLowerInvariant()[..3]) + 1;
            var resolved = Date(today, int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), month, match.Groups[3].Success ? match.Groups[3].Value : null);
            if (resolved is { } found && date is null && Claim(match, "date", found.ToString("ddd d. MMM", Danish)))
                date = found;
        }

        foreach (Match match in Clock.Matches(text))
        {
            // Groups 1/2 come from the "kl" form, where minutes are optional and default to 0.
            // Groups 3/4 come from the bare "hh:mm" form.
            var hours = int.Parse(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[3].Value, CultureInfo.InvariantCulture);
            var minutes = match.Groups[2].Success
                ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture)
                : match.Groups[4].Success ? int.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) : 0;
            // An out-of-range value such as "kl 25" is left unclaimed, so it stays in the title,
            // and a later clock match can still be taken.
            if (hours <= 23 && minutes <= 59 && time is null
                && Claim(match, "time", $"{hours:00}:{minutes:00}"))
                time = new TimeOnly(hours, minutes);
        }

        // Tal-datoer som "03.12.27": dag og måned, år med to eller fire cifre. De tolkes efter
        // klokkeslættet, så "kl 10.30" allerede er taget.
        foreach (Match match in NumericDate.Matches(text))
        {
            var resolved = Date(today, int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), match.Groups[3].Success ? match.Groups[3].Value : null);
            if (resolved is not null && date is null && Claim(match, "date", resolved.Value.ToString("ddd d. MMM", Danish)))
                date = resolved;
        }

        // Et klokkeslæt uden dato lægges i dag, eller i morgen hvis tidspunktet allerede er passeret.
        if (time is { } clock)
            date ??= clock > TimeOnly.FromDateTime(now) ? today : today.AddDays(1);

        // Claimed characters become spaces, then runs of whitespace collapse to one space and the
        // ends are trimmed. For example, "møde !2 i morgen" becomes "møde".
        var title = Regex.Replace(new string(text.Select((it, index) => taken[index] ? ' ' : it).ToArray()), @"\s+", " ").Trim();
        return new QuickTask(title, date, time, priority, assignedTo, type, tokens.OrderBy(it => it.Start).ToList());
    }

    private static QuickPerson? FindPerson(IReadOnlyList<QuickPerson> people, string typed) =>
        people.FirstOrDefault(it => it.Name.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Any(word => word.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase)))
        // Ellers hele navnet skrevet uden mellemrum.
        ?? people.FirstOrDefault(it => it.Name.Replace(" ", "").StartsWith(typed, StringComparison.CurrentCultureIgnoreCase));

    /// <summary>
    /// Returns null for a month outside 1–12, a day below 1, or a day past the end of the month, so
    /// "31/4" is rejected. Callers then leave the match unclaimed.
    /// </summary>
    private static DateOnly? Date(DateOnly today, int day, int month, string? year)
    {
        if (month is < 1 or > 12 || day < 1)
            return null;
        var inferred = year is null;
        // A two-digit year is read as 2000 plus the value, so "27" gives 2027. A missing year
        // defaults to today's year.
        var resolvedYear = year is null
            ? today.Year
            : year.Length == 2 ? 2000 + int.Parse(year, CultureInfo.InvariantCulture) : int.Parse(year, CultureInfo.InvariantCulture);
        if (day > DateTime.DaysInMonth(resolvedYear, month))
            return null;
        var date = new DateOnly(resolvedYear, month, day);
        // The year rolls forward only when it was inferred. For example, if today is 10 March,
        // "3/1" resolves to 3 January of next year, while "3/1/25" keeps its given year even if
        // that date is past.
        return inferred && date < today ? date.AddYears(1) : date;
    }
}
