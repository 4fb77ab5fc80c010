/*
 * Imports purchase orders from an OLE DB source into the purchase order service. Each row is
 * matched to existing orders by a business key built from the supplier's actor id and the supplier
 * reference. Init loads the currency list once; each batch of rows is read by GetSourceData, its
 * suppliers are looked up and cached in _suppliers, and the rows are keyed with
 * GetSourceIdentifier. Existing orders are fetched per key and compared field by field in
 * GetModificationInfo, then created or updated by PersistNew and PersistUpdated, both of which
 * turn the modified fields into model updates through GetModelUpdates. Automatic ordering is
 * turned off during create and update, and ordering is done afterwards by a separate MarkOrdered
 * call.
 */
using System.Data;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Optional = Qualara.Core.Contract.Api.Optional;

namespace Qualara.SyncTool.Actions.PurchaseOrdersImportAction;

public class PurchaseOrdersImport : BaseEntityImportV2<ExternalPurchaseOrder, PurchaseOrder, BaseModificationInfo,
    BaseOleDbImportOptions>
{
    /// <summary>
    /// Upper bound on the supplier reference sent to the service; longer references are cut by
    /// Truncate in GetModelUpdates.
    /// </summary>
    private const int MaxSupplierReferenceLength = 50;
    private readonly IPurchaseOrderApiServiceClient _purchaseOrderApiServiceClient;
    private readonly IPurchaseOrderSupplierReferenceApiServiceClient _supplierReferenceApiServiceClient;
    private readonly IActorApiServiceClient _actorApiServiceClient;
    private readonly ICurrencyApiServiceClient _currencyApiServiceClient;
    /// <summary>
    /// Empty until Init replaces it, so any currency lookup made before Init finds nothing.
    /// </summary>
    private IList<Currency> _currencies = new List<Currency>();
    /// <summary>
    /// Cache of suppliers keyed by their source identifier, kept across batches; it holds only
    /// actors whose lookup succeeded, so a missing key means the supplier is unknown.
    /// </summary>
    private readonly Dictionary<string, Actor> _suppliers = new();

    public PurchaseOrdersImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(
        modelController, importOptions)
    {
        _purchaseOrderApiServiceClient = AppContainer.Resolve<IPurchaseOrderApiServiceClient>();
        _supplierReferenceApiServiceClient = AppContainer.Resolve<IPurchaseOrderSupplierReferenceApiServiceClient>();
        _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        _currencyApiServiceClient = AppContainer.Resolve<ICurrencyApiServiceClient>();
    }

    protected override void Init()
    {
        base.Init();
        _currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest())
            .UnwrapValues()
            .ToList();
    }

    protected override Dictionary<string, ExternalPurchaseOrder> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
    {
        // Each row is filled by GetSourceData; moreRows tells the caller whether another batch
        // follows.
        var list = _oleDbDataRetriever.Process<ExternalPurchaseOrder>(
            new ProcessRecord<ExternalPurchaseOrder>((reader, externalPurchaseOrder) =>
                GetSourceData(externalPurchaseOrder, reader)), out moreRows);

        // Must run before the keys are built, because GetSourceIdentifier reads supplier ids from
        // the cache; without it every key would carry a null supplier id.
        FetchSuppliers(list);
        list = RemoveDuplicates(list, allIdentifiersInSource);

        // ToDictionary throws on a repeated key, so duplicates have to be removed before this
        // step.
        return list.ToDictionary(GetSourceIdentifier, sl => sl);
    }

    protected override IList<PurchaseOrder> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        var purchaseOrders = new List<PurchaseOrder>();
        foreach (var identifier in identifiersToFetch)
        {
            // Identifiers that fail to parse are skipped, so they produce no destination order.
            if (PurchaseInvoiceBusinessKey.TryParse(identifier, out var supplierActorId,
                    out var supplierReference))
            {
                var result = _supplierReferenceApiServiceClient.GetPurchaseOrdersBySupplierReference(
                    new GetPurchaseOrdersBySupplierReferenceRequest
                    {
                        SupplierActorId = supplierActorId, SupplierReference = supplierReference
                    }).UnwrapValue();
                // A single supplier and reference pair can return several orders, and all of them
                // are kept.
                purchaseOrders.AddRange(result.Entities);
            }
        }

        return purchaseOrders;
    }

    protected override string GetDestinationIdentifier(PurchaseOrder dest) =>
        PurchaseInvoiceBusinessKey.Build(dest.Supplier?.ActorId, dest.SupplierReference);

    /// <summary>
    /// Uses the cached actor id; a supplier missing from the cache makes the key carry a null id.
    /// </summary>
    protected override string GetSourceIdentifier(ExternalPurchaseOrder src) =>
        PurchaseInvoiceBusinessKey.Build(GetSupplier(src.SupplierIdentifier)?.Id, src.SupplierReference);

    protected override void GetModificationInfo(ExternalPurchaseOrder source, PurchaseOrder destination,
        BaseModificationInfo baseModificationInfo)
    {
        var supplier = GetSupplier(source.SupplierIdentifier);
        // True when the destination order has no first address line but the supplier has at least
        // one address.
        var destinationSupplierHasAddress = string.IsNullOrEmpty(destination.Address?.AddressLine1) &&
                                            supplier?.Addresses?.Any() == true;

        // When that holds, the old value is passed as null, so the supplier field shows as changed
        // and the supplier update, which carries the address, is sent again. Example: destination
        // AddressLine1 empty, supplier 42 with one address, so null is compared against 42.
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.SupplierIdentifier, supplier?.Id,
            destinationSupplierHasAddress ? null : destination.Supplier?.ActorId, isApplicable: false);
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.SupplierReference, source.SupplierReference,
            destination.SupplierReference);
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.OrderedDate, source.OrderedDate,
            destination.OrderedDate);
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.Subject, source.Subject,
            destination.Subject);
        var currency = _currencies.ByCode(source.CurrencyCode);
        // An unknown currency code is compared as -1 instead of null.
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.CurrencyCode,
            currency?.Id ?? -1, destination.Currency?.CurrencyId, true, default, true);
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.CurrencyRate, source.CurrencyRate,
            destination.Currency?.Rate, isApplicable: false);
        // Any state other than Draft counts as ordered.
        var destinationIsOrdered = destination.State != PurchaseOrderState.Draft;
        // The source flag is OR-ed with the destination state, so an order that is already ordered
        // never shows as reverting. Source false with destination Ordered gives true against true,
        // so nothing changes; source true with destination Draft gives true against false, so the
        // field is modified.
        baseModificationInfo.AddModificationInfo(ImportPurchaseOrderAction.IsOrdered,
            (source.IsOrdered.GetValueOrDefault() || destinationIsOrdered), destinationIsOrdered, isApplicable: false);
    }

    protected override void GetNewValues(ExternalPurchaseOrder source, BaseModificationInfo baseModificationInfo)
    {
        base.GetNewValues(source, baseModificationInfo);
        // New-record info logs the raw source supplier identifier, not the resolved actor id.
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.SupplierIdentifier, source.SupplierIdentifier);
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.SupplierReference, source.SupplierReference);
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.OrderedDate, source.OrderedDate);
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.Subject, source.Subject);
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.CurrencyCode, source.CurrencyCode);
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.CurrencyRate, source.CurrencyRate);
        baseModificationInfo.AddNewInfo(ImportPurchaseOrderAction.IsOrdered, source.IsOrdered);
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalPurchaseOrder> source)
    {
        var result = new Dictionary<string, OperationResult>();
        foreach (var externalPurchaseOrder in source)
        {
            var id = GetSourceIdentifier(externalPurchaseOrder);
            var operationResult = new OperationResult();
            // The entry is added before validation, so every source row gets a result even when it
            // is rejected.
            result.Add(id, operationResult);

            var supplier = GetSupplier(externalPurchaseOrder.SupplierIdentifier);
            // A row whose supplier was not found by FetchSuppliers is rejected with an error and
            // not created.
            if (supplier == null)
            {
                operationResult.Add(new Error(ErrorCode.NotExists,
                    string.Format(Resource.WarnCannotFetchSupplier, externalPurchaseOrder.SupplierIdentifier), ""));
                continue;
            }

            if (_currencies.ByCode(externalPurchaseOrder.CurrencyCode) == null)
            {
                operationResult.Add(new Error(ErrorCode.NotExists,
                    string.Format(Resource.ErrorCurrencyNotInSapera, externalPurchaseOrder.CurrencyCode), ""));
                continue;
            }

            var modelUpdates = new List<IModelUpdateContract<PurchaseOrder>>();
            // Relies on the modification info stored earlier under the same key as this row.
            GetModelUpdates(externalPurchaseOrder, modelUpdates, _currentModificationInfos[id]);

            var createResult =
                _purchaseOrderApiServiceClient.CreatePurchaseOrder(new CreatePurchaseOrderCommand
                {
                    OrganizationalUnitId = Optional.ToOptional(OrganizationalUnitId),
                    SkipAutoOrder = Optional.ToOptional(true),
                    ModelUpdates = modelUpdates
                });
            if (createResult.IsFailed)
            {
                operationResult.Errors.Add(createResult.Error);
            }
            else if (externalPurchaseOrder.IsOrdered.GetValueOrDefault() &&
                     _currentModificationInfos[id].IsFieldModified(ImportPurchaseOrderAction.IsOrdered))
            {
                MarkOrdered(createResult.UnwrapValue().Id, operationResult);
            }
        }

        return result;
    }

    protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel,
        ExternalPurchaseOrder source, PurchaseOrder destination)
    {
        var operationResult = new OperationResult();

        // The currency is checked before any update is sent; an unknown code rejects the whole
        // update. The supplier is not re-validated here.
        if (_currencies.ByCode(source.CurrencyCode) == null)
        {
            operationResult.Add(new Error(ErrorCode.NotExists,
                string.Format(Resource.ErrorCurrencyNotInSapera, source.CurrencyCode), ""));
            return operationResult;
        }

        var modelUpdates = new List<IModelUpdateContract<PurchaseOrder>>();
        GetModelUpdates(source, modelUpdates, modificationModel);

        // No service call is made when no field produced a model update.
        if (modelUpdates.Any())
        {
            var updateResult =
                _purchaseOrderApiServiceClient.UpdatePurchaseOrder(new UpdatePurchaseOrderCommand
                {
                    EntityId = destination.Id,
                    SkipAutoOrder = Optional.ToOptional(true),
                    ModelUpdates = modelUpdates
                });
            if (updateResult.IsFailed)
            {
                operationResult.Add(updateResult.Error);
                // A failed update returns early, so the order is not marked as ordered.
                return operationResult;
            }
        }

        // Orders only a Draft destination. Because of how IsOrdered is compared, this runs when
        // the source asks for ordering and the destination is still Draft.
        if (modificationModel.IsFieldModified(ImportPurchaseOrderAction.IsOrdered) &&
            destination.State == PurchaseOrderState.Draft)
        {
            MarkOrdered(destination.Id, operationResult);
        }

        return operationResult;
    }

    private void GetModelUpdates(ExternalPurchaseOrder source, List<IModelUpdateContract<PurchaseOrder>> modelUpdates,
        BaseModificationInfo modificationInfo)
    {
        var isSupplierMod = modificationInfo.IsFieldModified(ImportPurchaseOrderAction.SupplierIdentifier);
        var isSupplierReferenceMod = modificationInfo.IsFieldModified(ImportPurchaseOrderAction.SupplierReference);
        var isOrderedDateMod = modificationInfo.IsFieldModified(ImportPurchaseOrderAction.OrderedDate);
        var isSubjectMod = modificationInfo.IsFieldModified(ImportPurchaseOrderAction.Subject);
        var isCurrencyCodeMod = modificationInfo.IsFieldModified(ImportPurchaseOrderAction.CurrencyCode);
        var isCurrentRateMod = modificationInfo.IsFieldModified(ImportPurchaseOrderAction.CurrencyRate);

        // The supplier update uses the cached actor's first address and first email only; an
        // unresolved supplier adds no update.
        if (isSupplierMod)
        {
            var supplier = GetSupplier(source.SupplierIdentifier);
            if (supplier != null)
            {
                var address = supplier.Addresses.FirstOrDefault();
                var email = supplier.Emails.FirstOrDefault();
                modelUpdates.Add(new SetPurchaseOrderSupplierModelUpdate
                {
                    Actor = Optional.ToOptional(new ActorDescriptor
                    {
                        ActorId = supplier.Id,
                        Identification = supplier.ActorText,
                        FullName = supplier.OrganizationFieldset?.OrganizationName ?? supplier.ActorText
                    }),
                    Address = address != null
                        ? Optional.ToOptional(new AddressDescriptor
                        {
                            AddressLine1 = address.AddressLine1,
                            AddressLine2 = address.AddressLine2,
                            Country = address.Country,
                            PostalCode = address.PostalCode,
                            PostalDistrict = address.PostalDistrict
                        })
                        : null,
                    Email = email?.Email?.Address is { Length: > 0 } emailAddress
                        ? Optional.ToOptional(emailAddress)
                        : null
                });
            }
        }

        // Supplier reference, ordered date and subject travel in one update; any field that is not
        // modified is set to null.
        if (isSupplierReferenceMod || isOrderedDateMod || isSubjectMod)
        {
            modelUpdates.Add(new ChangePurchaseOrderModelUpdate
            {
                SupplierReference = isSupplierReferenceMod
                    ? Optional.New(Truncate(source.SupplierReference, MaxSupplierReferenceLength))
                    : null,
                OrderedDate = isOrderedDateMod ? Optional.New(source.OrderedDate) : null,
                Subject = isSubjectMod ? Optional.New(source.Subject) : null
            });
        }

        if (isCurrencyCodeMod || isCurrentRateMod)
        {
            // When only the rate changed, the currency id is sent as null.
            int? currencyId = isCurrencyCodeMod ? _currencies.ByCode(source.CurrencyCode)?.Id : null;
            if (isCurrencyCodeMod && currencyId == null)
            {
                // An unknown code only adds a warning, and the currency update is still sent with
                // a null id.
                modificationInfo.AddWarning(string.Format(Resource.WarnCurrencyCodeNotFound, source.CurrencyCode));
            }

            modelUpdates.Add(new ChangePurchaseOrderCurrencyModelUpdate
            {
                Currency = new CurrencyInfo
                {
                    Rate = source.CurrencyRate, CurrencyId = currencyId
                }
            });
        }
    }

    /// <summary>
    /// Failures are appended to the caller's result instead of being thrown, so earlier create or
    /// update work stands.
    /// </summary>
    private void MarkOrdered(int purchaseOrderId, OperationResult result)
    {
        var orderResult = _purchaseOrderApiServiceClient.OrderPurchaseOrder(new OrderPurchaseOrder
        {
            PurchaseOrderId = purchaseOrderId
        });
        if (orderResult.IsFailed)
        {
            result.Add(orderResult.Error);
        }
    }

    /// <summary>
    /// Example: a 60-character reference becomes its first 50 characters; null and shorter values
    /// pass through unchanged.
    /// </summary>
    private static string Truncate(string value, int length) =>
        value is not null && value.Length > length ? value.Substring(0, length) : value;

    private void FetchSuppliers(List<ExternalPurchaseOrder> sourceList)
    {
        // Collects distinct, non-empty identifiers not yet cached, so each supplier is requested
        // at most once across batches.
        var list = sourceList.Select(sl => sl.SupplierIdentifier).Where(id => !string.IsNullOrEmpty(id)).Distinct()
            .Where(id => !_suppliers.ContainsKey(id)).ToList();
        if (!list.Any())
        {
            return;
        }

        var actorsByIdentifiersRequest =
            new GetActorsByIdentifiersRequest
            {
                Identifiers = list,
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Addresses | ActorProperties.Emails,
                RoleSystemName = "Supplier"
            };
        var result = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorApiServiceClient, actorsByIdentifiersRequest)
            .UnwrapValue();
        // Only successful lookups are cached; failed ones stay absent, and their rows are later
        // rejected in PersistNew.
        var newSuppliers = result.Where(a => a.ResultCode == GetResultCode.Success).ToList()
            .ToDictionary(a => a.Key, a => a.UnwrapValue());
        _suppliers.AddRange(newSuppliers);
    }

    private Actor GetSupplier(string supplierIdentifier)
    {
        // Null or empty identifiers resolve to no supplier without touching the cache.
        if (string.IsNullOrEmpty(supplierIdentifier))
        {
            return null;
        }

        return _suppliers.TryGetValue(supplierIdentifier, out var supplier) ? supplier : null;
    }

    private static bool GetSourceData(ExternalPurchaseOrder externalPurchaseOrder, IDataRecord reader)
    {
        externalPurchaseOrder.SupplierIdentifier = reader.GetStringOrNull(ImportPurchaseOrderAction.SupplierIdentifier);
        externalPurchaseOrder.SupplierReference = reader.GetStringOrNull(ImportPurchaseOrderAction.SupplierReference);
        externalPurchaseOrder.OrderedDate = reader.GetDateTimeOrNull(ImportPurchaseOrderAction.OrderedDate);
        externalPurchaseOrder.Subject = reader.GetStringOrNull(ImportPurchaseOrderAction.Subject);
        externalPurchaseOrder.IsOrdered = reader.GetBooleanOrNull(ImportPurchaseOrderAction.IsOrdered);
        // A missing currency code falls back to a fixed default code.
        externalPurchaseOrder.CurrencyCode = reader.GetStringOrNull(ImportPurchaseOrderAction.CurrencyCode) ??
                                             "danish_krone";
        externalPurchaseOrder.CurrencyRate =
            reader.GetDecimalOrNull(ImportPurchaseOrderAction.CurrencyRate) ?? 100.0m;
        // A missing or zero rate becomes 100.0.
        if (externalPurchaseOrder.CurrencyRate == 0)
        {
            externalPurchaseOrder.CurrencyRate = 100.0m;
        }

        // The result is true only when both parts of the business key, supplier identifier and
        // supplier reference, are present.
        return !string.IsNullOrEmpty(externalPurchaseOrder.SupplierIdentifier) &&
               !string.IsNullOrEmpty(externalPurchaseOrder.SupplierReference);
    }
}
