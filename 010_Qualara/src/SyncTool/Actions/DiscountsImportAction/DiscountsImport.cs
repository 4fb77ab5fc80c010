/*
 * Imports discounts from rows read through the OLE DB retriever and brings the discount service in
 * line with them, matching rows and discounts by system name. GetSourceList reads and cleans the
 * rows and loads the customers and products they name. GetDestinationList pages in every discount
 * once and adds their customers to the same customer map, while Init loads search tags, debtor
 * categories and product categories. GetModificationInfo records per-field differences and
 * add/remove lists in a DiscountModificationInfo, which PersistUpdated and PersistNew turn into
 * model updates inside one update or create command. The comparisons can resolve only entities
 * already held in the cached fields, so those loads must run before them.
 */
using System.Data;
using System.Text.RegularExpressions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

// ReSharper disable InconsistentNaming
// ReSharper disable IdentifierTypo

namespace Qualara.SyncTool.Actions.DiscountsImportAction;

/// <summary>
/// ExternalDiscount is one source row and Discount is the service entity. DiscountModificationInfo
/// carries the recorded differences and the id and entity lists from the compare step to the
/// persist step.
/// </summary>
public class DiscountsImport : BaseEntityImportV2<ExternalDiscount, Discount, DiscountModificationInfo, BaseImportOptions>
{
    /// <summary>
    /// Every discount in the service, paged in on the first GetDestinationList call and reused
    /// after that; it stays null until then.
    /// </summary>
    private IList<Discount> _discountPageEntries;
    private IDiscountApiServiceClient _discountApiServiceClient;
    private IProductApiServiceClient _productApiServiceClient;
    private IActorApiServiceClient _actorApiServiceClient;
    private DebtorCategoryApiServiceClient _debtorCategoryApiServiceClient;
    /// <summary>
    /// Debtor categories of this import's organizational unit, loaded in Init; source names are
    /// matched against their lowercased system names.
    /// </summary>
    private IReadOnlyList<DebtorCategory> _debtorCategories;
    private IProductCategoryApiServiceClient _productCategoryApiServiceClient;
    /// <summary>
    /// All product categories, loaded in Init; source entries are matched against their lowercased
    /// Identifier.
    /// </summary>
    private IList<ProductCategory> _productCategories;
    private ISearchTagApiServiceClient _searchTagApiServiceClient;
    /// <summary>
    /// All search tags, loaded in Init; source names are matched against their lowercased display
    /// names.
    /// </summary>
    private IList<SearchTag> _searchTags;
    /// <summary>
    /// Products named somewhere in the current source batch, replaced on each GetSourceList call
    /// and empty when no row names a product.
    /// </summary>
    private List<Product> _products = [];

    /// <summary>
    /// Customer actors keyed by their customer identifier string. GetSourceList rebuilds it from
    /// the source rows and GetDestinationList extends it with the actors on existing discounts;
    /// both the customer comparison and the unknown-customer warning read only this map.
    /// </summary>
    private Dictionary<string, Actor> _customers = new();

    public DiscountsImport(ModelController modelController, BaseImportOptions importOptions) : base(modelController, importOptions)
    {
        // The clients are kept in fields and used without null checks by every fill and persist
        // method, so they must be resolved before any of those run.
        InitializeServices();
    }

    private void InitializeServices()
    {
        _discountApiServiceClient = AppContainer.Resolve<IDiscountApiServiceClient>();
        _productApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        _actorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        _debtorCategoryApiServiceClient = AppContainer.Resolve<DebtorCategoryApiServiceClient>();
        _productCategoryApiServiceClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
        _searchTagApiServiceClient = AppContainer.Resolve<ISearchTagApiServiceClient>();
    }

    /// <summary>
    /// Update path for a matched discount: builds updates from the recorded differences and sends
    /// them under the existing discount's Id.
    /// </summary>
    protected override OperationResult PersistUpdated(DiscountModificationInfo modificationModel, ExternalDiscount source, Discount destination)
    {
        var modelUpdates = CollectModelUpdates(modificationModel, source);
        return ExecuteUpdate(destination.Id, modelUpdates);
    }

    private List<IModelUpdateContract<Discount>> CollectModelUpdates(DiscountModificationInfo modificationModel, ExternalDiscount source)
    {
        var modelUpdates = new List<IModelUpdateContract<Discount>>();
        GetModelUpdates(modificationModel, source, modelUpdates);
        return modelUpdates;
    }

    private OperationResult ExecuteUpdate(int destinationId, List<IModelUpdateContract<Discount>> modelUpdates)
    {
        var result = new OperationResult();

        // When nothing changed, no call is made and the returned result holds no errors.
        if (!modelUpdates.Any())
        {
            return result;
        }

        var command = new UpdateDiscountCommand
        {
            EntityId = destinationId,
            ModelUpdates = modelUpdates
        };

        // All collected updates travel in a single command for this discount.
        var response = _discountApiServiceClient.UpdateDiscount(command);
        if (response.IsFailed)
        {
            // Only a failed response adds anything; its error is copied into the result.
            result.Add(response.Error);
        }

        return result;
    }

