/*
 * Shows a dialog that lists purchase rows for one sales order, lets the user edit their quantities
 * and then creates purchase orders from them. OnInitializedAsync loads the rows through
 * Purchasing.RowsAsync, and OrderAsync later sends the same row objects, with any edited
 * quantities, to Purchasing.OrderAsync. Both calls go through RunAsync, which sets the shared
 * _busy and _error fields. The render tree is built by hand, and its state fields decide which
 * message, table and buttons appear.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Opretter indkøbsordrer til leverandørerne ud fra en salgsordres produkter (eller kun de
/// der er for få af på lager) som kladder.
/// </summary>
public partial class OrderPurchaseDialog : ComponentBase
{
	/// <summary>
	/// Formats quantities with "0.##", so 2.5m shows as "2,5", 3m as "3" and 1.234m as "1,23".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] private OrderPurchasing Purchasing { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	[Parameter, EditorRequired] public int SalesOrderId { get; set; }

	/// <summary>Kun de produkter der mangler på lager.</summary>
	[Parameter] public bool OnlyShort { get; set; }
	[Parameter, EditorRequired] public string SalesOrderIdentifier { get; set; } = "";
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Null means the rows are still loading or loading failed, and an empty list means there is
	/// nothing to order. SetQuantity changes these row objects in place.
	/// </summary>
	private IReadOnlyList<OrderPurchaseRow>? _rows;
	/// <summary>
	/// Once set, the result message replaces the table, the create button is hidden and the cancel
	/// button reads as close.
	/// </summary>
	private string? _done;
	private string? _error;
	private bool _busy;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog order-purchase");
		// Stops clicks inside the dialog from bubbling up to the overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, OnlyShort ? T["Genbestil det der mangler"] : T["Bestil ordrens produkter"]);
		builder.CloseElement();

		if (_error != null)
			AddParagraph(builder, 7, "pos-error", _error);

		// The result message takes precedence over the loading text, which takes precedence over
		// the empty message and then the table.
		if (_done != null)
			AddParagraph(builder, 10, "pos-hint order-purchase-done", _done);
		else if (_rows == null)
			AddParagraph(builder, 13, "pos-muted", T["Henter …"]);
		else if (_rows.Count == 0)
			AddParagraph(builder, 16, "pos-muted order-purchase-none",
				OnlyShort ? T["Der mangler intet på lager."] : T["Ordren har ingen produkter at bestille."]);
		else
			BuildRows(builder, _rows);

		BuildActions(builder);

		builder.CloseElement();
		builder.CloseElement();
	}

	private void BuildRows(RenderTreeBuilder builder, IReadOnlyList<OrderPurchaseRow> rows)
	{
		builder.OpenElement(19, "table");
		builder.AddAttribute(20, "class", "pos-table order-purchase-rows");

		builder.OpenElement(21, "thead");
		builder.OpenElement(22, "tr");
		builder.OpenElement(23, "th");
		builder.AddContent(24, T["Produkt"]);
		builder.CloseElement();
		builder.OpenElement(25, "th");
		builder.AddContent(26, T["Leverandør"]);
		builder.CloseElement();
		builder.OpenElement(27, "th");
		builder.AddContent(28, T["Antal"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(29, "\r\n\t\t\t\t");

		builder.OpenElement(30, "tbody");
		foreach (var row in rows)
		{
			builder.OpenElement(31, "tr");
			builder.AddAttribute(32, "class", "order-purchase-row");

			builder.OpenElement(33, "td");
			builder.AddContent(34, row.Name);
			builder.CloseElement();
			builder.AddMarkupContent(35, "\r\n\t\t\t\t\t\t\t");

			builder.OpenElement(36, "td");
			// Rows without a supplier get the error class, and the hint below explains that they
			// are skipped.
			builder.AddAttribute(37, "class", row.SupplierId is null ? "pos-error" : "");
			builder.AddContent(38, row.SupplierName ?? T["Ingen leverandør"]);
			builder.CloseElement();
			builder.AddMarkupContent(39, "\r\n\t\t\t\t\t\t\t");

			builder.OpenElement(40, "td");
			builder.OpenElement(41, "input");
			builder.AddAttribute(42, "class", "pos-field order-purchase-quantity");
			builder.AddAttribute(43, "inputmode", "decimal");
			builder.AddAttribute(44, "value", row.Quantity.ToString("0.##", Danish));
			// The lambda captures this row, so an edit updates exactly the object that OrderAsync
			// will send.
			builder.AddAttribute(45, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetQuantity(row, e)));
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}
		builder.CloseElement();

		builder.CloseElement();

		if (rows.Any(it => it.SupplierId is null))
			AddParagraph(builder, 46, "pos-hint",
				T["Produkter uden leverandør bestilles ikke (sæt hovedleverandøren på produktet i Sapera)."]);
	}

	private void BuildActions(RenderTreeBuilder builder)
	{
		builder.OpenElement(49, "div");
		builder.AddAttribute(50, "class", "pos-actions");

		builder.OpenElement(51, "button");
		builder.AddAttribute(52, "class", "pos-secondary");
		builder.AddAttribute(53, "data-hotkey", "Escape");
		builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(55, _done != null ? T["Luk"] : T["Annullér"]);
		builder.CloseElement();

		if (_done == null)
		{
			// Ordering needs at least one row with a positive quantity and a supplier. Rows of 0
			// with a supplier and 5 without one leave the button disabled.
			var canOrder = _rows != null && _rows.Any(it => it.Quantity > 0m && it.SupplierId is not null);
			builder.OpenElement(56, "button");
			builder.AddAttribute(57, "class", "pos-primary order-purchase-create");
			builder.AddAttribute(58, "disabled", _busy || !canOrder);
			builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OrderAsync));
			builder.AddContent(60, T["Opret indkøbsordrer"]);
			builder.CloseElement();
		}

		builder.CloseElement();
	}

	/// <summary>
	/// Uses sequence, sequence+1 and sequence+2, so callers space their start values three apart;
	/// 46 uses 46–48, just before BuildActions starts at 49.
	/// </summary>
	private static void AddParagraph(RenderTreeBuilder builder, int sequence, string cssClass, string text)
	{
		builder.OpenElement(sequence, "p");
		builder.AddAttribute(sequence + 1, "class", cssClass);
		builder.AddContent(sequence + 2, text);
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// If loading fails, _rows stays null and the loading text remains shown beside the error.
		await RunAsync(async () => _rows = await Purchasing.RowsAsync(SalesOrderId, OnlyShort));
	}

	private static void SetQuantity(OrderPurchaseRow row, ChangeEventArgs e)
	{
		// Text that yields no number becomes 0, which leaves the row out of the canOrder check.
		row.Quantity = Qualara.PointOfSale.OfflinePos.Shared.NumberExpression.Evaluate(e.Value?.ToString() ?? "") ?? 0m;
	}

	private async Task OrderAsync()
	{
		await RunAsync(async () =>
		{
			var ids = await Purchasing.OrderAsync(SalesOrderId, SalesOrderIdentifier, _rows);
			// Exactly one created order gets the singular text. Any other count, including 0, uses
			// the plural format, so 3 gives "3 indkøbsordrer …".
			_done = ids.Count == 1
				? T["Indkøbsordren er oprettet som kladde."]
				: T.Format("{0} indkøbsordrer er oprettet som kladder.", ids.Count);
		});
	}

	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		// Clears the previous error so an earlier failure does not outlive a new attempt.
		_error = null;
		try
		{
			await action();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// The offline exception gets a fixed message. Any other exception is passed to
			// Errors.Report, whose returned text is shown.
			_error = ex is Qualara.PointOfSale.OfflinePos.JalbeZa.OfflineException
				? T["Sapera kan ikke nås lige nu."]
				: Errors.Report(ex);
		}
		finally
		{
			// Runs on failure too, so the create button is enabled again after an error.
			_busy = false;
		}
	}
}
