/*
 * Loads the appendices that the dialog shows once, when it is initialized, choosing the query from
 * its parameters. A failed load is kept as an error message for display instead of being thrown.
 */
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class OrderAppendicesDialog: ComponentBase
{
	[Inject] OrderAppendices Appendices { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;

	IReadOnlyList<OrderAppendix>? _appendices;
	OrderAppendix? _open;
    string? _error;

    [Parameter] [EditorRequired] public string Caption { get; set; } = "";
	[Parameter] public int OrderId { get; set; }
	[Parameter] public int? InvoiceId { get; set; }
	[Parameter] [EditorRequired] public EventCallback OnClose { get; set; }
	[Parameter] public int? PurchaseInvoiceId { get; set; }

	protected override async Task OnInitializedAsync()
	{
		try
		{
			// An invoice id takes precedence, then a purchase invoice with no order (OrderId 0),
			// then the order listing. For example, InvoiceId 5 with PurchaseInvoiceId 7 queries
			// invoice 5 only.
			_appendices = InvoiceId is { } invoice ? await Appendices.ForInvoiceAsync(invoice)
				: OrderId == 0 && PurchaseInvoiceId is { } manual ? await Appendices.ForPurchaseInvoiceAsync(manual, true)
				: await Appendices.ListAsync(OrderId, Caption, PurchaseInvoiceId);
		}
		catch (Exception caught) when (caught is not OutOfMemoryException)
		{
			// On failure _appendices stays null. Offline failures get a fixed message, other
			// failures show whatever Errors.Report returns, and OutOfMemoryException is left
			// uncaught.
			_error = caught is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(caught);
		}
	}
}