    /// <summary>
    /// Builds the update list for one discount in a fixed order: scalar fields, then tag and
    /// category lists, then customer changes, then product changes. PersistNew reuses it for
    /// discounts that are being created.
    /// </summary>
    private void GetModelUpdates(DiscountModificationInfo modificationModel, ExternalDiscount source,
        List<IModelUpdateContract<Discount>> modelUpdates)
    {
        // Computed first because CheckFieldModifications folds the amount into the same update as
        // the other scalar fields.
        var percentOrFixed = PreparePercentOrFixed(modificationModel, source);

        CheckFieldModifications(modificationModel, source, percentOrFixed, modelUpdates);
        // These lists come from the modification info, which the Handle* methods set only when
        // AddModificationInfo returns true for that field.
        var (searchTagsToBeAdded, customerCategoriesToBeAdded, productCategoriesToBeAdded) = PrepareDescriptors(modificationModel);

        // One update carries whichever of the three lists have entries; when all three are empty
        // nothing is added here, so this step by itself never sends an empty set.
        if (searchTagsToBeAdded.Any() || customerCategoriesToBeAdded.Any() || productCategoriesToBeAdded.Any())
        {
            modelUpdates.Add(new UpdateDiscountModelUpdate
            {
                SearchTags = searchTagsToBeAdded.ToOptionalIfAny(),
                CustomerCategories = customerCategoriesToBeAdded.ToOptionalIfAny(),
                ProductCategories = productCategoriesToBeAdded.ToOptionalIfAny()
            });
        }

        // Customer and product membership changes are appended as separate add and remove updates
        // after the field and descriptor updates.
        AddOrRemoveCustomersToDiscount(modificationModel, modelUpdates);

        AddOrProductsToDiscount(modificationModel, modelUpdates);
    }

    private static void CheckFieldModifications(DiscountModificationInfo modificationModel, ExternalDiscount source,
        PercentOrFixed? percentOrFixed, List<IModelUpdateContract<Discount>> modelUpdates)
    {
        // Display name, period, manual flag, quantity condition and amount travel in one update, so
        // any one of them changing resends them all. The ones not modified are sent as null.
        if (modificationModel.IsFieldModified(DiscountsImportAction.DisplayName) ||
            modificationModel.IsFieldModified(DiscountsImportAction.FromDate) ||
            modificationModel.IsFieldModified(DiscountsImportAction.ToDate) ||
            modificationModel.IsFieldModified(DiscountsImportAction.IsManual) ||
            modificationModel.IsFieldModified(DiscountsImportAction.QuantityCondition) ||
            modificationModel.IsFieldModified(DiscountsImportAction.Percent) ||
            modificationModel.IsFieldModified(DiscountsImportAction.Amount))
        {
            modelUpdates.Add(PrepareModelUpdate(modificationModel, source, percentOrFixed));
        }
    }

    /// <summary>
    /// Turns the resolved tags and categories stored in the modification info into the descriptor
    /// types the service expects.
    /// </summary>
    private static (
        IList<EntityDescriptor> SearchTagsToBeAdded,
        IList<DiscountCustomerCategorySource> CustomerCategoriesToBeAdded,
        IList<EntityDescriptor> ProductCategoriesToBeAdded) PrepareDescriptors(DiscountModificationInfo modificationModel)
    {
        // Descriptors are built from entities already resolved against the cached lists, so only
        // known tags and categories reach the service.
        var searchTagsToBeAdded = modificationModel.SearchTags.Select(tag => new EntityDescriptor
        {
            Id = tag.Id,
            DisplayValue = tag.DisplayName
        }).ToIList();

        // Customer categories are sent by system name and display name, not by id.
        var customerCategoriesToBeAdded = modificationModel.DebtorCategories.Select(category => new DiscountCustomerCategorySource
        {
            SystemName = category.SystemName,
            DisplayName = category.DisplayName
        }).ToIList();

        var productCategoriesToBeAdded = modificationModel.ProductCategories.Select(category => new EntityDescriptor
        {
            Id = category.Id,
            DisplayValue = category.DisplayName
        }).ToIList();

        return (searchTagsToBeAdded, customerCategoriesToBeAdded, productCategoriesToBeAdded);
    }

    private static void AddOrRemoveCustomersToDiscount(DiscountModificationInfo modificationModel, List<IModelUpdateContract<Discount>> modelUpdates)
    {
        // Skipped only when the field is not flagged and both id lists are empty; a flagged field
        // with two empty lists gets past this check but adds nothing.
        if (!modificationModel.IsFieldModified(DiscountsImportAction.CustomerIdentifiers) &&
            !modificationModel.CustomerIdsToBeAdded.Any() &&
            !modificationModel.CustomerIdsToBeRemoved.Any())
        {
            return;
        }

        // Each added customer becomes its own update; all additions are appended before any
        // removal.
        var customersToAdd = modificationModel.CustomerIdsToBeAdded
            .Select(customerToAdd => new AddCustomerToDiscountModelUpdate { ActorId = customerToAdd });
        modelUpdates.AddRange(customersToAdd);

        var customersToRemove = modificationModel.CustomerIdsToBeRemoved
            .Select(customerToRemove => new RemoveCustomerFromDiscountModelUpdate { ActorId = customerToRemove });
        modelUpdates.AddRange(customersToRemove);
    }

    private void AddOrProductsToDiscount(DiscountModificationInfo modificationModel, List<IModelUpdateContract<Discount>> modelUpdates)
    {
        // Unlike customers, product changes are sent only when the ProductIdentifiers field itself
        // is flagged.
        if (!modificationModel.IsFieldModified(DiscountsImportAction.ProductIdentifiers))
        {
            return;
        }

        // The display value is looked up in _products when AddRange enumerates this query. It is
        // null for an id missing from _products, and SingleOrDefault throws if two entries share
        // the id.
        var productsToBeAdded = modificationModel.ProductIdsToBeAdded
            .Select(productToAdd => new AddProductModelUpdate
            {
                ProductId = productToAdd,
                ProductDisplayValue = _products.SingleOrDefault(p => p.Id == productToAdd)?.DisplayName
            });
        modelUpdates.AddRange(productsToBeAdded);

        var productsToBeRemoved = modificationModel.ProductIdsToBeRemoved
            .Select(productToRemove => new RemoveProductModelUpdate { ProductId = productToRemove });
        modelUpdates.AddRange(productsToBeRemoved);
    }

