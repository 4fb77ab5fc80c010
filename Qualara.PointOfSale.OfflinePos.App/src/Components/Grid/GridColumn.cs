using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>
/// Datopræsetterne i filterpanelet.
/// </summary>
public static class DatePresets {
	/// <summary>Præsetterne i tre grupper: forrige, denne og næste periode.</summary>
	public static IReadOnlyList<string[]> Groups { get; } = [
		[Texts.K("I går"), Texts.K("Sidste uge"), Texts.K("Sidste måned"), Texts.K("Sidste år")],
		[Texts.K("I dag"), Texts.K("Denne uge"), Texts.K("Denne måned"), Texts.K("Dette år")],
		[Texts.K("I morgen"), Texts.K("Næste uge"), Texts.K("Næste måned"), Texts.K("Næste år")],
	];
}

public sealed record DateSpan(DateTime? From, DateTime? To);

/// <summary>
/// Aktive filtre for en kolonne. Et null-felt er slået fra for sin type.
/// </summary>
public sealed class GridFilter {
	/// <summary>
	/// Each kind of filter reads only its own fields; IsSet decides which fields count for the
	/// column's current kind.
	/// </summary>
	public string? Text { get; set; }
	public decimal? From { get; set; }
	public decimal? To { get; set; }
	public bool ExcludeZero { get; set; }
	public GridEmptyFilter Empty { get; set; }
	public DateTime? DateFrom { get; set; }
	public DateTime? DateTo { get; set; }
	public string? Preset { get; set; }
	public List<string>? Options { get; set; }
	public bool? Yes { get; set; }

	/// <summary>Gælder filteret for kolonnens type — byttes typen, bortfalder det gamle.</summary>
	public bool IsSet(GridFilterKind kind) => kind switch {
		GridFilterKind.Text => !string.IsNullOrWhiteSpace(Text),
		GridFilterKind.NumberRange => From != null || To != null || ExcludeZero || Empty != GridEmptyFilter.Range,
		GridFilterKind.DateRange => Preset != null || DateFrom != null || DateTo != null || Empty != GridEmptyFilter.Range,
		GridFilterKind.Options => Options != null,
		GridFilterKind.YesNo => Yes != null,
		GridFilterKind.None => false,
		_ => throw ExhaustiveMatch.Failed(kind),
	};

	/// <summary>Datointervallet ud fra præsetten mod den lokale dagsdato.</summary>
	public DateSpan Dates(DateTime today) => Preset is null
		? new DateSpan(DateFrom, DateTo)
		: today.PresetRange(Preset);
	/// <summary>
	/// Options gets a new list so editing the copy leaves the original's selections unchanged; all
	/// other fields are values or immutable strings.
	/// </summary>
	public GridFilter Copy() => new() {
		Text = Text, From = From, To = To, ExcludeZero = ExcludeZero, Empty = Empty,
		DateFrom = DateFrom, DateTo = DateTo, Preset = Preset,
		Options = Options is null ? null : [.. Options],
		Yes = Yes,
	};
}

