using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The editor's lookups, the list's row handlers and the small dialog handlers.</summary>
public partial class SalesOrdersScreen
{
    /// <summary>The editor's More menu: the order's own buttons, for the order on the card.</summary>
    private RenderFragment MoreFragment(int orderId) =>
        _detail?.Summary is { } order && order.Id == orderId ? OrderButtons(order) : _ => { };

    /// <summary>Below the editor: the order's documents and tabs.</summary>
    private RenderFragment BelowFragment(int orderId) => DocumentFiles(orderId);

    /// <summary>Journal entries that are sales orders, created or edited on the till.</summary>
    private static bool IsOrderChange(JournalEntry entry) =>
        entry.Kind is OrderJournal.EditKind or OrderJournal.CreateKind;

    /// <summary>Drops a change Sapera refused; it is not sent again.</summary>
    private void DropChange(JournalEntry change) => Changes.Mark(change.Id, JournalState.Dropped, change.Message);

    private IReadOnlyList<CustomerInfo> SearchCustomers(string text) => Catalog.SearchCustomers(text, 8);

    private IReadOnlyList<ProductHit> SearchProducts(string text) => Catalog.Search(text, 8, default, true);

    private Task<decimal?> ProductAvailableAsync(int productId, int? variantId) => Stock.HereAsync(productId, variantId);

    private void CloseEditor() => _editing = false;

    /// <summary>A new order with a task is the creator's task.</summary>
    private void ApplyNewOrderDefaults(OrderEdit order)
    {
        if (Access.UserId is not { } userId || order.TaskTypeId is null)
            return;
        order.AssigneeUserId = userId;
        order.AssigneeName = Access.UserName;
    }

    private string RowClass(SalesOrderListItem order) => order.Id == _detail?.Summary.Id ? "grid-row-on" : "";

    /// <summary>Ready is for drafts, work done for orders in progress (as the ticked-bar handlers test).</summary>
    private static bool CanSetReady(SalesOrderListItem order) => order.State == SalesOrderState.Draft;

    private static bool CanMarkWorkDone(SalesOrderListItem order) => order.State == SalesOrderState.InProgress;

    private async Task ClearTickedAsync()
    {
        _ticked = [];
        if (_list is not null)
            await _list.ClearCheckedAsync();
    }

    private async Task OpenOrderFromBulkAsync(int orderId)
    {
        _bulkInvoicing = false;
        await OpenAsync(orderId);
    }

    private async Task OpenInvoiceFromBulkAsync(int invoiceId)
    {
        _bulkInvoicing = false;
        await OnOpenInvoice.InvokeAsync(invoiceId);
    }

    private void ShipmentMethodChanged(ShipmentForm shipment, ChangeEventArgs e) =>
        _shipment = int.TryParse(e.Value?.ToString(), out var methodId) ? shipment with { MethodId = methodId } : shipment;

    private void ShipmentWeightChanged(ShipmentForm shipment, ChangeEventArgs e) =>
        _shipment = shipment with { Weight = e.Value?.ToString() ?? "" };

    private static bool HasNoRecipient((SalesOrderListItem Order, InvoiceEmail Email) mail) =>
        string.IsNullOrWhiteSpace(mail.Email.To);
}