    /// <summary>
    /// Picks the single amount to send when either amount field is flagged.
    /// </summary>
    private static PercentOrFixed? PreparePercentOrFixed(DiscountModificationInfo modificationModel, ExternalDiscount source)
    {
        // Neither amount field is flagged: null leaves Amount out of the update.
        if (!modificationModel.IsFieldModified(DiscountsImportAction.Percent) &&
            !modificationModel.IsFieldModified(DiscountsImportAction.Amount))
        {
            return null;
        }

        // Percent wins when both are flagged. Example: Percent 5→10 and Amount 0→3 both flagged
        // gives Kind Percent and Value 10. A null source value becomes 0 through
        // GetValueOrDefault.
        var isPercent = modificationModel.IsFieldModified(DiscountsImportAction.Percent);
        return new PercentOrFixed
        {
            Kind = isPercent ? AmountKind.Percent : AmountKind.Fixed,
            Value = isPercent ? source.Percent.GetValueOrDefault() : source.Amount.GetValueOrDefault()
        };
    }

    private static UpdateDiscountModelUpdate PrepareModelUpdate(DiscountModificationInfo modificationModel, ExternalDiscount source, PercentOrFixed? percentOrFixed)
    {
        // Each field is set only when flagged and is null otherwise. The dates are wrapped in
        // Optional<DateTimeOffset?>, so a flagged but empty source date still gives a non-null
        // Optional that holds null. QuantityCondition stays null when the source has none, even if
        // flagged.
        return new UpdateDiscountModelUpdate
        {
            DisplayName = modificationModel.IsFieldModified(DiscountsImportAction.DisplayName) ? source.DisplayName.ToOptional() : null,
            FromDate = modificationModel.IsFieldModified(DiscountsImportAction.FromDate) ? new Optional<DateTimeOffset?> { Value = source.FromDate } : null,
            ToDate = modificationModel.IsFieldModified(DiscountsImportAction.ToDate) ? new Optional<DateTimeOffset?> { Value = source.ToDate } : null,
            IsManual = modificationModel.IsFieldModified(DiscountsImportAction.IsManual) ? source.IsManual.ToOptional() : null,
            QuantityCondition = modificationModel.IsFieldModified(DiscountsImportAction.QuantityCondition) ? source?.QuantityCondition?.ToOptionalNullable() : null,
            Amount = percentOrFixed?.ToOptional()
        };
    }

    /// <summary>
    /// Discounts that exist only in the service cannot be removed by this import; calling this
    /// throws.
    /// </summary>
    protected override OperationResult Delete(Discount newEntity)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Stored system names are compared as they are, while source names are stripped in
    /// GetSourceList, so a stored name with any other character never equals a cleaned source name.
    /// </summary>
    protected override string GetDestinationIdentifier(Discount dest) => dest.SystemName;

    protected override IList<Discount> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // All discounts are paged in once, whatever identifiersToFetch holds; later calls only
        // filter the cached list.
        if (_discountPageEntries == null)
        {
            _discountPageEntries = EntityByPageRetriever.GetByPages<GetDiscountsPageRequest, Discount>(
                pageArgs => new GetDiscountsPageRequest { Offset = pageArgs.Offset, Count = pageArgs.Count },
                r => _discountApiServiceClient.GetDiscountsPage(r).UnwrapValue());
        }

        // The customer ids of every cached discount are gathered, not only those of the requested
        // ones, so _customers can resolve destination customers by id.
        var customerIds = _discountPageEntries.SelectMany(dpe => dpe.Customers.ToList(dc => dc.ActorId)).ToList();
        FillCustomers(customerIds);

