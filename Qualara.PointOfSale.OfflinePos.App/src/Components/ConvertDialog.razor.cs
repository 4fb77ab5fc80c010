/*
 * Shows a confirmation dialog that hands the current sale over as an invoice or sales order, or
 * explains what blocks the handover. Each render checks Problem first; the dialog then shows
 * either the blocking message with a way forward, or the customer and total. ConvertAsync captures
 * the customer and total, calls Sale.CompleteAsDocument, and stores the result. Once a result
 * exists, the dialog switches for good to a confirmation view whose only action closes it through
 * OnClose.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Turns the sale on the register into a Sapera invoice or sales order for the sale's customer. The
/// document is saved on the register and created in Sapera at the next sync, also when the register is
/// offline. After the conversion the register is empty again, so it is ready for the next customer.
/// </summary>
public class ConvertDialog : ComponentBase
{
	/// <summary>Which document the register is handed over as: "invoice" or "order".</summary>
	[Parameter, EditorRequired] public string Kind { get; set; } = "invoice";
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>With a sale without a customer, the host switches to where one is chosen.</summary>
	[Parameter, EditorRequired] public EventCallback OnChooseCustomer { get; set; }
	[Inject] SaleSession Sale { get; set; } = null!;
	[Inject] Shared.Components.UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;

	/// <summary>
	/// Set only by a successful ConvertAsync; while it stays null the dialog shows the
	/// pre-conversion view.
	/// </summary>
	SaleSession.CompletedSale? _result;

	/// <summary>The customer and total as the conversion read them—captured when the order is created, since
	/// it clears the register and the totals move back to zero.</summary>
	string? _customerName;
	decimal _total;
	/// <summary>
	/// The message returned by Errors.Report for a failed conversion, shown under the summary;
	/// cleared at the start of each attempt.
	/// </summary>
	string? _error;
	/// <summary>
	/// True only while ConvertAsync runs; together with Problem it disables the create button so
	/// one sale is not converted twice.
	/// </summary>
	bool _busy;
	/// <summary>
	/// Any Kind other than "invoice" is treated as an order, e.g. "order" gives "salgsordre".
	/// </summary>
	string Name => Kind == "invoice" ? "faktura" : "salgsordre";

	/// <summary>What stops the handover—null when it can be converted.</summary>
	string? Problem
	{
		get
		{
			// Checks run in order and the first match wins, so an empty sale reports "empty" even
			// when it also has no customer.
			if (Sale.IsEmpty)
				return T["Salget er tomt."];
			if (Sale.Customer is null)
				return T["Vælg en kunde på salget først."];
			if (Sale.Payments.Count > 0)
				return T["Fjern betalingerne først — et salg med betalinger kan ikke overføres."];
			if (Sale.GiftCardLines.Count > 0)
				return T["Gavekort kan ikke overføres til en faktura eller ordre."];
			if (Sale.HasCharges)
				return T["Fakturabetalinger kan ikke overføres — fjern dem først."];
			if (Sale.Lines.Count == 0)
				return T["Salget har ingen produkter."];
			return null;
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// Clicking the dimmed backdrop closes the dialog like Annullér.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog");
		// Stops clicks inside the dialog from reaching the backdrop handler, which would otherwise
		// close it.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);
		builder.OpenElement(6, "h2");
		builder.AddContent(7, T.Format("Overfør til {0}", Name));
		builder.CloseElement();
		// Uses the captured _customerName and _total, not Sale, because the register is already
		// cleared here.
		if (_result is { } result)
		{
			builder.OpenElement(8, "p");
			builder.AddContent(9, Kind == "invoice"
				? T.Format("Fakturaen til {0} på {1} er gemt på kassen (salg {2}).", _customerName, Money(_total), result.Number)
				: T.Format("Salgsordren til {0} på {1} er gemt på kassen (salg {2}).", _customerName, Money(_total), result.Number));
			builder.CloseElement();
			builder.AddMarkupContent(10, "\r\n\t\t\t");
			builder.OpenElement(11, "p");
			builder.AddAttribute(12, "class", "pos-hint");
			builder.AddContent(13, Kind == "invoice"
				? T["Den oprettes i Sapera ved næste synkronisering — også når kassen er uden forbindelse nu. I Sapera bogføres og sendes den."]
				: T["Den oprettes i Sapera ved næste synkronisering og kan hentes ind på et salg, når den skal leveres."]);
			builder.CloseElement();
			builder.AddMarkupContent(14, "\r\n\t\t\t");
			builder.OpenElement(15, "div");
			builder.AddAttribute(16, "class", "pos-actions");
			builder.OpenElement(17, "button");
			builder.AddAttribute(18, "class", "pos-primary");
			builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
			builder.AddContent(20, T["Ny ekspedition"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		else
		{
			if (Problem is { } problem)
			{
				builder.OpenElement(21, "p");
				builder.AddAttribute(22, "class", "pos-error");
				builder.AddContent(23, problem);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(24, "p");
				builder.AddContent(25, T.Format("Salget på {0} bliver til en {1} til", Money(Sale.Totals.TotalWithDiscount), Name));
				builder.AddContent(26, " ");
				builder.OpenElement(27, "strong");
				// Problem returned null above, so a customer is set and the null-forgiving
				// operator holds.
				builder.AddContent(28, Sale.Customer!.Name);
				builder.CloseElement();
				builder.AddContent(29, T[", og kassen er klar til næste kunde."]);
				builder.CloseElement();
			}
			if (_error != null)
			{
				builder.OpenElement(30, "p");
				builder.AddAttribute(31, "class", "pos-error");
				builder.AddContent(32, _error);
				builder.CloseElement();
			}
			builder.OpenElement(33, "div");
			builder.AddAttribute(34, "class", "pos-actions");
			builder.OpenElement(35, "button");
			builder.AddAttribute(36, "class", "pos-secondary");
			builder.AddAttribute(37, "data-hotkey", "Escape");
			builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
			builder.AddContent(39, T["Annullér"]);
			builder.CloseElement();
			// When the handover is blocked, the sale has content, and the customer is missing or
			// has no Id, the primary button becomes "Vælg kunde" and lets the host switch to
			// customer selection. In every other case the create button is shown, disabled while
			// busy or while Problem is set.
			if (Problem != null && !Sale.IsEmpty && (Sale.Customer is null || !Sale.Customer.Id.HasValue))
			{
				builder.OpenElement(40, "button");
				builder.AddAttribute(41, "class", "pos-primary");
				builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChooseCustomer.InvokeAsync()));
				builder.AddContent(43, T["Vælg kunde"]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(44, "button");
				builder.AddAttribute(45, "class", "pos-primary");
				builder.AddAttribute(46, "disabled", _busy || Problem != null);
				builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConvertAsync));
				builder.AddContent(48, T.Format("Opret {0}", Name));
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
	}

	async Task ConvertAsync()
	{
		_busy = true;
		_error = null;
		try
		{
			// Read before CompleteAsDocument, which empties the register and sets the totals back
			// to zero.
			_customerName = Sale.Customer!.Name;
			_total = Sale.Totals.TotalWithDiscount;
			_result = Sale.CompleteAsDocument(Kind);
			await Task.CompletedTask;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex, nameof(ConvertAsync));
		}
		finally
		{
			// Runs on success and on failure, so the create button is enabled again after an
			// error.
			_busy = false;
		}
	}

	async Task Close() => await OnClose.InvokeAsync();

	/// <summary>
	/// "N2" formats with two decimals and group separators under the current culture, e.g. 1234.5
	/// gives "1,234.50" in en-US.
	/// </summary>
	static string Money(decimal amount) => amount.ToString("N2");
}
