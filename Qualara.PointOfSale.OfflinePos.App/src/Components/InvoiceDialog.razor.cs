using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Dialog for registering payment of an invoice, found by invoice number or customer name, or of
/// the balance on the sale customer's debtor account.
/// </summary>
public partial class InvoiceDialog
{
	[Inject] private OfflinePos.App.Online.Customers CustomerAccounts { get; set; } = default!;
	[Inject] private OfflinePos.App.Online.RegisterAccess Access { get; set; } = default!;
	[Inject] private SaleSession Sale { get; set; } = default!;
	[Inject] private CustomerDirectory Customers { get; set; } = default!;
	[Inject] private DocumentClient Documents { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Search to preload when the dialog opens. If it finds exactly one invoice, that invoice is
	/// chosen at once.
	/// </summary>
	[Parameter] public string? InitialSearch { get; set; }

	private IReadOnlyList<InvoiceInfo> _invoices = Array.Empty<InvoiceInfo>();
	private InvoiceInfo? _chosen;
	private decimal? _amount;
	private bool _onlyCustomer;
	private string? _search;
	private string? _error;
	private bool _busy;
	private bool _picking;

	protected override async Task OnInitializedAsync()
	{
		// By default only the invoices of the customer on the sale are shown; a preloaded search
		// searches all customers.
		_onlyCustomer = Sale.Customer?.Id is not null && InitialSearch is null;
		_search = InitialSearch;
		await SearchAsync();

		// The balance is fetched only for an unpreloaded dialog with a logged-in user; a failure
		// is only logged and leaves the settle button hidden.
		if (Sale.Customer?.Id is int customerId && Access.IsLoggedIn && InitialSearch is null)
		{
			try { _balance = await CustomerAccounts.BookedBalanceAsync(customerId); }
			catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
		}

		// Runs after the search so a single preloaded hit skips the list.
		if (InitialSearch is not null && _invoices is { Count: 1 })
			Choose(_invoices[0]);
	}

	private async Task ToggleCustomerFilter()
	{
		_onlyCustomer = !_onlyCustomer;
		await SearchAsync();
	}

	private async Task SearchAsync()
	{
		_busy = true;
		_error = null;
		try
		{
			// Without the filter, the customer id is null and all customers are searched.
			_invoices = await Documents.ListInvoicesAsync(_onlyCustomer ? Sale.Customer?.Id : null, _search);
		}
		catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
		{
			_error = T["Ingen forbindelse til Sapera lige nu."];
		}
		finally
		{
			_busy = false;
		}
	}

	/// <summary>
	/// Takes the invoice picked in the full search, searches for its identifier among all customers
	/// and chooses it from that list, so it gets the same amounts as one chosen from the list.
	/// </summary>
	private async Task PickedAsync(OfflinePos.App.Online.InvoiceListItem picked)
	{
		_picking = false;
		_onlyCustomer = false;
		_search = picked.Identifier;
		await SearchAsync();

		// Matching is by Id, not by number, since the search on the identifier can return several
		// invoices.
		var local = _invoices.FirstOrDefault(it => it.Id == picked.Id);
		if (local is not null) Choose(local);
		else if (_error is null)
			_error = T.Format("Faktura {0} har intet at betale.", picked.Identifier);
	}

	private void Choose(InvoiceInfo invoice)
	{
		_chosen = invoice;

		// The amount suggested is what is still unpaid after payments in progress at other
		// registers; if nothing is left, it is the invoice's full remaining amount.
		var available = invoice.RemainingAmount - invoice.PaymentInProgressAmount;
		// When other registers already cover the rest (available <= 0), the full remaining amount
		// is suggested anyway, and the view shows a warning. Example: remaining 500, in progress
		// 200 gives 300; remaining 500, in progress 600 gives 500.
		_amount = available > 0 ? available : invoice.RemainingAmount;
	}

	private async Task Add()
	{
		var invoice = _chosen;
		// Nothing happens until an invoice is chosen and an amount entered.
		if (invoice is null || _amount is not { } amount) return;

		// The invoice's own customer, when it has one.
		var customer = invoice.CustomerId is { } customerId
			? Customers.Find(customerId, invoice.CustomerName)
			: null;
		Sale.AddInvoice(
			new(invoice.Id, invoice.Number, invoice.TotalAmount, invoice.RemainingAmount,
				amount), customer);
		await OnClose.InvokeAsync();
	}

	private decimal? _balance;
	private bool _settling;

	/// <summary>
	/// Adds a payment on the customer's debtor account to the sale, at most the booked balance.
	/// </summary>
	private async Task AddSettlement()
	{
		if (_amount is not { } amount || amount <= 0) return;
		// A missing balance counts as zero, so no settlement is added unless a balance was loaded.
		if (amount > _balance.GetValueOrDefault()) return;

		// The dialog stays open when the sale refuses the settlement.
		if (Sale.SettleDebtorAccount(amount)) await OnClose.InvokeAsync();
	}

	private static string Money(decimal amount) => amount.ToString("N2");
}
