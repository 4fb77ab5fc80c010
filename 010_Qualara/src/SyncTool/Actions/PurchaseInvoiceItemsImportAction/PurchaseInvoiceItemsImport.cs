/*
 * Imports purchase invoice line items from an OLE DB source into purchase invoices that already
 * exist, working through the purchase invoice, actor and product service clients. Both sides are
 * keyed as a supplier/invoice business key followed by "@" and the item order. Source keys resolve
 * the supplier through the _suppliers cache that FetchSuppliers fills. Destination keys come from
 * invoices that GetDestinationList loads into _purchaseInvoices. PersistNew and PersistUpdated
 * turn a source row into a create or change model update. PerformItemUpdate sends that update
 * against the parent invoice, so it can only succeed for invoices that GetDestinationList has
 * already loaded.
 */
using Qualara.Core.Common;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using static Qualara.SyncTool.Actions.BaseFinancialAction.BaseFinancialItemImportAction;

namespace Qualara.SyncTool.Actions.PurchaseInvoiceItemsImportAction
{
    /// <summary>
    /// Item keys look like "&lt;business key&gt;@&lt;order&gt;", built from supplier actor id and
    /// supplier invoice number on the source side and from the invoice's supplier and reference on
    /// the destination side; the two must be identical for a row to pair with an existing line.
    /// </summary>
    public class PurchaseInvoiceItemsImport : BaseFinancialItemsImport<ExternalPurchaseInvoiceItem, PurchaseInvoiceItem>
    {
        /// <summary>
        /// Maps each business key to one loaded invoice; when several invoices share a key, the one
        /// written last replaces the others.
        /// </summary>
        private Dictionary<string, PurchaseInvoice> _purchaseInvoices = [];
        /// <summary>
        /// Lets each fetched item be linked back to its parent invoice by PurchaseInvoiceId.
        /// </summary>
        private Dictionary<int, PurchaseInvoice> _purchaseInvoicesById = [];
        private readonly IPurchaseInvoiceApiServiceClient _purchaseInvoiceApiServiceClient;
        private readonly IActorApiServiceClient _actorApiServiceClient;
        /// <summary>
        /// Cache of supplier actors keyed by source supplier identifier; it is filled incrementally
        /// and never cleared, so suppliers found for one batch are reused by later ones.
        /// </summary>
        private readonly Dictionary<string, Actor> _suppliers = [];

        public PurchaseInvoiceItemsImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
        {
            // Both clients are resolved from the application container instead of being passed in.
            _purchaseInvoiceApiServiceClient = AppContainer.Resolve<IPurchaseInvoiceApiServiceClient>();
            _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        }

        protected override Dictionary<string, ExternalPurchaseInvoiceItem> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            // Each row is filled by the shared GetSourceData plus the two supplier columns; the
            // callback returns whether base parsing produced data, and moreRows is assigned by the
            // retriever.
            var sourceList = _oleDbDataRetriever.Process((reader, externalPurchaseInvoiceItem) =>
            {
                var sourceData = GetSourceData(reader, externalPurchaseInvoiceItem);
                externalPurchaseInvoiceItem.SupplierIdentifier = reader.GetStringOrNull(ImportPurchaseInvoiceItemAction.SupplierIdentifier);
                externalPurchaseInvoiceItem.SupplierInvoiceNumber = reader.GetStringOrNull(ImportPurchaseInvoiceItemAction.SupplierInvoiceNumber);
                return sourceData != null;
            }, out moreRows);

            // Suppliers must be cached before any source identifier is built, because
            // GetSourceIdentifier reads the supplier id from _suppliers; an uncached supplier
            // yields a key built from a null id.
            FetchSuppliers(sourceList);

            sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);

            FetchProducts(sourceList);
            FetchProductInstances(sourceList);

            // ToDictionary throws if two remaining rows produce the same identifier.
            return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        protected override IList<PurchaseInvoiceItem> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Both invoice caches are reset on every call, so they only ever reflect the
            // identifiers of the current batch.
            _purchaseInvoices = [];
            _purchaseInvoicesById = [];
            if (!identifiersToFetch.Any())
                return [];
            // Cuts off everything from the last '@' to recover the business key, so "K@3" becomes
            // "K" and a business key may itself contain '@'. Every identifier must contain '@',
            // otherwise the range end is -1 and slicing throws.
            var groupedBySuppliers = identifiersToFetch
                .Select(id => id[..id.LastIndexOf('@')])
                .Where(businessKey => !string.IsNullOrEmpty(businessKey))
                .Distinct()
                .ToList();

