/*
 * Shows a modal overlay with profit figures for each line of the current sale, plus a totals row.
 * The lines are read once from Sale.ProfitSummary in OnInitialized and cached in _lines, which
 * later renders reuse. Totals and the overall margin count only lines that have a cost, using the
 * Known filter. Clicking the backdrop or the close button invokes OnClose; clicks inside the
 * dialog are stopped so they don't reach the backdrop.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

/// <summary>
/// DB/DG per line and for the sale. Lines without cost are excluded from the totals.
/// </summary>
public class ProfitDialog : ComponentBase
{
	private IReadOnlyList<ProfitLine> _lines = [];

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Re-filters _lines on each use. The totals assume that every line with a Cost also has a
	/// Contribution; otherwise the .Value calls throw.
	/// </summary>
	private IEnumerable<ProfitLine> Known => _lines.Where(it => it.Cost is not null);

	private string TotalMargin
	{
		get
		{
			var amount = Known.Sum(it => it.AmountWithoutVat);
			// A zero amount shows a dash, because dividing a decimal by zero throws. Example:
			// amounts of 200 and contributions of 50 give 50 / 200 * 100 = "25.0 %".
			return amount == 0 ? "–" : $"{Known.Sum(it => it.Contribution!.Value) / amount * 100:0.0} %";
		}
	}

	protected override void OnInitialized() => _lines = Sale.ProfitSummary();

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-profit-dialog");
		// Without this, a click inside the dialog bubbles up to the overlay's onclick and closes
		// the dialog.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);
		// AddCell uses both sequence and sequence + 1, so callers step their numbers by two and
		// the next free number here is 8.
		AddCell(builder, 6, "h2", T["DB/DG"]);

		// An empty sale gets a message instead of the table, so no totals row is rendered.
		if (_lines.Count == 0)
		{
			builder.OpenElement(8, "p");
			builder.AddAttribute(9, "class", "pos-muted");
			builder.AddContent(10, T["Salget har ingen linjer."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(11, "table");
			builder.AddAttribute(12, "class", "pos-profit");

			builder.OpenElement(13, "thead");
			builder.OpenElement(14, "tr");
			AddCell(builder, 15, "th", T["Produkt"]);
			AddCell(builder, 17, "th", T["Beløb ex moms"]);
			AddCell(builder, 19, "th", T["Kostpris"]);
			AddCell(builder, 21, "th", T["DB"]);
			AddCell(builder, 23, "th", T["DG"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(25, "\n\t\t\t\t");

			builder.OpenElement(26, "tbody");
			foreach (var line in _lines)
			{
				builder.OpenElement(27, "tr");
				builder.OpenElement(28, "td");
				// The quantity prefix appears only when the quantity is not 1; for example, 2.5
				// renders as "2.5 × " before the name.
				builder.AddContent(29, line.Quantity != 1 ? $"{line.Quantity:0.##} × " : "");
				builder.AddContent(30, line.Name);
				builder.CloseElement();
				builder.AddMarkupContent(31, "\n\t\t\t\t\t\t\t");
				AddCell(builder, 32, "td", line.AmountWithoutVat.ToString("N2"));
				builder.AddMarkupContent(34, "\n\t\t\t\t\t\t\t");
				AddCell(builder, 35, "td", FormatAmount(line.Cost));
				builder.AddMarkupContent(37, "\n\t\t\t\t\t\t\t");
				AddCell(builder, 38, "td", FormatAmount(line.Contribution));
				builder.AddMarkupContent(40, "\n\t\t\t\t\t\t\t");
				AddCell(builder, 41, "td", line.Margin is { } margin ? $"{margin:0.0} %" : "–");
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(43, "\n\t\t\t\t");

			builder.OpenElement(44, "tfoot");
			builder.OpenElement(45, "tr");
			builder.OpenElement(46, "th");
			builder.AddContent(47, "I alt");
			// The suffix marks the totals as partial whenever any line lacks a cost and was left
			// out of the sums.
			builder.AddContent(48, _lines.Any(it => it.Cost is null) ? T[" (linjer med kostpris)"] : "");
			builder.CloseElement();
			builder.AddMarkupContent(49, "\n\t\t\t\t\t\t");
			AddCell(builder, 50, "th", Known.Sum(it => it.AmountWithoutVat).ToString("N2"));
			builder.AddMarkupContent(52, "\n\t\t\t\t\t\t");
			AddCell(builder, 53, "th", Known.Sum(it => it.Cost!.Value).ToString("N2"));
			builder.AddMarkupContent(55, "\n\t\t\t\t\t\t");
			AddCell(builder, 56, "th", Known.Sum(it => it.Contribution!.Value).ToString("N2"));
			builder.AddMarkupContent(58, "\n\t\t\t\t\t\t");
			AddCell(builder, 59, "th", TotalMargin);
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}

		builder.OpenElement(61, "div");
		builder.AddAttribute(62, "class", "pos-actions");
		builder.OpenElement(63, "button");
		builder.AddAttribute(64, "class", "pos-primary");
		builder.AddAttribute(65, "data-hotkey", "Escape");
		builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(67, T["Luk"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// A missing value shows a dash instead of a number.
	/// </summary>
	private static string FormatAmount(decimal? value) => value?.ToString("N2") ?? "–";

	/// <summary>
	/// Uses two sequence numbers, one for the element and one for its content.
	/// </summary>
	private static void AddCell(RenderTreeBuilder builder, int sequence, string element, string? content)
	{
		builder.OpenElement(sequence, element);
		builder.AddContent(sequence + 1, content);
		builder.CloseElement();
	}
}
