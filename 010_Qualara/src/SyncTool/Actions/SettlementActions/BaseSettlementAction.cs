/*
 * Turns settlement entries into paired sales and purchase invoices between organizational units.
 * ProcessInternal reads the step parameters and loads every unit into id and display-name lookups.
 * CreateSettlements then works out a date range, asks the subclass for eligible entries, and
 * groups them by supplier and customer unit. For each pair it resolves the mapped actors and
 * products and derives a reference key. It creates a sales invoice in the supplier unit and, when
 * enabled, a purchase invoice in the customer unit, skipping any document whose key already
 * exists. Fields filled early are shared state for every later step, so that order must hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using BankPaymentKind = Qualara.Financial.Web.ServiceClients.BankPaymentKind;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using KeyValueString = Qualara.SyncTool.Actions.InternalTransferImportAction.KeyValueString;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.SettlementActions;

/// <summary>
/// Base for settlement actions. Subclasses supply the entry query and four format strings. This
/// class owns parameter parsing, grouping, reference building and document creation.
/// </summary>
public abstract class BaseSettlementAction : BaseAction
{
    /// <summary>
    /// Upper bound used when only OptionalFromDate is set, so the range stays open toward the
    /// future while To remains non-null.
    /// </summary>
    protected static readonly DateTimeOffset FarFutureToDate = new(9999, 12, 31, 23, 59, 59, TimeSpan.Zero);
    /// <summary>
    /// Length limit for the purchase invoice key, which is sent as the supplier reference.
    /// </summary>
    private const int MaxSupplierReferenceLength = 50;
    /// <summary>
    /// Length limit for the sales invoice key, which is sent as the invoice subject.
    /// </summary>
    private const int MaxRequisitionNumberLength = 100;
    /// <summary>
    /// Prefix for per-group job result lines, so they nest under the group summary line.
    /// </summary>
    protected const string JobResultIndent = "  ";
    /// <summary>
    /// Both optional dates stay null unless their parameters are present. Any non-null value
    /// replaces the computed settlement period with a custom range.
    /// </summary>
    private DateTime? _optionalFromDate;
    private DateTime? _optionalToDate;
    /// <summary>
    /// When false, no purchase invoice key is built and purchase creation is skipped for every
    /// group.
    /// </summary>
    private bool _createPurchaseInvoice;
    /// <summary>
    /// Stays null unless a DiscountPct parameter is present. It is handed to
    /// SettlementDiscount.ForLine for every line discount.
    /// </summary>
    private decimal? _discountPct;
    /// <summary>
    /// Holds the enum's default value until the SettlementPeriod parameter is parsed.
    /// </summary>
    private SettlementPeriodKind _periodKind;
    /// <summary>
    /// Maps a unit display name to the identifier of the actor used as that unit's customer. Keys
    /// are matched against display names, and values are passed to GetActor.
    /// </summary>
    private Dictionary<string, string> _ouCustomerMapping = new Dictionary<string, string>();
    /// <summary>
    /// Same shape as the customer mapping. Its values identify the supplier actor for a unit.
    /// </summary>
    private Dictionary<string, string> _ouSupplierMapping = new Dictionary<string, string>();
    private string _productIdentifier = string.Empty;
    private string _textIdentifier = string.Empty;
    /// <summary>
    /// Defaults mirror the parameter defaults declared in GetParameters: VAT exempt and settlement
    /// day 1.
    /// </summary>
    private bool _exemptVat = true;
    private int _settlementDay = 1;
    /// <summary>
    /// Reset at the start of each run to today at midnight. Both invoice dates and payment due
    /// dates are computed from it.
    /// </summary>
    private DateTimeOffset _documentDate = DateTimeOffset.Now;
    /// <summary>
    /// Both lookups are rebuilt from a single fetch of all units in LoadOrganizationalUnits.
    /// </summary>
    private Dictionary<int, OrganizationalUnit> _organizationalUnitsById = new Dictionary<int, OrganizationalUnit>();
    private Dictionary<string, OrganizationalUnit> _organizationalUnitsByDisplayName = new Dictionary<string, OrganizationalUnit>();
    /// <summary>
    /// Ids of the units named in the supplier mapping. It is empty until CreateSettlements fills
    /// it, just before GetEligibleEntries runs.
    /// </summary>
    private List<int> _supplierOuIds = new List<int>();

    protected BaseSettlementAction(ModelController modelController) : base(modelController)
    {
        // ServiceResolver is built once from the container and shared by every remote call in this
        // class.
        SupportExecute = true;
        ServiceResolver = new SettlementServiceResolver(AppContainer);
    }

    protected SettlementServiceResolver ServiceResolver { get; }

    /// <summary>
    /// Formats receive the supplier name or id as {0}, the customer name or id as {1}, the month
    /// text as {2} and the year as {3}.
    /// </summary>
    protected abstract string InvoiceKeyFormat { get; }
    protected abstract string PurchaseInvoiceKeyFormat { get; }
    /// <summary>
    /// Receives the earliest and latest entry dates as {0} and {1}, the customer unit name as {2}
    /// and the supplier unit name as {3}.
    /// </summary>
    protected abstract string InvoiceDatePeriodFormat { get; }
    /// <summary>
    /// Receives the voucher identifier, entry date, translated voucher type, translated withdraw
    /// kind, voucher amount and entry amount, in that order.
    /// </summary>
    protected abstract string LineSpecificationFormat { get; }
    /// <summary>
    /// Called once per run, after the supplier id list is filled. Implementations can therefore
    /// rely on SupplierOuIds, IsSettlementPair and IsInRange.
    /// </summary>
    protected abstract IList<SettlementEntry> GetEligibleEntries(Range<DateTimeOffset?> range);

    /// <summary>
    /// Adds this action's parameters to the base list. None can be overwritten, and only the
    /// boolean, period and day parameters carry defaults.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        List<ParameterInfo> parameters = base.GetParameters();
        parameters.Add(new ParameterInfo { ParameterName = "OuCustomerMapping", SupportOverwrite = false });
        parameters.Add(new ParameterInfo { ParameterName = "OuSupplierMapping", SupportOverwrite = false });
        parameters.Add(new ParameterInfo { ParameterName = "InvoiceProduct", SupportOverwrite = false });
        parameters.Add(new ParameterInfo { ParameterName = "TextProduct", SupportOverwrite = false });
        parameters.Add(new ParameterInfo { ParameterName = "OptionalFromDate", SupportOverwrite = false });
        parameters.Add(new ParameterInfo { ParameterName = "OptionalToDate", SupportOverwrite = false });
        parameters.Add(new ParameterInfo
        {
            ParameterName = "CreatePurchaseInvoice",
            ParameterValue = "false",
            ParameterType = ParameterType.Boolean,
            SupportOverwrite = false
        });
        parameters.Add(new ParameterInfo { ParameterName = "DiscountPct", SupportOverwrite = false });
        parameters.Add(new ParameterInfo
        {
            ParameterName = "ExemptVat",
            ParameterValue = "true",
            ParameterType = ParameterType.Boolean,
            SupportOverwrite = false
        });
        parameters.Add(new ParameterInfo
        {
            ParameterName = "SettlementPeriod",
            ParameterValue = "Month",
            SupportOverwrite = false
        });
        parameters.Add(new ParameterInfo
        {
            ParameterName = "SettlementDay",
            ParameterValue = "1",
            SupportOverwrite = false
        });
        return parameters;
    }

    /// <summary>
    /// Order matters here. The document date and parameters must be set and the units loaded before
    /// CreateSettlements reads them.
    /// </summary>
    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);
        var now = DateTimeOffset.Now;
        // Keeps only the date part but retains the current offset, so every document made in this
        // run shares one midnight timestamp.
        _documentDate = new DateTimeOffset(now.Date, now.Offset);
        StepSettings settings = Model.Settings.GetSelectedStepSettings();
        SetupParameters(settings);
        LoadOrganizationalUnits();
        CreateSettlements();
    }

    /// <summary>
    /// Fetches all units in one request. ToDictionary throws if two units share an id or a display
    /// name, which aborts the run before any invoice is made.
    /// </summary>
    private void LoadOrganizationalUnits()
    {
        IList<OrganizationalUnit> all = ServiceResolver.OrganizationalUnitApiServiceClient
            .GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
            .UnwrapValue();

        _organizationalUnitsById = all.ToDictionary(ou => ou.Id, ou => ou);
        _organizationalUnitsByDisplayName = all.ToDictionary(ou => ou.DisplayName, ou => ou);
    }

    /// <summary>
    /// Recomputed on every access from the current mapping. Display names that match no loaded unit
    /// are silently dropped.
    /// </summary>
    protected IList<int> CustomerOuIds =>
        _ouCustomerMapping.Keys
            .Where(displayName => _organizationalUnitsByDisplayName.ContainsKey(displayName))
            .Select(displayName => _organizationalUnitsByDisplayName[displayName].Id)
            .ToList();

    protected IList<int> SupplierOuIds => _supplierOuIds;

    /// <summary>
    /// Accepts a pair only when the units differ, the supplier is among the mapped supplier units,
    /// and the customer unit's display name is a key in the customer mapping. An unknown customer
    /// id yields false.
    /// </summary>
    protected bool IsSettlementPair(int customerOrganizationalUnitId, int supplierOrganizationalUnitId)
    {
        if (customerOrganizationalUnitId == supplierOrganizationalUnitId)
        {
            return false;
        }

        if (!_supplierOuIds.Contains(supplierOrganizationalUnitId))
        {
            return false;
        }

        return _organizationalUnitsById.TryGetValue(customerOrganizationalUnitId, out OrganizationalUnit? customerOu)
               && _ouCustomerMapping.ContainsKey(customerOu.DisplayName);
    }

    /// <summary>
    /// Both bounds are inclusive, and a null bound leaves that side unlimited. An entry registered
    /// exactly at range.To still counts.
    /// </summary>
    protected static bool IsInRange(Range<DateTimeOffset?> range, DateTimeOffset registeredAt)
    {
        if (range.From.HasValue && registeredAt < range.From.Value)
        {
            return false;
        }

        if (range.To.HasValue && registeredAt > range.To.Value)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Drives a run: logs the range, resolves supplier units, fetches and groups entries, then
    /// builds and creates documents per group while counting what was created.
    /// </summary>
    private void CreateSettlements()
    {
        Range<DateTimeOffset?> range = GetDateRange();
        // Open-ended means a from date with no to date. A custom range is any optional date being
        // set, and this changes how the month text is derived below.
        bool isOpenEnded = _optionalFromDate != null && _optionalToDate == null;
        bool hasCustomRange = _optionalFromDate != null || _optionalToDate != null;

        // GetDateRange sets both bounds in every branch, so From and To are non-null here.
        AddToJobResult(isOpenEnded
            ? string.Format(Resource.StatusSettlementPeriodOpenEnded, range.From!.Value.ToString("yyyy-MM-dd"))
            : string.Format(Resource.StatusSettlementPeriod,
                range.From!.Value.ToString("yyyy-MM-dd"),
                range.To!.Value.ToString("yyyy-MM-dd")));

        // Display names missing from the loaded units are skipped. If none remain, the run stops
        // after logging how many names were configured.
        _supplierOuIds = _ouSupplierMapping.Keys
            .Where(displayName => _organizationalUnitsByDisplayName.ContainsKey(displayName))
            .Select(displayName => _organizationalUnitsByDisplayName[displayName].Id)
            .ToList();

        if (_supplierOuIds.IsEmpty())
        {
            AddToJobResult(string.Format(Resource.StatusSettlementNoSupplierOus, _ouSupplierMapping.Count));
            return;
        }

        IList<SettlementEntry> entries = GetEligibleEntries(range);
        // One group per supplier and customer unit pair. Each group becomes at most one sales
        // invoice and one purchase invoice.
        List<IGrouping<(int SupplierOrganizationalUnitId, int CustomerOrganizationalUnitId), SettlementEntry>> groups = entries
            .GroupBy(entry => (entry.SupplierOrganizationalUnitId, entry.CustomerOrganizationalUnitId))
            .ToList();

        AddToJobResult(string.Format(Resource.StatusSettlementEligibleWithdraws, entries.Count, groups.Count));

        // With no groups the run ends after the eligibility line, without the final done summary.
        if (groups.IsEmpty())
        {
            return;
        }

        int invoiceCount = 0;
        int purchaseInvoiceCount = 0;

        foreach (IGrouping<(int SupplierOrganizationalUnitId, int CustomerOrganizationalUnitId), SettlementEntry> group in groups)
        {
            int supplierOrganizationalUnitId = group.Key.SupplierOrganizationalUnitId;
            int customerOrganizationalUnitId = group.Key.CustomerOrganizationalUnitId;

            // Entries naming a unit that was not loaded, or a unit whose name is absent from
            // either mapping, abort the whole run. Documents made for earlier groups are kept.
            if (!_organizationalUnitsById.TryGetValue(supplierOrganizationalUnitId, out OrganizationalUnit? supplierOu))
            {
                throw new Exception($"Cannot resolve organizationalUnit {supplierOrganizationalUnitId}");
            }

            if (!_organizationalUnitsById.TryGetValue(customerOrganizationalUnitId, out OrganizationalUnit? customerOu))
            {
                throw new Exception($"Cannot resolve organizationalUnit {customerOrganizationalUnitId}");
            }

            if (!_ouCustomerMapping.TryGetValue(customerOu.DisplayName, out string? customerIdentifier))
            {
                throw new Exception($"Cannot resolve customer for organizationalUnit {customerOu.DisplayName}");
            }

            if (!_ouSupplierMapping.TryGetValue(supplierOu.DisplayName, out string? supplierIdentifier))
            {
                throw new Exception($"Cannot resolve supplier for organizationalUnit {supplierOu.DisplayName}");
            }

            // The group is materialized once because Entries is enumerated several times later for
            // sums, min and max, and line items.
            List<SettlementEntry> settlementEntries = group.ToList();
            // Each group makes two actor lookups and four product lookups. Sales items use the
            // supplier unit's products, and purchase items use the customer unit's products.
            var info = new SettlementInfo
            {
                Entries = settlementEntries,
                CustomerOrganizationalUnit = customerOu,
                CustomerIdentifier = customerIdentifier,
                Customer = GetActor(customerIdentifier, "Customer"),
                SupplierOrganizationalUnit = supplierOu,
                SupplierIdentifier = supplierIdentifier,
                Supplier = GetActor(supplierIdentifier, "Supplier"),
                SupplierProductInfo = GetProductInfo(_productIdentifier, supplierOrganizationalUnitId),
                SupplierTextProductInfo = GetProductInfo(_textIdentifier, supplierOrganizationalUnitId),
                CustomerProductInfo = GetProductInfo(_productIdentifier, customerOrganizationalUnitId),
                CustomerTextProductInfo = GetProductInfo(_textIdentifier, customerOrganizationalUnitId),
                TotalAmount = settlementEntries.Sum(entry => entry.Amount),
                MinDate = settlementEntries.Min(entry => entry.RegisteredAt),
                MaxDate = settlementEntries.Max(entry => entry.RegisteredAt)
            };

            // For an open-ended range the period is dated by the latest entry, because range.To is
            // the far-future placeholder. Otherwise the range end is used.
            DateTimeOffset periodReferenceDate = isOpenEnded ? info.MaxDate : range.To!.Value;
            // A custom range puts the plain month number into the key, for example 3. The standard
            // period instead takes its text from SettlementPeriod.GetReferencePeriod.
            string month = hasCustomRange
                ? periodReferenceDate.Month.ToString()
                : SettlementPeriod.GetReferencePeriod(periodReferenceDate, _periodKind);
            int year = periodReferenceDate.Year;

            AddToJobResult(string.Format(
                Resource.StatusSettlementGroup,
                info.SupplierOrganizationalUnit.DisplayName,
                info.CustomerOrganizationalUnit.DisplayName,
                settlementEntries.Count,
                info.TotalAmount.ToString("N2"),
                info.MinDate.ToString("yyyy-MM-dd"),
                info.MaxDate.ToString("yyyy-MM-dd")));

            // The sales key uses the longer limit. The purchase key, which is only built when
            // enabled, uses the shorter supplier-reference limit.
            info.InvoiceKey = BuildSettlementReference(
                InvoiceKeyFormat,
                info,
                month,
                year,
                MaxRequisitionNumberLength);

            if (_createPurchaseInvoice)
            {
                info.PurchaseInvoiceKey = BuildSettlementReference(
                    PurchaseInvoiceKeyFormat,
                    info,
                    month,
                    year,
                    MaxSupplierReferenceLength);
            }

            // Sales and purchase creation are checked independently. An existing sales invoice
            // does not stop a missing purchase invoice from being created.
            if (CreateInvoiceIfNeeded(info))
            {
                invoiceCount++;
                AddToJobResult(JobResultIndent + string.Format(Resource.StatusSettlementInvoiceCreated, info.InvoiceKey));
            }
            else
            {
                AddToJobResult(JobResultIndent + string.Format(Resource.StatusSettlementInvoiceSkipped, info.InvoiceKey));
            }

            // Disabled purchase creation logs a note instead of a created or skipped line, and the
            // purchase counter stays unchanged.
            if (!_createPurchaseInvoice)
            {
                AddToJobResult(JobResultIndent + Resource.StatusSettlementPurchaseInvoiceDisabled);
            }
            else if (CreatePurchaseInvoiceIfNeeded(info))
            {
                purchaseInvoiceCount++;
                AddToJobResult(JobResultIndent + string.Format(Resource.StatusSettlementPurchaseInvoiceCreated, info.PurchaseInvoiceKey));
            }
            else
            {
                AddToJobResult(JobResultIndent + string.Format(Resource.StatusSettlementPurchaseInvoiceSkipped, info.PurchaseInvoiceKey));
            }
        }

        AddToJobResult(string.Format(Resource.StatusSettlementDone, invoiceCount, purchaseInvoiceCount));
    }

    /// <summary>
    /// Prefers a reference built from display names and falls back to one built from unit ids when
    /// it is too long. For example, two 30-character names in a purchase key exceed the
    /// 50-character limit, so ids such as 12 and 7 are used instead.
    /// </summary>
    private string BuildSettlementReference(
        string format,
        SettlementInfo info,
        string month,
        int year,
        int maxLength)
    {
        OrganizationalUnit supplierOu = info.SupplierOrganizationalUnit;
        OrganizationalUnit customerOu = info.CustomerOrganizationalUnit;

        string displayReference = string.Format(
            format,
            supplierOu.DisplayName,
            customerOu.DisplayName,
            month,
            year);

        // The length check includes every literal character of the format, not just the inserted
        // values.
        if (displayReference.Length <= maxLength)
        {
            return displayReference;
        }

        string idReference = string.Format(
            format,
            supplierOu.Id,
            customerOu.Id,
            month,
            year);

        // If even the id-based reference is too long, an exception stops the run. No document is
        // made for this group.
        if (idReference.Length > maxLength)
        {
            throw new Exception(string.Format(
                Resource.ErrSettlementReferenceTooLong,
                idReference,
                idReference.Length,
                maxLength));
        }

        // Logs the substitution so the shortened key can be traced back to the unit names.
        AddToJobResult(JobResultIndent + string.Format(
            Resource.StatusSettlementReferenceShortened,
            displayReference,
            maxLength,
            idReference));

        return idReference;
    }

    /// <summary>
    /// Uses the optional dates when either is set. Otherwise SettlementPeriod.GetPeriod derives the
    /// period from the current time, the period kind and the settlement day.
    /// </summary>
    private Range<DateTimeOffset?> GetDateRange()
    {
        if (_optionalFromDate != null || _optionalToDate != null)
        {
            // With only a to date, the lower bound becomes DateTimeOffset.MinValue, so all earlier
            // entries qualify.
            var from = _optionalFromDate ?? DateTimeOffset.MinValue;
            // The to date is widened to the millisecond before the next day starts, so entries
            // later that same day remain within the inclusive bound.
            DateTimeOffset to = _optionalToDate != null
                ? DateUtils.GetNextDayStart(_optionalToDate.Value).AddMilliseconds(-1)
                : FarFutureToDate;
            return new Range<DateTimeOffset?>(from, to);
        }

        (DateTimeOffset periodFrom, DateTimeOffset periodTo) = SettlementPeriod.GetPeriod(
            DateTimeOffset.Now,
            _periodKind,
            _settlementDay);

        return new Range<DateTimeOffset?>(periodFrom, periodTo);
    }

    /// <summary>
    /// Unknown parameter names are ignored. Dates and booleans are read through Model.Settings by
    /// name rather than from ParameterValue, while the other parameters parse ParameterValue
    /// directly.
    /// </summary>
    private void SetupParameters(StepSettings settings)
    {
        foreach (ParameterInfo parameterInfo in settings.Parameters)
        {
            switch (parameterInfo.ParameterName)
            {
                case "OuCustomerMapping":
                    // Each mapping parameter replaces the whole dictionary, so a later occurrence
                    // of the same name overrides an earlier one.
                    _ouCustomerMapping = new KeyValueString(parameterInfo.ParameterValue).ParseKeyValueString();
                    break;
                case "OuSupplierMapping":
                    _ouSupplierMapping = new KeyValueString(parameterInfo.ParameterValue).ParseKeyValueString();
                    break;
                case "InvoiceProduct":
                    _productIdentifier = parameterInfo.ParameterValue;
                    break;
                case "TextProduct":
                    _textIdentifier = parameterInfo.ParameterValue;
                    break;
                case "OptionalFromDate":
                    _optionalFromDate = Model.Settings.GetActiveStepDateTimeOrDefaultParameterValue("OptionalFromDate");
                    break;
                case "OptionalToDate":
                    _optionalToDate = Model.Settings.GetActiveStepDateTimeOrDefaultParameterValue("OptionalToDate");
                    break;
                case "CreatePurchaseInvoice":
                    _createPurchaseInvoice = Model.Settings.GetActiveStepBooleanParameterValue("CreatePurchaseInvoice", false);
                    break;
                case "DiscountPct":
                    _discountPct = SettlementDiscount.Parse(parameterInfo.ParameterValue);
                    break;
                case "ExemptVat":
                    _exemptVat = Model.Settings.GetActiveStepBooleanParameterValue("ExemptVat", true);
                    break;
                case "SettlementPeriod":
                    _periodKind = SettlementPeriod.ParseKind(parameterInfo.ParameterValue);
                    break;
                case "SettlementDay":
                    _settlementDay = SettlementPeriod.ParseDay(parameterInfo.ParameterValue);
                    break;
            }
        }
    }

    /// <summary>
    /// Line discount is delegated entirely to SettlementDiscount.ForLine with the configured
    /// percentage, which may be null.
    /// </summary>
    private decimal GetLineDiscount(decimal amount) =>
        SettlementDiscount.ForLine(amount, _discountPct);

    /// <summary>
    /// Sum of each entry amount minus its own line discount. This becomes the purchase invoice's
    /// expected total, matching the per-line discounts on its items.
    /// </summary>
    private decimal GetNetTotal(SettlementInfo info) =>
        info.Entries.Sum(entry => entry.Amount - GetLineDiscount(entry.Amount));

    /// <summary>
    /// Dates are printed in the current culture's short date format. Two newlines are appended to
    /// separate the period text from what follows in the text line.
    /// </summary>
    private string GetPeriodSpecification(SettlementInfo info)
    {
        DateTimeOffset minDate = info.Entries.Min(entry => entry.RegisteredAt);
        DateTimeOffset maxDate = info.Entries.Max(entry => entry.RegisteredAt);
        return string.Format(
            InvoiceDatePeriodFormat,
            minDate.ToString("d"),
            maxDate.ToString("d"),
            info.CustomerOrganizationalUnit.DisplayName,
            info.SupplierOrganizationalUnit.DisplayName) + Environment.NewLine + Environment.NewLine;
    }

    /// <summary>
    /// Amounts use two-decimal number formatting. The voucher type and withdraw kind go through
    /// resource translation.
    /// </summary>
    private string GetLineSpecification(SettlementEntry entry) =>
        string.Format(
            LineSpecificationFormat,
            entry.VoucherIdentifier,
            entry.RegisteredAt.ToString("d"),
            TranslateVoucherTerm(entry.VoucherTypeName),
            TranslateVoucherTerm(entry.WithdrawKindName),
            entry.VoucherAmount.ToString("N2"),
            entry.Amount.ToString("N2"));

    /// <summary>
    /// Translates voucher terms for display and passes unknown values through unchanged.
    /// </summary>
    private static string TranslateVoucherTerm(string? value)
    {
        // Null or empty values become an empty string. Otherwise the resource key is
        // "SettlementVoucherKind_" plus the value, looked up in Resource.Culture.
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        return Resource.ResourceManager.GetString(
            "SettlementVoucherKind_" + value,
            Resource.Culture) ?? value;
    }

    /// <summary>
    /// Pages through the customer's non-discarded invoices that match the key's search pattern, 100
    /// at a time. It stops at the first exact match or at a short page. For example, 250 candidates
    /// are read as pages at offsets 0, 100 and 200, and the last page of 50 ends the loop.
    /// </summary>
    private bool SettlementInvoiceExists(SettlementInfo info)
    {
        const int pageSize = 100;
        for (int offset = 0; ; offset += pageSize)
        {
            IList<Invoice> invoices = ServiceResolver.InvoiceApiServiceClient.GetInvoicesPage(new GetInvoicesPageRequest
            {
                StatesToExclude = Optional.ToOptionalIfAny(new[] { InvoiceState.Discarded }),
                CustomerId = Optional.ToOptional(info.Customer.Id),
                SearchPattern = Optional.ToOptional(info.InvoiceKey),
                Offset = offset,
                Count = pageSize,
            }).UnwrapValue().Entries;

            // The search pattern can match loosely, so each candidate is checked with an ordinal
            // comparison against the subject or requisition number.
            if (invoices.Any(invoice => IsSettlementInvoice(invoice, info.InvoiceKey)))
            {
                return true;
            }

            // A full page may mean more results exist, so only a page with fewer than pageSize
            // entries ends the search. An empty page also ends it.
            if (invoices.Count < pageSize)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Checks both subject and requisition number.
    /// </summary>
    private static bool IsSettlementInvoice(Invoice invoice, string? invoiceKey) =>
        string.Equals(invoice.Subject, invoiceKey, StringComparison.Ordinal)
        || string.Equals(invoice.RequisitionNumber, invoiceKey, StringComparison.Ordinal);

    /// <summary>
    /// Returns false without creating anything when a matching invoice exists. Otherwise it builds
    /// all model updates and creates the invoice in the supplier unit in one command.
    /// </summary>
    private bool CreateInvoiceIfNeeded(SettlementInfo info)
    {
        if (SettlementInvoiceExists(info))
        {
            return false;
        }

        var modelUpdates = new List<IModelUpdateContract<InvoiceModificationContext>>();
        GetInvoiceModelUpdates(modelUpdates, info);

        Response<CreateInvoiceResult> result = ServiceResolver.InvoiceApiServiceClient.CreateInvoiceAndReserve(
            new CreateInvoiceAndReserveCommand
            {
                OrganizationalUnitId = Optional.ToOptional(info.SupplierOrganizationalUnit.Id),
                ModelUpdates = modelUpdates
            });

        // A failed response throws, which stops processing of all remaining groups.
        if (result.IsFailed)
        {
            throw new Exception("Invoice creation failed!");
        }

        return true;
    }

    /// <summary>
    /// Appends updates in a fixed order: customer data, subject, date and payment term, due date,
    /// one zero-priced text line, then one line per entry sorted by registration time.
    /// </summary>
    private void GetInvoiceModelUpdates(
        List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates,
        SettlementInfo info)
    {
        ProductInfo supplierProductInfo = info.SupplierProductInfo;
        // The debtor category is looked up for the customer actor in the unit of the customer
        // product info. When none is found, payment terms fall back to 0 due days, no running
        // month and an empty identifier.
        DebtorCategory? debtorCategory = ServiceResolver.DebtorCategoryApiServiceClient.GetActorDebtorCategory(
                new GetActorDebtorCategoryRequest
                {
                    ActorId = info.Customer.Id,
                    OrganizationalUnitId = Optional.New(info.CustomerProductInfo.OrganizationalUnitId)
                })
            .UnwrapValue()
            .GetValueOrDefault();

        DateTimeOffset paymentDueDateBase = _documentDate;
        DateTimeOffset paymentDueDate = GetDateBasedOnPaymentTerm(
            paymentDueDateBase,
            debtorCategory?.PaymentTerm?.PaymentDueDays ?? 0,
            debtorCategory?.PaymentTerm?.IsRunningMonth ?? false);
        PaymentTermInfo paymentInfo = new PaymentTermInfo
        {
            PaymentDueDays = debtorCategory?.PaymentTerm?.PaymentDueDays ?? 0,
            IsRunningMonth = debtorCategory?.PaymentTerm?.IsRunningMonth ?? false,
            Identifier = debtorCategory?.PaymentTerm?.Identifier ?? string.Empty,
        };

        modelUpdates.Add(CreateSetInvoiceCustomerDataModelUpdate(info.Customer));
        modelUpdates.Add(new ChangeInvoiceModelUpdate
        {
            Subject = Optional.ToOptionalNullableRefType(info.InvoiceKey),
            InvoiceDate = Optional.ToOptionalNullable(_documentDate),
            PaymentTerm = Optional.ToOptional(paymentInfo)
        });
        modelUpdates.Add(new SetInvoicePaymentDueDateModelUpdate
        {
            IsPaymentDueDateChangedManually = false,
            PaymentDueDate = paymentDueDate
        });

        // The text line takes order 1, and the entry lines follow as 2, 3 and so on.
        int sortOrder = 1;
        AddTextItem(modelUpdates, info, GetPeriodSpecification(info), sortOrder++);

        foreach (SettlementEntry entry in info.Entries.OrderBy(entry => entry.RegisteredAt))
        {
            // Each entry is a single-quantity line priced at its amount, with its own discount,
            // booked on the supplier product's accounts.
            modelUpdates.Add(new CreateInvoiceItemModelUpdate
            {
                Order = sortOrder++,
                Quantity = 1,
                Price = entry.Amount,
                ManualDiscountAmount = GetLineDiscount(entry.Amount),
                IsExemptVat = Optional.ToOptional(_exemptVat),
                FinancialData = GetFinancialData(supplierProductInfo, info.SupplierOrganizationalUnit.Id),
                InventoryItemData = GetInventoryData(supplierProductInfo, 0, GetLineSpecification(entry))
            });
        }
    }

    /// <summary>
    /// Adds a zero-priced line whose display name carries the period specification. The text
    /// product and the supplier unit decide its accounts.
    /// </summary>
    private void AddTextItem(
        List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates,
        SettlementInfo info,
        string entrySpecification,
        int sortOrder)
    {
        ProductInfo textProduct = info.SupplierTextProductInfo;
        var command = new CreateInvoiceItemModelUpdate
        {
            Order = sortOrder,
            Quantity = 1,
            Price = 0,
            IsExemptVat = Optional.ToOptional(_exemptVat),
            FinancialData = GetFinancialData(textProduct, info.SupplierOrganizationalUnit.Id),
            InventoryItemData = GetInventoryData(textProduct, 0, entrySpecification)
        };

        modelUpdates.Add(command);
    }

    /// <summary>
    /// Looks up the supplier's purchase invoices by the purchase key and skips creation when any of
    /// them is not discarded. Otherwise it creates a draft in the customer unit.
    /// </summary>
    private bool CreatePurchaseInvoiceIfNeeded(SettlementInfo info)
    {
        IList<PurchaseInvoice> invoices = ServiceResolver.PurchaseInvoiceApiServiceClient.GetPurchaseInvoicesBySupplierReference(
                new GetPurchaseInvoicesBySupplierReferenceRequest
                {
                    SupplierActorId = info.Supplier.Id,
                    SupplierReference = info.PurchaseInvoiceKey
                })
            .UnwrapValue();

        if (invoices.Where(pi => pi.State != PurchaseInvoiceState.Discarded).Any())
        {
            return false;
        }

        // Header updates come before item updates, so the supplier and totals are set before lines
        // are added.
        var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();
        GetPurchaseInvoiceModelUpdates(modelUpdates, info);
        AddTextPurchaseItems(modelUpdates, info);

        Response<CreatePurchaseInvoiceResult> result = ServiceResolver.PurchaseInvoiceApiServiceClient.CreatePurchaseInvoice(
            new CreatePurchaseInvoiceCommand
            {
                OrganizationalUnitId = Optional.ToOptional(info.CustomerOrganizationalUnit.Id),
                DraftState = Optional.ToOptional(PurchaseInvoiceState.Draft),
                ModelUpdates = modelUpdates
            });

        // Failure throws with the service's error message, which ends the run.
        if (result.IsFailed)
        {
            throw new Exception("Could not create purchase invoice " + result.Error.Message);
        }

        return true;
    }

    /// <summary>
    /// Builds the header: supplier reference, date, expected net total, owning unit, bank payment
    /// details and the supplier descriptor with its first address and email.
    /// </summary>
    private void GetPurchaseInvoiceModelUpdates(
        List<IModelUpdateContract<PurchaseInvoice>> modelUpdates,
        SettlementInfo info)
    {
        OrganizationalUnit customerOu = info.CustomerOrganizationalUnit;

        DateTimeOffset invoiceDate = _documentDate;
        // The due date comes from the supplier's creditor payment term. It is null when no term
        // exists.
        DateTimeOffset? paymentDueDate = GetDefaultInvoicePaymentDueDate(info, invoiceDate);
        BankPaymentKind paymentKind = BankPaymentKind.None;
        PaymentInfo? paymentInfo = info.Supplier.PaymentInfo;
        // Account-number payment is chosen only when both the account and clearing numbers are
        // non-empty. Otherwise the kind stays None, though any bank fields present are still sent.
        if (!string.IsNullOrEmpty(paymentInfo?.BankAccountNumber)
            && !string.IsNullOrEmpty(paymentInfo.BankClearingNumber))
        {
            paymentKind = BankPaymentKind.AccountNumber;
        }

        modelUpdates.Add(new ChangePurchaseInvoiceModelUpdate
        {
            SupplierReference = Optional.ToOptionalNullableRefType(info.PurchaseInvoiceKey),
            InvoiceDate = Optional.ToOptionalNullable(invoiceDate),
            ExpectedTotal = Optional.ToOptional(GetNetTotal(info)),
            OrganizationalUnitId = Optional.ToOptional(customerOu.Id),
            PaymentKind = Optional.ToOptional(paymentKind),
            BankAccountNumber = paymentInfo != null
                ? Optional.ToOptional(paymentInfo.BankAccountNumber)
                : null,
            BankRegistrationNumber = paymentInfo != null
                ? Optional.ToOptional(paymentInfo.BankClearingNumber)
                : null,
            PaymentDate = Optional.New(paymentDueDate)
        });

        Actor supplier = info.Supplier;
        SupplierDescriptor actorDescriptor = new SupplierDescriptor
        {
            ActorId = supplier.Id,
            Identification = supplier.ActorText,
            FullName = supplier.OrganizationFieldset.OrganizationName
        };

        // Only the first address and first email are used. A missing address sends an empty
        // optional, and a missing email leaves the email update null.
        Address? supplierAddress = supplier.Addresses.FirstOrDefault();
        AddressDescriptor? addressDescriptor = supplierAddress == null
            ? null
            : new AddressDescriptor
            {
                AddressLine1 = supplierAddress.AddressLine1,
                AddressLine2 = supplierAddress.AddressLine2,
                Country = supplierAddress.Country,
                PostalCode = supplierAddress.PostalCode,
                PostalDistrict = supplierAddress.PostalDistrict
            };
        ActorEmail? supplierEmail = supplier.Emails.FirstOrDefault();

        modelUpdates.Add(new SetPurchaseInvoiceSupplierModelUpdate
        {
            Actor = Optional.ToOptionalNullableRefType(actorDescriptor),
            Address = Optional.ToOptional(addressDescriptor),
            Email = supplierEmail?.Email == null
                ? null
                : Optional.ToOptionalNullableIfNotEmpty(supplierEmail.Email.Address)
        });
    }

    /// <summary>
    /// Creates the text line and one line per entry. All of them share financial data derived from
    /// the customer unit's main product.
    /// </summary>
    private void AddTextPurchaseItems(
        List<IModelUpdateContract<PurchaseInvoice>> modelUpdates,
        SettlementInfo info)
    {
        ProductInfo textProductInfo = info.CustomerProductInfo;
        PurchaseInvoiceItemFinancialData financialData = GetPurchaseInvoiceItemFinancialData(
            textProductInfo,
            info.CustomerOrganizationalUnit.Id);
        int sortOrder = 1;

        // The text line is zero-priced with order 1. It is marked as manually changed financial
        // data, and automatic price change is bypassed so the zero price stays.
        modelUpdates.Add(new CreatePurchaseInvoiceItemModelUpdate
        {
            Order = Optional.ToOptional(sortOrder),
            Quantity = 1,
            Price = 0,
            IsFinancialDataChangedManually = Optional.New(true),
            InventoryItemData = GetPurchaseDeliveryItemInventoryData(
                info.CustomerTextProductInfo,
                GetPeriodSpecification(info)),
            FinancialData = financialData,
            DiscountAmount = 0,
            BypassAutomaticPriceChange = Optional.ToOptional(true),
            SalesPrice = Optional.ToOptional(textProductInfo.SalesPrice),
            IsExemptVat = _exemptVat
        });

        // Entry lines use pre-incremented order numbers, starting at 2 after the text line, and
        // are sorted by registration time as on the sales side.
        foreach (SettlementEntry entry in info.Entries.OrderBy(it => it.RegisteredAt))
        {
            modelUpdates.Add(new CreatePurchaseInvoiceItemModelUpdate
            {
                Order = Optional.ToOptional(++sortOrder),
                Quantity = 1,
                Price = entry.Amount,
                DiscountAmount = GetLineDiscount(entry.Amount),
                InventoryItemData = GetPurchaseDeliveryItemInventoryData(textProductInfo, GetLineSpecification(entry)),
                FinancialData = financialData,
                IsExemptVat = _exemptVat,
            });
        }
    }

    /// <summary>
    /// Reads the supplier's creditor preferences in the supplier unit. When there is no preference
    /// or payment term, it returns null, leaving the payment date empty.
    /// </summary>
    private DateTimeOffset? GetDefaultInvoicePaymentDueDate(SettlementInfo info, DateTimeOffset invoiceDate)
    {
        var creditorCategory = ServiceResolver.CreditorCategoryApiServiceClient
            .GetActorCreditorPreferences(new GetActorCreditorPreferencesRequest
            {
                ActorId = info.Supplier.Id,
                OrganizationalUnitId = Optional.New(info.SupplierOrganizationalUnit.Id)
            })
            .UnwrapValue()
            .GetValueOrDefault();

        PaymentTerm? paymentTerm = creditorCategory?.PaymentTerm;
        if (paymentTerm == null)
        {
            return null;
        }

        return GetDateBasedOnPaymentTerm(invoiceDate, paymentTerm.PaymentDueDays, paymentTerm.IsRunningMonth);
    }

    /// <summary>
    /// First moves to the last day of the base month when running month is set, then adds the due
    /// days if they are positive. For example, a base on the 10th of a 30-day month with 14 days
    /// gives the 30th, then 14 days after that.
    /// </summary>
    private static DateTimeOffset GetDateBasedOnPaymentTerm(
        DateTimeOffset baseDate,
        int paymentDueDays,
        bool isRunningMonth)
    {
        DateTimeOffset paymentDueDate = baseDate;

        if (isRunningMonth)
        {
            // Taking the first day of the following month and subtracting one day lands on the
            // last day of the base date's month.
            paymentDueDate = new DateTime(
                    paymentDueDate.AddMonths(1).Year,
                    paymentDueDate.AddMonths(1).Month,
                    1)
                .AddDays(-1);
        }

        if (paymentDueDays > 0)
        {
            paymentDueDate = paymentDueDate.AddDays(paymentDueDays);
        }

        return paymentDueDate;
    }

    /// <summary>
    /// Loads the actor with fieldsets, emails, addresses and payment info, filtered by the role
    /// name. These are the details later used for the invoice customer and supplier data.
    /// </summary>
    private Actor GetActor(string identifier, string roleSystemName)
    {
        IList<KeyedResult<string, Actor>> response = ActorIdentifiers.GetActorsByIdentifiersCompat(
                ServiceResolver.ActorApiServiceClient,
                new GetActorsByIdentifiersRequest
                {
                    RoleSystemName = roleSystemName,
                    Identifiers = new string[] { identifier },
                    PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Addresses | ActorProperties.PaymentInfo
                })
            .UnwrapValue();

        // Only successful results count. SingleOrDefault throws if more than one succeeds, and no
        // success raises the resolve error below.
        Actor? actor = response
            .SingleOrDefault(keyedResult => keyedResult.IsSuccess() && keyedResult.ResultCode == GetResultCode.Success)?
            .UnwrapValue();

        if (actor == null)
        {
            throw new Exception("Cannot resolve actor for identifier " + identifier);
        }

        return actor;
    }

    /// <summary>
    /// Resolves the product id from its identifier first, then reloads the product info scoped to
    /// the given unit, so account numbers and prices reflect that unit.
    /// </summary>
    private ProductInfo GetProductInfo(string identifier, int organizationalUnitId)
    {
        ProductInfo productInfo = ServiceResolver.ProductApiServiceClient.GetProductInfoByIdentifier(
                new GetProductInfoByIdentifierRequest { Identifier = identifier })
            .UnwrapValue()
            .UnwrapValue();

        return ServiceResolver.ProductApiServiceClient.GetProductInfo(new GetProductInfoRequest
            {
                Id = productInfo.Id,
                OrganizationUnitId = Optional.ToOptional(organizationalUnitId)
            })
            .UnwrapGetResultValue();
    }

    /// <summary>
    /// Looks up the account by number within the unit. It is used to read the VAT type for a
    /// product's account.
    /// </summary>
    private FinancialAccount GetFinancialAccount(int accountNumber, int organizationalUnitId) =>
        ServiceResolver.FinancialAccountApiServiceClient.GetFinancialAccountByNumber(new GetFinancialAccountByNumberRequest
            {
                Number = accountNumber,
                OrganizationalUnitId = Optional.ToOptional(organizationalUnitId)
            })
            .UnwrapGetResultValue();

    /// <summary>
    /// The description, when given, replaces the product's display name, and custom names are
    /// allowed so the text shows on the line. The product-level flags are copied from the product
    /// info.
    /// </summary>
    private static PurchaseDeliveryItemInventoryData GetPurchaseDeliveryItemInventoryData(
        ProductInfo productInfo,
        string? description = null) =>
        new()
        {
            ProductId = productInfo.Id,
            VariantId = null,
            InstanceId = null,
            DisplayName = description ?? productInfo.DisplayName,
            IsCustomDisplayNameAllowed = true,
            IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
            IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
            IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
            ProductIdentifier = productInfo.ProductIdentifier,
            ProductKind = productInfo.Type,
            ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
            IsProductInstanceRequired = false
        };

    /// <summary>
    /// Sales counterpart of the purchase inventory data. Cost and purchase price are both set from
    /// costPrice, which every caller here passes as 0.
    /// </summary>
    private static SalesItemInventoryData GetInventoryData(
        ProductInfo productInfo,
        decimal costPrice,
        string? description = null) =>
        new()
        {
            ProductId = productInfo.Id,
            VariantId = null,
            InstanceId = null,
            CostPrice = costPrice,
            DisplayName = description ?? productInfo.DisplayName,
            IsCustomDisplayNameAllowed = true,
            IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
            IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
            IsIntervalSalesPriceUsed = productInfo.IsIntervalSalesPriceSelected,
            IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
            ProductIdentifier = productInfo.ProductIdentifier,
            ProductKind = productInfo.Type,
            PurchasePrice = costPrice,
            ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
            IsProductInstanceRequired = false,
            PredefinedProfitPercent = null
        };

    /// <summary>
    /// The VAT rate and type come from the account named by the product's addition stock account
    /// number in the given unit.
    /// </summary>
    private PurchaseInvoiceItemFinancialData GetPurchaseInvoiceItemFinancialData(
        ProductInfo productInfo,
        int organizationalUnitId)
    {
        int accountNo = productInfo.AdditionStockAccountNumber;
        FinancialAccount financialAccount = GetFinancialAccount(accountNo, organizationalUnitId);

        return new PurchaseInvoiceItemFinancialData
        {
            StockAccountNumber = productInfo.AdditionStockAccountNumber,
            SubtractionStockAccountNumber = productInfo.SubtractionStockAccountNumber,
            AdditionStockAccountNumber = productInfo.AdditionStockAccountNumber,
            CostOfSalesAccountNumber = productInfo.CostOfSalesAccountNumber,
            VatRate = financialAccount.VatType?.Rate,
            VatTypeId = financialAccount.VatTypeId
        };
    }

    /// <summary>
    /// The VAT account and rate come from the product's sales account in the given unit. Either is
    /// null when the account has no VAT type.
    /// </summary>
    private SalesItemFinancialData GetFinancialData(ProductInfo productInfo, int organizationalUnitId)
    {
        int accountNo = productInfo.SalesAccountNumber;
        FinancialAccount financialAccount = GetFinancialAccount(accountNo, organizationalUnitId);

        return new SalesItemFinancialData
        {
            SaleFinancialAccountNumber = productInfo.SalesAccountNumber,
            DiscountAccountNumber = productInfo.DiscountAccountNumber,
            VatAccountNumber = financialAccount.VatType?.Account?.Number,
            VatRate = financialAccount.VatType?.Rate
        };
    }

    /// <summary>
    /// Identification comes from the first string-typed EAV field, and the full name from the actor
    /// text.
    /// </summary>
    private static SalesActorDescriptor CreateActorDescriptor(Actor actor) =>
        new()
        {
            ActorId = actor.Id,
            Identification = GetEavIdentifier(actor),
            FullName = actor.ActorText,
            OrganizationIdentifier = actor.OrganizationFieldset?.OrganizationalIdentifier
        };

    /// <summary>
    /// Returns the string value of the first EAV field whose type kind is String. It is null when
    /// the actor has no such field.
    /// </summary>
    public static string? GetEavIdentifier(Actor actor) =>
        actor.EavFields
            .FirstOrDefault(f => f.EavFieldValue.Field?.Type?.Kind == EavFieldKind.String)
            ?.EavFieldValue.StringValue;

    private static SetInvoiceCustomerDataModelUpdate CreateSetInvoiceCustomerDataModelUpdate(Actor customer)
    {
        // The EAN is taken from the EAV field with system name "EAN", and blank values are left
        // out of the update.
        string? ean = customer.EavFields
            .FirstOrDefault(f => f.EavFieldValue.Field?.SystemName == "EAN")
            ?.EavFieldValue.StringValue;

        var update = new SetInvoiceCustomerDataModelUpdate
        {
            CustomerDescriptor = Optional.NewNullable(CreateActorDescriptor(customer)),
            OrganizationIdentifier = Optional.New(customer.OrganizationFieldset?.OrganizationalIdentifier),
            FirstName = Optional.New(customer.PersonFieldset?.FirstName),
            LastName = Optional.New(customer.PersonFieldset?.LastName),
            OrganizationName = Optional.New(customer.OrganizationFieldset?.OrganizationName),
            Ean = string.IsNullOrWhiteSpace(ean) ? null : Optional.NewNullable(ean),
        };

        // Prefers an email of kind Invoice and falls back to the first email. Each optional
        // contact field is set only when a non-blank value exists.
        ActorEmail? email = customer.Emails.FirstOrDefault(it => it.Kind == EmailKind.Invoice)
                            ?? customer.Emails.FirstOrDefault();
        if (!string.IsNullOrWhiteSpace(email?.Email?.Address))
        {
            update.Email = Optional.ToOptionalNullableRefType(email.Email.Address);
        }

        // Phones may be null, unlike Emails and Addresses, which are dereferenced directly.
        string? phone = customer.Phones?.FirstOrDefault()?.Phone?.Number;
        if (!string.IsNullOrWhiteSpace(phone))
        {
            update.Phone = Optional.ToOptionalNullableRefType(phone);
        }

        Address? address = customer.Addresses.FirstOrDefault();
        if (address != null)
        {
            update.Address = Optional.ToOptionalNullableRefType(CreateAddressDescriptor(address));
        }

        return update;
    }

    /// <summary>
    /// Copies the five address fields one to one, matching the address descriptor built inline for
    /// the purchase supplier.
    /// </summary>
    private static AddressDescriptor CreateAddressDescriptor(Address address) =>
        new()
        {
            AddressLine1 = address.AddressLine1,
            AddressLine2 = address.AddressLine2,
            Country = address.Country,
            PostalCode = address.PostalCode,
            PostalDistrict = address.PostalDistrict
        };
}
