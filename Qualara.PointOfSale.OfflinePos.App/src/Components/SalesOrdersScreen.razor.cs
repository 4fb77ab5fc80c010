/*
 * Declares the private state of a Blazor component that also implements IDisposable. Nullable
 * fields hold the data for each dialog, prompt or pending action, and several mark it closed or
 * inactive when null. Boolean flags and strings carry busy, error and message status. Task
 * completion sources let asynchronous code await a customer or product choice made in the screen.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The online screen where a salesperson works through the sales order backlog.</summary>
public partial class SalesOrdersScreen : ComponentBase, IDisposable
{
    private int? _auditLogFor;
    private int? _appendicesFor;
    /// <summary>
    /// An order id and a flag are stored as one nullable tuple, so both are set and cleared
    /// together.
    /// </summary>
    private (int Id, bool OnlyShort)? _purchaseFor;
    private bool _madeReady;
    private bool _bulkInvoicing;
    private bool _confirmCollect;
    private IReadOnlyList<InvoiceListItem>? _transferInvoices;
    /// <summary>
    /// Null while the serial chooser is closed; StartSerials opens it empty.
    /// </summary>
    private Dictionary<int, (int Pick, string Number)>? _serials;
    private string? _paymentLinkAmount;
    private bool _collectTypes;
    private bool _toCollectHere;
    /// <summary>
    /// Null while the "Afhentes i" dialog is closed; it opens with the stores once they are loaded.
    /// </summary>
    private IReadOnlyList<(int Id, string Name)>? _collectStores;
    private bool _shipmondo;
    private ShipmentForm? _shipment;
    private string _search = "";
    private SalesOrderList? _list;
    private SalesOrderDetail? _detail;
    private bool _busy;
    private string? _error;
    private string? _message;
    private IReadOnlyList<(SalesOrderListItem Order, InvoiceEmail Email)>? _bulkMail;
    private InvoiceEmail? _email;
    private string? _emailError;
    private ITimer? _workingTick;
    private bool _disposed;
    private bool _editing;
    private string? _orderTab;
    private int? _editId;
    private Guid? _editLocalId;
    private Guid? _savedChange;
    /// <summary>
    /// Stores a function rather than an OrderEdit, so the edit is produced only when the function
    /// is invoked and awaited.
    /// </summary>
    private Func<Task<OrderEdit>>? _start;
    private OperatorAtCreation? _askOperator;
    private int? _customerCardFor;
    private IReadOnlyList<DispatchLine>? _dispatchLines;
    private int? _dispatchOrder;
    private string? _dispatchError;
    private string? _payableInvoice;
    /// <summary>
    /// The seller inside the tuple can be null while the tuple itself is set.
    /// </summary>
    private (SalesOrderListItem Order, int? Seller, OrderCompletionQuestion Question)? _askCompletion;
    private string? _preview;
    private OrderAction? _confirmAction;
    /// <summary>
    /// Pairs order ids with an asynchronous callback in one nullable tuple.
    /// </summary>
    private (IReadOnlyList<int> Orders, Func<Task> Cancel)? _approvedDayTimers;
    /// <summary>
    /// The result type is nullable, so whoever awaits the source's task can receive null as well as
    /// a customer.
    /// </summary>
    private TaskCompletionSource<CustomerInfo?>? _customerPick;
    /// <summary>
    /// Pairs a draft with its own completion source, so the result reaches whoever awaits that
    /// source.
    /// </summary>
    private (CustomerDraft Draft, TaskCompletionSource<CustomerInfo?> Done)? _customerCreate;
    private TaskCompletionSource<ProductHit?>? _productPick;
}
