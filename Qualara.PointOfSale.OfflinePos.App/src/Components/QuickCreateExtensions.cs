/*
 * Builds the list of quick-create options for the current cashier, each pairing a kind with a
 * caption and a shortcut, by checking register permissions and login state in a fixed order.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Decides which objects this cashier may create with the quick-create shortcuts.</summary>
public static class QuickCreateExtensions
{
	/// <summary>
	/// The iterator is lazy, so permissions and login are read when the result is enumerated, not
	/// when this is called. A cashier allowed customers and invoices but not logged in gets private
	/// customer, company customer and invoice, in that order.
	/// </summary>
	public static IEnumerable<QuickCreateOption> QuickCreates(this RegisterAccess access)
	{
		if (access.Permissions.Customers)
		{
			yield return new(QuickCreateKind.PersonCustomer, Texts.K("Privatkunde"), "Ctrl+Alt+P");
			yield return new(QuickCreateKind.CompanyCustomer, Texts.K("Firmakunde"), "Ctrl+Alt+V");
		}
		if (access.Permissions.SalesOrders)
		{
			yield return new(QuickCreateKind.SalesOrder, Texts.K("Salgsordre"), "Ctrl+Alt+S");
			// A quote needs both the sales-order permission and a logged-in register.
			if (access.IsLoggedIn) yield return new(QuickCreateKind.Quote, Texts.K("Tilbud"), "Ctrl+Alt+T");
		}
		if (access.Permissions.Invoices) yield return new(QuickCreateKind.Invoice, Texts.K("Faktura"), "Ctrl+Alt+A");
		if (access.IsLoggedIn)
		{
			yield return new(QuickCreateKind.PurchaseOrder, Texts.K("Indkøbsordre"), "Ctrl+Alt+O");
			yield return new(QuickCreateKind.GoodsReceipt, Texts.K("Varemodtagelse"), "Ctrl+Alt+D");
		}
		if (access.Permissions.Tasks) yield return new(QuickCreateKind.Task, Texts.K("Opgave"), "Ctrl+Alt+G");
	}
}

public enum QuickCreateKind
{
	/// <summary>
	/// None is the zero value, so an unset kind reads as None.
	/// </summary>
	None,
	PersonCustomer,
	CompanyCustomer,
	SalesOrder,
	Quote,
	Invoice,
	PurchaseOrder,
	GoodsReceipt,
	Task
}

/// <summary>A request to create an object of the given kind.</summary>
public sealed record QuickCreateHotkey(QuickCreateKind Kind) : RegisterHotkey;

/// <summary>One selectable object the cashier may create.</summary>
public sealed record QuickCreateOption(QuickCreateKind Kind, string Caption, string Keys);
