/*
 * Creates products through the service, answers lookups (partners by number, a category's VAT
 * rate, currencies and their conversion factors) and loads products for the editing sheet.
 * CreateProduct gathers model updates and uploaded images into one CreateProductCommand. It then
 * reads the new product back to learn its identifier and VAT rate, derives the missing cost or
 * sales price, writes cost before sales price, and books the opening stock last. Each service call
 * runs inside a TokenContext scope for Token, and write calls go through Throttle.Measure under
 * the "write" label. Partner lookups share the _actorsByNumber cache, which is guarded by a lock.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// The bulk client against the real service.
/// </summary>
public sealed partial class ProductBulkClient : IThrottledBulkClient
{
    /// <summary>
    /// Creates a product, enabled unless it is to be created disabled.
    /// </summary>
    /// <remarks>
    /// The creation call carries the data fields, attributes, search tags,
    /// web texts, barcode, location, images and the main supplier. The cost
    /// price and the sales price are set afterwards, and the opening stock is
    /// booked last when a count and a stock journal are given.
    /// </remarks>
    public CreatedProduct CreateProduct(
        ProductToCreate product,
        ProductBulkCatalog catalog,
        CancellationToken cancellationToken)
    {
        // The scope stays open until the method returns, so the calls made after creation (read
        // back, prices, stock) run under the same token.
        using (TokenContext.BeginScope(Token))
        {
            // The enable or disable update is always the first entry of the model updates.
            var updates = new List<IModelUpdateContract<ProductUpdateModel>>
            {
                product.CreateDisabled
                    ? new DisableProductModelUpdate()
                    : new EnableProductModelUpdate()
            };

            var change = new ChangeProductModelUpdate();
            // Only the fields the input carries are assigned; a null input field leaves the change
            // model's field unassigned.
            if (product.Description is { } description) change.Description = description.ToOptional();
            if (product.Ean is { } ean) change.GlobalTradeItemNumber = ean.ToOptional();
            if (product.IsFractionalQuantityAllowed is { } fractional)
                change.IsFractionalQuantityAllowed = fractional.ToOptional();
            // An empty tag list assigns nothing, so no tag list is sent.
            if (product.SearchTagIds.Count > 0) change.SearchTagIds = product.SearchTagIds.ToList().ToOptionalIList();
            if (product.Dimensions is { } dimensions) ProductEditing.SetDimensions(change, dimensions, false);
            // An explicit actor id wins over a number. A number that ActorByNumber cannot resolve
            // throws before anything is created. With neither, no manufacturer is set and no main
            // supplier can be added further down.
            var manufacturerId = product.ManufacturerActorId
                ?? (product.ManufacturerNumber is { } manufacturerNumber ? ActorIdOf(manufacturerNumber) ?? throw new InvalidOperationException(manufacturerNumber + ": ?") : default(int?));
            if (manufacturerId is { } manufacturer) change.ManufacturerActorId = manufacturer.ToOptionalNullable();

            updates.Add(change);
            updates.AddRange(product.AttributeUpdates);
            if (product.Web is { IsEmpty: false } web) updates.AddRange(web.Updates());
            if (product.Barcode is { } barcode) updates.Add(new AddProductBarCodeModelUpdate { Code = barcode });
            if (product.LocationId is { } location) updates.Add(new AddProductLocationToProductModelUpdate { ProductLocationId = location });

            // Images are uploaded one by one before the command is sent. The first gets IsPrimary,
            // and Order follows the input order: the third image has index 2, so Order 2 and not
            // primary.
            for (var index = 0; index < product.Images.Count; index++)
            {
                var image = product.Images[index];
                var mediaItem = Throttle.Measure("write", cancellationToken, () => UploadImage(image, product.DisplayName));
                updates.Add(new AddProductImageModelUpdate
                {
                    MediaItemId = mediaItem,
                    IsPrimary = (index == 0).New(),
                    Order = index
                });
            }

            var command = new CreateProductCommand
            {
                DisplayName = product.DisplayName,
                ProductCategoryId = product.CategoryId,
                Kind = product.Kind,
                ModelUpdates = updates
            };

            // The supplier entry needs both the flag and a resolved manufacturer id; with the flag
            // but no manufacturer, no supplier is set.
            if (product.ManufacturerIsMainSupplier && manufacturerId is { } manufacturerActor)
            {
                command.ProductSuppliersChangeSet = new ProductSuppliersChangeSet
                {
                    CreateModels = new List<CreateProductSupplierModel>
                    {
                        new CreateProductSupplierModel
                        {
                            SupplierActorId = manufacturerActor,
                            MarkAsMain = true.ToOptional()
                        }
                    }.ToOptionalIList()
                }.ToOptional();
            }

            if (product.Identifier is { } identifier) command.Identifier = identifier.ToOptional();

            // A failure here means no product exists yet, so a plain InvalidOperationException is
            // thrown instead of ProductCreatedException.
            var created = Throttle.Measure("write", cancellationToken,
                () => this.Resolve<IProductApiServiceClient>().CreateProduct(command));
            if (created.IsFailed)
                throw new InvalidOperationException(created.Error?.Message ?? created.Error?.ErrorCode.ToString());
            var createdId = created.UnwrapValue().Id;

            var idOnList = true;
            ProductRow? readBack;
            // The first read asks for the price and VAT properties. If that throws
            // InvalidOperationException, the product is loaded again with no extra properties and
            // idOnList becomes false, meaning no VAT rate is available.
            try
            {
                readBack = Load([createdId], catalog, cancellationToken, null,
                    Qualara.Inventory.Web.ServiceClients.ProductPageEntryProperties.SalesPrices
                        | Qualara.Inventory.Web.ServiceClients.ProductPageEntryProperties.CurrentSalesPriceWithoutVat
                        | Qualara.Inventory.Web.ServiceClients.ProductPageEntryProperties.VariantOverridableProperties
                        | Qualara.Inventory.Web.ServiceClients.ProductPageEntryProperties.SoldCounts
                        | Qualara.Inventory.Web.ServiceClients.ProductPageEntryProperties.SalesPriceVatRate).FirstOrDefault();
            }
            catch (InvalidOperationException)
            {
                readBack = Load([createdId], catalog, cancellationToken, null,
                    Qualara.Inventory.Web.ServiceClients.ProductPageEntryProperties.None).FirstOrDefault();
                idOnList = false;
            }
            // Without a read-back row the product is named by its id, as in "#4711", in every
            // later message.
            var number = readBack?.Identifier ?? "#" + createdId;
            var vatRate = readBack?.Facts?.VatRate;

            var priceGiven = product.MarkupPercent is not null || product.MarginPercent is not null;

            var cost = product.CostPrice;
            // Without a VAT rate, a net price cannot be grossed up, and a price rule cannot run
            // when it derives cost from price or must produce the sales price. The product already
            // exists, so the exception carries its id and number.
            if (!idOnList)
            {
                if (product.SalesPriceNet is not null
                    || priceGiven && (product.DeriveCostFromPrice || product.SalesPrice is null))
                    throw new ProductCreatedException(createdId, number,
                        "the VAT rate of the category is unknown, the prices are not set.");
            }

            // A gross sales price is taken as given. A net price is grossed up and rounded to
            // cents: net 9.99 at 19 % gives 11.8881, stored as 11.89. A null rate on a readable
            // row counts as 0 %.
            var sale = product.SalesPrice
                ?? (product.SalesPriceNet is { } net
                    ? Math.Round(net * (1 + (vatRate ?? 0M) / 100), 2, MidpointRounding.AwayFromZero)
                    : default(decimal?));
            // Only one direction runs. Either the cost is derived from the gross sales price by
            // markup or margin, or, when no sales price exists, a rule was given and a cost is
            // known, the sales price is derived from the cost with the rounding steps. Otherwise
            // cost and sale stay as given.
            if (product.DeriveCostFromPrice && sale is { } saleGross)
            {
                cost = ProductCreation.CostFromRule(saleGross, product.MarkupPercent, product.MarginPercent, vatRate);
            }
            else if (sale is null && priceGiven && cost is { } costKnown)
            {
                sale = ProductCreation.PriceFromRule(costKnown, product.MarkupPercent, product.MarginPercent, vatRate,
                    product.RoundNetTo, product.RoundGrossTo);
            }

            // The cost price is written before the sales price; an error text from either write
            // stops the method with ProductCreatedException.
            if (cost is { } costValue)
            {
                var error = UpdateStandardCostPrice(createdId, costValue);
                if (error is not null) throw new ProductCreatedException(createdId, number, error);
            }

            if (sale is { } saleGross2)
            {
                // The product's own current ordinal price type is preferred; if it has none, the
                // catalog's first ordinal price type is used, and with neither the sales price
                // cannot be set.
                var salesPriceType = (CurrentOrdinalPriceTypes([createdId], cancellationToken).TryGetValue(createdId, out var currentType)
                        ? currentType
                        : catalog.OrdinalPriceTypes.FirstOrDefault()?.Id)
                    ?? throw new ProductCreatedException(createdId, number, "no sales price type");
                var error = SetStandardSalesPrice(createdId, salesPriceType, saleGross2);
                if (error is not null) throw new ProductCreatedException(createdId, number, error);
            }

            // Stock is booked only when both a count and a stock journal are given; one without
            // the other books nothing.
            if (product.StockCount is { } count && product.StockJournalId is { } journalId)
            {
                // The product's own location is used only if it belongs to this organizational
                // unit. Otherwise the unit's default location is used, then its first. With none,
                // an InvalidOperationException naming the number is thrown, not
                // ProductCreatedException.
                var candidates = catalog.AllLocations.Where(it => it.OrganizationalUnitId == OrganizationalUnitId).ToList();
                var locationId = product.LocationId is { } own && candidates.Any(it => it.Id == own)
                    ? own
                    : (candidates.FirstOrDefault(it => it.IsDefault) ?? candidates.FirstOrDefault())?.Id
                      ?? throw new InvalidOperationException(number + ": no stock location");
                var source = new CreateStockDraftEntrySource
                {
                    ProductId = createdId,
                    ProductLocationId = locationId,
                    OrganizationalUnitId = OrganizationalUnitId,
                    Count = count,
                    StockDate = DateTimeOffset.Now,
                    Description = "SyncTool".ToOptional()
                };
                // The stock entry takes the cost price from the input, not a cost derived from the
                // sales price above.
                if (product.CostPrice is { } stockCost) source.CostPrice = stockCost.ToOptional();

                // One appendix with a single draft entry is added to the journal, described by the
                // product number and sent with ForceBook set.
                var appended = Throttle.Measure("write", cancellationToken, () => this.Resolve<IStockDraftEntryApiServiceClient>()
                    .CreateStockAppendixWithDraftEntries(new CreateStockAppendixWithDraftEntriesCommand
                    {
                        StockAppendixSource = new CreateStockAppendixSource
                        {
                            StockDraftId = journalId,
                            Description = number.ToOptional()
                        },
                        StockDraftEntrySources = [source],
                        ForceBook = true.ToOptional()
                    }));
                if (appended.IsFailed)
                    throw new ProductCreatedException(createdId, number, appended.Error?.Message ?? appended.Error?.ErrorCode.ToString() ?? "?", true);
            }

            // The returned cost and sale are the values after derivation, so they can differ from
            // the input.
            return new CreatedProduct(createdId, number, cost, sale, vatRate);
        }
    }

    // ——— other features of the service ———

    /// <summary>
    /// The partner whose identifier is the number, with its name; the
    /// answers are cached by number.
    /// </summary>
    public (int Id, string Name)? ActorByNumber(string number)
    {
        // Keys are trimmed, so " 100 " and "100" share one cache entry.
        var key = number.Trim();
        // Null answers are cached too, so an unknown number is searched only once. The lock covers
        // only the cache, so two threads may search the same key at once, and the later write
        // wins.
        lock (_actorsByNumber)
            if (_actorsByNumber.TryGetValue(key, out var cached)) return cached;

        // The first search takes up to five hits and keeps one whose trimmed identifier equals the
        // key ignoring case. The second asks for two hits, and SingleOrDefault keeps one only when
        // exactly one came back, throwing when two did.
        using (TokenContext.BeginScope(Token))
        {
            // An exact hit in the identifier comes first; otherwise the only
            // partner the search finds.
            var actor = this.Resolve<IActorApiServiceClient>()
                    .GetActorsPage(new GetActorsPageRequest
                    {
                        Offset = 0,
                        Count = 5,
                        IdentifierPattern = key.ToOptional(),
                        PropertiesToLoad = ActorProperties.FieldSet
                    }).UnwrapValue().Entries
                    .FirstOrDefault(it => string.Equals(it.IdentifierSearch?.Trim(), key, StringComparison.OrdinalIgnoreCase))
                ?? this.Resolve<IActorApiServiceClient>()
                    .GetActorsPage(new GetActorsPageRequest
                    {
                        Offset = 0,
                        Count = 2,
                        IdentifierPattern = key.ToOptional(),
                        PropertiesToLoad = ActorProperties.FieldSet
                    }).UnwrapValue().Entries
                    .SingleOrDefault();
            // A partner without ActorText is named by the key.
            var found = actor is null ? null : ((int, string)?)(actor.Id, actor.ActorText ?? key);
            lock (_actorsByNumber) _actorsByNumber[key] = found;
            return found;
        }
    }

    private int? ActorIdOf(string number) => ActorByNumber(number)?.Id;

    /// <summary>
    /// The VAT rate of a category, read from any one of its products. Not
    /// known when the category has no product or the rate cannot be read.
    /// </summary>
    public (bool Known, decimal? Rate) CategoryVatRate(int categoryId)
    {
        using (TokenContext.BeginScope(Token))
        {
            try
            {
                // One product of the category is read across every enable state. No product gives
                // (false, null); a product without a VAT rate gives (true, null).
                var entry = this.Resolve<IProductApiServiceClient>().GetProductPage(new GetProductPageRequest
                {
                    Offset = 0,
                    Count = 1,
                    CategoryIds = new List<int> { categoryId }.ToOptionalIList(),
                    OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
                    PageEntryPropertiesToLoad = (
                        ProductPageEntryProperties.SalesPrices
                        | ProductPageEntryProperties.CurrentSalesPriceWithoutVat
                        | ProductPageEntryProperties.VariantOverridableProperties
                        | ProductPageEntryProperties.SoldCounts
                        | ProductPageEntryProperties.SalesPriceVatRate).ToOptional(),
                    EnableStateOptions = EnableStateOptions.All.ToOptional()
                }).UnwrapValue().Entries.FirstOrDefault();
                return entry is null ? (false, default) : (true, entry.SalesPriceVatRate?.Value);
            }
            catch (InvalidOperationException)
            {
                // A read that throws InvalidOperationException counts as an unknown rate rather
                // than a failure.
                return (false, default);
            }
        }
    }

    /// <summary>All currencies, with the ISO code the file declares them by.</summary>
    public IReadOnlyList<(int Id, string IsoCode, string Name)> Currencies()
    {
        using (TokenContext.BeginScope(Token))
        {
            var service = this.Resolve<ICurrencyApiServiceClient>();
            var result = new List<(int, string, string)>();
            IList<Currency> page;
            // Pages of 100 are read with the offset set to the count collected so far. A short
            // page ends the loop, so exactly 100 currencies take one more request that returns
            // empty.
            do
            {
                page = service.GetCurrencyPage(new GetCurrencyPageRequest { Offset = result.Count, Count = 100 })
                    .UnwrapValue().Entries;
                // The code falls back from ISO code to system name, display name, then "#" and the
                // id; the name falls back from display name to ISO code, then "#" and the id.
                result.AddRange(page.Select(it => (it.Id,
                    !string.IsNullOrWhiteSpace(it.IsoCode) ? it.IsoCode! : it.SystemName ?? it.DisplayName ?? "#" + it.Id,
                    it.DisplayName ?? it.IsoCode ?? "#" + it.Id)));
            } while (page.Count >= 100);
            return result;
        }
    }

    /// <summary>
    /// What one unit of a currency is worth in the default currency: one
    /// thousand of the unit is converted and divided back.
    /// </summary>
    public decimal CurrencyFactor(int currencyId)
    {
        // Converting 1000 units and dividing by 1000 reduces the effect of any rounding on the
        // converted amount: 1000 units worth 1234.5 give a factor of 1.2345.
        using (TokenContext.BeginScope(Token))
            return this.Resolve<ICurrencyConvertApiServiceClient>().GetMoneyAmountConvertedToDefaultCurrency(
                new GetMoneyAmountConvertedToDefaultCurrencyRequest
                {
                    Amount = 1000,
                    ForeignCurrencyId = currencyId
                }).UnwrapValue().ConvertedAmount / 1000;
    }

    // ——— the writes ———

    private int UploadImage(CreateImage image, string name)
    {
        // The file stays open until the upload completes. The async upload is waited on
        // synchronously, and the media item id is returned.
        using var stream = File.OpenRead(image.Path);
        return this.Resolve<IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(
            new CreateMediaItemAndUploadCommand
            {
                FileName = image.FileName,
                MediaItemName = name,
                FileRepresentation = stream,
                MediaType = image.MediaType
            }).GetAwaiter().GetResult().UnwrapValue();
    }

    // ——— the editing list ———

    /// <summary>
    /// Loads the products of the editing list with their current prices,
    /// price types and disabled state, ordered by identifier.
    /// </summary>
    public IReadOnlyList<ProductEditRow> LoadForEdit(
        IReadOnlyList<int> productIds,
        ProductBulkCatalog catalog,
        CreateRules rules,
        CancellationToken cancellationToken)
    {
        // Only the first 500 ids are loaded; any further ids are dropped without notice.
        var ids = productIds.Take(500).ToList();
        var isVatKnown = true;
        List<ProductPageEntry> entries;
        try
        {
            // This first request includes the VAT-dependent price properties; if it throws
            // InvalidOperationException, the fallback below loads only the overridable properties
            // and search tags.
            entries = LoadEntries(ids, ProductPageEntryProperties.SalesPrices
                | ProductPageEntryProperties.CurrentSalesPriceWithoutVat
                | ProductPageEntryProperties.OverridableProperties
                | ProductPageEntryProperties.VariantOverridableProperties
                | ProductPageEntryProperties.SoldCounts
                | ProductPageEntryProperties.SearchTags
                | ProductPageEntryProperties.SalesPriceVatRate, cancellationToken);
        }
        catch (InvalidOperationException)
        {
            // The VAT rate could not be read: the entries load without the
            // amounts that depend on it.
            entries = LoadEntries(ids, ProductPageEntryProperties.OverridableProperties
                | ProductPageEntryProperties.SearchTags, cancellationToken);
            isVatKnown = false;
        }
        // Live prices, current price types and the disabled set are each read once for all ids and
        // joined by product id below.
        var prices = GetCurrentSalesPrices(ids, cancellationToken);
        var priceTypes = CurrentOrdinalPriceTypes(ids, cancellationToken);
        var disabled = Disabled(ids, cancellationToken);

        return entries.Select(it =>
            {
                // The sheet's cells, under the keys that SaveEdit reads back.
                var product = it.Product;
                // Missing values become empty strings, and numbers use the invariant culture, so
                // the cells compare as plain text.
                var original = new Dictionary<string, string>
                {
                    ["DisplayName"] = product.DisplayName ?? string.Empty,
                    ["Description"] = product.Description ?? string.Empty,
                    ["Ean"] = product.GlobalTradeItemNumber ?? string.Empty,
                    ["Category"] = product.CategoryId.ToString(CultureInfo.InvariantCulture),
                    ["Fractional"] = product.IsFractionalQuantityAllowed ? "true" : "false",
                    ["SearchTags"] = string.Join(",", (it.SearchTags?.Value ?? product.SearchTags ?? []).Select(tag => tag.Id)),
                    ["Manufacturer"] = product.Manufacturer?.Identifier ?? string.Empty,
                    ["Height"] = ProductEditing.Centimeters(product.Height) ?? string.Empty,
                    ["Width"] = ProductEditing.Centimeters(product.Width) ?? string.Empty,
                    ["Length"] = ProductEditing.Centimeters(product.Length) ?? string.Empty,
                    ["Weight"] = ProductEditing.Kilograms(product.Weight) ?? string.Empty,
                    ["SeoTitle"] = product.SeoProperties?.Title ?? string.Empty,
                    ["SeoDescription"] = product.SeoProperties?.Description ?? string.Empty,
                    ["SeoKeywords"] = product.SeoProperties?.Keywords ?? string.Empty,
                    ["CostPrice"] = ProductEditing.Money(ProductRow.From(it, catalog, OrganizationalUnitId).StandardCostPrice),
                    ["SalesPrice"] = ProductEditing.Money(prices.TryGetValue(product.Id, out var live) ? live.SalesPrice : it.CurrentSalesPrice?.Value?.SalesPrice),
                };
                // Images are kept in their stored order, and the count passed on is the count of
                // this list.
                var images = (product.ProductImages ?? []).OrderBy(image => image.Order)
                    .Select(image => new ProductImageRef(image.Id, image.MediaItemId, image.IsPrimary)).ToList();
                // A product without a current price type gets null, and a product is marked
                // enabled unless it is in the disabled set. Rows are sorted by identifier,
                // ignoring case under the current culture.
                return new ProductEditRow(product.Id, product.Identifier, original,
                    priceTypes.TryGetValue(product.Id, out var typeId) ? typeId : default(int?),
                    it.SalesPriceVatRate?.Value, isVatKnown, images.Count, !disabled.Contains(product.Id), images);
            })
            .OrderBy(it => it.Identifier, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }
}