/// <summary>
/// Datointervallet ud fra præsetten. Uge: mandag-søndag, dansk konvention.
/// Kendes en præset ikke, falder den til i dag.
/// </summary>
public static class DateTimeExtensions {
	public static DateSpan PresetRange(this DateTime today, string preset) {
		// DayOfWeek counts Sunday as 0, so adding 6 mod 7 gives days since Monday: for a Sunday
		// (0) that is 6, for a Wednesday (3) it is 2.
		DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
		// Month and year starts are anchored at day 1 so AddMonths and AddYears never clamp; the
		// end is the next start minus one day, e.g. February 2024 ends on the 29th.
		DateTime month = new(today.Year, today.Month, 1);
		DateTime year = new(today.Year, 1, 1);
		// Presets match on the Danish key text, so a renamed key in DatePresets silently falls to
		// today here.
		return preset switch {
			"I går" => new DateSpan(today.AddDays(-1), today.AddDays(-1)),
			"I dag" => new DateSpan(today, today),
			"I morgen" => new DateSpan(today.AddDays(1), today.AddDays(1)),
			"Sidste uge" => new DateSpan(monday.AddDays(-7), monday.AddDays(-1)),
			"Denne uge" => new DateSpan(monday, monday.AddDays(6)),
			"Næste uge" => new DateSpan(monday.AddDays(7), monday.AddDays(13)),
			"Sidste måned" => new DateSpan(month.AddMonths(-1), month.AddDays(-1)),
			"Denne måned" => new DateSpan(month, month.AddMonths(1).AddDays(-1)),
			"Næste måned" => new DateSpan(month.AddMonths(1), month.AddMonths(2).AddDays(-1)),
			"Sidste år" => new DateSpan(year.AddYears(-1), year.AddDays(-1)),
			"Dette år" => new DateSpan(year, year.AddYears(1).AddDays(-1)),
			"Næste år" => new DateSpan(year.AddYears(1), year.AddYears(2).AddDays(-1)),
			_ => new DateSpan(today, today),
		};
	}
}

/// <summary>En rapportkolonne — tal/dato/valg bærer typen.</summary>
public sealed class GridColumn<TRow> {
	/// <summary>Nøglen der gemmes for skærmen — stabil, ikke oversat.</summary>
	public required string Key { get; init; }

	/// <summary>Overskriften — siden oversætter den via Texts.</summary>
	public required string Caption { get; init; }

	/// <summary>Gridcellens tekst.</summary>
	public required Func<TRow, string> Text { get; init; }

	/// <summary>
	/// Columns default to a text filter unless they state another kind.
	/// </summary>
	public GridFilterKind Filter { get; init; } = GridFilterKind.Text;

	/// <summary>Kolonnen har en talværdi.</summary>
	public bool IsNumeric => Number != null;

	/// <summary>
	/// Number, Date, Option and Flag supply typed values for filtering and sums, next to the
	/// display text.
	/// </summary>
	public Func<TRow, decimal?>? Number { get; init; }
	public Func<TRow, DateTimeOffset?>? Date { get; init; }

	/// <summary>Rækkens valgsvar.</summary>
	public Func<TRow, string>? Option { get; init; }

	/// <summary>Kolonnen er sand/falsk og vises med YesNo-etiketterne.</summary>
	public Func<TRow, bool>? Flag { get; init; }

	/// <summary>Ja/Nej-kolonnens etiketter.</summary>
	public YesNoCaptions YesNo { get; init; } = new("Ja", "Nej");

	/// <summary>Valgsvarene i filterlisten.</summary>
	public IReadOnlyList<string>? Options { get; init; }

	/// <summary>Valgsvarets tekst ud fra dets id.</summary>
	public Func<int, string>? OptionOfId { get; init; }

	/// <summary>Valgsvarets tekst ud fra dets værdi.</summary>
	public Func<string, string>? OptionOfText { get; init; }

	/// <summary>Rækkens statusmarkering.</summary>
	public Func<TRow, StatusMark>? Status { get; init; }

	/// <summary>Kolonnen summeres i tabellens footer.</summary>
	public bool Sum { get; init; }

	/// <summary>Tal formateres efter denne .NET-formatstreng.</summary>
	public string SumFormat { get; init; } = "N2";

	/// <summary>Kolonnen er skjult fra start.</summary>
	public bool InitiallyHidden { get; init; }

	/// <summary>Filterpanelet kan filtrere på tomme felter.</summary>
	public bool SupportsEmpty { get; init; }

	/// <summary>Tal-filteret kan udelukke nuller.</summary>
	public bool SupportsExcludeZero { get; init; }

	/// <summary>Kolonnen filtreres på serveren.</summary>
	public bool IsServerFiltered { get; init; }
}
