/*
 * Holds the customers page component's state, all as fields: string constants naming tabs, a tab
 * key and a container, busy and confirmation flags, the open customer and the edited id, and
 * nullable lists for related records such as orders, invoices, messages and tasks.
 */
using System.Security;
using Qualara.Core;
using Qualara.Core.Contract;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class CustomersPage : ComponentBase
{
    /// <summary>
    /// Compile-time string constants, so changing a value changes it at every use within the class.
    /// </summary>
    private const string TabContainer = "ActorEditComponent_Customer";
    private const string TabsKey = "customer-card-tabs";
    private const string ContactsTab = "ContactPersons";
    private const string InterestTab = "InterestHistory";
    private bool _choosingTabs;
    private CustomerGrid? _grid;
    private bool _messaging;
    private bool _settling;

    private CustomerBulkAction? _bulkAction;
    private bool _bulkBusy;
    private CustomerListItem? _open;
    private int? _editing;
    private string? _error;
    private bool _tabBusy;
    private bool _newCompany;
    private string? _newPhone;
    private string? _newEmail;
    // Which tabs hold any of this customer's rows, from one eligibility scan.
    private IReadOnlySet<string>? _tabsWithData;
    private bool _tabsLoading;
    /// <summary>
    /// Each list stays null until assigned, which keeps a list that was never set distinct from one
    /// that is empty.
    /// </summary>
    private IReadOnlyList<SalesOrderListItem>? _orders;
    private IReadOnlyList<SaleSummary>? _sales;
    private IReadOnlyList<InvoiceListItem>? _invoices;
    private IReadOnlyList<HomeListRow>? _quotes;
    private IReadOnlyList<CustomerEntry>? _entries;
    private IReadOnlyList<InventoryClaimRow>? _claims;
    private IReadOnlyList<StockMovement>? _stock;
    private IReadOnlyList<CustomerSubscriptionRow>? _subscriptions;
    private IReadOnlyList<CustomerSurveyRow>? _surveys;
    private IReadOnlyList<SmsRow>? _sms;
    private IReadOnlyList<SentMailRow>? _mails;
    private IReadOnlyList<DispatchRow>? _dispatches;
    private IReadOnlyList<InterestRecord>? _interest;
    private IReadOnlyList<DiscountRow>? _discounts;
    private IReadOnlyList<LoyaltyEntry>? _loyalty;
    private IReadOnlyList<Tasks.TaskItem>? _tasks;
    private const string EntriesTab = "ActorFinancialEntreis";
    private int _relatedClicks;
    /// <summary>
    /// Pairs a table name with an id; null means no pair is set.
    /// </summary>
    private (string Table, int Id)? _tabTable;
    /// <summary>
    /// Unlike the plain bool flags around it, this one has three states: null, true and false.
    /// </summary>
    private bool? _confirmEnabled;
    private bool _confirmArchive;
    private bool _confirmDelete;
    private bool _creating;
    private IReadOnlyList<InstanceListItem>? _instances;

    /// <summary>
    /// Holds id and name pairs, and stays null until assigned.
    /// </summary>
    private IReadOnlyList<(int Id, string Name)>? _customerReports;
    private string? _customerPreview;
    private bool _printing;
}
