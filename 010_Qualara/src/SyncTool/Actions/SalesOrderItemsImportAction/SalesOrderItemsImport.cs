/*
 * Imports sales order line items from an OLE DB source into existing sales orders through the
 * sales order API service. Source rows and destination items share the key
 * "orderIdentifier@itemOrder", so each source line pairs with the item at the same position in the
 * same order. GetDestinationList loads the parent orders and fills the two order lookups.
 * GetModificationInfo and GetNewValues record field differences, and PersistNew and PersistUpdated
 * turn each line into a create or change model update through GetModelUpdates. PerformItemUpdate
 * then sends each update as an UpdateSalesOrderCommand on the parent order, and it reads
 * _salesOrders, which only GetDestinationList fills, so that call has to come first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Config;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using static Qualara.SyncTool.Sync.Extensions.OleDbDataReaderExtensions;
using static Qualara.SyncTool.Actions.BaseFinancialAction.BaseFinancialItemImportAction;
using static Qualara.SyncTool.Actions.SalesOrderItemsImportAction.SalesOrderItemsImportAction;
using Qualara.Core.Common;
using ProductKind = Qualara.Inventory.Web.ServiceClients.ProductKind;

namespace Qualara.SyncTool.Actions.SalesOrderItemsImportAction;

public class SalesOrderItemsImport
    (ModelController modelController, BaseOleDbImportOptions importOptions)
    : BaseFinancialItemsImport<ExternalSalesOrderItem, SalesOrderItem>(modelController, importOptions)
{
    /// <summary>
    /// The property is expression-bodied, so every access resolves the client again from
    /// AppContainer.
    /// </summary>
    private ISalesOrderApiServiceClient _salesOrderApiServiceClient => AppContainer.Resolve<ISalesOrderApiServiceClient>();
    
    /// <summary>
    /// Maps order identifier to its loaded order. PerformItemUpdate uses it to find the parent
    /// order to send the command to.
    /// </summary>
    private Dictionary<string, SalesOrder> _salesOrders;
    /// <summary>
    /// Maps order Id to its loaded order so each destination item can be linked back to its parent.
    /// GetDestinationIdentifier and GetModificationInfo read the parent's identifier and state
    /// through that link.
    /// </summary>
    private Dictionary<int, SalesOrder> _salesOrdersById;
    
    /// <summary>
    /// Orders in any other state are skipped with a warning, both when comparing fields and again
    /// just before sending an update.
    /// </summary>
    private List<SalesOrderState> _statesThatSupportUpdated =
    [
        SalesOrderState.Draft,
        SalesOrderState.Converted,
        SalesOrderState.Converting,
    ];
    
    protected override Dictionary<string, ExternalSalesOrderItem> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;
        // Runs once per record. The callback's result tells whether an item order was read from
        // the row, and without one the row has no item part for its key.
        var sourceRows = _oleDbDataRetriever.Process((IDataRecord reader, ExternalSalesOrderItem externalSalesOrderItem) =>
        {
            // Optional step parameter. When it is absent, order identifiers are kept exactly as
            // read.
            var forceIdentifierHigherThan = Model.Settings.GetActiveStepIntOrNullParameterValue(ForceSalesOrderIdentifierInHigherRangeThan);
            var itemOrder = GetSourceData(reader, externalSalesOrderItem);
            if (itemOrder.HasValue)
            {
                externalSalesOrderItem.ItemOrder = itemOrder.Value;
            }

            var salesOrderIdentifier = reader.GetStringOrNull(SalesOrderIdentifier);
            // A non-numeric identifier gives null here, so the forcing below is skipped and the
            // text is kept unchanged.
            int? salesOrderNumber = int.TryParse(salesOrderIdentifier, out var parsedNumber) ? parsedNumber : null;
            externalSalesOrderItem.SalesOrderIdentifier = salesOrderIdentifier;
            if (forceIdentifierHigherThan.HasValue && salesOrderNumber.HasValue)
            {
                // The old key has to be taken before SalesOrderIdentifier changes, because
                // GetSourceIdentifier builds the key from it. For example, order "17" with item
                // order 2 starts as "17@2", and the new key keeps the "@2" suffix.
                var oldIdentifier = GetSourceIdentifier(externalSalesOrderItem);
                salesOrderIdentifier = FinancialImportHelper.ForceIdentifierLargerThan(salesOrderNumber, forceIdentifierHigherThan.Value).ToString();
                externalSalesOrderItem.SalesOrderIdentifier = salesOrderIdentifier;
                var newIdentifier = GetSourceIdentifier(externalSalesOrderItem);
                // Renames the stored row and its identifier field so the model follows the new key
                // rather than the text read from the source.
                ModelController.UpdateIdentifier(oldIdentifier, newIdentifier);
                ModelController.UpdateField(newIdentifier, SalesOrderIdentifier, salesOrderIdentifier);
            }

            return itemOrder.HasValue;
        }, out moreRows);

        // Duplicates are removed only after every identifier is final, since forcing can change
        // keys.
        sourceRows = RemoveDuplicates(sourceRows, allIdentifiersInSource);
        
        // Product and instance data are loaded for the deduplicated rows only.
        FetchProducts(sourceRows);
        FetchProductInstances(sourceRows);

        // ToDictionary throws on a repeated key, so the deduplication above must run first.
        return sourceRows.ToDictionary(GetSourceIdentifier, sl => sl);
    }

    protected override IList<SalesOrderItem> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // Each "order@item" key is cut at its first '@' to get the order identifier, so "1005@3"
        // becomes "1005". Distinct makes sure each order is requested only once. Orders come back
        // in pages with the edit properties loaded, and their items are taken from them.
        var orders = EntityByPageRetriever.GetByCollectionCriteria(identifiersToFetch
                .Select(id => id[..id.IndexOf('@')])
                .Distinct()
                .ToList(),
            (IList<string> idsBatch, PageArgs pageArgs) => new GetSalesOrdersPageRequest()
            {
                Identifiers = Optional.New(idsBatch),
                PropertiesToLoad = Optional.New(SalesOrderProperties.ForEdit),
                Offset = pageArgs.Offset,
                Count = pageArgs.Count
            },
            request => _salesOrderApiServiceClient.GetSalesOrdersPage(request).UnwrapValue());
        _salesOrders = orders.ToDictionary(so => so.Identifier, so => so);
        _salesOrdersById = orders.ToDictionary(so => so.Id, so => so);
        var allItems = orders
            .SelectMany(so => so.SalesOrderItems)
            .ToList();
        foreach (var soi in allItems)
        {
            // Links every item to its parent order so later steps can read the order's identifier
            // and state from the item.
            soi.SalesOrder = _salesOrdersById[soi.SalesOrderId];
        }
        return allItems;
    }

    /// <summary>
    /// Must build the same format as GetSourceIdentifier, using the item's Order in place of
    /// ItemOrder, or no source line would pair with an existing item.
    /// </summary>
    protected override string GetDestinationIdentifier(SalesOrderItem dest)
        => dest.SalesOrder.Identifier + "@" + dest.Order;

    protected override string GetSourceIdentifier(ExternalSalesOrderItem src)
        => src.SalesOrderIdentifier + "@" + src.ItemOrder;

    protected override void GetModificationInfo(ExternalSalesOrderItem source, SalesOrderItem destination, BaseModificationInfo modificationInfo)
    {
        // Items of orders in unsupported states get only a warning, and no field differences are
        // recorded for them.
        var destinationState = destination.SalesOrder.State;
        if (!_statesThatSupportUpdated.Contains(destinationState))
        {
            modificationInfo.AddWarning(string.Format(Properties.Resource.WarnSkippingSalesOrderState, GetSourceIdentifier(source), destinationState.ToString()));
            return;
        }
        
        modificationInfo.AddModificationInfo(AwaitsDeliveryQuantity, source.AwaitsDeliveryQuantity, destination.AwaitsDeliveryQuantity);
        
        // Only the destination amount is rounded here before comparing.
        modificationInfo.AddModificationInfo(ManualDiscountAmount, source.ManualDiscountAmount,
            destination.ManualDiscountAmount.GetRoundedMoneyAmount());
        modificationInfo.AddModificationInfo(ContraAccountAccountNumber, source.ContraAccountAccountNumber, destination.ContraAccountSettings?.ContraAccountNumber);
        modificationInfo.AddModificationInfo(DisplayName, source.DisplayName, destination.InventoryItemData.DisplayName);
        modificationInfo.AddModificationInfo(DiscountAccountNumber, source.DiscountAccountNumber, destination.FinancialData.DiscountAccountNumber);   
        modificationInfo.AddModificationInfo(SaleFinancialAccountNumber, source.SaleFinancialAccountNumber, destination.FinancialData.SaleFinancialAccountNumber);      
        modificationInfo.AddModificationInfo(UsedVatFinancialAccountNumber, source.UsedVatFinancialAccountNumber, destination.FinancialData.UsedVatFinancialAccountNumber);   
        modificationInfo.AddModificationInfo(UsedVatRate, source.UsedVatRate, destination.FinancialData.UsedVatRate);
        modificationInfo.AddModificationInfo(VatAccountNumber, source.VatAccountNumber, destination.FinancialData.VatAccountNumber);   
        modificationInfo.AddModificationInfo(VatRate, source.VatRate, destination.FinancialData.VatRate);
        modificationInfo.AddModificationInfo(IsExemptVat, source.IsExemptVat, destination.IsExemptVat);
        // Location is compared only when the source names a location found in _productLocations.
        // The resolved location's display name is compared, not the raw source text.
        if (!string.IsNullOrEmpty(source.LocationDisplayName) && _productLocations.TryGetValue(source.LocationDisplayName, out var productLocation))
        {
            modificationInfo.AddModificationInfo(LocationDisplayName, productLocation.DisplayName, destination.Location?.DisplayName);
        }

        modificationInfo.AddModificationInfo(Price, source.Price.GetRoundedMoneyAmount(), destination.Price.GetRoundedMoneyAmount());
        modificationInfo.AddModificationInfo(Quantity, source.Quantity, destination.Quantity);
        modificationInfo.AddModificationInfo(ProductIdentifier, source.ProductIdentifier, destination.InventoryItemData.ProductIdentifier);
        // When the source names a known instance, that instance's id is compared with the
        // destination's instance id.
        if (!string.IsNullOrEmpty(source.InstanceIdentifier) && _productInstances.TryGetValue(source.InstanceIdentifier, out var productInstance))
        {
            modificationInfo.AddModificationInfo(ProductIdentifier, productInstance.Id, destination.InventoryItemData.InstanceId);
        }

        // The destination kind is turned into its enum name so it compares with the source's
        // string kind.
        modificationInfo.AddModificationInfo(BaseFinancialItemImportAction.ProductKind, source.ProductKind, Enum.GetName(typeof(ProductKind), destination.InventoryItemData.ProductKind));
    }

    /// <summary>
    /// For lines with no matching destination item, every source field is recorded as a new value
    /// on top of the base ones.
    /// </summary>
    protected override void GetNewValues(ExternalSalesOrderItem source, BaseModificationInfo modificationInfo)
    {
        base.GetNewValues(source, modificationInfo);
        modificationInfo.AddNewInfo(ItemOrder, source.ItemOrder);
        modificationInfo.AddNewInfo(SalesOrderIdentifier, source.SalesOrderIdentifier);
        modificationInfo.AddNewInfo(AwaitsDeliveryQuantity, source.AwaitsDeliveryQuantity);
        modificationInfo.AddNewInfo(ContraAccountAccountNumber, source.ContraAccountAccountNumber);
        modificationInfo.AddNewInfo(DisplayName, source.DisplayName);
        modificationInfo.AddNewInfo(DiscountAccountNumber, source.DiscountAccountNumber);
        modificationInfo.AddNewInfo(SaleFinancialAccountNumber, source.SaleFinancialAccountNumber);
        modificationInfo.AddNewInfo(UsedVatFinancialAccountNumber, source.UsedVatFinancialAccountNumber);
        modificationInfo.AddNewInfo(UsedVatRate, source.UsedVatRate);
        modificationInfo.AddNewInfo(VatAccountNumber, source.VatAccountNumber);
        modificationInfo.AddNewInfo(VatRate, source.VatRate);
        modificationInfo.AddNewInfo(IsExemptVat, source.IsExemptVat);
        modificationInfo.AddNewInfo(LocationDisplayName, source.LocationDisplayName);
        modificationInfo.AddNewInfo(ManualDiscountAmount, source.ManualDiscountAmount);
        modificationInfo.AddNewInfo(Price, source.Price);
        modificationInfo.AddNewInfo(Quantity, source.Quantity);
        modificationInfo.AddNewInfo(ProductDisplayName, source.ProductDisplayName);
        modificationInfo.AddNewInfo(ProductIdentifier, source.ProductIdentifier);
        modificationInfo.AddNewInfo(InstanceIdentifier, source.InstanceIdentifier);
        modificationInfo.AddNewInfo(BaseFinancialItemImportAction.ProductKind, source.ProductKind);
    }

    /// <summary>
    /// Adds one create update or one change update to modelUpdates, or adds nothing when the
    /// product is unknown. A change needs destinationId, whose Value is read without a check.
    /// </summary>
    private void GetModelUpdates(ExternalSalesOrderItem source, List<IModelUpdateContract<SalesOrder>> modelUpdates, BaseModificationInfo modificationInfo, int? destinationId = null)
    {
        FinancialAccount financialAccount = null;
        // A contra account setting is sent only when that field changed and the number maps to a
        // known account. Otherwise it stays null. A null account number is looked up as the type's
        // default value.
        var contraAccountSetting = modificationInfo.IsFieldModified(ContraAccountAccountNumber) && _financialAccounts.TryGetValue(source.ContraAccountAccountNumber.GetValueOrDefault(), out financialAccount) && financialAccount != null
            ? new Optional<SaleContraAccountSettings> { Value = new SaleContraAccountSettings { ContraAccountNumber = financialAccount.Number} }
            : null;

        // Null discount and sale account numbers become their type's default value here.
        var financialData = new SalesItemFinancialData
        {
            VatRate = source.VatRate,
            DiscountAccountNumber = source.DiscountAccountNumber.GetValueOrDefault(),
            UsedVatRate = source.UsedVatRate,
            VatAccountNumber = source.VatAccountNumber, 
            SaleFinancialAccountNumber = source.SaleFinancialAccountNumber.GetValueOrDefault(),
            UsedVatFinancialAccountNumber = source.UsedVatFinancialAccountNumber
        };
        
        // Left null when the source location is empty or unknown, and in that case no location is
        // sent.
        StockLocation stockLocation = string.IsNullOrEmpty(source.LocationDisplayName) || !_productLocations.TryGetValue(source.LocationDisplayName, out var productLocation)
            ? null 
            : new StockLocation
            {
                DisplayName = productLocation.DisplayName,
                LocationId = productLocation.Id,
                OrganizationalUnitId = productLocation.OrganizationalUnitId
            };

        // Replaces a missing product identifier with an empty string so the lookup never gets a
        // null key.
        _products.TryGetValue(source.ProductIdentifier ?? "", out ProductPageEntry productEntry);

        // Returning here leaves modelUpdates empty, so PerformItemUpdate reports the line as not
        // saved.
        if (productEntry == null)
        {
            modificationInfo.AddError(string.Format(Properties.Resource.ErrProductNotFound, source.ProductIdentifier));
            return;
        }

        // A missing kind is treated as "Stock". If parsing fails, productKind ends up as the
        // enum's default value.
        Enum.TryParse(source.ProductKind ?? "Stock", out ProductKind productKind);
        var productInstanceId = string.IsNullOrEmpty(source.InstanceIdentifier) || !_productInstances.TryGetValue(source.InstanceIdentifier, out var productInstance) ? (int?)null : productInstance.Id;

        // Makes one product-info service call per line. Its flags decide what the item allows,
        // such as custom names, price changes and fractional quantities.
        var productInfo = _productApiService.GetProductInfo(new GetProductInfoRequest() { Id = productEntry.Product.Id }).UnwrapValue().GetValueOrDefault();
        
        var inventoryItemData = new SalesItemInventoryData
        {
            ProductId = productEntry.Product.Id,
            ProductIdentifier = productEntry.Product.Identifier,
            DisplayName = source.DisplayName,
            ProductKind = productKind,
            IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
            IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
            IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
            IsUserDefinedPriceAllowed = productInfo.IsPriceChangeAllowed,
            InstanceId = productInstanceId,
            CostPrice = source.CostPrice,
            IsProductInstanceRequired = productInfo.IsInstanceRequired
        };
        
        // Whether the line is new decides the update type. A create update sets fields directly,
        // while a change wraps each field in Optional and names the existing item.
        if (modificationInfo.IsNew)
        {
            modelUpdates.Add(new CreateSalesOrderItemModelUpdate
            {
                ContraAccountSettings = contraAccountSetting,
                FinancialData = financialData,
                Location = stockLocation == null ? null : Optional.New(stockLocation),
                Order = Optional.New(source.ItemOrder),
                Price = source.Price,
                IsExemptVat = Optional.New(!source.VatRate.HasValue),
                Quantity = source.Quantity,
                InventoryItemData = inventoryItemData,
                ManualDiscountAmount = source.ManualDiscountAmount.GetValueOrDefault()
            });
        }
        else
        {
            modelUpdates.Add(new ChangeSalesOrderItemModelUpdate
            {
                ContraAccountSettings = contraAccountSetting,
                FinancialData = Optional.New(financialData),
                Location = stockLocation == null ? null : Optional.New(stockLocation),
                Order = Optional.New(source.ItemOrder),
                Price = Optional.New(source.Price),
                IsExemptVat = Optional.New(!source.VatRate.HasValue),
                Quantity = Optional.New(source.Quantity),
                InventoryItemData = Optional.New(inventoryItemData),
                ManualDiscountAmount = Optional.New(source.ManualDiscountAmount.GetValueOrDefault()),
                ItemId = destinationId.Value
            });
        }
    }

    /// <summary>
    /// Each source line gets its own OperationResult under its key and is sent as its own command,
    /// so one failing line does not stop the others. The line's modification info must already
    /// exist under the same key.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalSalesOrderItem> source)
    {
        var result = new Dictionary<string, OperationResult>();
        foreach (var src in source)
        {
            var opResult = new OperationResult();
            result.Add(GetSourceIdentifier(src), opResult);
            var modelUpdates = new List<IModelUpdateContract<SalesOrder>>();
            var modificationInfo = _currentModificationInfos[GetSourceIdentifier(src)];
            GetModelUpdates(src, modelUpdates, modificationInfo);
            PerformItemUpdate(src, modelUpdates, true, opResult);
        }
        return result;
    }

    private void PerformItemUpdate(ExternalSalesOrderItem src, List<IModelUpdateContract<SalesOrder>> modelUpdates, bool isNew, OperationResult operationResult)
    {
        // An empty list means GetModelUpdates stopped early, for example because the product was
        // not found.
        if (modelUpdates.IsEmpty())
        {
            operationResult.Add(new Error(ErrorCode.Validation, "Line not saved", ""));
            return;
        }
        var stepSettings = ModelController.GetSelectedStepSettings();
        // The parent order must be one of those loaded by GetDestinationList. If it is not, a
        // NotExists error is recorded.
        if (_salesOrders.TryGetValue(src.SalesOrderIdentifier, out var salesOrder))
        {
            // State is checked again here because persisting does not go through
            // GetModificationInfo's state check.
            if (!_statesThatSupportUpdated.Contains(salesOrder.State))
            {
                operationResult.Warnings.Add("SalesOrder " + src.SalesOrderIdentifier + " not in expected state " + salesOrder.State);
                return;
            }
            var identifier = salesOrder.Identifier;
            // Because && binds tighter than ||, this reads as (an existing item and
            // TreatExistingSalesOrdersAsWarning) or (TreatCompletedSalesOrdersAsWarning and an
            // order state that is not supported). For example, an update with
            // TreatExistingSalesOrdersAsWarning set only adds a warning and sends nothing.
            if (!isNew && stepSettings.GetBooleanParameterValue(TreatExistingSalesOrdersAsWarning) ||
                stepSettings.GetBooleanParameterValue(TreatCompletedSalesOrdersAsWarning) && !SalesOrdersImportAction.SalesOrdersImport.IsSupportedSalesOrderState(identifier, salesOrder))
            {
                operationResult.Warnings.Add("Sales order " + identifier + " is in unsupported state " + salesOrder.State);
                return;
            }
            // All updates for the line go in one command against the parent order's Id.
            var result = _salesOrderApiServiceClient.UpdateSalesOrder(new UpdateSalesOrderCommand
            {
                EntityId = salesOrder.Id,
                ModelUpdates = modelUpdates
            });
            if (result.IsFailed)
            {
                operationResult.Add(result.Error);
            }
        }
        else
        {
            operationResult.Add(new Error(ErrorCode.NotExists, "SalesOrder " + src.SalesOrderIdentifier + " not found", ""));
        }
    }

    /// <summary>
    /// The destination item's Id tells the change update which existing item to modify.
    /// </summary>
    protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalSalesOrderItem source, SalesOrderItem destination)
    {
        var result = new OperationResult();
        var modelUpdates = new List<IModelUpdateContract<SalesOrder>>();
        GetModelUpdates(source, modelUpdates, modificationModel, destination.Id);
        PerformItemUpdate(source, modelUpdates, false, result);
        return result;
    }
}
