/*
 * Lists sales orders from the document service and lets the user open one, review its lines and
 * any blocking problems, and bring it into the current sale. On start it runs a search, which
 * drops orders already on the sale. Opening an order loads its details and adds a problem for each
 * line whose product the register's catalog cannot supply; any problem disables fetching. Fetching
 * can first ask to delete timers on approved days, then locks the order to this sale before adding
 * its lines and customer and closing. Every service call goes through RunAsync, which keeps the
 * busy flag and turns connection failures into a shown error.
 */
using Qualara.Financial.Web.ServiceClients;
using SalesOrderState = Qualara.Financial.Web.ServiceClients.SalesOrderState;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SalesOrderDialog : ComponentBase
{
	[Inject] RegisterAccess Access { get; set; } = null!;
	[Inject] TimeTrackers Trackers { get; set; } = null!;
	[Inject] PosSettings Settings { get; set; } = null!;
	[Inject] SaleSession Sale { get; set; } = null!;
	[Inject] CustomerDirectory Customers { get; set; } = null!;
	[Inject] SnapshotCatalog Catalog { get; set; } = null!;
	[Inject] DocumentClient Documents { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Store.Localization.Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
	[Parameter] public string? InitialSearch { get; set; }

	/// <summary>
	/// Search results with the sale's own orders removed; each search replaces the whole list.
	/// </summary>
	IReadOnlyList<SalesOrderSummary> _orders = [];
	/// <summary>
	/// Blocking messages for the opened order. While any exist the fetch button is disabled, and a
	/// failed lock in FetchAsync also reports itself here.
	/// </summary>
	List<string> _problems = [];
	/// <summary>
	/// When set, the render shows the detail view instead of the order list; Back sets it to null
	/// again.
	/// </summary>
	SalesOrderDetails? _details;
	bool _onlyCustomer;
	string? _search;
	string? _error;
	/// <summary>
	/// True while RunAsync runs an action; it disables the fetch and delete buttons and hides the
	/// empty-list message during a search.
	/// </summary>
	bool _busy;

	/// <summary>
	/// Tidstagninger på ordren på godkendte dage, der blokerer hentningen — slettes kun når brugeren
	/// vælger det.
	/// </summary>
	IReadOnlyList<int>? _approvedDayTimers;

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the dimmed background closes the dialog; the stop-propagation on the inner
		// div keeps clicks inside the dialog from reaching this handler.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-operator-dialog");
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "pos-dialog-head");
		builder.OpenElement(8, "h2");
		builder.AddContent(9, T["Hent salgsordre"]);
		builder.CloseElement();
		// The customer filter toggle is only offered when the sale's customer has an Id, because
		// that Id is what SearchAsync filters on.
		if (Sale.Customer?.Id is not null)
		{
			builder.OpenElement(10, "button");
			builder.AddAttribute(11, "class", "pos-link");
			builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleCustomerFilter));
			builder.AddContent(13, _onlyCustomer ? T.Format("Kun {0} · vis alle", Sale.Customer.Name) : T["Alle kunder · kun salgets kunde"]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(14, "\n\t\t");

		builder.OpenElement(15, "form");
		builder.AddAttribute(16, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SearchAsync));
		builder.AddAttribute(17, "class", "pos-line-edit");
		builder.OpenElement(18, "input");
		builder.AddAttribute(19, "class", "pos-field");
		builder.AddAttribute(20, "placeholder", T["Ordrenummer eller kundenavn"]);
		builder.AddAttribute(21, "autocomplete", "off");
		builder.AddAttribute(22, "data-scan", "field");
		builder.AddAttribute(23, "value", BindConverter.FormatValue(_search));
		// The field binds on change, not on every keystroke; a new search only runs when the form
		// is submitted.
		builder.AddAttribute(24, "onchange", EventCallback.Factory.CreateBinder(this, value => _search = value, _search));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.AddMarkupContent(25, "\n\t\t\t");
		builder.OpenElement(26, "button");
		builder.AddAttribute(27, "type", "submit");
		builder.AddAttribute(28, "class", "pos-secondary");
		builder.AddContent(29, T["Søg"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_details is { } details)
		{
			builder.OpenElement(30, "div");
			builder.AddAttribute(31, "class", "pos-voucher");
			builder.OpenElement(32, "div");
			builder.AddAttribute(33, "class", "pos-sum-row");
			builder.OpenElement(34, "span");
			builder.AddContent(35, T.Format("Ordre {0}", details.Order.Number));
			builder.AddMarkupContent(36, " · ");
			builder.AddContent(37, details.Order.CustomerName ?? T["ingen kunde"]);
			builder.CloseElement();
			builder.OpenElement(38, "span");
			builder.AddContent(39, Money(details.Order.TotalAmount));
			builder.CloseElement();
			builder.CloseElement();
			foreach (var line in details.Lines)
			{
				builder.OpenElement(40, "div");
				builder.AddAttribute(41, "class", "pos-sum-row pos-sum-vat");
				builder.OpenElement(42, "span");
				builder.AddContent(43, line.Quantity.ToString("0.###"));
				builder.AddMarkupContent(44, " × ");
				builder.AddContent(45, line.DisplayName);
				builder.CloseElement();
				builder.OpenElement(46, "span");
				builder.AddContent(47, Money(line.Amount));
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();

			foreach (var problem in _problems)
			{
				builder.OpenElement(48, "p");
				builder.AddAttribute(49, "class", "pos-error");
				builder.AddContent(50, problem);
				builder.CloseElement();
			}

			if (_error is not null)
			{
				builder.OpenElement(107, "p");
				builder.AddAttribute(108, "class", "pos-error");
				builder.AddContent(109, _error);
				builder.CloseElement();
			}

			// Shown only after FetchAsync has found timers on approved days; offering deletion
			// here is the only path that removes them.
			if (_approvedDayTimers is { Count: > 0 } timers)
			{
				builder.OpenElement(51, "p");
				builder.AddAttribute(52, "class", "pos-error order-fetch-approved-timers");
				builder.AddContent(53, T.Format("Ordren har {0} tidstagning(er) på en godkendt dag. De kan ikke blive til arbejdslog.", timers.Count));
				builder.CloseElement();
				builder.AddMarkupContent(54, "\n\t\t\t\t");
				builder.OpenElement(55, "button");
				builder.AddAttribute(56, "class", "pos-danger order-fetch-delete-timers");
				builder.AddAttribute(57, "disabled", _busy);
				builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteTimersAndFetchAsync));
				builder.AddContent(59, T["Slet tidstagningen og hent ordren"]);
				builder.CloseElement();
			}

			builder.OpenElement(60, "div");
			builder.AddAttribute(61, "class", "pos-actions");
			builder.OpenElement(62, "button");
			builder.AddAttribute(63, "class", "pos-secondary");
			// Back returns to the list but leaves the list itself and any timer warning state
			// alone; OpenAsync clears the timers when another order is opened.
			builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				_details = null;
				_problems = [];
			}));
			builder.AddContent(65, T["Tilbage"]);
			builder.CloseElement();
			builder.AddMarkupContent(66, "\n\t\t\t\t");
			builder.OpenElement(67, "button");
			builder.AddAttribute(68, "class", "pos-primary");
			// Any problem, including the lost-lock message, blocks fetching until the user goes
			// back and opens an order again.
			builder.AddAttribute(69, "disabled", _busy || _problems.Count > 0);
			builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FetchAsync));
			builder.AddContent(71, T["Hent ind på salget"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(72, "div");
			builder.AddAttribute(73, "class", "pos-customer-list");
			foreach (var order in _orders)
			{
				builder.OpenElement(74, "button");
				builder.AddAttribute(75, "class", "pos-customer");
				builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(order)));
				builder.OpenElement(77, "span");
				builder.AddAttribute(78, "class", "pos-customer-name");
				builder.AddContent(79, "Ordre ");
				builder.AddContent(80, order.Number);
				if (order.State == SalesOrderState.Draft)
				{
					builder.OpenElement(81, "span");
					builder.AddAttribute(82, "class", "pos-tag");
					builder.AddContent(83, T["Kladde"]);
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.AddMarkupContent(84, "\n\t\t\t\t\t\t");
				builder.OpenElement(85, "span");
				builder.AddAttribute(86, "class", "pos-customer-meta");
				builder.AddContent(87, order.CustomerName ?? T["Ingen kunde"]);
				builder.AddMarkupContent(88, " · ");
				builder.AddContent(89, order.CreatedAt.ToString("dd-MM-yyyy"));
				builder.CloseElement();
				builder.AddMarkupContent(90, "\n\t\t\t\t\t\t");
				builder.OpenElement(91, "span");
				builder.AddAttribute(92, "class", "pos-customer-balance");
				builder.AddContent(93, Money(order.TotalAmount));
				builder.CloseElement();
				builder.CloseElement();
			}
			// The empty message waits until no call is running, so it does not flash during a
			// search; its wording depends on whether draft orders may be fetched.
			if (!_busy && _orders.Count == 0)
			{
				builder.OpenElement(94, "div");
				builder.AddAttribute(95, "class", "pos-message");
				builder.AddContent(96, Settings.AllowDraftSalesOrders ? T["Ingen ordrer kan hentes."] : T["Ingen ordrer kan hentes (kladder kan ikke hentes i denne butik)."]);
				builder.CloseElement();
			}
			builder.CloseElement();

			if (_error is not null)
			{
				builder.OpenElement(97, "p");
				builder.AddAttribute(98, "class", "pos-error");
				builder.AddContent(99, _error);
				builder.CloseElement();
			}

			builder.OpenElement(100, "div");
			builder.AddAttribute(101, "class", "pos-actions");
			builder.OpenElement(102, "button");
			builder.AddAttribute(103, "class", "pos-secondary");
			builder.AddAttribute(104, "data-hotkey", "Escape");
			builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
			builder.AddContent(106, T["Annullér"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <inheritdoc />
	protected override async Task OnInitializedAsync()
	{
		// The customer filter starts on only when there is no initial search text and the sale has
		// a customer with an Id. For example, an initial search of "1042" searches across all
		// customers.
		_search = InitialSearch;
		_onlyCustomer = InitialSearch is null && Sale.Customer?.Id is not null;
		await SearchAsync();
	}

	async Task ToggleCustomerFilter()
	{
		_onlyCustomer = !_onlyCustomer;
		await SearchAsync();
	}

	/// <summary>
	/// Passes the customer Id only while the filter is on, plus the store's draft setting. It then
	/// removes every order whose Id already appears as an OrderId among the sale's sales orders.
	/// </summary>
	async Task SearchAsync()
		=> await RunAsync(async () =>
		{
			var orders = await Documents.ListSalesOrdersAsync(_onlyCustomer ? Sale.Customer?.Id : null, _search, Settings.AllowDraftSalesOrders);
			var onSale = Sale.SalesOrders.Select(it => it.OrderId).ToHashSet();
			_orders = [.. orders.Where(it => !onSale.Contains(it.Id))];
		});

	/// <summary>
	/// Clears any timer warning from a previously opened order first. If the order is gone,
	/// _details stays null, so the list view shows the error.
	/// </summary>
	async Task OpenAsync(SalesOrderSummary order) => await RunAsync(async () =>
	{
		_approvedDayTimers = null;
		_details = await Documents.GetSalesOrderAsync(order.Id);
		if (_details is null)
		{
			_error = T.Format("Ordre {0} findes ikke længere", order.Number);
			return;
		}
		// Starts from the service's own problems and then adds one per line that Product cannot
		// resolve from the catalog.
		_problems = [.. _details.Problems];
		foreach (var line in _details.Lines)
			if (Product(line) is null)
				_problems.Add(T.Format("{0}: produktet er ikke i kassens produktkatalog", line.DisplayName));
	});

	async Task FetchAsync() => await RunAsync(async () =>
	{
		// Captured once so the awaits below keep working on the same order even if _details
		// changes meanwhile.
		var details = _details;
		if (details is null)
			return;
		// Tidstagninger på en godkendt dag kan ikke blive til arbejdslog; brugeren spørges om de skal
		// slettes, før ordren hentes.
		if (_approvedDayTimers is null && Access.IsLoggedIn && Access.IsOnline)
			try
			{
				// Only runs while _approvedDayTimers is null, so on the first attempt. Connection
				// and cancellation errors propagate to RunAsync and stop the fetch. Other failures
				// are logged and the fetch goes on; out-of-memory is not caught.
				var timers = await Trackers.CompleteForSalesOrderAsync(details.Order.Id);
				if (timers.Count > 0)
				{
					_approvedDayTimers = timers;
					return;
				}
			}
			catch (Exception cause) when (cause is not OutOfMemoryException and not HttpRequestException and not TaskCanceledException)
			{
				Errors.Log(cause);
			}
		// The lock ties the order to this sale's Id; a false result means another sale got it
		// first. Replacing the problems with a single message stops a second attempt.
		if (!await Documents.LockSalesOrderAsync(details.Order.Id, Sale.SaleId))
		{
			_problems = [T["Ordren er lige blevet hentet ind på et andet salg"]];
			return;
		}
		// Each line becomes a tuple of the catalog product, quantity, price, amount and a source
		// that points back to the order's Id and Number and the line's ItemId.
		var lines = details.Lines
			.Select(it => (Product(it), it.Quantity, it.Price, it.Amount, new SalesOrderSource(details.Order.Id, details.Order.Number, it.ItemId)))
			.ToList();
		Sale.AddSalesOrder(lines, Customer(details.Order));
		await OnClose.InvokeAsync();
	});

	/// <summary>Sletter tidstagningerne på den godkendte dag og henter derefter ordren.</summary>
	async Task DeleteTimersAndFetchAsync()
	{
		// Ignores clicks while a call is running; RunAsync then sets the busy flag itself.
		if (_busy)
			return;
		await RunAsync(async () =>
		{
			if (_approvedDayTimers is not { Count: > 0 } ids)
				return;
			await Trackers.DeleteAsync([.. ids]);
			// Setting it to an empty list rather than null makes FetchAsync skip the timer check
			// and hides the warning. FetchAsync runs its own RunAsync nested in this one.
			_approvedDayTimers = [];
			await FetchAsync();
		});
	}

	/// <summary>
	/// Kassens produkt med salgsordrens visningsnavn og konti. En vare der ikke er i kassens katalog
	/// giver null.
	/// </summary>
	CatalogProduct? Product(SalesOrderLine line)
	{
		try
		{
			// The catalog product is copied with the order line's display name, no variant name,
			// and accounting built from the line's sales account, VAT rate and VAT account. The
			// order's values win over the register's.
			return Catalog.GetProduct(line.ProductId, line.VariantId) with
			{
				Name = line.DisplayName,
				VariantName = null,
				Accounting = new ProductAccounting(line.SalesAccountNumber, line.VatRate, line.VatAccountNumber, false, line.VatRate),
			};
		}
		catch (InvalidOperationException)
		{
			// GetProduct signals a product missing from the catalog with
			// InvalidOperationException, and that becomes null here.
			return null;
		}
	}

	/// <summary>
	/// Looks the customer up only when the order carries a customer Id; the name is passed along
	/// with the Id.
	/// </summary>
	CustomerInfo? Customer(SalesOrderSummary order)
		=> order.CustomerId is { } id
			? Customers.Find(id, order.CustomerName)
			: null;

	/// <summary>
	/// Clears the previous error before each action so stale messages vanish. Only
	/// HttpRequestException and TaskCanceledException become the no-connection message; other
	/// exceptions propagate. The busy flag is reset even on failure.
	/// </summary>
	async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try
		{
			await action();
		}
		catch (Exception cause) when (cause is HttpRequestException or TaskCanceledException)
		{
			_error = T["Ingen forbindelse til Sapera lige nu."];
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Formats with two decimals and group separators in the current culture, for example 1234.5 as
	/// "1.234,50" in Danish or "1,234.50" in US English.
	/// </summary>
	static string Money(decimal amount) => amount.ToString("N2");
}
