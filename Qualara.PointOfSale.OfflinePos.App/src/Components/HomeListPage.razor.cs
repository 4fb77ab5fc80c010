/*
 * Shows one of the home work lists, chosen by Kind, as a table with a count and an amount total.
 * LoadAsync first shows the rows known locally from Lists.Known and then replaces them with the
 * result of Lists.ListAsync; it runs at initialization and from the refresh button. The three
 * fields _rows, _busy and _error drive the render: a loading note while there are no rows, an
 * empty note for zero rows, and otherwise the table. Clicking a row raises OnOpenOrder or
 * OnOpenInvoice depending on Kind, and does nothing for the other kinds.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The tile work lists.
/// Click a row to open sales orders / sales invoices; purchase invoices are announcements only, not openable.</summary>
public class HomeListPage : ComponentBase
{
	/// <summary>Which work list to show.</summary>
	[Parameter]
	public HomeTileKind Kind { get; set; }

	/// <summary>Opens a sales order by its id.</summary>
	[Parameter]
	public EventCallback<int> OnOpenOrder { get; set; }

	/// <summary>Opens a sales invoice by its id.</summary>
	[Parameter]
	public EventCallback<int> OnOpenInvoice { get; set; }

	[Inject]
	private Texts T { get; set; } = default!;

	[Inject]
	private HomeLists Lists { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	/// <summary>
	/// The clock used to decide which rows are overdue.
	/// </summary>
	[Inject]
	private TimeProvider Time { get; set; } = default!;

	/// <summary>
	/// Used for the two-decimal amounts only; dates are printed with a fixed pattern and the
	/// invariant culture.
	/// </summary>
	private static readonly CultureInfo Danish = new("da-DK");

	/// <summary>
	/// Null means no rows are known yet, which renders the loading note.
	/// </summary>
	private IReadOnlyList<HomeListRow>? _rows;
	/// <summary>
	/// True while a fetch is running, which disables the refresh button.
	/// </summary>
	private bool _busy;
	private string? _error;

	/// <summary>Page heading, by kind.</summary>
	private string Title => Kind switch
	{
		HomeTileKind.OrdersAtRisk => T["Salgsordrer i fare"],
		HomeTileKind.OpenQuotes => T["Åbne tilbud"],
		HomeTileKind.UnbookedInvoices => T["Fakturaer ikke bogført"],
		HomeTileKind.PurchaseInvoicesToPay => T["Købsfakturaer til betaling"],
		_ => "",
	};

	/// <summary>Caption of the creation date column, by kind.</summary>
	private string DateCaption => Kind is HomeTileKind.UnbookedInvoices or HomeTileKind.PurchaseInvoicesToPay
		? T["Fakturadato"] : T["Oprettet"];

	/// <summary>Caption of the due/deadline column, by kind (open quotes have none).</summary>
	private string DueCaption => Kind switch
	{
		HomeTileKind.OrdersAtRisk => T["Lovet færdig"],
		HomeTileKind.OpenQuotes => "",
		_ => T["Forfald"],
	};

	/// <summary>Whether rows open a register document — purchase invoices are announcements only.</summary>
	private bool CanOpen => Kind is HomeTileKind.OrdersAtRisk or HomeTileKind.UnbookedInvoices;

	/// <inheritdoc />
	protected override Task OnInitializedAsync() => LoadAsync();

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "section");
		__builder.AddAttribute(1, "class", "pos-page home-list-page");

		__builder.OpenElement(2, "div");
		__builder.AddAttribute(3, "class", "pos-page-head");
		__builder.OpenElement(4, "h2");
		__builder.AddContent(5, Title);
		__builder.CloseElement();
		__builder.AddMarkupContent(6, "\r\n\t\t");
		__builder.OpenElement(7, "button");
		__builder.AddAttribute(8, "class", "pos-secondary pos-icon-button");
		__builder.AddAttribute(9, "data-hotkey", "F5");
		__builder.AddAttribute(10, "title", T["Opdatér"]);
		// Blazor drops the disabled attribute entirely when _busy is false.
		__builder.AddAttribute(11, "disabled", _busy);
		// Because the button works through an EventCallback, Blazor re-renders after LoadAsync's
		// synchronous part, which shows the locally known rows and the disabled button, and again
		// once the fetch completes.
		__builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
		__builder.OpenComponent<Icon>(13);
		__builder.AddComponentParameter(14, "Name", "refresh");
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.CloseElement();

		if (_error != null)
		{
			__builder.OpenElement(15, "p");
			__builder.AddAttribute(16, "class", "pos-error");
			__builder.AddContent(17, _error);
			__builder.CloseElement();
		}

		// This happens while Lists.Known has nothing for this kind and the fetch has not finished
		// yet.
		if (_rows == null)
		{
			__builder.OpenElement(18, "p");
			__builder.AddAttribute(19, "class", "pos-muted");
			__builder.AddContent(20, T["Henter …"]);
			__builder.CloseElement();
		}
		else if (_rows.Count == 0)
		{
			__builder.OpenElement(21, "p");
			__builder.AddAttribute(22, "class", "pos-muted home-list-empty");
			__builder.AddContent(23, T["Ingen her lige nu."]);
			__builder.CloseElement();
		}
		else
		{
			__builder.OpenElement(24, "table");
			__builder.AddAttribute(25, "class", "grid-table home-list-table");

			__builder.OpenElement(26, "thead");
			__builder.OpenElement(27, "tr");
			__builder.OpenElement(28, "th");
			__builder.AddContent(29, T["Nummer"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(30, "\r\n\t\t\t\t\t");
			__builder.OpenElement(31, "th");
			__builder.AddContent(32, Kind == HomeTileKind.PurchaseInvoicesToPay ? T["Leverandør"] : T["Kunde"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(33, "\r\n\t\t\t\t\t");
			__builder.OpenElement(34, "th");
			__builder.AddContent(35, T["Emne"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(36, "\r\n\t\t\t\t\t");
			__builder.OpenElement(37, "th");
			__builder.AddContent(38, DateCaption);
			__builder.CloseElement();
			__builder.AddMarkupContent(39, "\r\n\t\t\t\t\t");
			// For open quotes DueCaption is empty, but the column is still rendered so that the
			// row cells line up.
			__builder.OpenElement(40, "th");
			__builder.AddContent(41, DueCaption);
			__builder.CloseElement();
			__builder.AddMarkupContent(42, "\r\n\t\t\t\t\t");
			__builder.OpenElement(43, "th");
			__builder.AddAttribute(44, "class", "grid-num");
			__builder.AddContent(45, Kind == HomeTileKind.PurchaseInvoicesToPay ? T["Til betaling"] : T["Beløb"]);
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.AddMarkupContent(46, "\r\n\t\t\t");

			__builder.OpenElement(47, "tbody");
			foreach (var row in _rows)
			{
				// The lifted comparison is false when Due is null, so rows without a due date are
				// never overdue; a due date of today is not overdue either.
				var overdue = row.Due?.Date < Time.GetLocalNow().Date;
				__builder.OpenElement(48, "tr");
				__builder.AddAttribute(49, "class", "home-list-row " + (CanOpen ? "home-list-open" : "") + " "
					+ (overdue ? "home-list-overdue" : ""));
				// Every row gets a click handler; OpenAsync ignores clicks for kinds that cannot
				// be opened.
				__builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(row)));
				__builder.OpenElement(51, "td");
				__builder.AddContent(52, row.Number);
				// A State of "!" adds a badge next to the number saying that posting failed.
				if (row.State == "!")
				{
					__builder.OpenElement(53, "span");
					__builder.AddAttribute(54, "class", "pos-badge home-list-failed");
					__builder.AddContent(55, T["Bogføring fejlede"]);
					__builder.CloseElement();
				}
				__builder.CloseElement();
				__builder.AddMarkupContent(56, "\r\n\t\t\t\t\t\t");
				__builder.OpenElement(57, "td");
				__builder.AddContent(58, row.Name);
				__builder.CloseElement();
				__builder.AddMarkupContent(59, "\r\n\t\t\t\t\t\t");
				__builder.OpenElement(60, "td");
				__builder.AddContent(61, row.Subject);
				__builder.CloseElement();
				__builder.AddMarkupContent(62, "\r\n\t\t\t\t\t\t");
				__builder.OpenElement(63, "td");
				// Dates are converted to local time and printed as day-month-year, whatever the
				// culture.
				__builder.AddContent(64, row.Date?.ToLocalTime().ToString("dd-MM-yyyy", CultureInfo.InvariantCulture));
				__builder.CloseElement();
				__builder.AddMarkupContent(65, "\r\n\t\t\t\t\t\t");
				__builder.OpenElement(66, "td");
				__builder.AddAttribute(67, "class", "home-list-due");
				__builder.AddContent(68, row.Due?.ToLocalTime().ToString("dd-MM-yyyy", CultureInfo.InvariantCulture));
				__builder.CloseElement();
				__builder.AddMarkupContent(69, "\r\n\t\t\t\t\t\t");
				__builder.OpenElement(70, "td");
				__builder.AddAttribute(71, "class", "grid-num");
				__builder.AddContent(72, row.Amount.ToString("N2", Danish));
				__builder.CloseElement();
				__builder.CloseElement();
			}
			__builder.CloseElement();
			__builder.AddMarkupContent(73, "\r\n\t\t\t");

			__builder.OpenElement(74, "tfoot");
			__builder.OpenElement(75, "tr");
			__builder.OpenElement(76, "td");
			// The count spans the first five columns, so the total lands under the amount column.
			__builder.AddAttribute(77, "colspan", "5");
			__builder.AddContent(78, T.Format("{0} i alt", _rows.Count));
			__builder.CloseElement();
			__builder.AddMarkupContent(79, "\r\n\t\t\t\t\t");
			__builder.OpenElement(80, "td");
			__builder.AddAttribute(81, "class", "grid-num");
			__builder.OpenElement(82, "strong");
			__builder.AddContent(83, _rows.Sum(it => it.Amount).ToString("N2", Danish));
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();

			__builder.CloseElement();
		}

		__builder.CloseElement();
	}

	/// <summary>Shows the known list right away, then fetches the fresh list from Sapera.</summary>
	private async Task LoadAsync()
	{
		// On a refresh click this first swaps the shown rows back to the locally known list until
		// the fetch returns.
		_rows = Lists.Known(Kind); // paint the known list right away, with no network round-trip
		_busy = true;
		_error = null;
		try
		{
			// A successful fetch replaces the shown rows and leaves _error null.
			_rows = await Lists.ListAsync(Kind);
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Kept the cached (or an empty) list as the page's content — the refresh failed, say so
			_rows ??= Array.Empty<HomeListRow>();
			// An offline failure gets a fixed message, and any other failure gets the message from
			// Errors.Report; the ??= before it moves the page out of the loading state even when
			// nothing was known.
			_error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."]
				: Errors.Report(exception);
		}
		finally
		{
			// Runs on both paths, so the refresh button is always re-enabled.
			_busy = false;
		}
	}

	/// <summary>Opens the clicked order/invoice in its register; purchase invoices are not openable.</summary>
	private Task OpenAsync(HomeListRow row) => Kind switch
	{
		HomeTileKind.OrdersAtRisk => OnOpenOrder.InvokeAsync(row.Id),
		HomeTileKind.UnbookedInvoices => OnOpenInvoice.InvokeAsync(row.Id),
		_ => Task.CompletedTask,
	};
}
