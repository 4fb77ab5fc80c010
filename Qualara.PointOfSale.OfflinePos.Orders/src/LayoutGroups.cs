using System.Net;
using System.Text.RegularExpressions;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Reconstructs the captioned groups the order form draws, from the flat layout cells the catalog returns.
/// </summary>
public static partial class LayoutGroups
{
	/// <summary>There are 24 columns.</summary>
	private const int GridColumns = 24;

	/// <summary>
	/// A label rather than a paragraph of layout guidance.
	/// </summary>
	private const int CaptionMaxLength = 40;

	/// <summary>Captions over their column group's fields, following the catalog's order.</summary>
	public static IReadOnlyList<LayoutGroup>? Group(IReadOnlyList<LayoutCell> cells)
	{
		// Captions are taken in reading order (by row, then column); with none, null is returned
		// rather than a single uncaptioned group.
		var captions = cells.Where(IsCaption).OrderBy(it => it.Row).ThenBy(it => it.Column).ToList();
		if (captions.Count == 0) return null;

		var groups = captions.Select(caption => (caption, fields: new List<LayoutCell>())).ToList();
		var ungrouped = new List<LayoutCell>();

		foreach (var cell in cells.Where(it => !IsCaption(it)).OrderBy(it => it.Row).ThenBy(it => it.Column))
		{
			// A cell belongs to the nearest caption above it whose columns fully contain its span;
			// a caption on the same row never owns it. Example: caption at column 0 span 12 holds
			// a cell at column 4 span 8, not one at column 8 span 8.
			var owner = groups
				.Where(it => it.caption.Row < cell.Row && Holds(it.caption, cell))
				.OrderByDescending(it => it.caption.Row)
				.Select(it => it.fields)
				.FirstOrDefault();

			(owner ?? ungrouped).Add(cell);
		}

		// Captions that own no cells are dropped.
		var captioned = groups
			.Where(it => it.fields.Count > 0)
			.Select(it => new LayoutGroup(Text(it.caption.RichText), it.fields));

		// Unowned cells follow the captioned groups under a null caption.
		IEnumerable<LayoutGroup> rest = ungrouped.Count > 0 ? [new LayoutGroup(null, ungrouped)] : [];

		return captioned.Concat(rest).ToList();
	}

	/// <summary>
	/// A single line of text narrower than the grid, with nothing of a field's to it.
	/// </summary>
	public static bool IsCaption(LayoutCell cell) =>
		cell.Kind is null
		&& cell.ColumnSpan < GridColumns
		&& cell.RichText is { } html
		&& Text(html) is { Length: > 0 and <= CaptionMaxLength } text
		&& !text.Contains('\n');

	/// <summary>
	/// Containment is horizontal only; rows are compared by the caller.
	/// </summary>
	private static bool Holds(LayoutCell caption, LayoutCell cell) =>
		cell.Column >= caption.Column && cell.Column + cell.ColumnSpan <= caption.Column + caption.ColumnSpan;

	/// <summary>The text a cell's rich text reduces to.</summary>
	private static string Text(string html) =>
		WebUtility.HtmlDecode(Tags().Replace(Breaks().Replace(html, "\n"), "")).Trim();

	[GeneratedRegex("<[^>]*>")]
	private static partial Regex Tags();

	/// <summary>
	/// Line breaks and paragraph boundaries become newlines before tags are stripped, so multi-line
	/// text fails the caption test.
	/// </summary>
	[GeneratedRegex("<br\\s*/?>|</p>\\s*<p[^>]*>", RegexOptions.IgnoreCase)]
	private static partial Regex Breaks();
}