        // Matching uses the set's own comparer against the stored system name.
        return _discountPageEntries.Where(dpe => identifiersToFetch.Contains(dpe.SystemName)).ToList();
    }

    protected override string GetSourceIdentifier(ExternalDiscount src) => src.SystemName;

    protected override void Init()
    {
        // Base setup runs first. The three reference lists loaded next are read by every later
        // comparison and are not reloaded anywhere else in this class.
        base.Init();
        FillSearchTags();
        FillDebtorCategories();
        FillProductCategories();
    }

    protected override Dictionary<string, ExternalDiscount> GetSourceList(out bool hasMoreRows, HashSet<string> allIdentifiersInSource)
    {
        hasMoreRows = false;
        var sourceList = _oleDbDataRetriever.Process<ExternalDiscount>((reader, discount) =>
        {
            var systemName = reader.GetStringOrNull(DiscountsImportAction.SystemName);
            // Keeps only dots, underscores, ASCII letters and digits. Example: "Summer Sale-10%"
            // becomes "SummerSale10"; a null name becomes an empty string.
            discount.SystemName = Regex.Replace(systemName ?? "", @"[^._a-zA-Z0-9]", "");
            discount.DisplayName = reader.GetStringOrNull(DiscountsImportAction.DisplayName);
            discount.Kind = reader.GetStringOrNull(DiscountsImportAction.Kind);
            // Amount and Percent are nullable; PersistNew decides between a fixed and a percent
            // discount by which one is non-null.
            discount.Amount = reader.GetDecimalOrDefault(DiscountsImportAction.Amount);
            discount.Percent = reader.GetDecimalOrDefault(DiscountsImportAction.Percent);
            discount.QuantityCondition = reader.GetIntOrNull(DiscountsImportAction.QuantityCondition);
            // A missing IsManual value reads as false.
            discount.IsManual = reader.GetBooleanOrDefault(DiscountsImportAction.IsManual, false);
            discount.FromDate = reader.GetDateTimeOrNull(DiscountsImportAction.FromDate);
            discount.ToDate = reader.GetDateTimeOrNull(DiscountsImportAction.ToDate);
            // The five list columns default to an empty string, so the later Split calls always
            // get a string.
            discount.Tags = reader.GetStringOrDefault(DiscountsImportAction.Tags, "");
            discount.CategoryIdentifiers = reader.GetStringOrDefault(DiscountsImportAction.CategoryIdentifiers, "");
            discount.DebtorCategories = reader.GetStringOrDefault(DiscountsImportAction.DebtorCategories, "");
            discount.CustomerIdentifiers = reader.GetStringOrDefault(DiscountsImportAction.CustomerIdentifiers, "");
            discount.ProductIdentifiers = reader.GetStringOrDefault(DiscountsImportAction.ProductIdentifiers, "");

            // Rows whose cleaned system name is blank make the callback return false.
            return !string.IsNullOrWhiteSpace(discount.SystemName);
        }, out hasMoreRows);

        // Duplicates are removed before the customer and product lookups, which use only the rows
        // that remain.
        sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);
        // This replaces _customers entirely, so actors added earlier by the id-based overload are
        // dropped unless GetDestinationList runs again afterwards.
        FillCustomers(sourceList);
        // Replaces _products with the products this batch names.
        FillProductIdentifiers(sourceList);

        return sourceList?.ToDictionary(GetSourceIdentifier, src => src) ?? new Dictionary<string, ExternalDiscount>();
    }

    private void FillProductIdentifiers(List<ExternalDiscount> sourceList)
    {
        // Comma-separated identifiers from all rows are trimmed, de-duplicated and stripped of
        // blanks. Example: " P1,P2 " and "P2,," give ["P1","P2"].
        var productIdentifiers = sourceList.SelectMany(sl => sl.ProductIdentifiers.Split(','))
            .Select(pi => pi.Trim()).Distinct()
            .Where(product => !string.IsNullOrWhiteSpace(product)).ToList();

        // With no identifiers the API is not called, and the list is emptied so products from an
        // earlier batch cannot match.
        if (productIdentifiers.IsNullOrEmpty())
        {
            _products = [];
            return;
        }

        // Every page for the identifier filter is fetched, and the page entries are then reduced
        // to their Product values through ToDistinctList.
        var products = EntityByPageRetriever.GetByPages<GetProductPageRequest, ProductPageEntry>(
                pageArgs => new GetProductPageRequest
                {
                    Identifiers = productIdentifiers.ToOptionalIList(),
                    Offset = pageArgs.Offset,
                    Count = pageArgs.Count
                },
                r => _productApiServiceClient.GetProductPage(r).UnwrapValue())
            .ToDistinctList(ppe => ppe.Product);
        _products = products;
    }

    private void FillCustomers(List<ExternalDiscount> sourceList)
    {
        // Built the same way as the product identifiers: split on commas, trimmed, de-duplicated
        // and stripped of blanks.
        var customerIdentifiers = sourceList.SelectMany(sl => sl.CustomerIdentifiers.Split(','))
            .Select(pi => pi.Trim()).Distinct()
            .Where(customer => !string.IsNullOrWhiteSpace(customer)).ToList();

        // Only identifiers that the lookup with role "Customer" resolves successfully become
        // entries. Failed ones are dropped here and come back later as unknown-customer warnings.
        _customers = customerIdentifiers.Any() ? _actorApiServiceClient.GetActorsByIdentifiersCompat(
                new GetActorsByIdentifiersRequest
                {
                    Identifiers = customerIdentifiers,
                    RoleSystemName = "Customer"
                }).UnwrapValue()
            .Where(kr => kr.IsSuccess())
            .ToDictionary(c => c.Key, c => c.UnwrapValue()) : new Dictionary<string, Actor>();
    }

    /// <summary>
    /// Adds actors by numeric id for ids not already among the map's values; each new key comes
    /// from the actor's CustomerIdentifier field.
    /// </summary>
    private void FillCustomers(List<int> customerIds)
    {
        //we have to check if the customers are not received already
        var customersToFetch = customerIds.Where(id => _customers.Values.All(cust => cust.Id != id)).ToList();
        
        //if there are no customers, return
        if (!customersToFetch.Any())
        {
            return;
        }
        
        // Field properties are loaded because the key is read from an EAV field below. Repeated
        // ids in the input are not removed before the request.
        var customers = _actorApiServiceClient.GetActors(new GetActorsRequest
        {
            Ids = customersToFetch.ToOptionalIList(),
            PropertiesToLoad = ActorProperties.Fields
        }).UnwrapValue();
        
        // Single throws if an actor has no CustomerIdentifier field or has more than one, and the
        // ToDictionary below throws if two actors carry the same identifier.
        var productCustomers = customers.ToList(fc =>
            new KeyValuePair<string, Actor>(fc.EavFields.Single(ef => ef.EavFieldValue.Field.SystemName == "CustomerIdentifier").EavFieldValue.StringValue, fc));
        
        _customers.AddRange(productCustomers.ToDictionary(fc => fc.Key, fc => fc.Value));
    }

    private void FillDebtorCategories()
    {
        // Limited to this import's organizational unit, so categories of other units are reported
        // as unknown.
        _debtorCategories = _debtorCategoryApiServiceClient.GetDebtorCategoriesByOrganizationalUnit(new GetDebtorCategoriesByOrganizationalUnitRequest
        {
            OrganizationalUnitId = OrganizationalUnitId.ToOptional()
        }).UnwrapValue();
    }

    private void FillProductCategories()
    {
        // Loaded without a filter, using an empty request.
        _productCategories = _productCategoryApiServiceClient.GetProductCategories(new GetProductCategoriesRequest()).UnwrapValue();
    }

    private void FillSearchTags()
    {
        _searchTags = EntityByPageRetriever.GetByPages<GetSearchTagPageRequest, SearchTag>(
            pageArgs => new GetSearchTagPageRequest { Offset = pageArgs.Offset, Count = pageArgs.Count },
            r => _searchTagApiServiceClient.GetSearchTagPage(r).UnwrapValue());
    }

    protected override void GetModificationInfo(ExternalDiscount source, Discount destination, DiscountModificationInfo baseModificationInfo)
    {
        // GetNewValues also comes through here, with an empty discount as the destination.
        HandleAllModifications(source, destination, baseModificationInfo);
    }

    private void HandleAllModifications(ExternalDiscount source, Discount destination, DiscountModificationInfo baseModificationInfo)
    {
        // Scalar fields are compared first, then the tag, category, customer and product sets.
        // Every step records into the same modification info, and the set steps also fill the
        // lists that GetModelUpdates reads.
        HandleBaseModifications(source, destination, baseModificationInfo);
        HandleSearchTagsModifications(source, destination, baseModificationInfo);
        HandleProductCategoriesModifications(source, destination, baseModificationInfo);
        HandleDebtorCategoriesModifications(source, destination, baseModificationInfo);
        HandleCustomersModifications(source, destination, baseModificationInfo);
        HandleProductModifications(source, destination, baseModificationInfo);
    }


    private void HandleSearchTagsModifications(ExternalDiscount source, Discount destination,
        DiscountModificationInfo baseModificationInfo)
    {
        // Both sides are resolved to SearchTag objects from _searchTags before the comparison, so
        // both strings are built from the same cached objects.
        GetSearchTagsSourceAndDestination(source, destination, out var searchTagDisplayNames, out var searchTagsSource, out var searchTagsDestination);
        HandleSearchTagsModifications(baseModificationInfo, searchTagsSource, searchTagsDestination, searchTagDisplayNames);
    }

    private void HandleProductCategoriesModifications(ExternalDiscount source, Discount destination,
        DiscountModificationInfo baseModificationInfo)
    {
        GetProductCategoriesSourceAndDestination(source, destination, out var productCategorySystemNames, out var productCategoriesSource, out var productCategoriesDestination);

        HandleProductCategoriesModifications(baseModificationInfo, productCategoriesSource, productCategoriesDestination, productCategorySystemNames);
    }

    /// <summary>
    /// Works only through _customers: a source identifier missing from it counts as unknown, and a
    /// destination customer missing from it is not seen at all.
    /// </summary>
    private void HandleCustomersModifications(ExternalDiscount source, Discount destination, DiscountModificationInfo baseModificationInfo)
    {
        //we compare customers => Discount has list of customer ids
        //source has a list of customer identifiers

        //1. We get list of customer identifiers from source and sort it    
        var customerIdentifiersInSource = source.CustomerIdentifiers
            .Split(",")
            .Select(c => c.Trim())
            .Distinct()
            .Where(c => !string.IsNullOrEmpty(c))
            .OrderBy(c => c)
            .ToList();

        //2. Get source customers - that are in _customers list and in the source customer identifiers
        var customersSource = _customers
            .Where(c => customerIdentifiersInSource.Any(custIdentifierInSource => c.Key == custIdentifierInSource))
            .Select(c => c.Value).ToList();

        //3. Get destination customers - that are in _customers list and on destination discount and sort their identifiers
        var customersDestination = _customers.Where(cust => destination.Customers.Any(destCustomer => cust.Value.Id == destCustomer.ActorId))
            .Select(c => c.Value).ToList();
        // The keys of the same entries, sorted with the default string ordering like the source
        // list, so equal sets give equal joined strings.
        var customerIdentifiersInDestination = _customers.Where(cust => destination.Customers.Any(destCustomer => cust.Value.Id == destCustomer.ActorId))
            .Select(c => c.Key)
            .OrderBy(c => c)
            .ToList();

        //4. Get customers added to source and customers removed from source
        var customersAddedToSource = customersSource.Except(customersDestination);
        // Both lists hold instances taken from _customers, so Except matches the same objects. A
        // customer on the discount that is missing from _customers is in neither list and is never
        // removed.
        var customersToBeRemovedFromSource = customersDestination.Except(customersSource);

        //5. Fill modificationInfo
        baseModificationInfo.CustomerIdsToBeAdded = customersAddedToSource.ToList(c => c.Id);
        baseModificationInfo.CustomerIdsToBeRemoved = customersToBeRemovedFromSource.ToList(c => c.Id);
        // The source string also holds identifiers that did not resolve. Example: source "B, A, X"
        // with X unknown and a destination holding A and B gives "A,B,X" against "A,B", so the
        // field is recorded as changed while both id lists stay empty.
        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.CustomerIdentifiers,
            oldValue: string.Join(",", customerIdentifiersInSource),
            newValue: string.Join(",", customerIdentifiersInDestination),
            showModification: true,
            isMoney: false);

        // Identifiers that the customer lookup did not resolve are reported together in one
        // warning, joined by commas.
        var unknownCustomersIds = customerIdentifiersInSource.Where(custInSource => !_customers.ContainsKey(custInSource)).ToList();
        if (unknownCustomersIds.Any())
        {
            baseModificationInfo.AddWarning(String.Format(Properties.Resource.WarnUnknownCustomerIds, string.Join(",", unknownCustomersIds)));
        }
    }

    /// <summary>
    /// Product counterpart of the customer comparison, resolved through _products instead of
    /// _customers.
    /// </summary>
    private void HandleProductModifications(ExternalDiscount source, Discount destination, DiscountModificationInfo baseModificationInfo)
    {
        //we compare products => Discount has list of product ids
        //source has a list of product identifiers

        //1. We get list of product identifiers from source and sort it    
        var productIdentifiersInSource = source.ProductIdentifiers
            .Split(",")
            .Select(p => p.Trim())
            .Distinct()
            .Where(p => !string.IsNullOrEmpty(p))
            .OrderBy(p => p)
            .ToList();

        //2. Get source products - that are in _products list and in the source product identifiers
        var productsSource = _products
            .Where(prod => productIdentifiersInSource.Any(prodIdentifierInSource => prod.Identifier == prodIdentifierInSource))
            .Select(p => p).ToList();

        //3. Get destination products - that are in _products list and on destination discount and sort their identifiers

        var productIdsInDestination = destination.Products.ToList(discountProduct => discountProduct.ProductId);
        // Destination products are looked up only in _products, which holds products named by the
        // current batch; a product on the discount that no row names is left out and never listed
        // for removal.
        var productsDestination = _products.Where(prod => productIdsInDestination.Contains(prod.Id))
            .Select(p => p).ToList();
        // Sorted the same way as the source identifiers, so equal sets produce equal strings.
        var productsIdentifiersInDestination = productsDestination.ToList(p => p.Identifier).OrderBy(p => p).ToList();

        //4. Prepare products to be added and removed
        var productsToBeAdded = productsSource.Except(productsDestination);
        // Both sides hold instances from _products, so Except matches the same objects.
        var productsToBeRemove = productsDestination.Except(productsSource);

        //5. Fill modificationInfo
        baseModificationInfo.ProductIdsToBeAdded = productsToBeAdded.ToList(p => p.Id);
        baseModificationInfo.ProductIdsToBeRemoved = productsToBeRemove.ToList(p => p.Id);
        // As with customers, the source string keeps unknown identifiers while the destination
        // string can hold only resolved ones.
        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.ProductIdentifiers,
            oldValue: string.Join(",", productIdentifiersInSource),
            newValue: string.Join(",", productsIdentifiersInDestination),
            showModification: true,
            isMoney: false);

        // Identifiers match exactly, with case, as in the source filter above.
        var unknownProductsIds = productIdentifiersInSource.Where(prodInSource => _products.All(prod => prod.Identifier != prodInSource)).ToList();
        if (unknownProductsIds.Any())
        {
            baseModificationInfo.AddWarning(String.Format(Properties.Resource.WarnUnknownProductIds, string.Join(",", unknownProductsIds)));
        }
    }

    private void HandleDebtorCategoriesModifications(ExternalDiscount source, Discount destination,
        DiscountModificationInfo baseModificationInfo)
    {
        GetDebtorCategoriesSourceAndDestination(source, destination, out var debtorCategoryNames, out var debtorCategoriesSource, out var debtorCategoriesDestination);

        // Both strings are ordered by category Id and joined by system name, so the order in the
        // source column does not matter. Example: "Wholesale,Retail" and a destination holding
        // both categories compare equal.
        var debtorCategoriesSourceString = string.Join(",", debtorCategoriesSource.OrderBy(st => st.Id).ToList(st => st.SystemName));
        var debtorCategoriesDestinationString = string.Join(",", debtorCategoriesDestination.OrderBy(st => st.Id).ToList(st => st.SystemName));
        // A true result stores the resolved source categories for PrepareDescriptors; otherwise
        // DebtorCategories is left as it was.
        if (baseModificationInfo.AddModificationInfo(
                valueName: DiscountsImportAction.DebtorCategories,
                oldValue: debtorCategoriesSourceString,
                newValue: debtorCategoriesDestinationString,
                showModification: true,
                isMoney: false))
        {
            baseModificationInfo.DebtorCategories = debtorCategoriesSource;
        }

        // The source names were lowercased when split, so each one is compared with the lowercased
        // system names.
        var unknownDebtorCategories = debtorCategoryNames.Where(name => !_debtorCategories.Any(dc => dc.SystemName.ToLowerInvariant() == name)).ToList();
        if (unknownDebtorCategories.Any())
        {
            baseModificationInfo.AddWarning(String.Format(Properties.Resource.WarnUnknownDebtorCategories, string.Join(",", unknownDebtorCategories)));
        }
    }

    private void HandleSearchTagsModifications(DiscountModificationInfo baseModificationInfo, List<SearchTag> searchTagsSource,
        List<SearchTag> searchTagsDestination, List<string> sourceSearchTagDisplayNames)
    {
        // Ordered by Id and joined by display name, so column order and letter case in the source
        // do not matter.
        var searchTagsSourceString = string.Join(",", searchTagsSource.OrderBy(st => st.Id).ToList(st => st.DisplayName));
        var searchTagsDestinationString = string.Join(",", searchTagsDestination.OrderBy(st => st.Id).ToList(st => st.DisplayName));
        if (baseModificationInfo.AddModificationInfo(
                valueName: DiscountsImportAction.Tags,
                oldValue: searchTagsSourceString,
                newValue: searchTagsDestinationString,
                showModification: true,
                isMoney: false))
        {
            // Stored only when the tag field is reported as changed; GetModelUpdates reads it
            // through PrepareDescriptors.
            baseModificationInfo.SearchTags = searchTagsSource;
        }

        // Compared against lowercased display names because the source names were lowercased when
        // split.
        var unknownSearchTags = sourceSearchTagDisplayNames.Where(name => !_searchTags.Any(st => st.DisplayName.ToLowerInvariant() == name)).ToList();
        if (unknownSearchTags.Any())
        {
            baseModificationInfo.AddWarning(String.Format(Properties.Resource.WarnUnknownSearchTags, string.Join(",", unknownSearchTags)));
        }
    }


    private void HandleProductCategoriesModifications(DiscountModificationInfo baseModificationInfo, List<ProductCategory> productCategoriesSource,
        List<ProductCategory> productCategoriesDestination, List<string> productCategoriesSystemNames)
    {
        // Joined by display name and ordered by Id even though the source column holds
        // identifiers, because both sides are first resolved to ProductCategory objects.
        var productCategoryEntriesSourceString = string.Join(",", productCategoriesSource.OrderBy(st => st.Id).ToList(st => st.DisplayName));
        var productCategoryEntriesDestinationString = string.Join(",", productCategoriesDestination.OrderBy(st => st.Id).ToList(st => st.DisplayName));
        if (baseModificationInfo.AddModificationInfo(
                valueName: DiscountsImportAction.CategoryIdentifiers,
                oldValue: productCategoryEntriesSourceString,
                newValue: productCategoryEntriesDestinationString,
                showModification: true,
                isMoney: false))
        {
            baseModificationInfo.ProductCategories = productCategoriesSource;
        }

        // Unknown entries are reported by the lowercased identifier taken from the source.
        var unknownProductCategories = productCategoriesSystemNames
            .Where(identifier => _productCategories.All(pc => pc.Identifier.ToLowerInvariant() != identifier)).ToList();
        if (unknownProductCategories.Any())
        {
            baseModificationInfo.AddWarning(String.Format(Properties.Resource.WarnUnknownProductCategories, string.Join(",", unknownProductCategories)));
        }
    }

    private static void HandleBaseModifications(ExternalDiscount source, Discount destination, DiscountModificationInfo baseModificationInfo)
    {
        // Each call passes the source value as oldValue and the destination value as newValue.
        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.DisplayName,
            oldValue: source.DisplayName,
            newValue: destination.DisplayName,
            showModification: true,
            isMoney: false);

        // The destination counts as having an amount only when it is fixed, and 0 otherwise.
        // Example: a 10% discount compares source Amount (null read as 0) with 0 here, and source
        // Percent with 10 below.
        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.Amount,
            oldValue: source.Amount.GetValueOrDefault(),
            newValue: destination.Amount.Kind == AmountKind.Fixed ? destination.Amount.Value : 0,
            showModification: true,
            isMoney: false);

        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.Percent,
            oldValue: source.Percent.GetValueOrDefault(),
            newValue: destination.Amount.Kind == AmountKind.Percent ? destination.Amount.Value : 0,
            showModification: true,
            isMoney: false);

        // Kind is compared as text against the enum name. Only PersistNew parses it, and no model
        // update built here carries a kind.
        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.Kind,
            oldValue: source.Kind,
            newValue: destination.Kind.ToString(),
            showModification: true,
            isMoney: false);

        // The cast lifts the source DateTime? to DateTimeOffset?; an unspecified-kind value takes
        // the machine's local offset.
        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.FromDate,
            oldValue: (DateTimeOffset?)source.FromDate,
            newValue: destination.FromDate,
            showModification: true,
            isMoney: false);

        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.ToDate,
            oldValue: (DateTimeOffset?)source.ToDate,
            newValue: destination.ToDate,
            showModification: true,
            isMoney: false);

        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.IsManual,
            oldValue: source.IsManual,
            newValue: destination.IsManual,
            showModification: true,
            isMoney: false);

        baseModificationInfo.AddModificationInfo(
            valueName: DiscountsImportAction.QuantityCondition,
            oldValue: source.QuantityCondition,
            newValue: destination.QuantityCondition,
            showModification: true,
            isMoney: false);
    }

    //get source tags display names
    //get source tags
    //get destination tags
    private void GetSearchTagsSourceAndDestination(ExternalDiscount source, Discount destination, out List<string> sourceSearchTagDisplayNames,
        out List<SearchTag> searchTagsSource, out List<SearchTag> searchTagDestination)
    {
        //find on destination
        var destSearchTagsIds = destination.SearchTags.ToList(dst => dst.SearchTagId);

        // Tag ids that are not in _searchTags drop out of the destination side.
        searchTagDestination = _searchTags.Where(st => destSearchTagsIds.Contains(st.Id)).ToList();

        //find on source
        var srcSearchTagDisplayNames = source.Tags.Split(',')
            .ToList(st => st.Trim().ToLowerInvariant())
            .Where(st => !string.IsNullOrWhiteSpace(st))
            .Distinct()
            .ToList();

        // A source name matches a tag by its lowercased display name; names with no match stay
        // only in the name list used for warnings.
        searchTagsSource = _searchTags.Where(st => srcSearchTagDisplayNames.Contains(st.DisplayName.ToLowerInvariant())).ToList();

        sourceSearchTagDisplayNames = srcSearchTagDisplayNames;
    }

    //get source productCategory identifiers
    //get source productCategory
    //get destination productCategory
    private void GetProductCategoriesSourceAndDestination(ExternalDiscount source, Discount destination, out List<string> sourceProductCategoriesIdentifiers,
        out List<ProductCategory> productCategoriesSource, out List<ProductCategory> productCategoriesDestination)
    {
        //find on destination
        var destProductCategoriesIds = destination.ProductCategories.ToList(dpc => dpc.ProductCategoryId);

        // Category ids that are not in _productCategories drop out of the destination side.
        productCategoriesDestination = _productCategories.Where(pc => destProductCategoriesIds.Contains(pc.Id)).ToList();

        //find on source
        var srcProductCategoriesIdentifiers = source.CategoryIdentifiers.Split(',')
            .ToList(st => st.Trim().ToLowerInvariant())
            .Where(st => !string.IsNullOrWhiteSpace(st))
            .Distinct()
            .ToList();

        // Source entries match by lowercased Identifier; unmatched ones stay only in the
        // identifier list used for warnings.
        productCategoriesSource = _productCategories.Where(pc => srcProductCategoriesIdentifiers.Contains(pc.Identifier.ToLowerInvariant())).ToList();

        sourceProductCategoriesIdentifiers = srcProductCategoriesIdentifiers;
    }

    private void GetDebtorCategoriesSourceAndDestination(ExternalDiscount source, Discount destination,
        out List<string> sourceDebtorCategoriesSystemNames,
        out List<DebtorCategory> debtorCategoriesSource, out List<DebtorCategory> debtorCategoriesDestination)
    {
        //find on destination
        var destinationCategorySystemNames = destination.CustomerCategories.ToList(cc => cc.DebtorCategorySystemName);

        // Destination categories are matched by exact system name, while source names are matched
        // below after lowercasing.
        debtorCategoriesDestination = _debtorCategories.Where(dc => destinationCategorySystemNames.Contains(dc.SystemName)).ToList();

        //find on source
        var srcDebtorCategoriesSystemNames = source.DebtorCategories.Split(',')
            .ToList(st => st.Trim().ToLowerInvariant())
            .Where(st => !string.IsNullOrWhiteSpace(st))
            .Distinct()
            .ToList();

        // Source names match lowercased system names; unmatched ones stay only in the name list
        // used for warnings.
        debtorCategoriesSource = _debtorCategories.Where(dc => srcDebtorCategoriesSystemNames.Contains(dc.SystemName.ToLowerInvariant())).ToList();

        sourceDebtorCategoriesSystemNames = srcDebtorCategoriesSystemNames;
    }

    /// <summary>
    /// Records the source values as new values, then compares the source with an empty discount so
    /// that the set fields and id lists come out as plain additions.
    /// </summary>
    protected override void GetNewValues(ExternalDiscount source, DiscountModificationInfo baseModificationInfo)
    {
        base.GetNewValues(source, baseModificationInfo);

        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.Percent, newValue: source.Percent);
        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.Amount, newValue: source.Amount);
        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.DisplayName, newValue: source.DisplayName);
        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.IsManual, newValue: source.IsManual);
        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.QuantityCondition, newValue: source.QuantityCondition);
        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.FromDate, newValue: source.FromDate);
        baseModificationInfo.AddNewInfo(valueName: DiscountsImportAction.ToDate, newValue: source.ToDate);

        // Amount is set because HandleBaseModifications reads destination.Amount.Kind. Whatever
        // the default Kind is, both the Amount and Percent comparisons then see 0.
        var emptyDestination = new Discount
        {
            Amount = new PercentOrFixed(),
        };

        GetModificationInfo(source, emptyDestination, baseModificationInfo);
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalDiscount> sources)
    {
        var uploadResults = new Dictionary<string, OperationResult>();

        foreach (var source in sources)
        {
            var defaultOpRes = new OperationResult();
            // The entry is added before validation, so every source gets a result even when it is
            // rejected. Add throws if two sources share an identifier.
            uploadResults.Add(GetSourceIdentifier(source), defaultOpRes);

            // Every DiscountKind name, listed for the error message.
            var knownDiscountKinds = string.Join(",", Enum.GetNames(typeof(DiscountKind)).ToList());

            // A case-insensitive parse of the source text. A null or unmatched kind fails, while a
            // numeric string also parses because Enum.TryParse accepts underlying values.
            var parseDiscountKind = Enum.TryParse(typeof(DiscountKind), source.Kind, true, out var discountKind);
            if (!parseDiscountKind)
            {
                defaultOpRes.Add(new Error(
                    ErrorCode.Validation,
                    $"{source.Kind} is not known discount types. {knownDiscountKinds}"
                , ""));

                // A rejected row is not sent and keeps its validation error.
                continue;
            }

            // The info recorded for this row is looked up by its identifier and turned into model
            // updates exactly as on the update path.
            var modificationModel = _currentModificationInfos[GetSourceIdentifier(source)];
            var modelUpdates = new List<IModelUpdateContract<Discount>>();
            GetModelUpdates(modificationModel, source, modelUpdates);

            // The create command carries only the amount kind: Fixed when Amount is non-null,
            // otherwise Percent, and no amount when both are null. Any value travels only in the
            // model updates built above. Example: Amount 5 and Percent null gives Kind Fixed.
            var percentOrFixed = source.Amount is null && source.Percent is null
                ? null
                : new PercentOrFixed { Kind = source.Amount != null ? AmountKind.Fixed : AmountKind.Percent };

            // The calculation kind is fixed to Exclusive, and the level is this import's
            // organizational unit.
            var response = _discountApiServiceClient.CreateDiscount(new CreateDiscountCommand
            {
                SystemName = source.SystemName,
                Amount = percentOrFixed,
                CalculationKind = CalculationKind.Exclusive,
                DisplayName = source.DisplayName,
                Kind = (DiscountKind)discountKind,
                LevelId = OrganizationalUnitId,
                ModelUpdates = modelUpdates
            });

            if (response.IsFailed)
            {
                // The error goes into the entry created above, so the returned map shows it under
                // this source's identifier.
                defaultOpRes.Add(response.Error);
            }
        }

        return uploadResults;
    }
}
