/*
 * Maps keyboard combination strings to sale-screen actions for the register. Fixed tables cover
 * sale commands, page switches and quick-create forms. The constructor adds Alt-letter keys taken
 * from the payment options and Ctrl+Alt+Shift keys taken from the product shortcuts. Combos lists
 * every key an instance knows, and Find turns a combo back into a new hotkey object of the
 * matching kind, or null. The payment and product keys are fixed at construction, so changed
 * options or shortcuts need a new instance.
 */
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Salgsskærmens hotkeys samlet ét sted: faste kommandoer, sider, hurtig oprettelse,
/// betalingsmidler og varegenveje. Parrene Alt+X/Shift+F1, Alt+F/F2, Alt+K/F3,
/// Alt+Z/F4 og Alt+D/F1 udfører samme kommando.
/// </summary>
public sealed class RegisterHotkeys
{
	/// <summary>
	/// Keys are exact strings matched with the dictionary's default ordinal, case-sensitive
	/// comparer, so "alt+k" or "K+Alt" finds nothing while "Alt+K" selects a customer.
	/// </summary>
	private static readonly Dictionary<string, SaleScreenButtonCommandKind> SaleCommands = new()
	{
		// Alt+R/F6 (focus the article search) and Alt+A/F11 (focus the tender) name no command of the server's
		// SaleScreenButtonCommandKind, and the screen runs none for them.
		["Alt+U"] = SaleScreenButtonCommandKind.RefundSaleItem,
		["Alt+Y"] = SaleScreenButtonCommandKind.CreateOrPrintSaleItemExchangeLabels,
		["Alt+X"] = SaleScreenButtonCommandKind.CreateOrPrintSaleExchangeLabels,
		["Shift+F1"] = SaleScreenButtonCommandKind.CreateOrPrintSaleExchangeLabels,
		["Alt+K"] = SaleScreenButtonCommandKind.SelectCustomer,
		["F3"] = SaleScreenButtonCommandKind.SelectCustomer,
		["Alt+F"] = SaleScreenButtonCommandKind.CreateOrganizationCustomer,
		["F2"] = SaleScreenButtonCommandKind.CreateOrganizationCustomer,
		["Alt+D"] = SaleScreenButtonCommandKind.CreatePersonCustomer,
		["F1"] = SaleScreenButtonCommandKind.CreatePersonCustomer,
		["Alt+Z"] = SaleScreenButtonCommandKind.OpenCashDrawer,
		["Ctrl+D"] = SaleScreenButtonCommandKind.OpenCashDrawer,
		["F4"] = SaleScreenButtonCommandKind.OpenCashDrawer,
		["Alt+B"] = SaleScreenButtonCommandKind.Pay,
		["Alt+O"] = SaleScreenButtonCommandKind.AddSalesOrderToSale,
		["Shift+F6"] = SaleScreenButtonCommandKind.AddSalesOrderToSale,
		["F12"] = SaleScreenButtonCommandKind.DiscardSale,
		["F10"] = SaleScreenButtonCommandKind.ShowStartSaleScreen,
		["Ctrl+B"] = SaleScreenButtonCommandKind.ShowBudgetOverview
	};
	private static readonly Dictionary<string, PosPage> Pages = new()
	{
		["Ctrl+Alt+N"] = PosPage.Sale,
		["Ctrl+Alt+F"] = PosPage.Invoices
	};
	private static readonly Dictionary<string, QuickCreateKind> QuickCreates = new()
	{
		["Ctrl+Alt+P"] = QuickCreateKind.PersonCustomer,
		["Ctrl+Alt+V"] = QuickCreateKind.CompanyCustomer,
		["Ctrl+Alt+S"] = QuickCreateKind.SalesOrder,
		["Ctrl+Alt+A"] = QuickCreateKind.Invoice,
		["Ctrl+Alt+G"] = QuickCreateKind.Task,
		["Ctrl+Alt+O"] = QuickCreateKind.PurchaseOrder,
		["Ctrl+Alt+D"] = QuickCreateKind.GoodsReceipt,
		["Ctrl+Alt+T"] = QuickCreateKind.Quote
	};
	/// <summary>
	/// Combo to the SystemName of the payment option it selects.
	/// </summary>
	private readonly Dictionary<string, string> _payments;
	private readonly Dictionary<string, IReadOnlyList<ProductShortcut>> _products;

	public RegisterHotkeys(IEnumerable<PaymentOption> paymentOptions, IEnumerable<ProductShortcut> productShortcuts)
	{
		// Options without a shortcut are skipped. A shortcut "k" becomes "Alt+K", which is already
		// a sale command, so it is dropped. Shortcuts "m" and "Mobile" both give "Alt+M", and the
		// first option in input order keeps the key.
		_payments = paymentOptions
			.Where(it => it.Shortcut?.Length > 0)
			.GroupBy(it => "Alt+" + char.ToUpperInvariant(it.Shortcut![0]))
			.Where(it => !SaleCommands.ContainsKey(it.Key))
			.ToDictionary(it => it.Key, it => it.First().SystemName);
		// Keys keep their case and are not checked against the other tables. Every shortcut
		// sharing a first character stays in the list, so keys "a1" and "a2" both land under
		// "Ctrl+Alt+Shift+a".
		_products = productShortcuts
			.GroupBy(it => "Ctrl+Alt+Shift+" + it.Key[..1])
			.ToDictionary(it => it.Key, it => (IReadOnlyList<ProductShortcut>)it.ToList());
	}

	/// <summary>Alle kombinationer registret kender.</summary>
	public IReadOnlyList<string> Combos => [.. SaleCommands.Keys, .. Pages.Keys, .. QuickCreates.Keys, .. _payments.Keys, .. _products.Keys];

	/// <summary>Finder hotkeyen for kombinationen, eller null hvis den ikke er bundet.</summary>
	public RegisterHotkey? Find(string combo)
	{
		// Tables are checked in a fixed order and the first hit wins. Payment keys never equal a
		// sale command because the constructor removes those.
		if (_payments.TryGetValue(combo, out var payment)) return new PaymentHotkey(payment);
		if (_products.TryGetValue(combo, out var chains)) return new ProductHotkey(chains);
		if (QuickCreates.TryGetValue(combo, out var create)) return new QuickCreateHotkey(create);
		if (Pages.TryGetValue(combo, out var page)) return new PageHotkey(page);
		return SaleCommands.TryGetValue(combo, out var command) ? new CommandHotkey(command) : null;
	}
}