            // Fetch all purchase invoice items for all suppliers of the import
            var purchaseInvoiceIds = new Dictionary<int, string>();
            foreach (var businessKey in groupedBySuppliers)
            {
                // Business keys that do not parse into supplier actor id and reference are skipped
                // without error.
                if (PurchaseInvoiceBusinessKey.TryParse(businessKey, out var supplierActorId, out var supplierReference))
                {
                    var purchaseInvoicesBySupplierIdResult = _purchaseInvoiceApiServiceClient.GetPurchaseInvoicesBySupplierReference(new GetPurchaseInvoicesBySupplierReferenceRequest
                    {
                        SupplierActorId = supplierActorId,
                        SupplierReference = supplierReference,
                    }).UnwrapValue();
                    foreach (var item in purchaseInvoicesBySupplierIdResult)
                    {
                        // Remembers which business key each invoice id was found under; an invoice
                        // returned for two keys keeps the later one.
                        purchaseInvoiceIds[item.Id] = businessKey;
                    }
                }
            }

            // Avoids calling GetPurchaseInvoicesByIds with an empty id list.
            if (!purchaseInvoiceIds.Any())
                return [];

            var purchaseInvoicesResult = _purchaseInvoiceApiServiceClient.GetPurchaseInvoicesByIds(new GetPurchaseInvoicesByIdsRequest()
            {
                Ids = purchaseInvoiceIds.Keys.ToList(),
                PropertiesToLoad = PurchaseInvoiceProperties.Items
            }).UnwrapValue();
            // Invoices whose individual result is not Success are dropped silently, so their lines
            // never appear as destinations and later updates for them report "not found".
            var fetchedPurchaseInvoices = purchaseInvoicesResult.Where(res => res.ResultCode == GetResultCode.Success).Select(res => res.UnwrapValue()).ToList();
            foreach (var res in fetchedPurchaseInvoices)
            {
                // Because items are taken from _purchaseInvoices below, only the last invoice
                // stored per business key contributes lines; earlier invoices with the same key
                // are left out.
                _purchaseInvoices[purchaseInvoiceIds[res.Id]] = res;
                _purchaseInvoicesById[res.Id] = res;
            }
            var items = _purchaseInvoices.SelectMany(pi => pi.Value.PurchaseInvoiceItems).ToList();
            foreach (var item in items)
            {
                // The back-reference is required because GetDestinationIdentifier reads Supplier
                // and SupplierReference from the parent invoice.
                item.PurchaseInvoice = _purchaseInvoicesById[item.PurchaseInvoiceId];
            }
            return items;
        }

        protected override string GetDestinationIdentifier(PurchaseInvoiceItem dest)
            => $"{PurchaseInvoiceBusinessKey.Build(dest.PurchaseInvoice.Supplier?.ActorId, dest.PurchaseInvoice.SupplierReference)}@{dest.Order}";

        /// <summary>
        /// Uses the supplier actor's Id where the destination side uses Supplier.ActorId; the
        /// source invoice number plays the part of the destination SupplierReference.
        /// </summary>
        protected override string GetSourceIdentifier(ExternalPurchaseInvoiceItem src)
            => $"{PurchaseInvoiceBusinessKey.Build(GetSupplier(src.SupplierIdentifier)?.Id, src.SupplierInvoiceNumber)}@{src.ItemOrder}";

        protected override void GetModificationInfo(ExternalPurchaseInvoiceItem source, PurchaseInvoiceItem destination, BaseModificationInfo modificationInfo)
        {
            // Numeric comparisons pass a delta of 0.1, and prices are rounded with
            // GetRoundedMoneyAmount on both sides before being compared.
            modificationInfo
                .AddModificationInfo(DisplayName,
                    source.DisplayName,
                    destination.InventoryItemData.DisplayName,
                    isModification: true)
                .AddModificationInfo(VatRate,
                    source.VatRate,
                    destination.FinancialData.VatRate,
                    delta: 0.1m,
                    isModification: true)
                .AddModificationInfo(IsExemptVat,
                    source.IsExemptVat,
                    destination.IsExemptVat,
                    isModification: true)
                ;
            // Location is compared only when the source name resolves to a known product location,
            // and then the resolved location's display name is compared, not the raw source text.
            if (!string.IsNullOrEmpty(source.LocationDisplayName) && _productLocations.TryGetValue(source.LocationDisplayName, out var productLocation))
            {
                modificationInfo
                    .AddModificationInfo(LocationDisplayName,
                        productLocation.DisplayName,
                        destination.Location?.DisplayName,
                        isModification: true);
            }
            modificationInfo
                .AddModificationInfo(Price,
                    source.Price.GetRoundedMoneyAmount(),
                    destination.Price.GetRoundedMoneyAmount(),
                    delta: 0.1m,
                    isModification: true)
                .AddModificationInfo(Quantity,
                    source.Quantity,
                    destination.Quantity,
                    delta: 0.1m,
                    isModification: true)
                .AddModificationInfo(ManualDiscountAmount,
                    source.ManualDiscountAmount,
                    destination.DiscountAmount.GetRoundedMoneyAmount(),
                    delta: 0.1m,
                    isModification: true)
                .AddModificationInfo(ProductIdentifier,
                    source.ProductIdentifier,
                    destination.InventoryItemData.ProductIdentifier,
                    isModification: true)
                ;
            // Contra account numbers are cast to decimal? so they go through the same delta
            // comparison as the other numeric fields; a source row without an account number skips
            // the check.
            if (source.ContraAccountAccountNumber.HasValue)
            {
                modificationInfo
                    .AddModificationInfo(ContraAccountAccountNumber,
                        (decimal?)source.ContraAccountAccountNumber,
                        (decimal?)destination.ContraAccountSettings?.ContraAccountNumber,
                        delta: 0.1m,
                        isModification: true);
            }
        }
        protected override void GetNewValues(ExternalPurchaseInvoiceItem source, BaseModificationInfo modificationInfo)
        {
            // Base values are recorded first, then every purchase-specific source column, so a new
            // line lists all its incoming data.
            base.GetNewValues(source, modificationInfo);
            modificationInfo
                .AddNewInfo(ItemOrder, source.ItemOrder)
                .AddNewInfo(ImportPurchaseInvoiceItemAction.SupplierIdentifier, source.SupplierIdentifier)
                .AddNewInfo(ImportPurchaseInvoiceItemAction.SupplierInvoiceNumber, source.SupplierInvoiceNumber)
                .AddNewInfo(DisplayName, source.DisplayName)
                .AddNewInfo(VatRate, source.VatRate)
                .AddNewInfo(IsExemptVat, source.IsExemptVat)
                .AddNewInfo(LocationDisplayName, source.LocationDisplayName)
                .AddNewInfo(ManualDiscountAmount, source.ManualDiscountAmount)
                .AddNewInfo(Price, source.Price)
                .AddNewInfo(Quantity, source.Quantity)
                .AddNewInfo(ProductDisplayName, source.ProductDisplayName)
                .AddNewInfo(ProductIdentifier, source.ProductIdentifier)
                .AddNewInfo(InstanceIdentifier, source.InstanceIdentifier)
                .AddNewInfo(BaseFinancialItemImportAction.ProductKind, source.ProductKind)
                .AddNewInfo(ContraAccountAccountNumber, source.ContraAccountAccountNumber)
            ;
        }

        private void GetModelUpdates(ExternalPurchaseInvoiceItem source, List<IModelUpdateContract<PurchaseInvoice>> modelUpdates, BaseModificationInfo modificationInfo, int? destinationId = null)
        {
            // When the product identifier is empty or unknown, the mapping's ValueIfNull serves as
            // a fallback product; that value is upper-cased before lookup while the source
            // identifier is used as given.
            var mapping = _importOptions.GetKnownDataSourceMapping(ProductIdentifier);
            var nullValueMapping = mapping?.ValueIfNull;
            _products.TryGetValue(source.ProductIdentifier ?? "", out var productPageEntry);
            if (productPageEntry == null && !string.IsNullOrEmpty(nullValueMapping))
                _products.TryGetValue(nullValueMapping.ToUpper(), out productPageEntry);

            if (productPageEntry == null)
            {
                // Returning without adding a model update makes PerformItemUpdate record "Line not
                // saved" in addition to this error.
                modificationInfo.AddError(
                    string.IsNullOrEmpty(source.ProductIdentifier) ? string.Format(Resource.ErrItemLineWithoutProduct, source.ItemOrder, source.DisplayName) : string.Format(Resource.ErrProductNotFound, source.ProductIdentifier));
                return;
            }

            // Product settings are fetched per line, scoped to the current organizational unit.
            var productInfo = _productApiService.GetProductInfo(new GetProductInfoRequest
            {
                Id = productPageEntry.Product.Id,
                OrganizationUnitId = OrganizationalUnitId.ToOptional()
            }).UnwrapGetResultValue();

            // A missing kind defaults to "Stock"; an unparsable text leaves productKind at the
            // enum's default value.
            Enum.TryParse<ProductKind>(source.ProductKind ?? "Stock", out var productKind);
            // The instance id is set only when an instance identifier is given and found in the
            // cached product instances; otherwise it stays null.
            var productInstanceId = !string.IsNullOrEmpty(source.InstanceIdentifier) && _productInstances.TryGetValue(source.InstanceIdentifier, out var instance) ? instance.Id : default(int?);

            var inventoryItemData = new PurchaseDeliveryItemInventoryData()
            {
                ProductId = productPageEntry.Product.Id,
                ProductIdentifier = productPageEntry.Product.Identifier,
                DisplayName = source.DisplayName,
                ProductKind = productKind,
                ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
                IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
                IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                IsUserDefinedPriceAllowed = productInfo.IsUserDefinedPriceAllowed,
                IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
                IsProductInstanceRequired = productInfo.IsInstanceRequired,
                InstanceRequirement = InstanceRequirementOnPurchaseKind.None,
                InstanceId = productInstanceId
            };

            FinancialAccount contraAccount = null;
            // A contra account number that is not among the cached financial accounts aborts the
            // line with an error and no update.
            if (source.ContraAccountAccountNumber is int accountNumber)
            {
                if (!_financialAccounts.TryGetValue(accountNumber, out contraAccount))
                {
                    modificationInfo.AddError($"Account {accountNumber} does not exist in Sapera");
                    return;
                }
            }
            _financialAccounts.TryGetValue(productInfo.AdditionStockAccountNumber, out var productStockAccount);
            // The VAT type comes from the contra account when one is given, otherwise from the
            // product's addition stock account. Example: contra account with VatTypeId 2 makes
            // type 2's rate the fallback rate.
            var accountToGetVatTypeFrom = contraAccount ?? productStockAccount;
            var vatTypeId = accountToGetVatTypeFrom?.VatTypeId;
            var vatType = vatTypeId.HasValue && _vatTypes.TryGetValue(vatTypeId.Value, out var vt) ? vt : null;
            var financialData = new PurchaseInvoiceItemFinancialData
            {
                AdditionStockAccountNumber = productInfo.AdditionStockAccountNumber,
                SubtractionStockAccountNumber = productInfo.SubtractionStockAccountNumber,
                StockAccountNumber = productInfo.AdditionStockAccountNumber,
                CostOfSalesAccountNumber = productInfo.CostOfSalesAccountNumber,
                VatTypeId = vatTypeId,
                VatRate = source.VatRate ?? vatType?.Rate,
            };

            // No stock location is sent when the source name is blank or unknown.
            var stockLocation = string.IsNullOrEmpty(source.LocationDisplayName) || !_productLocations.TryGetValue(source.LocationDisplayName, out var productLocation) ? null : new StockLocation
            {
                DisplayName = productLocation.DisplayName,
                LocationId = productLocation.Id,
                OrganizationalUnitId = productLocation.OrganizationalUnitId
            };

            // Exemption is derived only from a missing source VAT rate, independently of the VAT
            // type fallback used for VatRate above.
            var isExemptVat = !source.VatRate.HasValue;
            // A null Optional means no contra account settings are sent.
            Optional<ContraAccountSettings> contraAccountSettings = contraAccount != null
                ? new ContraAccountSettings
                {
                    ContraAccountNumber = contraAccount.Number
                }.ToOptional()
                : null;

            // New lines also carry Order, SalesPrice and BypassAutomaticPriceChange, which are
            // only set on create. Changes wrap each value with New() and need destinationId, which
            // only PersistUpdated supplies.
            if (modificationInfo.IsNew)
            {
                modelUpdates.Add(new CreatePurchaseInvoiceItemModelUpdate
                {
                    Order = source.ItemOrder.ToOptional(),
                    Quantity = source.Quantity,
                    Price = source.Price,
                    IsExemptVat = isExemptVat,
                    IsFinancialDataChangedManually = true.New(),
                    InventoryItemData = inventoryItemData,
                    FinancialData = financialData,
                    DiscountAmount = source.ManualDiscountAmount ?? 0,
                    BypassAutomaticPriceChange = true.ToOptional(),
                    SalesPrice = productInfo.SalesPrice.ToOptional(),
                    ContraAccountSettings = contraAccountSettings,
                    Location = stockLocation?.New()
                });
            }
            else
            {
                modelUpdates.Add(new ChangePurchaseInvoiceItemModelUpdate
                {
                    ItemId = destinationId!.Value,
                    Quantity = source.Quantity.New(),
                    Price = source.Price.New(),
                    IsExemptVat = isExemptVat.New(),
                    IsFinancialDataChangedManually = true.New(),
                    InventoryItemData = inventoryItemData.New(),
                    FinancialData = financialData.New(),
                    DiscountAmount = (source.ManualDiscountAmount ?? 0).New(),
                    ContraAccountSettings = contraAccountSettings,
                    Location = stockLocation?.New()
                });
            }
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalPurchaseInvoiceItem> source)
        {
            var opResults = new Dictionary<string, OperationResult>();
            // Each source line is sent as its own update command, so one failing line does not
            // stop the others.
            foreach (var src in source)
            {
                var opResult = new OperationResult();
                opResults.Add(GetSourceIdentifier(src), opResult);
                var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();
                // Expects the modification info for this identifier to have been recorded before
                // persisting; a missing key throws.
                var info = _currentModificationInfos[GetSourceIdentifier(src)];
                GetModelUpdates(src, modelUpdates, info);

                PerformItemUpdate(src, modelUpdates, opResult);
            }

            return opResults;
        }
        private void PerformItemUpdate(ExternalPurchaseInvoiceItem src, List<IModelUpdateContract<PurchaseInvoice>> modelUpdates, OperationResult operationResult)
        {
            // An empty update list only happens when GetModelUpdates stopped on an error, so the
            // line is reported as not saved.
            if (modelUpdates.IsEmpty())
            {
                operationResult.Add(new Error(ErrorCode.Validation, "Line not saved", ""));
            }
            else
            {
                // Rebuilds the same business key used for the source identifier to find the parent
                // invoice; invoices are never created here, so a line whose invoice was not loaded
                // fails with NotExists.
                var supplierRef = PurchaseInvoiceBusinessKey.Build(GetSupplier(src.SupplierIdentifier)?.Id, src.SupplierInvoiceNumber);
                if (_purchaseInvoices.TryGetValue(supplierRef, out var purchaseInvoice))
                {
                    var updateResult = _purchaseInvoiceApiServiceClient.UpdatePurchaseInvoice(new UpdatePurchaseInvoiceCommand
                    {
                        EntityId = purchaseInvoice.Id,
                        ModelUpdates = modelUpdates,
                    });
                    // Only a failure adds anything to the result; success leaves it without
                    // errors.
                    if (updateResult.IsFailed)
                        operationResult.Add(updateResult.Error);
                }
                else
                {
                    operationResult.Add(new Error(ErrorCode.NotExists, $"Purchase invoice {supplierRef} not found", ""));
                }
            }
        }

        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalPurchaseInvoiceItem source, PurchaseInvoiceItem destination)
        {
            var opResult = new OperationResult();
            var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();
            // Passing destination.Id is what lets GetModelUpdates build a change update instead of
            // a create.
            GetModelUpdates(source, modelUpdates, modificationModel, destination.Id);

            PerformItemUpdate(source, modelUpdates, opResult);

            return opResult;
        }

        protected override OperationResult Delete(PurchaseInvoiceItem newEntity)
        {
            // Lines are never deleted by this import; any attempt throws.
            throw new NotSupportedException();
        }
        #region Helpers 
        private void FetchSuppliers(List<ExternalPurchaseInvoiceItem> sourceList)
        {
            // Fetch suppliers
            var externalIds = sourceList
                .Select(sl => sl.SupplierIdentifier).Where(id => !string.IsNullOrEmpty(id)).Select(id => id)
                .Distinct()
                .Where(id => !_suppliers.ContainsKey(id))
                .ToList();

            if (!externalIds.Any())
                return;

            // All pending identifiers go out in one request, restricted to actors with the
            // "Supplier" role.
            var suppliersResult = _actorApiServiceClient.GetActorsByIdentifiersCompat(new GetActorsByIdentifiersRequest()
            {
                Identifiers = externalIds,
                PropertiesToLoad = ActorProperties.FieldSet,
                RoleSystemName = "Supplier"
            }).UnwrapValue(); ;

            // Only successful lookups are cached, so an unknown supplier is requested again on the
            // next batch.
            var suppliers = suppliersResult.Where(a => a.ResultCode == GetResultCode.Success).ToDictionary(a => a.Key, a => a.UnwrapValue());
            _suppliers.AddRange(suppliers);
        }

        /// <summary>
        /// Returns null for an empty identifier or one not in the cache, which leaves the supplier
        /// part of the business key built from a null id.
        /// </summary>
        private Actor GetSupplier(string supplierIdentifier)
        {
            if (string.IsNullOrEmpty(supplierIdentifier))
                return null;
            if (!_suppliers.TryGetValue(supplierIdentifier, out var supplier))
                return null;
            return supplier;
        }

        #endregion
    }
}
