using System.Globalization;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Pure rules for the obsolescence write-down (ukurans). The class tag carries the maximum
/// percentage ("<c>Ukurans 40 %</c>"); an age-step rule ("<c>1:20; 2:40</c>") writes down by years
/// on hand. Every appendix line carries
/// "<c>Ukurans {p} % ({y} år, lager fra {date})</c>", from which the booked percentage and the
/// original stock date can be read back.
/// </summary>
public static class Obsolescence
{
    /// <summary>The fixed 20 % classification ladder.</summary>
    public static readonly IReadOnlyList<int> StandardClassPercents = [20, 40, 60, 80, 100];

    /// <summary>Prefix the class tag rides on ("Ukurans 40 %").</summary>
    public const string DescriptionPrefix = "Ukurans";

    /// <summary>Name of the tag type holding the class ("Ukurans").</summary>
    public const string ClassTagTypeName = "Ukurans";

    /// <summary>Name of the tag excluding a variant line from the sweep ("Ukurans undtaget").</summary>
    public const string ExcludeTagName = "Ukurans undtaget";

    /// <summary>Tag name for a class percentage.</summary>
    public static string ClassTagName(int percent) => $"{ClassTagTypeName} {percent} %";

    /// <summary>The standard class tag names followed by the exclusion tag name.</summary>
    public static IReadOnlyList<string> StandardTagNames =>
        StandardClassPercents.Select(ClassTagName).Append(ExcludeTagName).ToList();

