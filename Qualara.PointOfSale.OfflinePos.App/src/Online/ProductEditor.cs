/*
 * Reads a product's card from the server, turns it into the editable form the card works on, and
 * writes back only what the edit changed. LoadAsync gathers the product, attribute definitions,
 * template, supplier lines and supplier names in one session call and builds a ProductEditData.
 * SaveAsync compares that loaded copy with the edited copy, packs changed header fields, attribute
 * values and supplier lines into one UpdateProductCommand, then sends the purchase quantity limits
 * in a second call. The visible tabs are read and saved through TabChoices under one local key.
 * The three paged list readers each ask for a single page of at most 100 entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Container;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Loads and saves a product's card against the live server and reads the lists behind its tabs</summary>
public sealed class ProductEditor(RegisterAccess access, Store.SnapshotCatalog catalog, TabChoices tabs)
{
    /// <summary>
    /// Every server read and write in this class goes through this session, and it also supplies
    /// the fallback organizational unit.
    /// </summary>
    private readonly RegisterAccess _access = access;
    /// <summary>
    /// Supplies the register's stock unit and a fallback name for suppliers the actor lookup did
    /// not return.
    /// </summary>
    private readonly Store.SnapshotCatalog _catalog = catalog;
    /// <summary>
    /// Holds the tab choice; reads and writes both use LocalKey, so a saved choice is found again
    /// on the next read.
    /// </summary>
    private readonly TabChoices _tabs = tabs;

    /// <summary>The card whose tab choice the block saves</summary>
    public const string TabContainer = "ProductEditComponent";

    /// <summary>
    /// Shared by VisibleTabsAsync and SaveVisibleTabs; changing it in one place only would make
    /// saved choices unreadable.
    /// </summary>
    private const string LocalKey = "product-edit-tabs";

    /// <summary>The tabs to show on the card, from the saved choice or the default order</summary>
    public Task<IReadOnlyList<string>> VisibleTabsAsync() =>
        _tabs.VisibleAsync(TabContainer, LocalKey, Tabs.Select(it => it.SystemName).ToList(), SaperaTabs);

    /// <summary>Remembers the tabs chosen to be shown on the card</summary>
    public void SaveVisibleTabs(IReadOnlyList<string> visible) => _tabs.Save(LocalKey, visible);

    /// <summary>The card's tabs that Sapera also serves</summary>
    public static IReadOnlySet<string> SaperaTabNames => SaperaTabs;

    /// <summary>The card's tabs in their default order</summary>
    public static IReadOnlyList<ProductEditTab> Tabs { get; } =
    [
        new("StockSummary", Texts.K("Tilgængelighed")),
        new("StockTransactions", Texts.K("Lagerarkiv")),
        new("StockReservations", Texts.K("Reserv./bestilte")),
        new("Prices", Texts.K("Priser")),
        new("ProductBarCodes", Texts.K("Stregkoder")),
        new("Suppliers", Texts.K("Leverandører")),
        new("Attributes", Texts.K("Felter")),
        new("ProductImages", Texts.K("Billeder")),
        new("ProductVariants", Texts.K("Varianter")),
        new("ProductInstances", Texts.K("Serienummervarer")),
        new("RelatedProducts", Texts.K("Relaterede produkter")),
        new("SupplementSets", Texts.K("Tilvalgssæt")),
        new("ComposedProducts", Texts.K("Sammensatte produkter")),
        new("Translations", Texts.K("Oversættelser")),
        new("ProductAttachments", Texts.K("Vedhæftninger")),
        new("FifoAvailability", Texts.K("Tilgængelighed FIFO")),
        new("Discounts", Texts.K("Rabatter")),
        new("Sales", Texts.K("Salg")),
        new("SalesOrderQuotes", Texts.K("Tilbud")),
        new("SalesOrders", Texts.K("Salgsordrer")),
        new("Dispatches", Texts.K("Leveringer")),
        new("Invoices", Texts.K("Fakturaer")),
        new("PurchaseOrders", Texts.K("Indkøbsordrer")),
        new("PurchaseDeliveries", Texts.K("Modtagelser")),
        new("PurchaseInvoices", Texts.K("Købsfakturaer")),
        new("InventoryClaims", Texts.K("Reklamationer")),
        new("CostPriceAdjustments", Texts.K("Automatisk lagerjusteringer")),
        new("ReferencedProducts", Texts.K("Tilknyttet produkter")),
        new("MergeOperations", Texts.K("Sammenfletninger"))
    ];

    /// <summary>The card's tabs that Sapera also carries</summary>
    private static readonly HashSet<string> SaperaTabs =
    [
        "StockSummary", "ProductBarCodes", "Suppliers", "ProductImages", "ProductVariants", "ProductAttachments",
        "FifoAvailability", "StockTransactions", "StockReservations", "ProductInstances", "RelatedProducts",
        "SupplementSets", "ComposedProducts", "Discounts", "Sales", "SalesOrderQuotes", "SalesOrders", "Dispatches",
        "Invoices", "PurchaseOrders", "PurchaseDeliveries", "PurchaseInvoices"
    ];

    /// <summary>The product's automatic cost price adjustments, newest first</summary>
    public async Task<IReadOnlyList<CostPriceAdjustment>> CostPriceAdjustmentsAsync(int productId) =>
        await _access.Session.CallAsync(async clients =>
        {
            // Only the first 100 adjustments are requested, so a product with more shows at most
            // 100, sorted after the fetch rather than by the server.
            var page = await clients.Resolve<IStockAdjustmentsApiServiceAsyncClient>()
                .GetStockEntryCostPriceAdjustmentPageAsync(new GetStockEntryCostPriceAdjustmentPageRequest
                    { Offset = 0, Count = 100, ProductId = Optional.ToOptional(productId) });
            // Both appendix numbers pass through null-conditional access, so a missing source or
            // stock entry yields null instead of throwing.
            return page.UnwrapValue().Entries.Select(it => new CostPriceAdjustment(it.Adjustment.CreatedAt,
                it.Adjustment.CostPriceBefore, it.Adjustment.CostPriceAfter, it.SourceEntry?.Appendix?.AppendixNo,
                it.StockEntry?.Appendix?.AppendixNo)).OrderByDescending(it => it.At).ToList();
        }, nameof(CostPriceAdjustmentsAsync));

    /// <summary>The products the product is combined with, composed of or related to, ordered by name</summary>
    public async Task<IReadOnlyList<ReferencedProduct>> ReferencedProductsAsync(int productId) =>
        await _access.Session.CallAsync(async clients =>
        {
            // The product id is sent as a one-element id list, and only the first 100 references
            // come back.
            var page = await clients.Resolve<IProductReferenceInfoApiServiceAsyncClient>()
                .GetProductReferenceInfoPageAsync(new GetProductReferenceInfoPageRequest
                {
                    Offset = 0,
                    Count = 100,
                    ProductIds = Optional.ToOptional<IList<int>>([productId])
                });
            // The three known kinds get fixed labels, and any other kind falls back to its enum
            // name so new kinds still show. A missing referenced product gives an empty name,
            // which sorts first under the case-insensitive comparer.
            return page.UnwrapValue().Entries.Select(it => new ReferencedProduct(it.ReferencedProductId,
                    it.ReferencedProduct?.Identifier, it.ReferencedProduct?.DisplayName ?? "",
                    it.Kind switch
                    {
                        ProductReferenceKind.GroupedProductPart => "Samlet", ProductReferenceKind.BundlePart => "Sammensat",
                        ProductReferenceKind.RelatedProduct => "Relateret", _ => it.Kind.ToString()
                    }))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }, nameof(ReferencedProductsAsync));

    /// <summary>The merges into this product, newest first</summary>
    public async Task<IReadOnlyList<ProductMerge>> MergesAsync(int productId) =>
        await _access.Session.CallAsync(async clients =>
        {
            // Filters by destination, so only merges that went into this product are listed,
            // capped at 100.
            var page = await clients.Resolve<IProductApiServiceAsyncClient>()
                .GetProductMergeOperationPageAsync(new GetProductMergeOperationPageRequest
                {
                    Offset = 0,
                    Count = 100,
                    DestinationProductIds = Optional.ToOptional<IList<int>>([productId])
                });
            // When the source product is gone its numeric id stands in, formatted invariantly so
            // it reads the same in every culture.
            return page.UnwrapValue().Entries.Select(it => new ProductMerge(
                    it.SourceProduct?.Identifier ?? it.SourceProductId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    it.CreatedInfo?.ModifiedAt, it.DeleteSourceProductAfterMerge))
                .OrderByDescending(it => it.At).ToList();
        }, nameof(MergesAsync));

    /// <summary>The purpose of every category there is, by category id</summary>
    public async Task<IReadOnlyDictionary<int, ProductCategoryPurpose>> CategoryPurposesAsync() =>
        await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IProductCategoryApiServiceAsyncClient>()
                .GetProductCategoriesAsync(new GetProductCategoriesRequest())).UnwrapValue().ToDictionary(it => it.Id,
                    it => it.Purpose), nameof(CategoryPurposesAsync));

    /// <summary>
    /// Loads the card in one session call, then picks the quantity settings, builds the attribute
    /// rows and maps everything into the record the editor changes and SaveAsync later compares
    /// against.
    /// </summary>
    public async Task<ProductEditData> LoadAsync(int productId)
    {
        // All reads share one CallAsync, and the lambda returns a tuple that is taken apart here
        // for use outside it.
        var (product, definitions, supplierNames) = await _access.Session.CallAsync(async clients =>
        {
            // The flags ask the server to fill the template, locations, suppliers, attribute
            // values and purchase quantity settings in one fetch.
            var products = await clients.Resolve<IProductApiServiceAsyncClient>().GetProductsAsync(
                new GetProductsRequest
                {
                    Ids = Optional.ToOptional<IList<int>>([productId]),
                    PropertiesToLoad = Optional.ToOptional(ProductProperties.Template | ProductProperties.Location
                                       | ProductProperties.Suppliers | ProductProperties.AttributeValues
                                       | ProductProperties.PurchaseQuantitySettings)
                });
            // First throws if the list is empty, and the element is itself wrapped, so both levels
            // are unwrapped.
            var product = products.UnwrapValue().First().UnwrapValue();
            // Every attribute definition is fetched unfiltered; AttributeRows.Build sorts out
            // which ones apply to this product.
            var definitions = (await clients.Resolve<IProductAttributeApiServiceAsyncClient>()
                .GetProductAttributesAsync(new GetProductAttributesRequest())).UnwrapValue();
            // The template is fetched on its own only when the product came back without one but
            // names a template id; otherwise the loaded one is kept.
            if (product.Template == null && product.ActualProductTemplateId is { } templateId)
                product.Template = (await clients.Resolve<IProductTemplateApiServiceAsyncClient>()
                    .GetProductTemplateAsync(new GetProductTemplateRequest { Id = templateId })).UnwrapValue()
                    .GetValueOrDefault();
            // The supplier lines are replaced with the dedicated supplier read, so later code
            // works from this list rather than the one loaded with the product.
            product.Suppliers = (await clients.Resolve<IProductSupplierApiServiceAsyncClient>()
                .GetProductSuppliersAsync(new GetProductSuppliersRequest { ProductId = productId })).UnwrapValue();
            // Distinct makes a supplier with several lines count once, so the page size below
            // matches the number of distinct actors.
            var actorIds = product.Suppliers.Select(it => it.SupplierActorId).Distinct().ToList();
            // With no suppliers the actor call is skipped. Otherwise Count equals the id count so
            // one page covers them all, and ToDictionary would throw if an id came back twice.
            var names = actorIds.Count == 0
                ? new Dictionary<int, string>()
                : (await clients.Resolve<Qualara.Actors.Web.ServiceClients.IActorApiServiceAsyncClient>()
                        .GetActorsPageAsync(new Qualara.Actors.Web.ServiceClients.GetActorsPageRequest
                        { Offset = 0, Count = actorIds.Count, ActorIds = Optional.ToOptional<IList<int>>(actorIds),
                          PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.Roles })).UnwrapValue()
                    .Entries.ToDictionary(it => it.Id, it => Customers.Item(it).Name);
            // Returns the product, the definitions and the supplier names for the deconstruction
            // above.
            return (product, definitions, names);
        }, nameof(LoadAsync));
        // The register's own stock settings, otherwise the organization-wide ones
        var store = StockOrganizationalUnitId;
        // The register's own row wins. Only when it has none is the row with unit -1 used, and
        // null leaves Min and Max empty.
        var quantities = product.PurchaseQuantitySettings?.FirstOrDefault(it => it.OrganizationalUnitId == store)
                         ??
                         product.PurchaseQuantitySettings?.FirstOrDefault(it =>
                             it.OrganizationalUnitId == -1);
        // A product without attribute values passes an empty list, so Build never gets null.
        var rows = AttributeRows.Build(product.Template, definitions, product.AttributeValues ?? []);
        // Blank description and trade item number become null, cost price is left null, and only
        // supplier lines without a variant are kept, main line first. A supplier's name falls back
        // from the actor lookup to the catalog and then to a text carrying its id, and Kind is set
        // through the initializer.
        return new ProductEditData(product.Id, product.Identifier, product.DisplayName,
            string.IsNullOrWhiteSpace(product.Description) ? null : product.Description,
            string.IsNullOrWhiteSpace(product.GlobalTradeItemNumber) ? null : product.GlobalTradeItemNumber,
            product.CategoryId,
            CostPrice: null,
            PhasedOut: product.PhasedOut, IsVisibleInCashRegister: product.IsVisibleInCashRegister,
            IsUserDefinedPriceAllowed: product.IsUserDefinedPriceAllowed,
            IsFractionalQuantityAllowed: product.IsFractionalQuantityAllowed,
            IncludedInSearch: product.IncludedInSearch,
            UsePurchaseQuantitySettings: product.UsePurchaseQuantitySettings, MinQuantity: quantities?.MinQuantity,
            MaxQuantity: quantities?.MaxQuantity,
            product.Manufacturer?.DisplayName,
            (product.Locations ?? []).Select(it => it.ProductLocation?.DisplayName).OfType<string>().ToList(),
            (product.Suppliers ?? []).Where(it => it.VariantId == null).Select(it => new SupplierRow(it.Id,
                    it.SupplierActorId,
                    supplierNames.GetValueOrDefault(it.SupplierActorId)
                    ?? _catalog.FindCustomer(it.SupplierActorId)?.Name
                    ?? Texts.LF("Leverandør {0}", it.SupplierActorId), it.SupplierIdentifier, it.CostPrice, it.IsMain))
                .OrderByDescending(it => it.IsMain).ToList(),
            rows) { Kind = product.Kind };
    }

    /// <summary>Applies the changed header fields, the changed attribute values, the supplier changes and the
    /// register's stock quantity settings</summary>
    public async Task SaveAsync(ProductEditData before, ProductEditData after, decimal? costPriceBefore,
        decimal? costPriceAfter)
    {
        // Collects the changed header fields; only those set here are sent, so unchanged fields
        // stay as they are on the server.
        var change = new ChangeProductModelUpdate();
        // Flipped by Record, so the header update is added only when at least one field differs.
        var changed = false;
        // Runs the setter only for a field that differs and notes that something changed.
        void Record(bool differs, Action apply)
        {
            // An unchanged field leaves its Optional unset.
            if (!differs) return;
            // Sets one Optional on the shared change object.
            apply();
            // Marks that the header update must be sent.
            changed = true;
        }

        // Only the edited side is trimmed: before "Cup" and after "Cup " compare equal, so nothing
        // is sent.
        Record(after.Name.Trim() != before.Name, () => change.DisplayName = Optional.ToOptional(after.Name.Trim()));
        // Trimmed the same way as the name, and the trimmed value is what gets saved.
        Record(after.Identifier.Trim() != before.Identifier,
            () => change.Identifier = Optional.ToOptional(after.Identifier.Trim()));
        // Null and blank compare as empty. Before null and after "  " gives "" against "", so no
        // change; after " x " sends "x" through Blank.
        Record((after.Description ?? "").Trim() != (before.Description ?? ""),
            () => change.Description = new Optional<string?> { Value = Blank(after.Description) });
        // Same rule as the description; a value cleared to whitespace is sent as null.
        Record((after.GlobalTradeItemNumber ?? "").Trim() != (before.GlobalTradeItemNumber ?? ""),
            () => change.GlobalTradeItemNumber = new Optional<string?> { Value = Blank(after.GlobalTradeItemNumber) });
        // The category id is compared as a plain value.
        Record(after.CategoryId != before.CategoryId,
            () => change.ProductCategoryId = Optional.ToOptional(after.CategoryId));
        // The cost price comes from separate arguments, not from the records, since LoadAsync
        // leaves CostPrice null; null is sent when the price was cleared.
        Record(costPriceAfter != costPriceBefore, () => change.CostPrice = new Optional<decimal?> { Value = costPriceAfter });
        // Each flag below is sent only when it differs from the loaded value.
        Record(after.PhasedOut != before.PhasedOut, () => change.PhasedOut = Optional.ToOptional(after.PhasedOut));
        // Same rule for whether the product shows in the register.
        Record(after.IsVisibleInCashRegister != before.IsVisibleInCashRegister,
            () => change.IsVisibleInCashRegister = Optional.ToOptional(after.IsVisibleInCashRegister));
        // Same rule for whether a user-set price is allowed.
        Record(after.IsUserDefinedPriceAllowed != before.IsUserDefinedPriceAllowed,
            () => change.IsUserDefinedPriceAllowed = Optional.ToOptional(after.IsUserDefinedPriceAllowed));
        // Same rule for fractional quantities.
        Record(after.IsFractionalQuantityAllowed != before.IsFractionalQuantityAllowed,
            () => change.IsFractionalQuantityAllowed = Optional.ToOptional(after.IsFractionalQuantityAllowed));
        // Same rule for whether the product is included in search.
        Record(after.IncludedInSearch != before.IncludedInSearch,
            () => change.IncludedInSearch = Optional.ToOptional(after.IncludedInSearch));
        // Only the switch is sent here; the limits go in the separate call at the end.
        Record(after.UsePurchaseQuantitySettings != before.UsePurchaseQuantitySettings,
            () => change.UsePurchaseQuantitySettings = Optional.ToOptional(after.UsePurchaseQuantitySettings));
        // The header change comes first, then one update per changed attribute.
        var updates = new List<IModelUpdateContract<ProductUpdateModel>>();
        // The header update is added only when Record saw a difference.
        if (changed) updates.Add(change);
        // Attribute changes are added even when no header field changed.
        updates.AddRange(AttributeUpdates(before.Attributes, after.Attributes));
        // Existing supplier lines send only the fields that changed
        var supplierChanges = after.Suppliers.Select(it =>
                (it, old: before.Suppliers.FirstOrDefault(old => old.Id == it.Id)))
            .Where(it => it.old != null && (it.it.Identifier != it.old.Identifier || it.it.CostPrice != it.old.CostPrice || it.it.IsMain != it.old.IsMain))
            .Select(it => new ChangeProductSupplierModel
            {
                ProductSupplierId = it.it.Id,
                SupplierIdentifier = it.it.Identifier != it.old!.Identifier ? Optional.ToOptional((it.it.Identifier ?? "").Trim()) : null,
                CostPrice = it.it.CostPrice != it.old.CostPrice ? new Optional<decimal?> { Value = it.it.CostPrice } : null,
                IsMain = it.it.IsMain != it.old.IsMain ? Optional.ToOptional(it.it.IsMain) : null
            }).ToList();
        // Lines with id 0 have not been saved yet; a blank identifier is left unset, and
        // MarkAsMain is sent only for a main line.
        var supplierCreates = after.Suppliers.Where(it => it.Id == 0).Select(it => new CreateProductSupplierModel
            {
                SupplierActorId = it.SupplierActorId,
                SupplierIdentifier = string.IsNullOrWhiteSpace(it.Identifier) ? null : Optional.ToOptional(it.Identifier.Trim()),
                CostPrice = it.CostPrice,
                MarkAsMain = it.IsMain ? Optional.ToOptional(true) : null
            }).ToList();
        // The supplier lines the edit dropped are deleted
        var supplierDeletes = before.Suppliers.Where(it => after.Suppliers.All(kept => kept.Id != it.Id))
            .Select(it => it.Id).ToList();
        // Nothing is sent when there are no changes at all. Each empty supplier list is sent as
        // null, and the whole change set is null when all three are empty.
        if (updates.Count > 0 || supplierChanges.Count > 0 || supplierCreates.Count > 0 || supplierDeletes.Count > 0)
            await _access.Session.CallAsync(async clients => (await clients
                .Resolve<IProductApiServiceAsyncClient>().UpdateProductAsync(new UpdateProductCommand
                {
                    EntityId = before.Id, ModelUpdates = updates,
                    ProductSuppliersChangeSet = supplierChanges.Count + supplierCreates.Count + supplierDeletes.Count == 0 ? null
                        : Optional.ToOptional(new ProductSuppliersChangeSet
                        {
                            ChangeModels = supplierChanges.Count == 0 ? null : Optional.ToOptional<IList<ChangeProductSupplierModel>>(supplierChanges),
                            CreateModels = supplierCreates.Count == 0 ? null : Optional.ToOptional<IList<CreateProductSupplierModel>>(supplierCreates),
                            IdsToDelete = supplierDeletes.Count == 0 ? null : Optional.ToOptional<IList<int>>(supplierDeletes)
                        })
                })).UnwrapValue(), nameof(SaveAsync));
        // The serving register's own stock settings, saved separately since they're keyed by its organizational
        // unit instead of being part of the product
        if (after.UsePurchaseQuantitySettings
            && (after.MinQuantity != before.MinQuantity || after.MaxQuantity != before.MaxQuantity))
            await _access.Session.CallAsync(async clients => (await clients
                .Resolve<IProductApiServiceAsyncClient>().UpdateProductPurchaseQuantitySettingsAsync(
                    new UpdateProductPurchaseQuantitySettingsCommand
                    {
                        ProductId = before.Id,
                        MinQuantity = after.MinQuantity ?? 0,
                        MaxQuantity = after.MaxQuantity ?? 0,
                        OrganizationalUnitId = Optional.ToOptional(StockOrganizationalUnitId)
                    })).UnwrapValue(), nameof(SaveAsync));
    }

    /// <summary>The register's stock unit, otherwise its own organizational unit</summary>
    public int StockOrganizationalUnitId =>
        _catalog.StockOrganizationalUnitId
        ?? _access.OrganizationalUnitId;

    /// <summary>
    /// Turns whitespace-only text into null and trims the rest, so "  " clears the field and " a "
    /// saves "a".
    /// </summary>
    private static string? Blank(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();

    /// <summary>One server update per changed attribute value, a removal where the value was cleared</summary>
    private static IEnumerable<IModelUpdateContract<ProductUpdateModel>> AttributeUpdates(
        IReadOnlyList<AttributeRow> before, IReadOnlyList<AttributeRow> after)
    {
        // AttributeRows.Changes yields each changed row with a flag telling whether its value was
        // cleared.
        foreach (var (row, cleared) in AttributeRows.Changes(before, after))
        {
            // A cleared value is removed on the server rather than set to an empty value.
            if (cleared)
            {
                // A removal needs only the attribute id.
                yield return new RemoveProductAttributeValueModelUpdate { ProductAttributeId = row.Id };
                // Moves on so a cleared row does not also get a set update.
                continue;
            }
            // A set update carries the attribute id and gets its value from the row.
            var update = new SetProductAttributeValueModelUpdate { ProductAttributeId = row.Id };
            // The callback lets Fill set the boolean value on this update for flag attributes.
            AttributeRows.Fill(update, row, flag => update.BoolValue = Optional.ToOptional(flag));
            // Yielded lazily; the updates are built when AddRange in SaveAsync enumerates them.
            yield return update;
        }
    }
}
