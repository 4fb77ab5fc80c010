using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Microsoft.JSInterop;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

public partial class GoodsReceiptPage : IAsyncDisposable
{
	/// <summary>
	/// Prices are shown with Danish number formatting, e.g. 1.234,50.
	/// </summary>
	static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] PriceDisplay Prices { get; set; } = default!;
	bool _exVat;

	/// <summary>VAT rate of a product by product id and variant id; 25 when none is given.</summary>
	[Parameter] public Func<int, int?, decimal?>? ProductVatRate { get; set; }

	/// <summary>The line's margin from the typed or else the current sales price; none without
	/// a sales price.</summary>
	Margin? Margin(ReceiptLine line, ReceivingCount count)
	{
		// A typed sales price wins over the one on the product card.
		var salesPrice = count.SalesPrices != null && count.SalesPrices.TryGetValue(line.Id, out var typed)
			? (decimal?)typed
			: line.SalesPrice;
		return salesPrice.HasValue
			? new Margin(line.Price, salesPrice.Value, ProductVatRate?.Invoke(line.ProductId, line.VariantId) ?? 25m)
			: null;
	}

	void SetPrice(ReceiptView receipt, ReceiptLine line, Margin margin, object? value)
	{
		var input = NumberExpression.Evaluate(value?.ToString());
		// Unparseable or negative prices are ignored and the field keeps its shown value.
		if (input is not { } amount || amount < 0)
			return;
		// The typed amount is read ex VAT in ex-VAT mode, but what is stored is always the
		// margin's SalesPrice.
		var updated = _exVat ? margin.WithSalesPriceExVat(amount) : margin.WithSalesPrice(amount);
		Receipts.SetSalesPrice(receipt, line.Id, updated.SalesPrice);
	}

	void SetDg(ReceiptView receipt, ReceiptLine line, Margin margin, object? value)
	{
		var input = NumberExpression.Evaluate(value?.ToString());
		if (input is not { } dg)
			return;
		Receipts.SetSalesPrice(receipt, line.Id, margin.WithDg(dg).SalesPrice);
	}

	private async Task SaveOrAskAsync()
	{
		// Where the unit writes changed sales prices to the product cards, the lines to
		// update are asked for first.
		if (_receipt is { } receipt && Receipts.Count(receipt.Id).SalesPrices is { Count: > 0 } prices
			&& receipt.Lines.Where(it => prices.ContainsKey(it.Id) && !it.NeedsSerialNumbers).ToList() is { Count: > 0 } changed
			&& receipt.OrganizationalUnitId is int ou
			&& await Receipts.UpdatesProductsOnChangesAsync(ou))
		{
			_priceUpdates = changed
				.Select(it => new PriceUpdate(it, prices[it.Id]))
				.ToList();
			// Saving then waits for one of the dialog's buttons.
			return;
		}
		await SaveAsync(false);
	}

	[Parameter] public EventCallback OnArchive { get; set; }
	/// <summary>Opens with the supplier search for a receipt without a purchase order.</summary>
	[Parameter] public bool StartBlank { get; set; }

	IReadOnlyList<ReceiptView> _receipts = Array.Empty<ReceiptView>();
	IReadOnlyList<OrderToReceive> _orders = Array.Empty<OrderToReceive>();
	string _input = "";

	/// <summary>Storage locations in the receipt's unit, for placing a received line.</summary>
	IReadOnlyList<(int Id, string Name)> _locations = Array.Empty<(int Id, string Name)>();

	ReceiptView? _receipt;

	/// <summary>The line whose serial-numbered product is being chosen, and the results.</summary>
	ReceiptLine? _instancesFor;
	IReadOnlyList<ReceiptInstance>? _instances;
	string? _instanceSearch;

	string? _message;
	string? _loadError;
	bool _messageIsError;
	bool _busy;
	IJSObjectReference? _scanner;
	IJSObjectReference? _listener;
	DotNetObjectReference<GoodsReceiptPage>? _self;
	bool _disposed;
	bool _confirmDiscard;

	/// <summary>The open draft's delivery note, date and currency while they are edited.</summary>
	(string Reference, DateOnly Date, int? CurrencyId)? _head;
	IReadOnlyList<(int Id, string Name)>? _currencies;

	/// <summary>The open draft's other payer while it is being chosen, and the results.</summary>
	string? _payerSearch;
	IReadOnlyList<(int Id, string Name)>? _payers;

	/// <summary>Other ordered purchase orders from the open draft's supplier, offered so they
	/// can be added to the same receipt.</summary>
	IReadOnlyList<OrderToReceive>? _ordersToAdd;
	readonly HashSet<int> _ordersChosen = new();

	/// <summary>The supplier search for a receipt without a purchase order, by number or name.</summary>
	string? _blank;
	IReadOnlyList<(int Id, string Name)>? _suppliers;

	async Task OpenInstancesAsync(ReceiptLine line)
	{
		_instancesFor = line;
		_instanceSearch = null;
		await LoadInstancesAsync(line);
	}

	async Task LoadInstancesAsync(ReceiptLine line)
	{
		_instances = null;
		try
		{
			_instances = await Receipts.InstancesAsync(line.ProductId, line.VariantId, _instanceSearch);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// The dialog is closed so the error shows on the page.
			_instancesFor = null;
			// Only the first line of the error text is shown.
			_message = e.Message.Split('\n')[0];
			_messageIsError = true;
		}
	}

	void ChooseInstance(ReceiptView receipt, ReceiptLine line, ReceiptInstance instance)
	{
		_instancesFor = null;
		Receipts.SetInstance(receipt.Id, line.Id, instance);
		// A chosen serial-numbered item is one unit, so the line's received quantity is set to 1.
		Receipts.SetReceived(receipt.Id, line.Id, 1m);
	}

	protected override async Task OnInitializedAsync()
	{
		if (StartBlank)
			_blank = string.Empty;
		// Prices are shown incl. or ex. VAT as set up, and sales prices may be typed that way.
		_exVat = Prices.ExVat;
		// The overview is refreshed from Sapera only when logged in.
		await LoadAsync(Session.IsLoggedIn);
	}

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (!firstRender)
			return;
		_self = DotNetObjectReference.Create(this);
		_scanner = await Js.InvokeAsync<IJSObjectReference>(
			"import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/scanner.js");
		// The page can be disposed while the module import is awaited; DisposeAsync has then
		// already run and would never dispose a listener registered afterwards.
		if (_disposed)
			return;
		_listener = await _scanner.InvokeAsync<IJSObjectReference>("listen", _self);
	}

	public async ValueTask DisposeAsync()
	{
		_disposed = true;
		try
		{
			// The listener is released before the module it came from.
			if (_listener is not null) await _listener.InvokeVoidAsync("dispose");
			if (_scanner is not null) await _scanner.DisposeAsync();
		}
		catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
		{
			// The connection is already gone when the circuit ends.
		}
		// Disposed last, once JavaScript no longer holds the reference.
		_self?.Dispose();
	}

	[JSInvokable]
	public async Task OnScanned(string code)
	{
		// Scans arrive from JavaScript, not from a Blazor event, so they are ignored unless an
		// Open receipt is shown, and the page re-renders itself afterwards.
		if (_receipt is not { State: PurchaseDeliveryState.Draft } open)
			return;
		await HandleCodeAsync(code);
		StateHasChanged();
	}

	private async Task LoadAsync(bool refresh)
	{
		_busy = true;
		try
		{
			_loadError = await Loader.RunAsync(async () =>
				(_receipts, _orders, _fetchedAt) = await Receipts.OverviewAsync(refresh));
		}
		finally
		{
			_busy = false;
		}
	}

	void Open(ReceiptView receipt)
	{
		_receipt = receipt;
		_message = null;
		// Not awaited; the previous receipt's locations are cleared first so they are never shown
		// for this one, and a failure just leaves the location picker hidden.
		_ = LoadLocationsAsync(receipt);
	}

	async Task LoadLocationsAsync(ReceiptView receipt)
	{
		_locations = Array.Empty<(int Id, string Name)>();
		if (receipt.State != PurchaseDeliveryState.Draft || receipt.OrganizationalUnitId is not int unit)
			return;
		try
		{
			_locations = await Receipts.LocationsAsync(unit);
			// The load finishes outside a UI event, so the render is requested on the renderer's
			// context.
			await InvokeAsync(StateHasChanged);
		}
		catch (Exception e) when (e is not OutOfMemoryException) { }
	}

	Task SetRemarkAsync(ReceiptLine line, object? value) => OnlineAsync(async receipt =>
	{
		var normalized = value?.ToString();
		// A blank remark counts as none and is compared trimmed, so an unchanged remark makes no
		// call to Sapera.
		if ((string.IsNullOrWhiteSpace(normalized) ? null : normalized.Trim()) == line.Remark)
			return;
		if (await Receipts.SetLineRemarkAsync(receipt.Id, line.Id, normalized) is { } updated)
			_receipt = updated;
	});

	Task SetLocationAsync(ReceiptLine line, object? value) => OnlineAsync(async receipt =>
	{
		// The default-location option has an empty value, which fails to parse, so choosing it
		// sends nothing.
		if (!int.TryParse(value?.ToString(), out var locationId)
			|| receipt.OrganizationalUnitId is not int unit)
			return;
		// An unknown id yields the default tuple, whose Name is null.
		var name = _locations.FirstOrDefault(it => it.Id == locationId).Name ?? "";
		if (await Receipts.SetLineLocationAsync(receipt.Id, line.Id, unit, locationId, name) is { } updated)
			_receipt = updated;
	});

	void Close()
	{
		_receipt = null;
		// The overview reload runs after the click has returned, so it re-renders itself.
		_ = InvokeAsync(async () =>
		{
			await LoadAsync(false);
			StateHasChanged();
		});
	}

	/// <summary>Discards an open receipt; the purchase order can be received on a new one.</summary>
	private Task DiscardAsync() => OnlineAsync(async receipt =>
	{
		_confirmDiscard = false;
		await Receipts.DiscardAsync(receipt.Id);
		Close();
	});

	/// <summary>Takes a created receipt back to draft so the receipt lines, the delivery note,
	/// the date or the currency can be corrected.</summary>
	private Task MoveToDraftAsync() => OnlineAsync(async receipt =>
	{
		if (await Receipts.MoveToDraftAsync(receipt.Id) is { } updated)
			Open(updated);
	});

	/// <summary>Runs a step on the open receipt that needs a connection to Sapera.</summary>
	private async Task OnlineAsync(Func<ReceiptView, Task> action)
	{
		if (_receipt is not { } receipt)
			return;
		_busy = true;
		try
		{
			await action(receipt);
		}
		catch (OfflineException)
		{
			_message = T["Ingen forbindelse — det kræver forbindelse til Sapera."];
			_messageIsError = true;
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_message = e.Message.Split('\n')[0];
			_messageIsError = true;
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task EditHeadAsync(ReceiptView receipt)
	{
		// A missing delivery note becomes empty and a missing delivery date becomes today's local
		// date.
		_head = (receipt.SupplierReference ?? string.Empty,
			DateOnly.FromDateTime((receipt.DeliveryDate ?? DateTimeOffset.Now).LocalDateTime),
			receipt.CurrencyId);
		try
		{
			// Currencies are fetched once per page; on failure the currency picker stays hidden,
			// as it needs more than one.
			_currencies ??= await Receipts.CurrenciesAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			Errors.Log(e, nameof(EditHeadAsync));
		}
	}

	private async Task SaveHeadAsync(ReceiptView receipt)
	{
		if (_head is not { } head)
			return;
		var (reference, date, currencyId) = head;
		_busy = true;
		try
		{
			// The date is sent as local midnight.
			var updated = await Receipts.SaveHeaderAsync(receipt.Id, reference, date.ToDateTime(TimeOnly.MinValue), currencyId);
			if (updated is not null)
				Open(updated);
			// Only reached on success, so the form stays open when offline.
			_head = null;
		}
		catch (OfflineException)
		{
			_loadError = T["Ingen forbindelse — en ny modtagelse kræver forbindelse."];
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task SearchPayersAsync()
	{
		if (string.IsNullOrWhiteSpace(_payerSearch))
			return;
		_busy = true;
		try
		{
			_payers = await Receipts.SuppliersAsync(_payerSearch);
		}
		catch (OfflineException)
		{
			_loadError = T["Ingen forbindelse — det kræver forbindelse til Sapera."];
		}
		finally
		{
			_busy = false;
		}
	}

	private Task LoadOrdersToAddAsync() => OnlineAsync(async receipt =>
	{
		// Earlier choices are cleared each time the list is loaded.
		_ordersChosen.Clear();
		_ordersToAdd = await Receipts.OrdersToAddAsync(receipt.Id);
	});

	private void Choose(int orderId, bool chosen)
	{
		if (chosen)
			_ordersChosen.Add(orderId);
		else
			_ordersChosen.Remove(orderId);
	}

	private Task AddOrdersAsync() => OnlineAsync(async receipt =>
	{
		if (await Receipts.AddOrdersAsync(receipt.Id, _ordersChosen.ToList()) is { } updated)
			Open(updated);
		var text = T["Indkøbsordrerne er lagt på modtagelsen."];
		_ordersToAdd = null;
		_message = text;
		_messageIsError = false;
		_ordersChosen.Clear();
	});

	private Task SetPayerAsync(ReceiptView receipt, int? supplierId, string? name) => OnlineAsync(async _ =>
	{
		_payers = null;
		_payerSearch = null;
		if (await Receipts.SetOtherPayerAsync(receipt.Id, supplierId, name) is { } updated)
			_receipt = updated;
	});

	private async Task SearchSuppliersAsync()
	{
		if (string.IsNullOrWhiteSpace(_blank))
			return;
		_busy = true;
		try
		{
			_suppliers = await Receipts.SuppliersAsync(_blank);
		}
		catch (OfflineException)
		{
			_loadError = T["Ingen forbindelse — en ny modtagelse kræver forbindelse."];
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task CreateBlankAsync(int supplierId, string supplierName)
	{
		_busy = true;
		try
		{
			var (receipt, message) = await Receipts.CreateBlankAsync(supplierId, supplierName);
			// The search is closed whether or not a receipt was created.
			_blank = null;
			_suppliers = null;
			if (receipt is not null)
				Open(receipt);
			else
				_loadError = message;
		}
		catch (OfflineException)
		{
			_loadError = T["Ingen forbindelse — en ny modtagelse kræver forbindelse."];
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task CreateAsync(OrderToReceive order)
	{
		_busy = true;
		try
		{
			var (receipt, message) = await Receipts.CreateFromOrderAsync(order);
			if (receipt is not null)
				Open(receipt);
			else
				_loadError = message;
		}
		catch (OfflineException)
		{
			_loadError = T["Ingen forbindelse — en ny modtagelse kræver forbindelse."];
		}
		finally
		{
			_busy = false;
		}
	}

	private async Task SubmitAsync()
	{
		var code = _input.Trim();
		// The field is cleared before the code is handled, so the next scan starts empty.
		_input = "";
		if (code.Length > 0)
			await HandleCodeAsync(code);
	}

	private async Task HandleCodeAsync(string code)
	{
		if (_receipt is not { } receipt)
			return;
		_messageIsError = false;
		if (await Products.FindByBarcodeAsync(code) is not { } product)
		{
			_message = T.Format("Ukendt stregkode {0}", code);
			_messageIsError = true;
			return;
		}
		// A product not on the receipt becomes an extra line.
		var count = Receipts.Receive(receipt, product, 1m);
		if (receipt.Lines.FirstOrDefault(it =>
			it.ProductId == product.ProductId && it.VariantId == product.VariantId) is not { } line)
			_message = T.Format("{0} er ikke på modtagelsen — tilføjes som ny linje", product.Name);
		else
			_message = $"{product.Name}: {count.Received[line.Id]:0.##}" + (line.Expected is { } expected ? " " + T.Format("af {0:0.##}", expected) : "");
	}

	/// <summary>Generates serial numbers for the positions not yet typed.</summary>
	private async Task GenerateSerialsAsync(ReceiptView receipt, ReceiptLine line, int units)
	{
		var typed = (Receipts.Count(receipt.Id).SerialNumbers?.GetValueOrDefault(line.Id) ?? Array.Empty<string>())
			.Cast<string?>().ToList();
		// Padding up to the unit count makes untyped positions count as missing. Example: 3 units
		// with ["A"] typed gives ["A", null, null], so 2 numbers are requested.
		while (typed.Count < units)
			typed.Add(null);
		var missing = typed.Count(it => string.IsNullOrWhiteSpace(it));
		try
		{
			var generated = new Queue<string>(await Receipts.GenerateSerialNumbersAsync(line.ProductId, missing));
			// Gaps are filled in order, and the loop stops early if fewer numbers come back than
			// were asked for.
			for (var i = 0; i < typed.Count && generated.Count > 0; i++)
				if (string.IsNullOrWhiteSpace(typed[i]))
					typed[i] = generated.Dequeue();
			Receipts.SetSerialNumbers(receipt.Id, line.Id, typed);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			var text = e.Message.Split('\n')[0];
			_message = text;
			_messageIsError = true;
		}
	}

	private void SetSerial(ReceiptView receipt, ReceiptLine line, int index, string? serial)
	{
		var typed = (Receipts.Count(receipt.Id).SerialNumbers?.GetValueOrDefault(line.Id) ?? Array.Empty<string>())
			.Cast<string?>().ToList();
		// Pads with nulls so a field further down can be set first. Example: index 2 with one
		// number typed gives [first, null, serial].
		while (typed.Count <= index)
			typed.Add(null);
		typed[index] = serial;
		Receipts.SetSerialNumbers(receipt.Id, line.Id, typed);
	}

	private void StepReceived(ReceiptLine line, int step)
	{
		if (_receipt is not { } receipt)
			return;
		var count = Receipts.Count(receipt.Id);
		// An untyped line counts as 0, so "+" on "–" gives 1; the result is kept at 0 or above.
		var current = count.Received.GetValueOrDefault(line.Id) + step;
		Receipts.SetReceived(receipt.Id, line.Id, Math.Max(0, current));
	}

	private void StepExtra(int receiptId, Guid uuid, int step)
	{
		var extra = Receipts.Count(receiptId).Extra.FirstOrDefault(it => it.Uuid == uuid);
		if (extra is not null)
			Receipts.SetExtra(receiptId, uuid, extra.Quantity + step);
	}

	private void SetReceived(ReceiptLine line, decimal quantity)
	{
		if (_receipt is not { } receipt)
			return;
		Receipts.SetReceived(receipt.Id, line.Id, quantity);
	}

	/// <summary>Lines with a changed sales price, offered for update on the product card
	/// before saving.</summary>
	List<PriceUpdate>? _priceUpdates;

	/// <summary>When the overview shown was fetched.</summary>
	DateTimeOffset? _fetchedAt;

	sealed class PriceUpdate
	{
		public PriceUpdate(ReceiptLine line, decimal price)
		{
			Line = line;
			Price = price;
			// Lines with a variant are not updated.
			Apply = line.VariantId is null;
		}
		public ReceiptLine Line { get; }
		public decimal Price { get; }
		public bool Apply { get; set; }
	}

	private async Task SaveAsync(bool updateProducts)
	{
		// Only ticked rows update product cards; saving without the dialog passes an empty set.
		var prices = updateProducts
			? (_priceUpdates ?? []).Where(it => it.Apply).Select(it => it.Line.Id).ToHashSet()
			: [];
		// Cleared before the receipt check so the dialog always closes.
		_priceUpdates = null;
		if (_receipt is not { } receipt)
			return;
		// Null means the counts match Sapera and nothing was queued.
		if (Receipts.SaveCount(receipt, prices) is null)
		{
			_message = T["Intet at gemme — antallene er som i Sapera."];
			_messageIsError = false;
			return;
		}
		_message = Session.IsOnline
			? T["Gemmer …"]
			: T["Gemt — sendes når der er forbindelse."];
		await AfterChangeAsync();
	}

	private async Task InStockAsync()
	{
		if (_receipt is not { } receipt)
			return;
		// Every line must have a quantity, 0 if nothing came.
		var count = Receipts.Count(receipt.Id);
		// A line passes if it has a quantity booked in Sapera or one typed on the device.
		var untouched = receipt.Lines
			.Where(it => it.Quantity is null && !count.Received.ContainsKey(it.Id))
			.Select(it => it.Name)
			.ToList();
		if (untouched.Count > 0)
		{
			_message = T.Format("Angiv antal på alle linjer først (0 hvis intet kom): {0}", string.Join(", ", untouched));
			_messageIsError = true;
			return;
		}
		// Serial numbers and instance choices must be given before the goods go on stock.
		if (Receipts.MissingSerialNumbers(receipt) is { Count: > 0 } missing)
		{
			_message = T.Format("Serienumre mangler: {0}",
				string.Join(", ", missing.Select(it => $"{it.Line.Name} ({it.Missing})")));
			_messageIsError = true;
			return;
		}
		if (Receipts.MissingInstances(receipt) is { Count: > 0 } noInstance)
		{
			_message = T.Format("Vælg serienummervare på: {0}",
				string.Join(", ", noInstance.Select(it => it.Name)));
			_messageIsError = true;
			return;
		}
		// The counts are saved ahead of the put-in-stock change.
		Receipts.SaveCount(receipt, null);
		Receipts.PutInStock(receipt);
		_message = Session.IsOnline
			? T["Lægger på lager …"]
			: T["Lægges på lager, når der er forbindelse."];
		await AfterChangeAsync();
	}

	private async Task RetryAsync(JournalEntry change)
	{
		// A conflict is retried ignoring its precondition, a failure as a plain retry.
		Journal.Retry(change.Id, ignorePrecondition: change.State == JournalState.Changed);
		await AfterChangeAsync();
	}

	private void Drop(JournalEntry change)
	{
		// Only the journal entry is marked; the receipt itself is not reloaded here.
		Journal.Mark(change.Id, JournalState.Dropped, T["Droppet på enheden"], null);
		_message = null;
	}

	private async Task AfterChangeAsync()
	{
		if (_receipt is not { } receipt)
			return;
		// Renders the queued change before the runner works, so the pending state shows while
		// sending.
		StateHasChanged();
		if (Session.IsOnline)
		{
			await Runner.RunAsync();
			// Only the first conflict or failure is shown as the message.
			var open = Receipts.OpenChanges(receipt.Id)
				.FirstOrDefault(it => it.State is JournalState.Changed or JournalState.Rejected);
			_message = open?.Message ?? T["Sendt til Sapera."];
			_messageIsError = open is not null;
		}
		// While a change waits, the screen keeps what was changed instead of the last
		// confirmed state — otherwise a quantity just scanned would seem to be gone until
		// the service can be reached.
		_receipt = Receipts.Get(receipt.Id) ?? receipt;
	}
}
