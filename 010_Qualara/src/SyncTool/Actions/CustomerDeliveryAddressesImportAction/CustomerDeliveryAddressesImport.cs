/*
 * Imports delivery addresses from an OleDb source onto customers that already exist, and also
 * creates them as financial addresses. GetSourceList reads the rows, groups them per customer and
 * fills two caches: `_customers` with the actors found, and `_financialAddresses` with each
 * actor's existing financial addresses. GetDestinationList builds its targets only from those
 * caches, so it relies on GetSourceList having run for the same identifiers. GetModificationInfo
 * stores a DeliveryAddressPlan on the modification info, and PersistUpdated carries that plan out.
 * `_financialAddressesWork` lasts for the whole import, so one failed read-back check stops
 * financial addresses for every later customer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses.ModelUpdates;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;

/// <summary>
/// Imports customers' delivery addresses, read row by row with OleDb, onto the customers
/// that already exist in the destination. A customer the destination doesn't have is left
/// out with a warning, and so is a row without an address line.
///
/// Each source row is identified by its own row code, so a customer with several rows gets
/// one identifier per row. Besides the delivery addresses, the addresses are also created
/// as financial addresses; the first one created is read back to check that it landed on
/// its customer, and withdrawn if it did not.
/// </summary>
public class CustomerDeliveryAddressesImport : BaseEntityImportV2<ExternalCustomerDeliveryAddresses, ExtendedCustomerDeliveryAddresses, CustomerDeliveryAddressesModificationInfo, BaseOleDbImportOptions>
{
    /// <summary>
    /// Used as the batch size given to Split when looking customers up by identifier.
    /// </summary>
    private const int IdentifiersPerRequest = 100;
    /// <summary>
    /// Page size for reading financial addresses; a page shorter than this ends the paging loop.
    /// </summary>
    private const int FinancialAddressesPerPage = 100;

    private readonly IActorApiServiceClient _actorApiServiceClient;
    private readonly IActorAddressTypeApiServiceClient _actorAddressTypeApiServiceClient;

    private readonly IActorFinancialAddressApiServiceClient _financialAddressApiServiceClient;
    /// <summary>
    /// Keys are customer identifiers compared without case, which matches the grouping in
    /// GetSourceList.
    /// </summary>
    private readonly Dictionary<string, Actor> _customers = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Keyed by actor id. Each cached customer has an entry, which is an empty list when it has no
    /// financial addresses.
    /// </summary>
    private readonly Dictionary<int, List<ActorFinancialAddress>> _financialAddresses = new();
    private const string StoreFinancialAddressesSetting = "StoreFinancialAddresses";
    /// <summary>
    /// Set in Init and used by PersistUpdated as the address type of every delivery address it
    /// adds.
    /// </summary>
    private int _deliveryAddressTypeId;

    /// <summary>
    /// Whether a created financial address lands on its customer; unknown until the first
    /// one has been created and read back.
    /// </summary>
    private bool? _financialAddressesWork;

    public CustomerDeliveryAddressesImport(
        ModelController modelController,
        BaseOleDbImportOptions importOptions
    )
        : base(modelController, importOptions)
    {
        _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        _actorAddressTypeApiServiceClient = AppContainer.Resolve<IActorAddressTypeApiServiceClient>();
        _financialAddressApiServiceClient = AppContainer.Resolve<IActorFinancialAddressApiServiceClient>();
    }

    /// <summary>
    /// Runs base.Init first, then resolves the delivery address type that PersistUpdated needs.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        // Matches the address type by SystemName "Delivery", ignoring case; the import cannot
        // start without it.
        var deliveryType = _actorAddressTypeApiServiceClient
            .GetActorAddressTypes(new GetActorAddressTypesRequest()).UnwrapValues()
            .FirstOrDefault(it => string.Equals(it.SystemName, "Delivery", StringComparison.OrdinalIgnoreCase));
        if (deliveryType is null)
            throw new InvalidOperationException("Misavia has no address type 'Delivery'.");
        _deliveryAddressTypeId = deliveryType.Id;

        // A missing or false setting only adds a warning, so the import still runs.
        if (!StoresFinancialAddresses())
            Model.AddWarning(
                "The setting \"StoreFinancialAddresses\" (Gem adresser) is off: the customers' other addresses are imported, "
                + "but the sales order doesn't offer them until it is on.");
    }

    /// <summary>
    /// Reads all settings on each call. It returns true only when some setting has this system name
    /// and a BoolValue that is exactly true.
    /// </summary>
    private bool StoresFinancialAddresses() =>
        AppContainer.Resolve<ISettingsApiServiceClient>().GetAllSettingValues(new GetAllSettingValuesRequest())
            .UnwrapValue().Any(it => it.SettingValue?.SystemName == StoreFinancialAddressesSetting && it.SettingValue.BoolValue == true);

    protected override Dictionary<string, ExternalCustomerDeliveryAddresses> GetSourceList(
        out bool moreRows,
        HashSet<string> allIdentifiersInSource
    )
    {
        // `moreRows` comes from the retriever, so the base class can ask for further chunks that
        // reuse the same caches.
        var rows = _oleDbDataRetriever.Process(ReadRow, out moreRows);
        // Only identifiers that are not cached yet are looked up, so later chunks send no repeat
        // requests.
        CacheCustomers(rows.Select(it => it.CustomerIdentifier).Distinct().ToList());

        var missing = rows.Select(it => it.CustomerIdentifier).Distinct().Where(it => !_customers.ContainsKey(it)).ToList();
        // The warning gives the full count but names at most 20 identifiers.
        if (missing.Any())
            Model.AddWarning($"{missing.Count} customer(s) Misavia doesn't have, their delivery addresses are left out: {missing.Take(20).AsJoinedString(null, ",")}");

        // The group key is the first spelling seen, and the rows of one customer are concatenated
        // in order. For example, two rows for "C1" with codes "A" and "B" give one entry with two
        // addresses and RowCodes ["A","B"].
        return rows
            .Where(it => _customers.ContainsKey(it.CustomerIdentifier))
            .GroupBy(it => it.CustomerIdentifier, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(
                grp => grp.Key,
                grp => new ExternalCustomerDeliveryAddresses
                {
                    CustomerIdentifier = grp.Key,
                    Addresses = grp.SelectMany(it => it.Addresses).ToList(),
                    RowCodes = grp.SelectMany(it => it.RowCodes).ToList()
                },
                StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Fills `row` from one record. A blank customer identifier returns false with no warning,
    /// while a row without an address line returns false with a warning.
    /// </summary>
    private bool ReadRow(IDataRecord reader, ExternalCustomerDeliveryAddresses row)
    {
        var customer = reader.GetStringOrNull("CustomerIdentifier")?.Trim();
        if (string.IsNullOrEmpty(customer)) return false;

        // Uses the import action's validated form of the identifier when an import action is
        // present, and otherwise the trimmed raw value.
        row.CustomerIdentifier = ModelController.GetImportAction()?.GetValidatedIdentifier(customer) ?? customer;

        var code = reader.GetStringOrNull("Code");
        var address = DeliveryAddress.FromRow(code, reader.GetStringOrNull("Name"), reader.GetStringOrNull("AddressLine1"),
            reader.GetStringOrNull("AddressLine2"), reader.GetStringOrNull("ZipCode"), reader.GetStringOrNull("City"),
            reader.GetStringOrNull("Country"));
        // A null from FromRow is treated as a row without an address line.
        if (address is null)
        {
            Model.AddWarning(row.CustomerIdentifier + ": delivery address '" + code + "' has no address line and is left out.");
            return false;
        }

        row.Addresses.Add(address);
        row.RowCodes.Add(code!);
        return true;
    }

    /// <summary>
    /// Customers that are not found are simply not added to `_customers`, which is how
    /// GetSourceList later detects them as missing.
    /// </summary>
    private void CacheCustomers(List<string> identifiers)
    {
        foreach (var batch in identifiers.Where(it => !_customers.ContainsKey(it)).ToList().Split(IdentifiersPerRequest))
        {
            var actors = _actorApiServiceClient.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest
            {
                Identifiers = batch.ToList(),
                RoleSystemName = "Customer",
                PropertiesToLoad = ActorProperties.Addresses
            }).UnwrapValue();

            // Only results with GetResultCode.Success are kept. Other result codes count as
            // customers that do not exist.
            var found = actors.Where(it => it.ResultCode == GetResultCode.Success).ToList();
            foreach (var it in found) _customers[it.Key] = it.UnwrapValue();

            ActorAddressesWithTypes.Load(_actorApiServiceClient, found.Select(it => it.UnwrapValue()));
            // Financial addresses are loaded for the same batch, so both caches cover the same
            // customers.
            CacheFinancialAddresses(found.Select(it => it.UnwrapValue().Id).ToArray());
        }
    }

    private void CacheFinancialAddresses(int[] actorIds)
    {
        // Seeding every requested id first lets the page loop below index the dictionary directly,
        // and gives customers without addresses an empty list.
        foreach (var id in actorIds) _financialAddresses[id] = [];
        if (actorIds.IsEmpty()) return;

        // With 250 matching entries the pages hold 100, 100 and 50, and the loop stops after the
        // 50. With exactly 200 entries, a third request returns 0 entries and ends the loop.
        for (var offset = 0; ; offset += FinancialAddressesPerPage)
        {
            var page = _financialAddressApiServiceClient.GetActorFinancialAddressPage(new GetActorFinancialAddressPageRequest
            {
                ActorIds = actorIds.ToOptional(),
                Offset = offset,
                Count = FinancialAddressesPerPage
            }).UnwrapValue().Entries;
            foreach (var it in page) _financialAddresses[it.ActorId].Add(it);
            if (page.Count < FinancialAddressesPerPage) break;
        }
    }

    /// <summary>
    /// Identifiers that are not in the cache produce no destination.
    /// </summary>
    protected override IList<ExtendedCustomerDeliveryAddresses> GetDestinationList(HashSet<string> identifiersToFetch) =>
        identifiersToFetch.Where(it => _customers.ContainsKey(it))
            .Select(it => new ExtendedCustomerDeliveryAddresses
            {
                CustomerIdentifier = it,
                Actor = _customers[it],
                FinancialAddresses = _financialAddresses.GetValueOrDefault(_customers[it].Id) ?? []
            })
            .ToList();

    protected override string GetDestinationIdentifier(ExtendedCustomerDeliveryAddresses dest) => dest.CustomerIdentifier;

    protected override string GetSourceIdentifier(ExternalCustomerDeliveryAddresses src) => src.CustomerIdentifier;

    /// <summary>
    /// One identifier per source row, not per customer.
    /// </summary>
    protected override List<string> GetSourceIdentifiersBeforeAggregation(ExternalCustomerDeliveryAddresses src) =>
        src.RowCodes.Select(it => DeliveryAddress.RowKey(src.CustomerIdentifier, it)).Distinct().ToList();

    protected override void GetModificationInfo(
        ExternalCustomerDeliveryAddresses source,
        ExtendedCustomerDeliveryAddresses destination,
        CustomerDeliveryAddressesModificationInfo modificationInfo
    )
    {
        // While the read-back check is still unknown or has passed, the plan may include financial
        // addresses; once it has failed, they are left out of the plan.
        var plan = DeliveryAddressPlan.For(source.Addresses, destination.Actor.Addresses ?? [], destination.FinancialAddresses,
            _financialAddressesWork != false);
        modificationInfo.Plan = plan;

        // The new value lists the addresses to add and the old value lists the customer's current
        // delivery addresses.
        modificationInfo.AddModificationInfo("DeliveryAddress",
            plan.ToAdd.AsJoinedString(it => it.ToString(), "; "),
            plan.ExistingDeliveryAddresses.AsJoinedString(it => $"{it.AddressLine1}, {it.PostalCode} {it.PostalDistrict}".Trim(), "; "),
            true, plan.ToAdd.Any(), true);

        modificationInfo.AddModificationInfo("FinancialAddresses",
            plan.ToAddAsFinancial.AsJoinedString(it => it.ToString(), "; "),
            destination.FinancialAddresses.AsJoinedString(it => $"{it.AddressLine1}, {it.PostalCode} {it.PostalDistrict}".Trim(), "; "),
            true, plan.ToAddAsFinancial.Any(), true);

        var warning = plan.Warning();
        if (warning is not null) modificationInfo.AddWarning(warning);
    }

    protected override OperationResult PersistUpdated(
        CustomerDeliveryAddressesModificationInfo modificationModel,
        ExternalCustomerDeliveryAddresses source,
        ExtendedCustomerDeliveryAddresses destination
    )
    {
        var result = new OperationResult();
        var plan = modificationModel.Plan;
        // Without a plan nothing is written, and the result is empty.
        if (plan is null) return result;

        if (plan.ToAdd.Any())
        {
            var command = new UpdateActorCommand { EntityId = destination.Actor.Id };
            // All new delivery addresses of the customer are sent as one actor update.
            command.ModelUpdates.AddRange(plan.ToAdd.Select(it => it.ToModelUpdate(_deliveryAddressTypeId)));
            var response = _actorApiServiceClient.UpdateActor(command);
            // A failed actor update returns at once, so no financial address is created for this
            // customer.
            if (response.IsFailed)
            {
                result.Add(response.Error);
                return result;
            }
        }

        // Copied, so adding to it leaves the plan's own list unchanged.
        var notImported = new List<DeliveryAddress>(plan.NotImported);
        foreach (var it in plan.ToAddAsFinancial)
        {
            // After a failed check, the remaining addresses are only collected for the warning and
            // are not sent.
            if (_financialAddressesWork == false) { notImported.Add(it); continue; }

            var created = _financialAddressApiServiceClient.CreateActorFinancialAddress(it.ToFinancialAddressCommand(destination.Actor.Id));
            // A failed create is recorded and the loop goes on, and `_financialAddressesWork`
            // stays unknown, so the next successful create is checked instead.
            if (created.IsFailed)
            {
                result.Add(created.Error);
                continue;
            }

            // The first created address is read back once to learn whether it landed on its customer.
            _financialAddressesWork ??= CreatedOnTheCustomer(created.UnwrapValue(), destination.Actor.Id);
            // If the check fails here, CreatedOnTheCustomer has already deleted this address, so
            // it also counts as not imported.
            if (_financialAddressesWork == false) notImported.Add(it);
        }

        // When addresses were left out, that warning takes the place of the plan's own warning.
        if (notImported.Any())
            result.Warnings.Add("This Misavia saves an address for the sales order without its customer (CreateActorFinancialAddress needs the "
                + "fix that sets ActorId), so it is not imported: " + notImported.AsJoinedString(it => it.Code ?? it.ToString(), "; "));
        else
        {
            var warning = modificationModel.Plan?.Warning();
            if (warning is not null) result.Warnings.Add(warning);
        }

        return result;
    }

    /// <summary>
    /// Reads a created financial address back and, if it is not on the given customer,
    /// deletes it again and reports that financial addresses are not imported.
    /// </summary>
    private bool CreatedOnTheCustomer(int addressId, int actorId)
    {
        // Reads the address back by the id the create call returned.
        var created = _financialAddressApiServiceClient.GetActorFinancialAddress(new GetActorFinancialAddressRequest { Id = addressId }).UnwrapGetResultValue();
        if (created.ActorId == actorId) return true;

        // A failed delete adds its own warning, but the method still returns false.
        var withdraw = _financialAddressApiServiceClient.DeleteActorFinancialAddress(new DeleteActorFinancialAddressCommand { AddressId = addressId });
        if (withdraw.IsFailed)
            Model.AddWarning($"The financial address {addressId} saved without its customer could not be deleted again: {withdraw.Error.Message}");

        // The general warning is added at the model level, and only on the first failed check,
        // because the caller caches the result.
        Model.AddWarning("This Misavia saves a financial address without its customer, so the customers' other addresses are not "
            + "imported. Only their delivery address is.");
        return false;
    }

    /// <summary>
    /// Returns an empty map and creates no customers. GetSourceList has already dropped the
    /// customers that are not in the cache.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCustomerDeliveryAddresses> sources) =>
        new();

    /// <summary>
    /// Throws NotSupportedException on every call.
    /// </summary>
    protected override OperationResult Delete(ExtendedCustomerDeliveryAddresses destination) =>
        throw new NotSupportedException("The delivery address import never deletes.");
}
