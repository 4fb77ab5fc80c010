/*
 * Declares the services the sales-order component is injected with, its screen state, and a helper
 * that turns task types into setting choices. The collections start empty and invoicing starts at
 * None, so the screen state holds no nulls before any order data is loaded.
 */
using Qualara.Core.Contract;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using QRCoder;
using System.Runtime.CompilerServices;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Sales-order tab of the shell: search across orders, open one to view or edit it.
/// </summary>
public partial class SalesOrdersScreen : ComponentBase, IDisposable
{
    //inject
    [Inject] private SaperaAgent? Agent { get; set; }
    /// <summary>
    /// Blazor fills these Inject properties when it creates the component, before its lifecycle
    /// methods run; the null! initializer only silences nullable warnings until then.
    /// </summary>
    [Inject] private Online.Shipping Shipments { get; set; } = null!;
    [Inject] private DeviceIdentity Identity { get; set; } = null!;
    [Inject] private UiStall Stall { get; set; } = null!;
    [Inject] private Online.SalesOrderTasks OrderTasks { get; set; } = null!;
    [Inject] private Online.SalesOrderActions Actions { get; set; } = null!;
    [Inject] private Online.Availability Stock { get; set; } = null!;
    [Inject] private TimeProvider Time { get; set; } = null!;
    [Inject] private Online.TimeTrackers Trackers { get; set; } = null!;
    [Inject] private JournalRunner OrderRunner { get; set; } = null!;
    [Inject] private ChangeJournal Changes { get; set; } = null!;
    [Inject] private OrderJournal Journal { get; set; } = null!;
    [Inject] private Online.Assistant Ai { get; set; } = null!;
    [Inject] private Online.RegisterAccess Access { get; set; } = null!;
    [Inject] private PosDeviceOptions Device { get; set; } = null!;
    [Inject] private SnapshotCatalog Catalog { get; set; } = null!;
    [Inject] private OrderEditing Editing { get; set; } = null!;
    [Inject] private Online.ReportPrints Reports { get; set; } = null!;
    [Inject] private Online.Invoices InvoiceList { get; set; } = null!;
    [Inject] private Online.SalesOrders Orders { get; set; } = null!;
    [Inject] private BackTrail Trail { get; set; } = null!;
    [Inject] private LogicalPrinters PrintRouter { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    /// <summary>
    /// Default singular and plural labels; they are not readonly, so they can be replaced at
    /// runtime.
    /// </summary>
    private string _singular = "Salgsordre";
    private string _plural = "Salgsordrer";
    /// <summary>
    /// Starts as an empty array rather than null, so code that reads the selection can loop over it
    /// without a null check.
    /// </summary>
    private IReadOnlyList<SalesOrderListItem> _ticked = Array.Empty<SalesOrderListItem>();
    private IReadOnlyDictionary<int, IReadOnlyList<string>> _working = new Dictionary<int, IReadOnlyList<string>>();
    private OrderInvoicing _invoicing = OrderInvoicing.None;
    /// <summary>
    /// The reference is readonly, so one dictionary lasts for the component's lifetime and entries
    /// are changed in place; each int key holds one decimal, so writing the same key twice keeps
    /// the last value.
    /// </summary>
    private readonly Dictionary<int, decimal> _dispatchQuantities = new();
    private IReadOnlyList<string> _warnings = Array.Empty<string>();

    /// <summary>
    /// Weight stays as the typed string, next to the chosen MethodId and the shipping Methods
    /// offered for one sales order.
    /// </summary>
    private sealed record ShipmentForm(int SalesOrderId, IReadOnlyList<ShippingChoice> Methods, int MethodId, string Weight);

    /// <summary>
    /// Asks OrderTasks for the types on every call, with no caching, and copies each type's Id and
    /// Name into a ScreenSettingChoice in the service's order; if there are no types, the result is
    /// an empty list.
    /// </summary>
    private async Task<IReadOnlyList<ScreenSettingChoice>> TaskTypeChoicesAsync(string setting)
        => (await OrderTasks.TypesAsync()).Select(it => new ScreenSettingChoice(it.Id, it.Name)).ToList();
}
