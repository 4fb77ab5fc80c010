using Qualara.Actors.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Reports.Web.ServiceClients;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.Kernel;

using QRCoder;
using Qualara.Core.Contract;
using SaleSummary = Qualara.PointOfSale.OfflinePos.App.Online.SaleSummary;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The customer list, master-detail: one open customer card, with every tab the customer has.</summary>
public partial class CustomersPage : ComponentBase
{
    [Inject] Texts T { get; set; } = null!;
    [Inject] Customers CustomerList { get; set; } = null!;
    [Inject] UiErrors Errors { get; set; } = null!;
    [Inject] SalesOrders Orders { get; set; } = null!;
    [Inject] Invoices InvoiceList { get; set; } = null!;
    [Inject] SalesHistory History { get; set; } = null!;
    [Inject] ProductStockHistory StockHistory { get; set; } = null!;
    [Inject] TabChoices TabChoice { get; set; } = null!;
    [Inject] ProductInstances Instances { get; set; } = null!;
    [Inject] RegisterAccess Access { get; set; } = null!;
    [Inject] DebtorCategories Categories { get; set; } = null!;
    [Inject] Documents Docs { get; set; } = null!;
    [Inject] ReportPrints Reports { get; set; } = null!;
    [Inject] InventoryClaims ClaimList { get; set; } = null!;
    [Inject] OnlineLists Lists { get; set; } = null!;
    [Inject] TaskBoard TaskList { get; set; } = null!;
    [Inject] FieldStyle Fields { get; set; } = null!;
    /// <summary>The page history: opening a customer card moves the trail onward, closing it steps back.</summary>
    [Inject] BackTrail Trail { get; set; } = null!;
    /// <summary>Opens the customer's sales order: its document and its current picture, read-only.</summary>
    [Parameter] public EventCallback<int> OnOpenOrder { get; set; }
    /// <summary>Opens an invoice: its picture, read-only.</summary>
    [Parameter] public EventCallback<int> OnOpenInvoice { get; set; }
    /// <summary>Opens an order's price offer, its picture read-only; a kind with no picture of its own falls back to its source.</summary>
    [Parameter] public EventCallback<int> OnOpenQuote { get; set; }
    /// <summary>Opens a product instance for the warehouse count's decision button.</summary>
    [Parameter] public EventCallback<int> OnOpenInstance { get; set; }
    [Inject] Interest InterestCalc { get; set; } = null!;
    [Inject] TabsWithData TabData { get; set; } = null!;

    /// <summary>Opens a stock claim's source document — an invoice's read-only picture, else the sales order's.</summary>
    private Task OpenClaimSourceAsync(InventoryClaimRow claim) =>
        claim.InvoiceId is int invoiceId ? OnOpenInvoice.InvokeAsync(invoiceId)
        : claim.SalesOrderId is int orderId ? OnOpenOrder.InvokeAsync(orderId)
        : Task.CompletedTask;
    /// <summary>Opens a task for work on it; settling is its own button on the list.</summary>
    [Parameter] public EventCallback<int> OnOpenTask { get; set; }
    /// <summary>Opens a Pos sale picture, saved or one still working.</summary>
    [Parameter] public EventCallback<SaleSummary> OnOpenSale { get; set; }

    private List<string> _visible = Tabs.Select(it => it.Tab).ToList();
    private string _search = "";
    private string _tab = "SalesOrders";
    private string _newName = "";

    /// <summary>Opens the page straight onto a new customer: true for a company, false for a person.</summary>
    [Parameter] public bool? CreateCompany { get; set; }
    /// <summary>Back from a card: the customer whose card is opened again.</summary>
    [Parameter] public CustomerListItem? InitialCustomer { get; set; }
    /// <summary>Back from a card: the tab it was left on, if it is still one of this page's tabs.</summary>
    [Parameter] public string? InitialTab { get; set; }
    /// <summary>Closes this page, back to the menu.</summary>
    [Parameter] public EventCallback OnClosed { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // The saved tab choice decides which tabs show; the full list of tabs is passed as the
        // choice to start from.
        var shown = await TabChoice.VisibleAsync(TabContainer, TabsKey, Tabs.Select(it => it.Tab).ToList(), SaperaTabs);
        _visible = [.. shown];
        // A tab handed back from a card is used only if it is still visible.
        if (InitialTab is { } back && _visible.Contains(back))
            _tab = back;
        // Falls back to the first visible tab; with no visible tabs the current one stays as it
        // is.
        if (!_visible.Contains(_tab) && _visible.Count > 0)
            _tab = _visible[0];
        if (InitialCustomer is { } customer)
            await OpenAsync(customer);
    }

