/*
 * Models a recurring sales subscription: the items and first-run items to bill, the rental options
 * it offers, the period and alignment of its runs, and settings for producing an invoice, a sales
 * order or neither. State from past runs sits in LastGeneratedFrom, LastGeneratedTo and NextRunAt,
 * next to audit info for creation, update, import and deletion. Members marked
 * Editable(EditKind.Allowed) form the settings group, while identifiers, items and run state carry
 * no such marker. The constructor gives all three lists empty instances, so a new object does not
 * expose them as null.
 */
using System.Diagnostics;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes a sales subscription.")]
[DebuggerDisplay("SalesSubscription Id={Id} SystemName={SystemName}")]
public class SalesSubscription
{
    [Description("""
    The active accounting metadata record Id or null if none.
    """)]
    public int AccountingMetadataRecordId
    {
        get;
        set;
    }
    /// <summary>
    /// ActionCode and ActionCodeId come as a pair, as do ActionCodeForNewItems and
    /// ActionCodeForNewItemsId; both halves are nullable and nothing here keeps them in step, so
    /// the entity may be null while its id is set.
    /// </summary>
    [Description("""
    The current action code entity or null if none.
    """)]
    public ActionCode? ActionCode
    {
        get;
        set;
    }
    [Description("""
    The action code entity to set for new items in subscriptions.
    """)]
    public ActionCode? ActionCodeForNewItems
    {
        get;
        set;
    }
    [Description("""
    The action code entity id to set for new items in subscriptions, or null to don't set a action code.
    """)]
    public int? ActionCodeForNewItemsId
    {
        get;
        set;
    }
    [Description("""
    The current action code entity id or null if none.
    """)]
    public int? ActionCodeId
    {
        get;
        set;
    }
    [Description("""
    The allocation kind or null if allocation is disabled.
    """)]
    public AccountingAllocationKind? AllocationKind
    {
        get;
        set;
    }
    [Description("""
    The associated billwerk plan id if billwerk integration is enabled.
    """)]
    public int? BillwerkPlanId
    {
        get;
        set;
    }
    /// <summary>
    /// CreatedInfo, like UpdatedInfo and SystemName, is initialized to null! and so stays null
    /// until the caller assigns it, although its type says it cannot be.
    /// </summary>
    [Description("""
    Defines the creation info.
    """)]
    public ModificationInfo CreatedInfo
    {
        get;
        set;
    } = null!;
    [Description("""
    Defines the deletion based info if the entry was abandoned.
    """)]
    public NullableTraceInfo? DeleteInfo
    {
        get;
        set;
    }
    [Description("""
    The display name of the subscription.
    """)]
    [Editable(EditKind.Allowed)]
    public string? DisplayName
    {
        get;
        set;
    }
    [Description("""
    The id of the subscription.
    """)]
    public int Id
    {
        get;
        set;
    }
    [Description("""
    Defines the creation based on an import process.
    """)]
    public NullableTraceInfo? ImportedInfo
    {
        get;
        set;
    }
    [Description("""
    Defines the settings for invoice creation or null if no invoice should be created at all.
    """)]
    [Editable(EditKind.Allowed)]
    public SalesSubscriptionInvoiceSettings? InvoiceSettings
    {
        get;
        set;
    }
    [Description("""
    Defines the invoicing method of the subscription run.
    """)]
    [Editable(EditKind.Allowed)]
    public SalesSubscriptionInvoicingMethod InvoicingMethod
    {
        get;
        set;
    }
    [Description("""
    Defines whether the subscription (run) is paused and should not generate an invoice/sales order.
    """)]
    [Editable(EditKind.Allowed)]
    public bool IsPaused
    {
        get;
        set;
    }
    /// <summary>
    /// Items is settable, so a caller may replace the list; the constructor only guarantees an
    /// empty list for a freshly built object.
    /// </summary>
    [Description("""
    The ordered list of items to generate a invoice or sales order with.
    """)]
    public IList<SalesSubscriptionItem> Items
    {
        get;
        set;
    }
    [Description("""
    Defines the items for the first run, or an empty list if the run has no custom first run items.
    """)]
    public IList<SalesSubscriptionItemForFirstRun> ItemsForFirstRun
    {
        get;
        set;
    }
    [Description("""
    The kind of the subscription.
    """)]
    public SalesSubscriptionKind Kind
    {
        get;
        set;
    }
    /// <summary>
    /// Example: after a run covering January, LastGeneratedFrom would be the first of January and
    /// LastGeneratedTo the last, both inclusive; before any run both are null. They are DateTime
    /// values without an offset, unlike the DateTimeOffset values in the rental info.
    /// </summary>
    [Description("""
    Inclusive start of the period since the last successful run till the end of the last generated period, or null if this is the first subscription run.
    """)]
    public DateTime? LastGeneratedFrom
    {
        get;
        set;
    }
    [Description("""
    Inclusive end of the period since the last successful run of the subscription, or null if this is the first subscription run.
    """)]
    public DateTime? LastGeneratedTo
    {
        get;
        set;
    }
    [Description("""
    The next run of the subscription, or null if there is no next run.
    """)]
    public DateTime? NextRunAt
    {
        get;
        set;
    }
    [Description("""
    The id of the organizational unit.
    """)]
    public int OrganizationalUnitId
    {
        get;
        set;
    }
    /// <summary>
    /// PeriodsCountToRunFirstTime is nullable while Period and PeriodAlignmentKind are not, so
    /// every subscription has a period and an alignment, but a first-run count is optional.
    /// </summary>
    [Description("""
    Defines the period.
    """)]
    [Editable(EditKind.Allowed)]
    public SalesSubscriptionPeriodKind Period
    {
        get;
        set;
    }
    [Description("""
    Defines the kind of alignment of period boundaries.
    """)]
    [Editable(EditKind.Allowed)]
    public SalesSubscriptionPeriodAlignmentKind PeriodAlignmentKind
    {
        get;
        set;
    }
    [Description("""
    The periods count to run for the first time.
    """)]
    [Editable(EditKind.Allowed)]
    public int? PeriodsCountToRunFirstTime
    {
        get;
        set;
    }
    [Description("""
    Defines how rental options are used.
    """)]
    public IList<SalesSubscriptionRentalOption> RentalOptions
    {
        get;
        set;
    }
    /// <summary>
    /// InvoiceSettings and SalesOrderSettings are independent nullable objects, so either, both or
    /// neither can be set, and InvoicingMethod is a separate non-nullable value beside them.
    /// </summary>
    [Description("""
    Defines the settings for sales order creation or null if no sales order should be created at all.
    """)]
    [Editable(EditKind.Allowed)]
    public SalesSubscriptionSalesOrderSettings? SalesOrderSettings
    {
        get;
        set;
    }
    /// <summary>
    /// The four ShouldAddLineWith flags are independent booleans that default to false, so a new
    /// subscription starts with all four off.
    /// </summary>
    [Description("""
    Defines whether additional lines with display name should be added per contract group.
    """)]
    [Editable(EditKind.Allowed)]
    public bool ShouldAddLineWithDisplayName
    {
        get;
        set;
    }
    [Description("""
    Defines whether additional lines with instance should be added per contract group.
    """)]
    [Editable(EditKind.Allowed)]
    public bool ShouldAddLineWithInstance
    {
        get;
        set;
    }
    [Description("""
    Defines whether additional lines with the period should be added per contract group.
    """)]
    [Editable(EditKind.Allowed)]
    public bool ShouldAddLineWithPeriod
    {
        get;
        set;
    }
    [Description("""
    Defines whether additional lines with subject instance should be added per contract group.
    """)]
    [Editable(EditKind.Allowed)]
    public bool ShouldAddLineWithSubject
    {
        get;
        set;
    }
    /// <summary>
    /// As a bool this defaults to false, so a new subscription starts with each item on its own
    /// invoice line.
    /// </summary>
    [Description("""
    Defines the group per customer flag.
    When set, all items are grouped per customer.
    Contrary when not set, each line/item is added on its own to the invoice.
    """)]
    [Editable(EditKind.Allowed)]
    public bool ShouldGroupPerCustomer
    {
        get;
        set;
    }
    /// <summary>
    /// ShouldIntegrateWithBillwerk and BillwerkPlanId are not linked in this class; the flag can be
    /// true while the plan id is null.
    /// </summary>
    [Description("""
    Defines whether the subscription should integrate with billwerk.
    """)]
    [Editable(EditKind.Allowed)]
    public bool ShouldIntegrateWithBillwerk
    {
        get;
        set;
    }
    [Description("""
    The start of the subscription, or null if the subscription has no explicit start.
    """)]
    [Editable(EditKind.Allowed)]
    public DateTime? StartAt
    {
        get;
        set;
    }
    [Description("""
    The system name of the subscription.
    """)]
    public string SystemName
    {
        get;
        set;
    } = null!;
    /// <summary>
    /// UniqueId is a Guid beside the int Id; the constructor does not generate it, so a new
    /// instance holds Guid.Empty until assigned.
    /// </summary>
    [Description("""
    The unique id of the subscription.
    """)]
    public Guid UniqueId
    {
        get;
        set;
    }
    [Description("""
    Defines the last update info.
    """)]
    public ModificationInfo UpdatedInfo
    {
        get;
        set;
    } = null!;

    /// <summary>
    /// Runs before any object initializer, so lists set in an initializer replace these empty ones.
    /// </summary>
    public SalesSubscription()
    {
        Items = new List<SalesSubscriptionItem>();
        ItemsForFirstRun = new List<SalesSubscriptionItemForFirstRun>();
        RentalOptions = new List<SalesSubscriptionRentalOption>();
    }
}
