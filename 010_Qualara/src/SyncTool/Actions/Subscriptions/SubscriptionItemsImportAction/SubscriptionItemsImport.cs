/*
 * Imports subscription items from an OLE DB source into sales subscriptions. Each row is matched
 * to an existing item by a key made of the subscription system name and the item order, joined
 * with "@". Init loads the sales subscriptions, unless they are already loaded, then fetches each
 * one in full to get its items and caches the products those items reference by id. GetSourceList
 * reads and normalises rows, drops duplicates, and caches the source products by identifier,
 * switching on fractional quantity where needed. New and changed items are sent as item updates on
 * the owning subscription through UpdateSalesSubscription.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.SyncTool.Sync;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Qualara.Core.Contract.Api.Commands;
using Qualara.SyncTool.Actions.ProductsImportAction;

namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;

/// <summary>
/// Syncs ExternalSubscriptionItem rows into SalesSubscriptionItem entities, which are never stored
/// on their own but always reached through their parent SalesSubscription.
/// </summary>
public class SubscriptionItemsImport : BaseEntityImportV2<ExternalSubscriptionItem, SalesSubscriptionItem, BaseModificationInfo, BaseOleDbImportOptions>
{
    private readonly ISalesSubscriptionApiServiceClient _subscriptionApiServiceClient;
    private readonly IProductApiServiceClient _productApiServiceClient;

    /// <summary>
    /// Filled by GetSubscriptionsIfNeeded and then shared by destination lookup, identifier
    /// building and PersistNew, so it must be loaded before any of those run.
    /// </summary>
    private List<SalesSubscription> _allSubscriptions = new ();

    /// <summary>
    /// The two caches hold the same Product objects under different keys and are filled only
    /// through AddProductsToCache. Source rows are resolved by identifier, destination items by
    /// ProductId.
    /// </summary>
    private readonly Dictionary<string, Product> _productsByIdentifier = new ();
    private readonly Dictionary<int, Product> _productsById = new ();
    
    public SubscriptionItemsImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
    {
        _subscriptionApiServiceClient = AppContainer.Resolve<ISalesSubscriptionApiServiceClient>();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
    }

    protected override void GetNewValues(
        ExternalSubscriptionItem source,
        BaseModificationInfo baseModificationInfo)
    {
        base.GetNewValues(source, baseModificationInfo);

        // Records the three values compared in GetModificationInfo, so new items carry the same
        // columns as updated ones.
        baseModificationInfo.AddNewInfo(SubscriptionItemSupportedColumns.ProductIdentifier, source.ProductIdentifier);
        baseModificationInfo.AddNewInfo(SubscriptionItemSupportedColumns.DisplayName, source.DisplayName);
        baseModificationInfo.AddNewInfo(SubscriptionItemSupportedColumns.Quantity, source.Quantity);
    }
    
    #region Getting Source

    protected override Dictionary<string, ExternalSubscriptionItem> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;
        List<ExternalSubscriptionItem> sourceList = _oleDbDataRetriever.Process<ExternalSubscriptionItem>(
            (reader, externalSubscriptionItem) =>
            {
                // Dashes are removed and then spaces are trimmed. A system name "SUB-01 " with
                // order 2 gives an old key "SUB-01 @2" and a new key "SUB01@2".
                var itemOrder = reader.GetIntOrDefault(SubscriptionItemSupportedColumns.ItemOrder);
                var subscriptionSystemName = reader.GetStringOrDefault(SubscriptionItemSupportedColumns.SubscriptionSystemName, "");
                var newSubscriptionSystemName = subscriptionSystemName.Replace("-", "").Trim();
                var oldId = subscriptionSystemName + "@" + itemOrder;
                var newId = newSubscriptionSystemName + "@" + itemOrder;

                // ModelController.UpdateIdentifier is called only when normalisation changed the
                // name, with the raw key first and the normalised key second.
                if (oldId != newId)
                {
                    ModelController.UpdateIdentifier(oldId, newId);
                }
                
                externalSubscriptionItem.SubscriptionSystemName = newSubscriptionSystemName;
                externalSubscriptionItem.ItemOrder = itemOrder;
                
                // The cleaned identifier is the value that CacheProducts requests and that
                // GetModelUpdates later looks up in _productsByIdentifier.
                externalSubscriptionItem.ProductIdentifier = ProductsUtils.FixNotValidIdentifierChars(reader.GetStringOrDefault(SubscriptionItemSupportedColumns.ProductIdentifier, ""));

                externalSubscriptionItem.DisplayName = reader.GetStringOrDefault(SubscriptionItemSupportedColumns.DisplayName, "");
                externalSubscriptionItem.Quantity = reader.GetDecimalOrDefault(SubscriptionItemSupportedColumns.Quantity, null, 3);

                return true;
            }
            , out moreRows);

        // ToDictionary below throws on a repeated key, so this relies on RemoveDuplicates leaving
        // one item per source identifier.
        sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);
        
        // Products are cached only after duplicates are gone, and before any persisting, which
        // reads _productsByIdentifier.
        CacheProducts(sourceList);
        
        return sourceList.ToDictionary(GetSourceIdentifier, (ExternalSubscriptionItem sl) => sl);
    }

    private void CacheProducts(List<ExternalSubscriptionItem> sourceList)
    {
        // Identifiers are de-duplicated so each product is requested once. An empty list skips the
        // API call entirely.
        List<string> newProductsIdentifiers = sourceList.Select(esi => esi.ProductIdentifier).Distinct().ToList();
        IList<KeyedResult<string, Product>> productsResponse = newProductsIdentifiers.Any()
            ? _productApiServiceClient.GetProductsByIdentifiers(new GetProductsByIdentifiersRequest()
                { Identifiers = newProductsIdentifiers }).UnwrapValue()
            : new List<KeyedResult<string, Product>>();
        // Failed keyed results are dropped without an error here. An item whose product is missing
        // is reported later by GetModelUpdates as "Cannot resolve product identifier".
        List<Product> newProducts = productsResponse.Where(pke => pke.IsSuccess()).Select(pke => pke.UnwrapValue())
            .ToList();

        // The update runs on the server only. The Product objects cached next still carry the flag
        // value they were read with.
        MakeSureProductsSupportFractionalQuantity(newProducts);

        AddProductsToCache(newProducts);
    }

    private void MakeSureProductsSupportFractionalQuantity(List<Product> products)
    {
        foreach (Product product in products)
        {
            // One UpdateProduct call is made per product whose flag is false. Products that
            // already allow fractional quantity are left alone.
            if (!product.IsFractionalQuantityAllowed)
            {
                var modelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
                {
                    new ChangeProductModelUpdate()
                    {
                        IsFractionalQuantityAllowed = true.ToOptional()
                    }
                };

                _productApiServiceClient.UpdateProduct(new UpdateProductCommand()
                {
                    EntityId = product.Id,
                    ModelUpdates = modelUpdates
                }).EnsureSuccess();
            }
        }
    }

    /// <summary>
    /// Filtering on the identifier key lets the same product arrive again from a later source
    /// batch, or from both cache paths, without being added twice.
    /// </summary>
    private void AddProductsToCache(List<Product> products)
    {
        var newFilteredProducts = products
            .Distinct()
            .Where(prd => !_productsByIdentifier.ContainsKey(prd.Identifier))
            .ToList();
        
        _productsByIdentifier
            .AddRange(newFilteredProducts
                .Select(ncp => new KeyValuePair<string, Product>(ncp.Identifier, ncp)));

        _productsById
            .AddRange(newFilteredProducts
                .Select(ncp => new KeyValuePair<int, Product>(ncp.Id, ncp)));
    }

    /// <summary>
    /// The order matters: CacheProductsIfNeeded reads the items of _allSubscriptions, so the
    /// subscriptions must be loaded first.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        GetSubscriptionsIfNeeded();
        
        CacheProductsIfNeeded();
    }

    /// <summary>
    /// Only the subscription part of each key is used to filter. For {"SUB01@1","SUB02@1"} every
    /// item of SUB01 and SUB02 is returned, whatever its order. Each identifier must contain "@",
    /// otherwise parts[1] is out of range.
    /// </summary>
    protected override IList<SalesSubscriptionItem> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // key is subscription system name, items are order
        Dictionary<string, List<string>> subscriptionKeys = identifiersToFetch
            .Select(item => item.Split('@'))
            .GroupBy(parts => parts[0], parts => parts[1])
            .ToDictionary(group => group.Key, group => group.ToList());

        // A subscription whose system name matches no requested key contributes nothing.
        var filteredSubscriptions = _allSubscriptions
            .Where(subscription => subscriptionKeys.ContainsKey(subscription.SystemName));
        var filteredSubscriptionItems = filteredSubscriptions
            .SelectMany(sub => sub.Items ?? new List<SalesSubscriptionItem>());
        
        return filteredSubscriptionItems.ToList();
    }

    private void CacheProductsIfNeeded()
    {
        // Collects the ProductId of every item across all subscriptions, skipping ids already
        // cached, so repeated calls fetch only unseen products.
        List<int> itemDistinctProductIds = _allSubscriptions
            .SelectMany(sub => (sub.Items??new List<SalesSubscriptionItem>()).Select(item => item.ProductId)).ToList()
            .Where(prdId => !_productsById.ContainsKey(prdId))
            .Distinct()
            .ToList();

        List<Product> newProducts;
        // No request is sent when every referenced product is already cached.
        if (!itemDistinctProductIds.Any())
        {
            newProducts = new List<Product>();
        }
        else
        {
            // As in CacheProducts, keyed results that failed are skipped silently.
            IList<KeyedResult<int, Product>> newProductsResponse = _productApiServiceClient.GetProducts(new GetProductsRequest()
                { Ids = itemDistinctProductIds.ToOptional<IList<int>>() }).UnwrapValue();
            newProducts = newProductsResponse.Where(kr => kr.IsSuccess()).Select(kr => kr.UnwrapValue()).ToList();
        }

        AddProductsToCache(newProducts);
    }

    private void GetSubscriptionsIfNeeded()
    {
        // Loads at most once per instance when the first load found subscriptions. An empty result
        // makes every later Init page through again.
        if (_allSubscriptions.Any()) return;

        // EntityByPageRetriever supplies the offset and count for each page request; all pages are
        // collected into one list.
        _allSubscriptions = EntityByPageRetriever
            .GetByPages(pageArgs => new GetSalesSubscriptionsPageRequest() { Offset = pageArgs.Offset, Count = pageArgs.Count},
                x => _subscriptionApiServiceClient.GetSalesSubscriptionsPage(x).UnwrapValue()).ToList();
        
        // One GetSalesSubscription call per subscription. The Items from the full record replace
        // whatever the page request returned.
        foreach (SalesSubscription subscription in _allSubscriptions)
        {
            //get the subscription details, including items
            SalesSubscription fullSubscription = _subscriptionApiServiceClient.GetSalesSubscription(new GetSalesSubscriptionRequest
            {
                Id = subscription.Id
            }).UnwrapGetResultValue();

            subscription.Items = fullSubscription.Items;
        }
    }

    protected override string GetDestinationIdentifier(SalesSubscriptionItem dest)
    {
        // Builds the same "name@order" form as GetSourceIdentifier, so source and destination keys
        // can match. Single throws if the item's subscription id is absent from _allSubscriptions
        // or appears more than once.
        return _allSubscriptions.Single(sub => sub.Id == dest.SubscriptionId).SystemName + "@" + dest.Order;
    }

    protected override string GetSourceIdentifier(ExternalSubscriptionItem src)
    {
        return src.SubscriptionSystemName + "@" + src.ItemOrder;
    }
    
    protected override void GetModificationInfo(ExternalSubscriptionItem source,
        SalesSubscriptionItem destination, BaseModificationInfo modificationModel)
    {
        modificationModel
            .AddModificationInfo(SubscriptionItemSupportedColumns.Quantity, source.Quantity, destination.Quantity,
                0.1m, forceChange: true);
        
        // If the destination product is not in _productsById, the compared identifier is null and
        // will differ from any non-null source identifier.
        Product? destinationProduct = _productsById.TryGetValue(destination.ProductId, out Product? product) ? product : null;
        modificationModel
            .AddModificationInfo(SubscriptionItemSupportedColumns.ProductIdentifier, source.ProductIdentifier,
                destinationProduct?.Identifier, forceChange: true);
        modificationModel
            .AddModificationInfo(SubscriptionItemSupportedColumns.DisplayName, source.DisplayName, destination.DisplayName, forceChange: true);
    }

    #endregion

    #region Actions Hooks: Persisting
    
    /// <summary>
    /// Adds a result for every source item before any check, so each failure is reported under that
    /// item's identifier.
    /// </summary>
    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalSubscriptionItem> source)
    {
        var result = new Dictionary<string, OperationResult>();
        
        foreach (ExternalSubscriptionItem src in source)
        {
            var operationResult = new OperationResult();
            result.Add(GetSourceIdentifier(src), operationResult);

            //find the subscription
            SalesSubscription? subscription = _allSubscriptions.SingleOrDefault(sub => sub.SystemName == src.SubscriptionSystemName);
            if (subscription == null)
            {
                operationResult.Add(new Error(ErrorCode.NotExists, $"Cannot resolve subscription system name {src.SubscriptionSystemName}", ""));
                continue;
            }

            BaseModificationInfo modificationModel = _currentModificationInfos[GetSourceIdentifier(src)];
            
            // Passing null as the item selects the add branch of GetModelUpdates.
            var modelUpdates = GetModelUpdates(src, null, modificationModel, out var error);
                
            if (!string.IsNullOrEmpty(error))
            {
                operationResult.Add(new Error(ErrorCode.InternalError, error, ""));
                continue;
            }
            
            // The new item is added through an update of its parent subscription; a failed
            // response adds its Error to this item's result.
            var response = _subscriptionApiServiceClient.UpdateSalesSubscription(new ()
            {
                EntityId = subscription.Id,
                ModelUpdates = modelUpdates
            });

            if (response.IsFailed)
            {
                operationResult.Add(response.Error);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null and sets error when the source product identifier is not cached. Otherwise it
    /// returns exactly one update and sets error to null, which is what the callers test with
    /// IsNullOrEmpty.
    /// </summary>
    private List<IModelUpdateContract<SalesSubscription>> GetModelUpdates(
        ExternalSubscriptionItem src,
        SalesSubscriptionItem? subscriptionItem,
        BaseModificationInfo modificationInfo,
        out string error)
    {
        var modelUpdates = new List<IModelUpdateContract<SalesSubscription>>();
        
        _productsByIdentifier.TryGetValue(src.ProductIdentifier, out Product? identifiedProduct);
        if (identifiedProduct == null)
        {
            error = $"Cannot resolve product identifier {src.ProductIdentifier}";
            return null;
        }

        //create an inventory item source
        var inventoryItem = new InventoryItemSource()
        {
            ProductId = identifiedProduct.Id,
        };

        // An existing item gets a change update in which quantity and display name are set only
        // when modified and otherwise left null. The inventory item is always sent, whether or not
        // the product changed.
        if (subscriptionItem != null)
        {
            //update Item reference
            modelUpdates.Add(new ChangeSalesSubscriptionItemUpdate()
            {
                Quantity = modificationInfo.IsFieldModified(SubscriptionItemSupportedColumns.Quantity)
                    ? src.Quantity.ToOptional()
                    : null,
                DisplayName = modificationInfo.IsFieldModified(SubscriptionItemSupportedColumns.DisplayName)
                    ? src.DisplayName.ToOptional()
                    : null,
                InventoryItem = inventoryItem.ToOptional(),
                ItemId = subscriptionItem.Id
            });
        }
        else
        {
            // Add new Subscription Items
            modelUpdates.Add(new AddSalesSubscriptionItemUpdate()
            {
                Quantity = src.Quantity,
                DisplayName = src.DisplayName,
                InventoryItem = inventoryItem,
                Order = src.ItemOrder.ToOptional()
            });
        }

        error = null;
        
        return modelUpdates;
    }

    /// <summary>
    /// Uses destination.SubscriptionId directly, so no lookup in _allSubscriptions is needed. A
    /// product resolution error returns before any API call.
    /// </summary>
    protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalSubscriptionItem source, SalesSubscriptionItem destination)
    {
        var operationResult = new OperationResult();

        var modelUpdates = GetModelUpdates(source, destination, modificationModel, out var error);
        if (!string.IsNullOrEmpty(error))
        {
            operationResult.Add(new Error(ErrorCode.InternalError, error, ""));
            return operationResult;
        }
        
        var response = _subscriptionApiServiceClient.UpdateSalesSubscription(new ()
        {
            EntityId = destination.SubscriptionId,
            ModelUpdates = modelUpdates
        });

        if (response.IsFailed)
        {
            operationResult.Add(response.Error);
        }
        
        return operationResult;
    }

    // subscription items are not deleted
    protected override OperationResult Delete(SalesSubscriptionItem newEntity)
    {
        throw new NotSupportedException();
    }

    #endregion
}
