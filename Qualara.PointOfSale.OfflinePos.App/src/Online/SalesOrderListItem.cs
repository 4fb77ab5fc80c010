using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Cliente-facing projection of a Sale from <c>GET /financial/sales/paged</c>.
/// Renders the POS open-orders list. Mirrors Sale Side's
/// <c>SalesOrderService.SalesOrderListItem</c>. State is decoded strongly typed from
/// the wire's <see cref="SalesOrderPagedResponse"/> and the <see cref="StateName"/>
/// pretty-printed value sent alongside it.
/// </summary>
public sealed record SalesOrderListItem(
    int Id,
    string Identifier,
    SalesOrderState State,
    string StateName,
    string? Subject,
    string? TypeName,
    string? CustomerName,
    string? ProductInstance,
    decimal Total,
    DateTimeOffset? PromisedAt,
    DateTimeOffset CreatedAt,
    /// <summary>SalesOrderType Id — required to spawn follow-ups so the new draft is classified.</summary>
    int? TypeId = null,
    /// <summary>Assignee UserId — carried over to follow-up drafts. Null = unassigned.</summary>
    int? AssigneeUserId = null)
{
    /// <summary>Customer's reference code at the time of the order (CNames.CN_NO1). Snapshot.</summary>
    public string? CustomerReference { get; init; }

    /// <summary>Customer's identification string (CNames.CN_IDENT). Snapshot — banks today use CN_NO1, so this is often null.</summary>
    public string? CustomerIdentification { get; init; }

    /// <summary>CNames.Id backing the customer row. Null when the order has no customer attached.</summary>
    public int? CustomerActorId { get; init; }

    /// <summary>CNoitms.CI_GUID — the specific physical instance backing the order. Null when the product type isn't serial-tracked or the order has no item.</summary>
    public int? ProductInstanceId { get; init; }

    /// <summary>
    /// Null when the projection carries no claim state for this order.
    /// </summary>
    public SalesOrderClaimState? ClaimState { get; init; }

    /// <summary>Customer's primary email at the time of the order. Snapshot — the server resolves <c>BT_EMAIL</c> / <c>BT_EMAIL2</c> / <c>UT_MAIL</c> at read time.</summary>
    public string? Email { get; init; }

    /// <summary>Worst-bucket aggregate of the order's tasks: Held wins over Pending wins over Normal. Null when the order has no tasks attached.</summary>
    public SalesOrderTasksStateKind? TasksStateKind { get; init; }

    /// <summary>
    /// Defaults to 0, no state, so an older server projection that omits this field is treated as matching
    /// every invoice filter rather than a specific invoiced or uninvoiced state.
    /// </summary>
    public SalesOrderInvoiceState InvoiceState { get; init; }

    /// <summary>
    /// Defaults to 0 for the same reason as InvoiceState: a missing value means no dispatch
    /// constraint, not "not dispatched".
    /// </summary>
    public SalesOrderDispatchState DispatchState { get; init; }

    /// <summary>Operator UserId of the order — picks the user-scoped Hiop instance for invoice creation.</summary>
    public int? OperatorUserId { get; init; }

    /// <summary>INote.NT_TEXT — free text the cashier types on the invoice. Snapshot at order-fetch time.</summary>
    public string? Note { get; init; }

    /// <summary>Sale's TotalExVat — budget cap for the invoice wizard. Null when the server projection is older than the budget gate.</summary>
    public decimal? TotalExVat { get; init; }

    /// <summary>INote.NT_REQ — DSF requisition free text. Captured under AdditionalDataType.ReqNumber at the invoice wizard.</summary>
    public string? RequisitionNumber { get; init; }

    /// <summary>BEVERI!!.Com_Delvery — actual delivery timestamp from the serial row. Null when not delivered, or when the instance isn't serial-tracked.</summary>
    public DateTimeOffset? DeliveredAt { get; init; }

    /// <summary>True when the order's product type has at least one active sub-product. Drives the multi-select gate on the open-orders list.</summary>
    public bool SupportsBulkInvoicing { get; init; }

    /// <summary>Customer's formatted address (CNames.CN_ADRESS1..N) — joined with newlines.</summary>
    public string? Address { get; init; }
}