    protected override void OnInitialized()
    {
        // Runs before OnInitializedAsync, so a page opened to create a customer starts in create
        // mode before any await.
        if (CreateCompany is bool company)
        {
            _creating = true;
            _newCompany = company;
        }
    }

    /// <summary>Closes the open card and leaves the page.</summary>
    private Task CloseCard()
    {
        _open = null;
        // Clearing the trail before leaving means the back history no longer points at this
        // customer.
        Trail.Here(null);
        return OnClosed.InvokeAsync();
    }

    /// <summary>Tells the page history which customer and tab are open.</summary>
    private void SayWhere()
    {
        // Nothing is recorded while no card is open.
        if (_open is { } open)
            Trail.Here(new BackPlace(PosPage.Customers, open.Name, open.Id, _tab, null, open));
    }

    /// <summary>
    /// Before the grid exists there is nothing to reload.
    /// </summary>
    private Task LoadAsync() => _grid?.ReloadAsync(_search) ?? Task.CompletedTask;

    /// <summary>
    /// Counts as online until the grid has rendered.
    /// </summary>
    private bool Offline => _grid?.IsOffline ?? false;

    private async Task EditAsync(CustomerListItem customer)
    {
        if (_open?.Id != customer.Id)
            await OpenAsync(customer);
        // Editing is only possible for a customer that lies in Sapera and only while online.
        if (_open is { IsOnDevice: false } open && !Offline)
            _editing = open.Id;
    }

