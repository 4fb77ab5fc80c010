/*
 * Imports sales subscriptions from an OLE DB source into the sales subscription service, matching
 * source rows to existing subscriptions by system name. Source rows are read with defaults filled
 * in and dashes stripped from the name. The destination side is loaded once in pages and filtered
 * per batch. For each pair the differences in every supported column are recorded; new rows then
 * go through a create command and changed rows through an update command. Action codes are loaded
 * once in Init, and every step that resolves an action code name reads that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionsImportAction;

/// <summary>
/// Fills the base import's hooks: source and destination lists, identifiers, new and changed
/// values, and persistence of new and updated rows.
/// </summary>
public class SubscriptionsImport :
    BaseEntityImportV2<ExternalSubscription, Qualara.Financial.Web.ServiceClients.SalesSubscription, BaseModificationInfo, BaseOleDbImportOptions>
{
    private readonly ISalesSubscriptionApiServiceClient _subscriptionApiServiceClient;
    private readonly IActionCodeApiServiceClient _actionCodeApiServiceClient;

    /// <summary>
    /// Every action code from the service. It stays null until Init has run, and action code names
    /// from the source are resolved against it by system name.
    /// </summary>
    private IList<ActionCode> _actionCodes;
    /// <summary>
    /// Cache of all destination subscriptions, where an empty list means nothing is loaded yet.
    /// </summary>
    private List<SalesSubscription> _allSubscriptions = new();

    public SubscriptionsImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
    {
        _subscriptionApiServiceClient = AppContainer.Resolve<ISalesSubscriptionApiServiceClient>();
        _actionCodeApiServiceClient = AppContainer.Resolve<IActionCodeApiServiceClient>();
    }

    protected override void Init()
    {
        base.Init();
        // Loaded once per run, so resolving an action code name for a row does not call the
        // service.
        _actionCodes = _actionCodeApiServiceClient.GetAllActionCodes(new GetAllActionCodesRequest()).UnwrapValue();
    }

    protected override void GetNewValues(ExternalSubscription source, BaseModificationInfo baseModificationInfo)
    {
        base.GetNewValues(source, baseModificationInfo);

        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.SystemName, source.SystemName);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.DisplayName, source.DisplayName);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.Period, source.Period);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.StartAt, source.StartAt);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.CreateAsSalesOrder, source.CreateAsSalesOrder);
        // States are parsed to enums here, so an unrecognised state text throws ArgumentException
        // before anything is created, while Period is recorded as its raw text.
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.InvoiceState, GetInvoiceState(source.InvoiceState));
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.SalesOrderState, GetSalesOrderState(source.SalesOrderState));
        // Action codes are recorded as ids; a name no action code has becomes null.
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.ActionCode, GetActionCodeId(source.ActionCode));
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.ActionCodeForNewItems, GetActionCodeId(source.ActionCodeForNewItems));
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.PeriodsToIncludeInFirstRun, source.PeriodsToIncludeInFirstRun);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.AddLineWithPeriod, source.AddLineWithPeriod);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.AddLineWithSubject, source.AddLineWithSubject);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.AddLineWithDisplayName, source.AddLineWithDisplayName);
        baseModificationInfo.AddNewInfo(SubscriptionSupportedColumns.GroupInvoiceOrderByCustomer, source.GroupInvoiceOrderByCustomer);
    }

    protected override Dictionary<string, ExternalSubscription> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;

        var result = _oleDbDataRetriever.Process(
            (reader, externalSubscription) =>
            {
                // A missing system name becomes an empty string, so the dash removal below never
                // sees null.
                var systemName = reader.GetStringOrNull(SubscriptionSupportedColumns.SystemName) ?? string.Empty;
                //By pruning the dash we can detect set/unset changes on the property Kind
                var systemNameWithoutDash = systemName.Replace("-", "").Trim();
                // Replace removes every dash and Trim the outer spaces, so " AB-12 " becomes
                // "AB12"; when that differs from the raw value, the model controller is given both
                // the raw and the stripped identifier.
                if (systemName != systemNameWithoutDash)
                {
                    ModelController.UpdateIdentifier(systemName, systemNameWithoutDash);
                }

                externalSubscription.SystemName = systemNameWithoutDash;
                externalSubscription.DisplayName = reader.GetStringOrNull(SubscriptionSupportedColumns.DisplayName);
                // Empty cells take defaults: a Monthly period and Draft sales order and invoice
                // states, one period in the first run, and true for the period, display name and
                // grouping line flags.
                externalSubscription.Period = reader.GetStringOrDefault(SubscriptionSupportedColumns.Period, SalesSubscriptionPeriodKind.Monthly.ToString());
                externalSubscription.StartAt = reader.GetDateTimeOffsetOrNull(SubscriptionSupportedColumns.StartAt);
                externalSubscription.SalesOrderState = reader.GetStringOrDefault(SubscriptionSupportedColumns.SalesOrderState, SalesSubscriptionSalesOrderState.Draft.ToString());
                externalSubscription.InvoiceState = reader.GetStringOrDefault(SubscriptionSupportedColumns.InvoiceState, SalesSubscriptionInvoiceState.Draft.ToString());
                externalSubscription.ActionCode = reader.GetStringOrNull(SubscriptionSupportedColumns.ActionCode);
                externalSubscription.ActionCodeForNewItems = reader.GetStringOrNull(SubscriptionSupportedColumns.ActionCodeForNewItems);
                externalSubscription.CreateAsSalesOrder = reader.GetBooleanOrDefault(SubscriptionSupportedColumns.CreateAsSalesOrder);
                externalSubscription.PeriodsToIncludeInFirstRun = reader.GetIntOrDefault(SubscriptionSupportedColumns.PeriodsToIncludeInFirstRun, 1);
                externalSubscription.AddLineWithPeriod = reader.GetBooleanOrDefault(SubscriptionSupportedColumns.AddLineWithPeriod, true);
                externalSubscription.AddLineWithDisplayName = reader.GetBooleanOrDefault(SubscriptionSupportedColumns.AddLineWithDisplayName, true);
                externalSubscription.AddLineWithSubject = reader.GetBooleanOrDefault(SubscriptionSupportedColumns.AddLineWithSubject);
                externalSubscription.GroupInvoiceOrderByCustomer = reader.GetBooleanOrDefault(SubscriptionSupportedColumns.GroupInvoiceOrderByCustomer, true);
                return true;
            },
            out moreRows);

        // ToDictionary below throws ArgumentException if two rows still share a system name after
        // this step.
        result = RemoveDuplicates(result, allIdentifiersInSource);


        return result.ToDictionary(
            GetSourceIdentifier,
            sl => sl
        );
    }

    protected override IList<SalesSubscription> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // The whole destination is loaded once and then filtered in memory, so later batches reuse
        // the cached list.
        GetSubscriptionsIfNeeded();
        return _allSubscriptions
            .Where(subscription => identifiersToFetch.Contains(subscription.SystemName))
            .ToList();
    }

    private void GetSubscriptionsIfNeeded()
    {
        // A destination with no subscriptions leaves the list empty, so in that case the paged
        // fetch runs again on each call.
        if (_allSubscriptions.Any()) return;
        // Each page request carries the pager's offset and count, and the pages are joined into
        // one list.
        _allSubscriptions = EntityByPageRetriever.GetByPages(
                pageArgs => new GetSalesSubscriptionsPageRequest
                {
                    Offset = pageArgs.Offset,
                    Count = pageArgs.Count
                },
                it => _subscriptionApiServiceClient.GetSalesSubscriptionsPage(it).UnwrapValue()
            )
            .ToList();
    }

    protected override string GetDestinationIdentifier(SalesSubscription dest)
    {
        return dest.SystemName;
    }

    protected override string GetSourceIdentifier(ExternalSubscription src)
    {
        return src.SystemName;
    }

    protected override void GetModificationInfo(ExternalSubscription source, SalesSubscription destination, BaseModificationInfo modificationModel)
    {
        // Destination is null for a source row with no match, hence the null-conditional reads on
        // every destination value.
        modificationModel.AddModificationInfo(
            SubscriptionSupportedColumns.DisplayName,
            source.DisplayName,
            destination?.DisplayName,
            true);

        // Period and states are parsed before comparing, so unknown text throws here instead of
        // being compared as a string.
        var subscriptionPeriodKind = GetSubscriptionPeriodKind(source.Period);
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.Period, subscriptionPeriodKind, destination?.Period, true);


        // Only the date part is compared, so start values that differ only in time of day count as
        // equal.
        modificationModel.AddModificationInfo(
            SubscriptionSupportedColumns.StartAt,
            source.StartAt?.Date,
            destination?.StartAt?.Date,
            true);

        var sourceSalesOrderState = GetSalesOrderState(source.SalesOrderState);

        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.SalesOrderState, sourceSalesOrderState, destination?.SalesOrderSettings?.SalesOrderState, true);

        var sourceInvoiceState = GetInvoiceState(source.InvoiceState);
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.InvoiceState, sourceInvoiceState, destination?.InvoiceSettings?.InvoiceState, true);

        // The source flag is compared with whether the destination invoices through sales orders;
        // a missing destination compares as false.
        modificationModel.AddModificationInfo(
            SubscriptionSupportedColumns.CreateAsSalesOrder,
            source.CreateAsSalesOrder,
            destination?.InvoicingMethod == SalesSubscriptionInvoicingMethod.SalesOrder,
            true);

        // Action codes are compared as looked-up objects. An empty name and a name no code has
        // both give null, and SingleOrDefault throws when two codes share the name.
        var sourceActionCode = !string.IsNullOrEmpty(source.ActionCode)
            ? _actionCodes.SingleOrDefault(ac => ac.SystemName == source.ActionCode)
            : null;
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.ActionCode, sourceActionCode, destination?.ActionCode, true);

        var sourceActionCodeForNewItems = !string.IsNullOrEmpty(source.ActionCodeForNewItems)
            ? _actionCodes.SingleOrDefault(ac => ac.SystemName == source.ActionCodeForNewItems)
            : null;
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.ActionCodeForNewItems, sourceActionCodeForNewItems, destination?.ActionCodeForNewItems, true);

        // The first-run count is the only comparison here that passes an extra decimal argument,
        // 0.0m.
        modificationModel.AddModificationInfo(
            SubscriptionSupportedColumns.PeriodsToIncludeInFirstRun,
            source.PeriodsToIncludeInFirstRun,
            destination?.PeriodsCountToRunFirstTime,
            0.0m,
            true);

        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.AddLineWithDisplayName, source.AddLineWithDisplayName, destination?.ShouldAddLineWithDisplayName, true);
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.AddLineWithPeriod, source.AddLineWithPeriod, destination?.ShouldAddLineWithPeriod, true);
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.AddLineWithSubject, source.AddLineWithSubject, destination?.ShouldAddLineWithSubject, true);
        modificationModel.AddModificationInfo(SubscriptionSupportedColumns.GroupInvoiceOrderByCustomer, source.GroupInvoiceOrderByCustomer, destination?.ShouldGroupPerCustomer, true);
    }

    private SalesSubscriptionPeriodKind GetSubscriptionPeriodKind(string sourcePeriod)
    {
        // Enum.TryParse without ignoreCase is case-sensitive and also accepts numeric text, so
        // "monthly" fails while a number parses even when no member has that value.
        if (Enum.TryParse<SalesSubscriptionPeriodKind>(sourcePeriod, out var sourceSubscriptionPeriodKind))
        {
            return sourceSubscriptionPeriodKind;
        }

        // The message lists every member name, so the source value can be corrected.
        throw new ArgumentException(
            $"Cannot resolve SalesSubscriptionKind {sourcePeriod}. Supported values " +
            string.Join(",", Enum.GetNames(typeof(SalesSubscriptionPeriodKind))));
    }

    /// <summary>
    /// Same parse-or-throw rule as the period, applied to the sales order state.
    /// </summary>
    private SalesSubscriptionSalesOrderState GetSalesOrderState(string salesOrderState)
    {
        if (Enum.TryParse<SalesSubscriptionSalesOrderState>(salesOrderState, out var sourceSalesOrderState))
        {
            return sourceSalesOrderState;
        }

        throw new ArgumentException(
            $"Cannot resolve SalesOrderState {salesOrderState}. Supported values " +
            string.Join(",", Enum.GetNames(typeof(SalesSubscriptionSalesOrderState))));
    }

    /// <summary>
    /// Same parse-or-throw rule as the period, applied to the invoice state.
    /// </summary>
    private SalesSubscriptionInvoiceState GetInvoiceState(string invoiceState)
    {
        if (Enum.TryParse<SalesSubscriptionInvoiceState>(invoiceState, out var sourceInvoiceState))
        {
            return sourceInvoiceState;
        }

        throw new ArgumentException(
            $"Cannot resolve InvoiceState {invoiceState}. Supported values " +
            string.Join(",", Enum.GetNames(typeof(SalesSubscriptionInvoiceState))));
    }

    /// <summary>
    /// Creates one subscription per source row. Each result is keyed by system name and holds the
    /// service error when creation fails, while parse errors from the state and period texts are
    /// thrown instead.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalSubscription> source)
    {
        var result = new Dictionary<string, OperationResult>();

        foreach (var src in source)
        {
            // The modification info recorded for this row decides which optional fields the model
            // update carries.
            var modificationInfo = _currentModificationInfos[GetSourceIdentifier(src)];
            var modelUpdates = GetModelUpdates(src, modificationInfo);

            var salesInvoiceSettings = new SalesSubscriptionInvoiceSettingsSource
            {
                InvoiceState = GetInvoiceState(src.InvoiceState)
            };

            var salesOrderSettings = new SalesSubscriptionSalesOrderSettingsSource
            {
                SalesOrderState = GetSalesOrderState(src.SalesOrderState)
            };

            // True for CreateAsSalesOrder picks sales orders, false picks invoices.
            var salesInvoicingSettings = new SalesSubscriptionInvoicingSettingsUpdate
            {
                InvoiceSettings = salesInvoiceSettings.ToOptional(),
                SalesOrderSettings = salesOrderSettings.ToOptional(),
                InvoicingMethod = src.CreateAsSalesOrder ? SalesSubscriptionInvoicingMethod.SalesOrder : SalesSubscriptionInvoicingMethod.Invoice,
            };

            // The states are sent both in the invoicing settings and in the model update, and the
            // organizational unit is set on the command and again in the update.
            var createSalesSubscriptionResult = _subscriptionApiServiceClient.CreateSalesSubscription(new CreateSalesSubscriptionCommand
            {
                SystemName = src.SystemName,
                OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                DisplayName = src.DisplayName,
                InvoicingSettings = salesInvoicingSettings,
                ModelUpdates = modelUpdates,
                Kind = SalesSubscriptionKind.Subscription,
                Period = GetSubscriptionPeriodKind(src.Period)
            });

            var operationResult = new OperationResult();
            if (createSalesSubscriptionResult.IsFailed)
            {
                operationResult.Add(createSalesSubscriptionResult.Error);
            }

            // Dictionary.Add throws if two rows share a system name.
            result.Add(src.SystemName, operationResult);
        }

        return result;
    }

    /// <summary>
    /// Builds a single change update. Invoice settings, sales order settings and the organizational
    /// unit are always set; each other field is set only when the modification info flags it as
    /// changed and is left null otherwise.
    /// </summary>
    private List<IModelUpdateContract<SalesSubscription>> GetModelUpdates(ExternalSubscription src, BaseModificationInfo modificationInfo)
    {
        var listOfMods = new List<IModelUpdateContract<SalesSubscription>>();

        var invoiceSettings = new SalesSubscriptionInvoiceSettingsUpdate
        {
            InvoiceState = GetInvoiceState(src.InvoiceState).ToOptional()
        };

        var salesOrderState = new SalesSubscriptionSalesOrderSettingsUpdate
        {
            SalesOrderState = GetSalesOrderState(src.SalesOrderState).ToOptional()
        };

        listOfMods.Add(new ChangeSalesSubscriptionModelUpdate
        {
            DisplayName = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.DisplayName) ? src.DisplayName.ToOptional() : null,
            InvoiceSettings = invoiceSettings.ToOptional(),
            SalesOrderSettings = salesOrderState.ToOptional(),
            OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
            Period = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.Period) ? GetSubscriptionPeriodKind(src.Period).ToOptional() : null,
            StartAt = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.StartAt) ? src.StartAt.New() : null,
            ShouldGroupPerCustomer = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.GroupInvoiceOrderByCustomer) ? src.GroupInvoiceOrderByCustomer.ToOptional() : null,
            ShouldAddLineWithPeriod = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.AddLineWithPeriod) ? src.AddLineWithPeriod.ToOptional() : null,
            ShouldAddLineWithSubject = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.AddLineWithSubject) ? src.AddLineWithSubject.ToOptional() : null,
            ShouldAddLineWithDisplayName = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.AddLineWithDisplayName) ? src.AddLineWithDisplayName.ToOptional() : null,
            PeriodsCountToRunFirstTime = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.PeriodsToIncludeInFirstRun) ? src.PeriodsToIncludeInFirstRun.New() : null,
            ActionCodeId = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.ActionCode) ? GetActionCodeId(src.ActionCode).New() : null,
            ActionCodeForNewItemsId = modificationInfo.IsFieldModified(SubscriptionSupportedColumns.ActionCodeForNewItems) ? GetActionCodeId(src.ActionCodeForNewItems).New() : null,
        }
        );

        return listOfMods;
    }

    /// <summary>
    /// Resolves a name to its id. A name no action code has gives null, and SingleOrDefault throws
    /// when two codes share the name.
    /// </summary>
    private int? GetActionCodeId(string srcActionCode)
    {
        return _actionCodes.SingleOrDefault(ac => ac.SystemName == srcActionCode)?.Id;
    }

    protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalSubscription source, SalesSubscription destination)
    {
        var result = new OperationResult();

        var modelUpdates = GetModelUpdates(source, modificationModel);
        // The invoicing method, which a new subscription states on its create command, has an
        // update of its own.
        if (modificationModel.IsFieldModified(SubscriptionSupportedColumns.CreateAsSalesOrder))
        {
            modelUpdates.Add(new SalesSubscriptionInvoicingSettingsUpdate
            {
                InvoicingMethod = source.CreateAsSalesOrder ? SalesSubscriptionInvoicingMethod.SalesOrder : SalesSubscriptionInvoicingMethod.Invoice,
            });
        }

        // All updates go in one command addressed by the destination id, and a failure is returned
        // in the result rather than thrown.
        var updateSalesSubscriptionResult = _subscriptionApiServiceClient.UpdateSalesSubscription(
            new UpdateSalesSubscriptionCommand
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            });

        if (updateSalesSubscriptionResult.IsFailed)
        {
            result.Add(updateSalesSubscriptionResult.Error);
        }

        return result;
    }
}
