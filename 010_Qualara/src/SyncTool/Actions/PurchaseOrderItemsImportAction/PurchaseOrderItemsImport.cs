/*
 * Imports purchase order line items from an OLE DB source into purchase orders that already exist,
 * using API service clients. Each item is matched by a composite identifier, a business key built
 * from the supplier's actor id and supplier reference, then "@" and the item order. GetSourceList
 * reads the rows and resolves suppliers into _suppliers, which GetSourceIdentifier depends on.
 * GetDestinationList loads the matching orders into _purchaseOrders. PersistNew and PersistUpdated
 * then read _purchaseOrders, so GetDestinationList must run before them. Each item is written as a
 * single UpdatePurchaseOrder call on its order.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Common;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.PurchaseOrderItemsImportAction
{
    /// <summary>
    /// Specialises the shared financial item import for purchase orders: items are only added to or
    /// changed on orders found by supplier and supplier reference, never created standalone or
    /// deleted.
    /// </summary>
    public class PurchaseOrderItemsImport : BaseFinancialItemsImport<
        ExternalPurchaseOrderItem, PurchaseOrderItem>
    {
        private readonly IPurchaseOrderApiServiceClient _purchaseOrderApiServiceClient;
        private readonly IPurchaseOrderSupplierReferenceApiServiceClient _supplierReferenceApiServiceClient;
        private readonly IActorApiServiceClient _actorApiServiceClient;
        private Dictionary<string, PurchaseOrder> _purchaseOrders = new();
        /// <summary>
        /// Supplier actors keyed by the source's supplier identifier. Only successful lookups are
        /// stored, and nothing in this class clears it, so suppliers resolved for one batch are
        /// reused for later ones.
        /// </summary>
        private readonly Dictionary<string, Actor> _suppliers = new();

        public PurchaseOrderItemsImport(ModelController modelController, BaseOleDbImportOptions importOptions)
            : base(modelController, importOptions)
        {
            _purchaseOrderApiServiceClient = AppContainer.Resolve<IPurchaseOrderApiServiceClient>();
            _supplierReferenceApiServiceClient = AppContainer.Resolve<IPurchaseOrderSupplierReferenceApiServiceClient>();
            _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        }

        /// <summary>
        /// Builds the source batch keyed by composite identifier, resolving suppliers first because
        /// that identifier embeds the supplier's actor id.
        /// </summary>
        protected override Dictionary<string, ExternalPurchaseOrderItem> GetSourceList(
            out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            var sourceList = _oleDbDataRetriever.Process(
                (reader, item) =>
                {
                    // Base financial columns come from GetSourceData. Its HasValue is returned to
                    // the retriever as this row's outcome.
                    var sourceData = GetSourceData(reader, item);
                    item.SupplierIdentifier = reader.GetStringOrNull(ImportPurchaseOrderItemAction.SupplierIdentifier);
                    item.SupplierReference = reader.GetStringOrNull(ImportPurchaseOrderItemAction.SupplierReference);
                    // The column is read as a nullable DateTime. The DateTimeOffset(DateTime)
                    // constructor gives offset zero for a Utc kind and the local offset otherwise.
                    var expectedDeliveryDate = reader.GetDateTimeOrNull(ImportPurchaseOrderItemAction.ExpectedDeliveryDate);
                    item.ExpectedDeliveryDate = expectedDeliveryDate.HasValue
                        ? new DateTimeOffset(expectedDeliveryDate.Value)
                        : null;
                    item.Remark = reader.GetStringOrNull(ImportPurchaseOrderItemAction.Remark);
                    return sourceData.HasValue;
                },
                out moreRows);

            // Must precede identifier building. Without cached suppliers, GetSupplier returns null
            // and every key is built with a null supplier id.
            FetchSuppliers(sourceList);
            sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);
            FetchProducts(sourceList);
            // ToDictionary throws on a repeated key, so this depends on the duplicate removal done
            // above.
            return sourceList.ToDictionary(GetSourceIdentifier, (sl) => sl);
        }

        protected override IList<PurchaseOrderItem> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Reset so that orders from an earlier batch cannot be matched by PerformItemUpdate
            // for this one.
            _purchaseOrders = new Dictionary<string, PurchaseOrder>();
            if (!identifiersToFetch.Any())
            {
                return new List<PurchaseOrderItem>();
            }

            // The "@order" suffix is cut at the last '@', so an '@' inside the business key
            // survives. For example "K@3" becomes "K". Empty keys are dropped, and Distinct makes
            // each key queried once.
            var businessKeys = identifiersToFetch
                .Select(id => id[..id.LastIndexOf('@')])
                .Where(businessKey => !string.IsNullOrEmpty(businessKey))
                .Distinct()
                .ToList();

            // Map each po-header-id to its composite identifier so we can index purchase orders by our key later.
            var poHeaderIdToCompositeIdentifier = new Dictionary<int, string>();
            foreach (var key in businessKeys)
            {
                // Keys that do not parse are skipped without an error; their items will simply
                // find no destination.
                if (PurchaseInvoiceBusinessKey.TryParse(key, out var supplierActorId, out var supplierReference))
                {
                    var response = _supplierReferenceApiServiceClient.GetPurchaseOrdersBySupplierReference(
                        new GetPurchaseOrdersBySupplierReferenceRequest
                        {
                            SupplierActorId = supplierActorId,
                            SupplierReference = supplierReference
                        });

                    // Several orders may share one supplier and reference, and all of them map to
                    // the same key. A po id seen under two keys keeps the last key.
                    foreach (var po in response.UnwrapValue().Entities)
                    {
                        poHeaderIdToCompositeIdentifier[po.Id] = key;
                    }
                }
            }

            // Skips the batch request when no key resolved to any order.
            if (!poHeaderIdToCompositeIdentifier.Any())
            {
                return new List<PurchaseOrderItem>();
            }

            var purchaseOrders = _purchaseOrderApiServiceClient
                .GetPurchaseOrdersByIds(new GetPurchaseOrdersByIdsRequest
                {
                    Ids = poHeaderIdToCompositeIdentifier.Keys.ToList(),
                    PropertiesToLoad = PurchaseOrderProperties.PurchaseOrderItems
                })
                .UnwrapValue();

            // Only successful results are used; orders that failed to load are dropped silently.
            foreach (var po in purchaseOrders
                .Where(res => res.ResultCode == GetResultCode.Success)
                .Select(res => res.UnwrapValue()).ToList())
            {
                // If several orders share a key, the later one overwrites the earlier, and only
                // its items are returned and updated.
                _purchaseOrders[poHeaderIdToCompositeIdentifier[po.Id]] = po;
                foreach (var item in po.PurchaseOrderItems)
                {
                    // Sets the back-reference that GetDestinationIdentifier needs to read Supplier
                    // and SupplierReference.
                    item.PurchaseOrder = po;
                }
            }

            return _purchaseOrders.SelectMany(it => it.Value.PurchaseOrderItems).ToList();
        }

        /// <summary>
        /// Must produce the same string as GetSourceIdentifier for a match. For example business
        /// key "K" and order 3 give "K@3". The supplier part is the order's Supplier.ActorId.
        /// </summary>
        protected override string GetDestinationIdentifier(PurchaseOrderItem dest) =>
            $"{PurchaseInvoiceBusinessKey.Build(dest.PurchaseOrder.Supplier?.ActorId, dest.PurchaseOrder.SupplierReference)}@{dest.Order}";

        /// <summary>
        /// Uses the cached supplier's Id, so an unknown or empty supplier identifier yields a null
        /// id in the key.
        /// </summary>
        protected override string GetSourceIdentifier(ExternalPurchaseOrderItem src) =>
            $"{PurchaseInvoiceBusinessKey.Build(GetSupplier(src.SupplierIdentifier)?.Id, src.SupplierReference)}@{src.ItemOrder}";

        /// <summary>
        /// Compares each mapped field. Price is rounded with GetRoundedMoneyAmount on both sides,
        /// so differences below that rounding are not reported.
        /// </summary>
        protected override void GetModificationInfo(
            ExternalPurchaseOrderItem source, PurchaseOrderItem destination, BaseModificationInfo modificationInfo)
        {
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.DisplayName, source.DisplayName,
                destination.InventoryItemData.DisplayName, true);
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.IsExemptVat, source.IsExemptVat,
                destination.IsExemptVat, true);
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.Price, source.Price.GetRoundedMoneyAmount(),
                destination.Price.GetRoundedMoneyAmount(), 0.0M, true);
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.Quantity, source.Quantity,
                destination.Quantity, 0.0M, true);
            modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ProductIdentifier, source.ProductIdentifier,
                destination.InventoryItemData.ProductIdentifier, true);
            modificationInfo.AddModificationInfo(ImportPurchaseOrderItemAction.ExpectedDeliveryDate, source.ExpectedDeliveryDate,
                destination.ExpectedDeliveryDate, true);
            modificationInfo.AddModificationInfo(ImportPurchaseOrderItemAction.Remark, source.Remark,
                destination.Remark, true);
            // Location is optional in the source — only propose an update when the identifier resolves to a known ProductLocation.
            if (!string.IsNullOrEmpty(source.LocationDisplayName)
                && _productLocations.TryGetValue(source.LocationDisplayName, out var sourceLocation))
            {
                // Compares the resolved location's display name rather than the raw source text.
                modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.LocationDisplayName, sourceLocation.DisplayName,
                    destination.Location?.DisplayName, true);
            }
        }

        protected override void GetNewValues(ExternalPurchaseOrderItem source, BaseModificationInfo modificationInfo)
        {
            // Base entries come first, then the purchase-order-specific ones.
            base.GetNewValues(source, modificationInfo);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ItemOrder, source.ItemOrder);
            modificationInfo.AddNewInfo(ImportPurchaseOrderItemAction.SupplierIdentifier, source.SupplierIdentifier);
            modificationInfo.AddNewInfo(ImportPurchaseOrderItemAction.SupplierReference, source.SupplierReference);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.DisplayName, source.DisplayName);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.IsExemptVat, source.IsExemptVat);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.LocationDisplayName, source.LocationDisplayName);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.Price, source.Price);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.Quantity, source.Quantity);
            modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ProductIdentifier, source.ProductIdentifier);
            modificationInfo.AddNewInfo(ImportPurchaseOrderItemAction.ExpectedDeliveryDate, source.ExpectedDeliveryDate);
            modificationInfo.AddNewInfo(ImportPurchaseOrderItemAction.Remark, source.Remark);
        }

        /// <summary>
        /// Appends at most one model update: a create when the modification info is new, otherwise
        /// a change for destinationId.
        /// </summary>
        private void GetModelUpdates(ExternalPurchaseOrderItem source,
            List<IModelUpdateContract<PurchaseOrder>> modelUpdates,
            BaseModificationInfo modificationInfo, int? destinationId = null)
        {
            // A null product identifier is looked up as "". On a miss the error is recorded and
            // nothing is added, so PerformItemUpdate returns without calling the API.
            if (!_products.TryGetValue(source.ProductIdentifier ?? "", out var productEntry))
            {
                modificationInfo.AddError(string.Format(Resource.ErrProductNotFound, source.ProductIdentifier));
                return;
            }

            // Product info is fetched per item for the current organizational unit, so each
            // persisted item costs an extra call.
            var productInfo = _productApiService.GetProductInfo(new GetProductInfoRequest
            {
                Id = productEntry.Product.Id,
                OrganizationUnitId = OrganizationalUnitId.ToOptional(),
            }).UnwrapGetResultValue();

            // A blank or whitespace source display name falls back to the product's own display
            // name.
            var purchaseItemInventoryData = new PurchaseItemInventoryData
            {
                ProductId = productInfo.Id,
                ProductIdentifier = productInfo.ProductIdentifier,
                DisplayName = string.IsNullOrWhiteSpace(source.DisplayName) ? productInfo.DisplayName : source.DisplayName,
                ProductKind = productEntry.Product.Kind,
                InstanceRequirement = InstanceRequirementOnPurchaseKind.Drafts,
                IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
                IsUserDefinedPriceAllowed = productInfo.IsUserDefinedPriceAllowed,
                IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
                IsProductInstanceRequired = productInfo.IsInstanceRequired,
                IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
            };

            // Stays null when the name is empty or unknown, so no location is sent in either
            // branch.
            StockLocation? stockLocation = null;
            if (!string.IsNullOrEmpty(source.LocationDisplayName)
                && _productLocations.TryGetValue(source.LocationDisplayName, out var location))
            {
                stockLocation = new StockLocation
                {
                    DisplayName = location.DisplayName,
                    LocationId = location.Id,
                    OrganizationalUnitId = location.OrganizationalUnitId,
                };
            }

            // In the create branch, optional fields are set only when the source has a value. A
            // null IsExemptVat is sent as false.
            if (modificationInfo.IsNew)
            {
                modelUpdates.Add(new CreatePurchaseOrderItemModelUpdate
                {
                    Order = source.ItemOrder.ToOptional(),
                    InventoryItemData = purchaseItemInventoryData,
                    Price = source.Price,
                    Quantity = source.Quantity,
                    IsExemptVat = source.IsExemptVat.GetValueOrDefault().ToOptional(),
                    ExpectedDeliveryDate = source.ExpectedDeliveryDate.HasValue
                        ? Optional.New<DateTimeOffset>(source.ExpectedDeliveryDate.Value)
                        : null,
                    Remark = source.Remark != null ? Optional.New<string>(source.Remark) : null,
                    Location = stockLocation != null ? Optional.New<StockLocation>(stockLocation) : null,
                });
            }
            else
            {
                // destinationId must be set here; PersistUpdated passes destination.Id. Unlike the
                // create branch, ExpectedDeliveryDate and Remark are wrapped even when null, so a
                // null source value is sent as a value.
                modelUpdates.Add(new ChangePurchaseOrderItemModelUpdate
                {
                    ItemId = destinationId!.Value,
                    DisplayName = Optional.New<string>(purchaseItemInventoryData.DisplayName),
                    InventoryItemData = Optional.New<PurchaseItemInventoryData>(purchaseItemInventoryData),
                    Price = Optional.New<decimal>(source.Price),
                    Quantity = Optional.New<decimal>(source.Quantity),
                    IsExemptVat = Optional.New<bool>(source.IsExemptVat.GetValueOrDefault()),
                    ExpectedDeliveryDate = Optional.New<DateTimeOffset?>(source.ExpectedDeliveryDate),
                    Remark = Optional.New<string>(source.Remark),
                    Location = stockLocation != null ? Optional.New<StockLocation>(stockLocation) : null,
                });
            }
        }

        /// <summary>
        /// Each item gets its own result and its own UpdatePurchaseOrder call. Dictionary.Add
        /// throws if two items share a source identifier.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalPurchaseOrderItem> source)
        {
            var saveResults = new Dictionary<string, OperationResult>();
            foreach (var m in source)
            {
                var singleOperationResult = new OperationResult();
                saveResults.Add(GetSourceIdentifier(m), singleOperationResult);
                var modelUpdates = new List<IModelUpdateContract<PurchaseOrder>>();
                GetModelUpdates(m, modelUpdates, _currentModificationInfos[GetSourceIdentifier(m)]);
                PerformItemUpdate(m, modelUpdates, singleOperationResult);
            }

            return saveResults;
        }

        /// <summary>
        /// Passing destination.Id makes GetModelUpdates build a change update instead of a create.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel,
            ExternalPurchaseOrderItem source, PurchaseOrderItem destination)
        {
            var operationResult = new OperationResult();
            var modelUpdates = new List<IModelUpdateContract<PurchaseOrder>>();
            GetModelUpdates(source, modelUpdates, modificationModel, destination.Id);
            PerformItemUpdate(source, modelUpdates, operationResult);
            return operationResult;
        }

        private void PerformItemUpdate(ExternalPurchaseOrderItem src,
            List<IModelUpdateContract<PurchaseOrder>> modelUpdates, OperationResult operationResult)
        {
            // An empty list means GetModelUpdates already recorded an error, such as an unknown
            // product.
            if (!modelUpdates.Any())
            {
                return;
            }

            // Rebuilds the business key the same way GetSourceIdentifier does, without the
            // "@order" suffix, to find the order cached by GetDestinationList.
            var businessKey = PurchaseInvoiceBusinessKey.Build(
                GetSupplier(src.SupplierIdentifier)?.Id, src.SupplierReference);
            if (_purchaseOrders.TryGetValue(businessKey, out var purchaseOrder))
            {
                // SkipAutoOrder is always set to true for these updates.
                var response = _purchaseOrderApiServiceClient.UpdatePurchaseOrder(new UpdatePurchaseOrderCommand
                {
                    EntityId = purchaseOrder.Id,
                    SkipAutoOrder = true.ToOptional(),
                    ModelUpdates = modelUpdates
                });
                if (response.IsFailed)
                {
                    operationResult.Add(response.Error);
                }
            }
            else
            {
                // Reported when no existing order matches the supplier and reference, because this
                // import never creates orders.
                operationResult.Add(new Qualara.Core.Contract.Api.Response.Error(
                    Qualara.Core.Contract.Api.Response.ErrorCode.NotExists,
                    $"Purchase order {src.SupplierIdentifier} / {src.SupplierReference} not found — import the orders first", ""));
            }
        }

        /// <summary>
        /// Destination items absent from the source are never removed through this import.
        /// </summary>
        protected override OperationResult Delete(PurchaseOrderItem newEntity) =>
            throw new NotSupportedException();

        /// <summary>
        /// Resolves, in one batched request, only identifiers that are non-empty, distinct and not
        /// already cached. The request asks for actors in the "Supplier" role.
        /// </summary>
        private void FetchSuppliers(List<ExternalPurchaseOrderItem> sourceList)
        {
            var identifiers = sourceList
                .Select(sl => sl.SupplierIdentifier)
                .Where(id => !string.IsNullOrEmpty(id))
                .Distinct()
                .Where(id => !_suppliers.ContainsKey(id!))
                .Select(id => id!)
                .ToList();

            if (!identifiers.Any())
            {
                return;
            }

            var response = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorApiServiceClient, new GetActorsByIdentifiersRequest
            {
                Identifiers = identifiers,
                PropertiesToLoad = ActorProperties.FieldSet,
                RoleSystemName = "Supplier"
            }).UnwrapValue();

            // Failed lookups are not cached, so those identifiers are requested again in the next
            // batch.
            var result = response.ToList().Where(a => a.ResultCode == GetResultCode.Success)
                .ToDictionary(a => a.Key, a => a.UnwrapValue());

            _suppliers.AddRange(result);
        }

        /// <summary>
        /// Returns null for an empty identifier or one that FetchSuppliers could not resolve.
        /// </summary>
        private Actor? GetSupplier(string? supplierIdentifier)
        {
            if (string.IsNullOrEmpty(supplierIdentifier))
            {
                return null;
            }

            return _suppliers.TryGetValue(supplierIdentifier, out var supplier) ? supplier : null;
        }
    }
}