    /// <summary>Asks Sapera which tabs hold anything for the customer; kept only if that customer is still open.</summary>
    private async Task LoadTabsWithDataAsync(int customerId)
    {
        _tabsLoading = true;
        try
        {
            var tabs = await TabData.CustomerAsync(customerId);
            // The answer is dropped if another customer was opened while it was loading, so one
            // card never shows another's tab marks.
            if (_open?.Id == customerId)
            {
                _tabsWithData = tabs;
                StateHasChanged();
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        { Errors.Log(e); }
        finally
        {
            // Cleared in every case, including after a failure or a stale answer, so the loading
            // state can never stick.
            _tabsLoading = false;
            StateHasChanged();
        }
    }

    private async Task OpenAsync(CustomerListItem customer)
    {
        _open = customer;
        SayWhere();
        _tabsWithData = null;
        // Tabs with data are asked of Sapera only for a customer that lies there: not one held
        // only on this device, not while offline, and not for an id of zero or below.
        _tabsLoading = !customer.IsOnDevice && !Offline && customer.Id > 0;
        if (_tabsLoading)
        {
            var customerId = customer.Id;
            // Fired without awaiting so the card opens at once; the id is captured here because
            // _open may change before the load finishes.
            _ = InvokeAsync(() => LoadTabsWithDataAsync(customerId));
        }
        // Everything loaded for the previous card is cleared, so no tab shows the old customer's
        // rows before its own load.
        _confirmEnabled = null;
        _orders = null;
        _invoices = null;
        _instances = null;
        _sales = null;
        _quotes = null;
        _entries = null;
        _claims = null;
        _sms = null;
        _loyalty = null;
        _tasks = null;
        _mails = null;
        _stock = null;
        _subscriptions = null;
        _surveys = null;
        _dispatches = null;
        _discounts = null;
        _interest = null;
        // Tabs load from Sapera only, so a device-only customer or an offline page opens the card
        // with empty tabs.
        if (!customer.IsOnDevice && !Offline)
            await ShowTabAsync(_tab);
    }

    /// <summary>A click on a related row: ctrl or a double click shows it as a table; a single click opens it once no second one follows.</summary>
    private async Task RelatedClickAsync(MouseEventArgs e, string tab, int id, Func<Task> open)
    {
        // Every click bumps the counter, so only the latest pending single click may still open
        // its row.
        var click = ++_relatedClicks;
        if (e.CtrlKey || e.Detail >= 2)
        {
            _tabTable = (tab, id);
            return;
        }
        // A single click waits 250 ms so that a second click of a double click can turn it into a
        // table view instead; the counter check drops this open if any later click came in
        // meanwhile.
        await Task.Delay(250);
        if (click == _relatedClicks && _tabTable is null)
            await open();
    }

    private Task OrderClickAsync(MouseEventArgs e, int id) =>
        RelatedClickAsync(e, "SalesOrders", id, () => OnOpenOrder.InvokeAsync(id));

    private Task InvoiceClickAsync(MouseEventArgs e, int id) =>
        RelatedClickAsync(e, "Invoices", id, () => OnOpenInvoice.InvokeAsync(id));

    private Task SaleClickAsync(MouseEventArgs e, SaleSummary sale) =>
        RelatedClickAsync(e, "Sales", sale.SaperaId.GetValueOrDefault(), () => OnOpenSale.InvokeAsync(sale));

    private Task QuoteClickAsync(MouseEventArgs e, int id) =>
        RelatedClickAsync(e, "SalesOrderQuotes", id, () => OnOpenQuote.InvokeAsync(id));

    private Task InstanceClickAsync(MouseEventArgs e, int id) =>
        RelatedClickAsync(e, "ProductInstances", id, () => OnOpenInstance.InvokeAsync(id));

    private async Task OpenFromTableAsync(Func<Task> open)
    {
        _tabTable = null;
        await open();
    }

    private async Task ChooseTabs(IReadOnlyList<string> visible)
    {
        _visible = [.. visible];
        TabChoice.Save(TabsKey, _visible);
        if (!_visible.Contains(_tab) && _visible.Count > 0)
            await ShowTabAsync(_visible[0]);
    }

    private void ToggleTab(string tab, bool shown)
    {
        // Rebuilt from Tabs rather than edited in place, so the saved choice always keeps the
        // tabs' own order.
        _visible = Tabs.Select(it => it.Tab).Where(it => it == tab ? shown : _visible.Contains(it)).ToList();
        TabChoice.Save(TabsKey, _visible);
        if (!_visible.Contains(_tab) && _visible.Count > 0)
            _ = ShowTabAsync(_visible[0]);
    }

    /// <summary>The grid's own ticks; the bulk verbs act on all of them and say how many at once.</summary>
    private IReadOnlyList<CustomerListItem> _ticked = [];
    /// <summary>The ticked customers that lie in Sapera; those only on this device are left out.</summary>
    private IReadOnlyList<CustomerListItem> TickedInSapera => [.. _ticked.Where(it => !it.IsOnDevice)];

    /// <summary>Runs a bulk verb over the ticked customers; a refusal is named on the page.</summary>
    private async Task RunBulkAsync(CustomerBulkAction action, IReadOnlyList<CustomerListItem> ticked)
    {
        _bulkBusy = true;
        _error = null;
        try
        {
            switch (action)
            {
                case CustomerBulkAction.Archive:
                    // Only active customers are archived and only archived ones are restored; the
                    // call is skipped when none qualify.
                    if (ticked.Where(it => it.State == CustomerState.Active).Select(it => it.Id).ToList() is { Count: > 0 } archive)
                        await CustomerList.ArchiveAsync(archive, archive: true);
                    break;
                case CustomerBulkAction.Unarchive:
                    if (ticked.Where(it => it.State == CustomerState.Archived).Select(it => it.Id).ToList() is { Count: > 0 } unarchive)
                        await CustomerList.ArchiveAsync(unarchive, archive: false);
                    break;
                case CustomerBulkAction.Delete:
                    List<string> refused = [];
                    // Deletes one at a time, so one refusal does not stop the rest; each refused
                    // customer is named in the message.
                    foreach (var customer in ticked.Where(it => it.State != CustomerState.Deleted))
                        if (await CustomerList.DeleteAsync(customer.Id) is not null)
                            refused.Add(customer.Name);
                    if (refused.Count > 0)
                        _error = T.Format("Bruges i Sapera og er ikke slettet: {0}", string.Join(", ", refused));
                    break;
                case CustomerBulkAction.Enable:
                case CustomerBulkAction.Disable:
                case CustomerBulkAction.EnableWithConsent:
                    // Sapera runs the whole set as one job rather than a request per customer.
                    var (failures, refusal) = await CustomerList.BulkAsync(
                        action switch
                        {
                            CustomerBulkAction.Enable => ActorBulkOperationAction.Enable,
                            CustomerBulkAction.Disable => ActorBulkOperationAction.Disable,
                            _ => ActorBulkOperationAction.EnableWithConsent
                        },
                        ticked.Select(it => it.Id).ToList());
                    // A refusal of the whole job wins over a count of customers that failed one by
                    // one.
                    if (refusal is not null)
                        _error = refusal;
                    else if (failures > 0)
                        _error = T.Format("Sapera kunne ikke ændre {0} af kunderne.", failures);
                    break;
                default:
                    throw ExhaustiveMatch.Failed(action);
            }
            // Reached only on success: the ticks are cleared and the list reloaded. After an
            // exception the ticks stay, so the verb can be run again.
            _bulkAction = null;
            if (_grid is not null)
                await _grid.ClearCheckedAsync();   // the verb's deliberate reset
            await LoadAsync();
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Losing the connection gets its own short message; any other fault is reported and
            // shown as the page error.
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
        }
        finally { _bulkBusy = false; }
    }

    /// <summary>Who the bulk message goes to: the ticked customers, else every one listed; those only on this device are left out.</summary>
    private IReadOnlyList<int> MessageRecipients() =>
        (_ticked.Count > 0 ? _ticked : _grid?.Listed ?? Array.Empty<CustomerListItem>())
        .Where(it => !it.IsOnDevice).Select(it => it.Id).ToList();
    /// <summary>Puts the open customer onto a document at the till.</summary>
    [Parameter] public EventCallback<CustomerInfo> OnUseOnSale { get; set; }
    private Task UseOnSaleAsync() => OnUseOnSale.InvokeAsync(_open.ToCustomerInfo());

    private async Task LoadReportsAsync()
    {
        _printing = true;
        _error = null;
        // An earlier preview is cleared so it is never shown next to a newly loaded report list.
        _customerPreview = null;
        try { _customerReports = await Reports.ReportsForAsync("Actors.DirectoryReports.CustomerEdit"); }
        catch (Exception e) when (e is not OutOfMemoryException)
        { _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e); }
        finally { _printing = false; }
    }

    private async Task PrintAsync(CustomerListItem customer, (int Id, string Name) report)
    {
        _printing = true;
        _error = null;
        try
        {
            var rendered = await Reports.RenderAsync(report.Id, report.Name + " · " + customer.Name,
                [new ReportArgument("selectedEntityId", ReportParameterKind.Integer, customer.Id)]);
            // The PDF is shown inline as a data URL.
            _customerPreview = "data:application/pdf;base64," + Convert.ToBase64String(rendered.Pdf);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        { _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e); }
        finally { _printing = false; }
    }

    private async Task DeleteAsync(CustomerListItem customer)
    {
        _confirmDelete = false;
        try
        {
            // A non-null answer is Sapera's reason for refusing; the card then stays as it was.
            if (await CustomerList.DeleteAsync(customer.Id) is { } cause)
            {
                _error = cause;   // still in use in Sapera — say so here, below, not off in a banner
                return;
            }
            // The open card is updated in place, without a reload, only when it is the customer
            // just changed.
            if (_open?.Id == customer.Id)
                _open = customer with { State = CustomerState.Deleted };
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        { _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e); }
    }

    private async Task MoveAsync(CustomerListItem customer, CustomerState to)
    {
        _confirmArchive = false;
        try
        {
            // The current state is passed along with the target state.
            await CustomerList.MoveAsync(customer.Id, customer.State, to);
            if (_open?.Id == customer.Id)
                _open = customer with { State = to };
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        { _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e); }
    }

    private async Task SetEnabledAsync(CustomerListItem customer, bool enable)
    {
        _confirmEnabled = null;
        try
        {
            if (await CustomerList.SetEnabledAsync(customer.Id, enable) is { } refusal)
            {
                _error = refusal;   // Sapera's own reason for refusing
                return;
            }
            if (_open?.Id == customer.Id)
                _open = customer with
                {
                    EnabledState = enable
                        ? ActorEnabledState.Enabled
                        : ActorEnabledState.Disabled,
                };
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        { _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e); }
    }

    private async Task SettledAsync(bool changed)
    {
        _settling = false;
        // Reloads only when settling actually changed something.
        if (changed)
            await SaveEditAsync();
    }

    private async Task MergedAsync(int intoId)
    {
        await SaveEditAsync();
        // After a merge the surviving customer's card is edited; set after the reload so the
        // reload cannot override it.
        _editing = intoId;   // the survivor's card, not the deleted one
    }
}