    /// <summary>
    /// Parses a semicolon- or line-separated rule ("1:20; 2:40") into steps, sorted by years.
    /// An empty rule is a valid (empty) table. Percents must lie within 0–100.
    /// </summary>
    public static bool TryParseRule(string? text, out IReadOnlyList<ObsolescenceStep> steps)
    {
        // An empty rule leaves steps empty and still succeeds, so callers can rely on steps never
        // being null.
        steps = [];
        if (string.IsNullOrWhiteSpace(text))
        {
	        return true;
        }

        var parsed = new List<ObsolescenceStep>();

        // Both separators and CR/LF split here, so a rule pasted over several lines parses the
        // same as "1:20; 2:40"; blank pieces are dropped.
        foreach (var item in text.Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var pair = item.Split(':', StringSplitOptions.TrimEntries);
            // Any malformed pair rejects the whole rule, and a trailing "%" or space on the
            // percent is tolerated, so "2: 40 %" reads as 40.
            if (pair.Length != 2
                || !int.TryParse(pair[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var years) || years < 0
                || ParsePercent(pair[1].TrimEnd('%', ' ')) is not { } percent || percent is < 0 or > 100)
            {
                return false;
            }
			
            parsed.Add(new ObsolescenceStep(years, percent));
        }

        // Two steps with the same year would make the ladder ambiguous, so duplicates fail the
        // parse.
        if (parsed.Select(it => it.Years).Distinct().Count() != parsed.Count)
        {
	        return false;
        }

        // Sorting keeps FormatRule output stable regardless of the order the steps were typed in.
        steps = parsed.OrderBy(it => it.Years).ToList();
        return true;
    }

    /// <summary>Renders steps back to rule text ("1:20; 2:40").</summary>
    public static string FormatRule(IReadOnlyList<ObsolescenceStep> steps) =>
        string.Join("; ", steps.Select(it => $"{it.Years}:{it.Percent.ToString(CultureInfo.InvariantCulture)}"));

    /// <summary>The deepest percentage a rule grants to stock received on or before the as-of date.</summary>
    public static decimal RulePercent(
	    IReadOnlyList<ObsolescenceStep> steps,
	    DateTimeOffset originalStockDate,
	    DateTimeOffset asOf) =>
        steps.Where(it => originalStockDate <= asOf.AddYears(-it.Years)).Select(it => it.Percent).DefaultIfEmpty(0).Max();

    /// <summary>
    /// The maximum percentage carried by a class tag ("Ukurans 40 %"), or null for a name without
    /// a percentage (the "Ukurans" type tag, the exclusion tag).
    /// </summary>
    public static decimal? TagPercent(string? tagName)
    {
        // The first number followed by "%" anywhere in the name wins, so "Ukurans 40 %" yields 40
        // and "Ukurans undtaget" yields null.
        if (tagName is not { } || PercentInText.Match(tagName) is not { Success: true } match)
        {
	        return null;
        }

        return ParsePercent(match.Groups[1].Value);
    }

    /// <summary>
    /// The percentage already booked, read back from an appendix line description; 0 when there
    /// is none.
    /// </summary>
    public static decimal WrittenDownPercent(string? description)
    {
        // Only a description starting with the prefix counts, so lines written by other tools read
        // as 0 % rather than a false percentage.
        if (description is not { } || DescriptionPercent.Match(description.Trim()) is not { Success: true } match)
        {
	        return 0;
        }

        return ParsePercent(match.Groups[1].Value) ?? 0;
    }

    /// <summary>
    /// The base cost price behind a cost price already written down by <paramref name="percent"/> —
    /// the basis the percentage always is measured against, so re-applying it stays idempotent and
    /// deeper percentages extend it down the ladder.
    /// </summary>
    public static decimal BaseCostPrice(decimal costPrice, decimal percent) =>
        percent is > 0 and < 100 ? costPrice * 100 / (100 - percent) : costPrice;

    /// <summary>The written-down price: base cost net of <paramref name="percent"/>, never below zero.</summary>
    public static decimal TargetCostPrice(decimal baseCostPrice, decimal percent) =>
        decimal.Max(0, decimal.Round(baseCostPrice * (100 - percent) / 100, 2, MidpointRounding.AwayFromZero));

    /// <summary>
    /// The audit description carried on every appendix line:
    /// "<c>Ukurans {percent} % ({years} år, lager fra {originalStockDate:yyyy-MM-dd})</c>".
    /// </summary>
    public static string Description(decimal percent, DateTimeOffset originalStockDate, DateTimeOffset asOf)
    {
	    // Years are whole anniversaries, so stock from 2021-06-15 checked on 2024-06-14 counts 2
	    // years, not 3.
	    var years = YearsOnHand(originalStockDate, asOf);
	    var date = originalStockDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	    return $"{DescriptionPrefix} {percent.ToString("0.##", CultureInfo.InvariantCulture)} % ({years} år, {DescriptionSince} {date})";
    }

    /// <summary>
    /// The original stock date read back from an appendix line description; null when there is none.
    /// </summary>
    public static DateTimeOffset? WrittenDownOriginalStockDate(string? description)
    {
	    if (description is not { }
	        || DescriptionDate.Match(description) is not { Success: true } match
	        || !DateTime.TryParseExact(match.Groups[1].Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
	    {
		    return null;
	    }

	    // The date becomes an offset in the local time zone, matching how the as-of value is built
	    // in ObsolescenceRun.
	    return new DateTimeOffset(date);
    }

    /// <summary>The follow-up write-down a layer owes on a given as-of date: the deepest step
	/// whose threshold the layer has crossed but <paramref name="writtenDownPercent"/> does not
	/// yet carry; no lines exist, when nothing changed or the line would be a sub-øre diff.
	/// Idempotent per day and growing with age.</summary>
	public static IReadOnlyList<ObsolescenceLine> Lines(
		IReadOnlyList<ObsolescenceLayer> layers,
		IReadOnlyList<ObsolescenceStep> steps,
		decimal classPercent,
		bool excluded,
		DateTimeOffset asOf)
	{
		// An excluded layer set gets no lines at all, even if its class or age would demand one.
		if (excluded)
		{
			return [];
		}

		var lines = new List<ObsolescenceLine>();

		foreach (var layer in layers.Where(it => it.Count > 0))
		{
			// Class and age rule do not add up; the deeper of the two applies, e.g. rule 40 and
			// class 60 give 60.
			var percent = decimal.Max(RulePercent(steps, layer.OriginalStockDate, asOf), classPercent);

			// A layer already booked at this depth or deeper is skipped, which makes a rerun on
			// the same day produce nothing.
			if (percent <= layer.WrittenDownPercent)
			{
				continue;
			}

			// The target comes from the base cost, not the current cost: base 100 at 40 % gives 60
			// whether the layer now sits at 100 or at 80 after a 20 % step.
			var newCostPrice = TargetCostPrice(layer.BaseCostPrice, percent);

			// Differences under 0.01 would round to a zero-value line, so they are dropped.
			if (layer.CostPrice - newCostPrice < 0.01m)
			{
				continue;
			}

			lines.Add(new ObsolescenceLine(
				layer.VariantId,
				layer.InstanceId,
				layer.OrganizationalUnitId,
				layer.LocationId,
				layer.StockDate,
				layer.OriginalStockDate,
				layer.Count,
				layer.CostPrice,
				newCostPrice,
				percent));
		}

		// Lines equal in everything but the count merge into one line with the summed count.
		return lines
			.GroupBy(it => it with { Count = 0 }) // same inputs = same line, differing counts merge below
			.Select(it => it.Key with { Count = it.Sum(line => line.Count) })
			.ToList();
	}

    /// <summary>
    /// Whole years between the stock date and the as-of date — the ageing the rule ladder talks
    /// about. Zero when stock lies after the as-of date.
    /// </summary>
    public static int YearsOnHand(DateTimeOffset originalStockDate, DateTimeOffset asOf)
    {
	    // The year difference overshoots by one until the anniversary is reached, which the check
	    // below corrects.
	    var years = asOf.Year - originalStockDate.Year;

	    if (originalStockDate > asOf.AddYears(-years))
	    {
		    years--;
	    }

	    // Stock dated after the as-of date would give a negative age, so it is clamped to zero.
	    return Math.Max(0, years);
    }

    /// <summary>
    /// A comma decimal separator is accepted by swapping it for a dot before the invariant parse,
    /// so "12,5" reads as 12.5.
    /// </summary>
    private static decimal? ParsePercent(string text)
	    => decimal.TryParse(text.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var value)
		    ? value
		    : null;

    private static readonly Regex PercentInText = new(@"(\d+(?:[.,]\d+)?)\s*%", RegexOptions.CultureInvariant);
    
    private static readonly Regex DescriptionPercent =
	    new(@"^" + DescriptionPrefix + @"\s+(\d+(?:[.,]\d+)?)\s*%",
		    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    
    private static readonly Regex DescriptionDate =
	    new(@"^" + DescriptionPrefix + @"\s.*" + DescriptionSince + @"\s+(\d{4}-\d{2}-\d{2})",
		    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    private const string DescriptionSince = "lager fra";
}
