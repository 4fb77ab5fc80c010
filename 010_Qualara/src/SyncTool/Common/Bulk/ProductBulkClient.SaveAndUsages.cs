/*
 * Saves one edited product row, builds media previews, loads product page entries in batches and
 * reports which selected products are still in use elsewhere. A save either deletes the product
 * (falling back to disabling it when the server reports it in use) or gathers every changed cell
 * into one list of model updates sent in a single Update call. Cost and sales prices are then
 * written by their own calls, and the row is committed last. Each method that calls the services
 * opens a token scope with TokenContext.BeginScope before doing so. The usage check merges
 * financial, point-of-sale, subscription and setting sources into one map of usage keys per
 * product.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Change, create and delete products through the existing services - one row per product.
/// </summary>
public sealed partial class ProductBulkClient : IThrottledBulkClient
{
    /// <summary>
    /// Deletes the product; one the server keeps because it is in use is switched off instead.
    /// </summary>
    private (bool Deleted, bool KeptInUse, string? Error) DeleteOrDisable(int productId, Func<string, string> text)
    {
        // DeleteProduct reports whether the product went away, whether the server refused because
        // it is in use, and any error text; anything but the in-use refusal is passed straight
        // back with KeptInUse false.
        var (deleted, inUse, failure) = DeleteProduct(productId, text);
        if (deleted || !inUse)
            return (deleted, false, failure);
        var disabled = Update(productId, new List<IModelUpdateContract<ProductUpdateModel>> { new DisableProductModelUpdate() });
        // Update returns null on success, so KeptInUse is true only when the disable went through;
        // otherwise its error text is returned.
        return (false, disabled == null, disabled);
    }

    /// <summary>Save the edit section of one product.</summary>
    public string SaveEdit(ProductEditRow row, CreateLayout layout, ProductBulkCatalog catalog,
        CreateRules rules, Func<string, string> text, CancellationToken cancellationToken)
    {
        // Looks up the localized format by key, then fills in the arguments.
        string Format(string key, params object[] args) => string.Format(text(key), args);

        using var scope = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(Token);

        if (row.Delete)
        {
            // The delete path returns before any edited cell is read, so other changes on a row
            // marked for deletion are not saved.
            var (deleted, keptInUse, error) = Throttle.Measure("write", cancellationToken,
                () => DeleteOrDisable(row.ProductId, text));
            if (error != null)
                throw new InvalidOperationException(error);

            // IsGone is set only on a real delete; a product that was switched off stays in the
            // list.
            row.IsGone = deleted;
            return text(deleted ? "EditDeleted" : keptInUse ? "EditKeptInUse" : "EditDeleted");
        }

        // Every update goes into this list so the product is changed by one Update call; the
        // scalar field changes share one ChangeProductModelUpdate, added only when changed is set.
        var updates = new List<IModelUpdateContract<ProductUpdateModel>>();
        var change = new ChangeProductModelUpdate();
        var changed = false;

        if (row.IsChanged("DisplayName"))
        {
            // A cleared name throws, whereas a cleared description or EAN below is sent as an
            // empty string.
            change.DisplayName = (row.Value("DisplayName") ?? throw new InvalidOperationException(text("CreateNeedsName"))).ToOptional();
            changed = true;
        }
        if (row.IsChanged("Category"))
        {
            // The category must parse and exist in the catalog; a null CategoryIds in the rules
            // means any catalog category is allowed.
            if (!int.TryParse(row.Value("Category"), out var categoryId) ||
                catalog.Categories.All(it => it.Id != categoryId))
                throw new InvalidOperationException(text("CreateNeedsCategory"));
            if (rules.CategoryIds != null && !rules.CategoryIds.Contains(categoryId))
                throw new InvalidOperationException(Format("CreateCategoryNotAllowedFormat", catalog.CategoryName(categoryId)));

            change.ProductCategoryId = categoryId.ToOptional();
            changed = true;
        }

        if (row.IsChanged("Description"))
        {
            change.Description = (row.Value("Description") ?? string.Empty).ToOptional();
            changed = true;
        }
        if (row.IsChanged("Ean"))
        {
            change.GlobalTradeItemNumber = (row.Value("Ean") ?? string.Empty).ToOptional();
            changed = true;
        }
        if (row.IsChanged("Fractional"))
        {
            // Only the exact text "true" gives true; null, "True" or any other text gives false.
            change.IsFractionalQuantityAllowed = (row.Value("Fractional") == "true").ToOptional();
            changed = true;
        }
        if (row.IsChanged("SearchTags"))
        {
            // Example: "3, 5,x,3,0" gives [3, 5]; text that is not a number and zero are dropped,
            // and repeats are removed.
            var tags = (row.Value("SearchTags") ?? string.Empty)
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(it => int.TryParse(it, out var id) ? id : 0)
                .Where(id => id != 0)
                .Distinct()
                .ToList();
            change.SearchTagIds = Optional.New<IList<int>>(tags);
            changed = true;
        }

        var dimensions = new[] { "Height", "Width", "Length", "Weight" };
        // Once any dimension changes, all four cells are parsed and checked, so a bad value in an
        // unchanged cell still stops the save; a null number passes the negative check.
        if (dimensions.Any(row.IsChanged))
        {
            var numbers = new decimal?[4];
            for (var i = 0; i < dimensions.Length; i++)
            {
                numbers[i] = ProductCreation.Number(row.Value(dimensions[i]), out var error);
                if (error != null || numbers[i] < 0m)
                    throw new InvalidOperationException(Format("CreateBadNumberFormat", row.Value(dimensions[i]) ?? string.Empty));
            }
            // Unchanged dimensions are passed as null; a changed cell whose number is null is sent
            // as 0.
            var values = new ProductDimensions(
                row.IsChanged("Height") ? numbers[0].GetValueOrDefault() : null,
                row.IsChanged("Width") ? numbers[1].GetValueOrDefault() : null,
                row.IsChanged("Length") ? numbers[2].GetValueOrDefault() : null,
                row.IsChanged("Weight") ? numbers[3].GetValueOrDefault() : null);
            ProductEditing.SetDimensions(change, values, false);
            changed = true;
        }
        // When any web or SEO cell changes, all five texts are sent together.
        if (ProductCreation.WebKeys.Any(row.IsChanged))
            updates.AddRange(new ProductWebTexts(
                row.Value("WebDisplayName"), row.Value("WebDescription"),
                row.Value("SeoTitle"), row.Value("SeoDescription"), row.Value("SeoKeywords")).Updates());

        // The Manufacturer cell counts only when the profile sets no manufacturer of its own.
        if (rules.ManufacturerActorId == null && row.IsChanged("Manufacturer"))
        {
            // An empty cell sends a null manufacturer; a name with no actor id throws with the
            // name followed by ": ?".
            var name = row.Value("Manufacturer");
            change.ManufacturerActorId = Optional.New<int?>(name == null
                ? null
                : ActorIdOf(name) ?? throw new InvalidOperationException(name + ": ?"));
            changed = true;
        }

        if (changed)
            updates.Add(change);

        // Each changed attribute becomes its own update; AttributeUpdate returns either an update
        // or an error text.
        foreach (var attribute in catalog.Attributes.Where(it => row.IsChanged(ProductCreation.AttributeKey(it.Id))))
        {
            var value = row.Value(ProductCreation.AttributeKey(attribute.Id));
            var (update, error) = catalog.AttributeUpdate(attribute.Id, value);
            if (update == null)
                throw new InvalidOperationException(Format("CreateBadAttributeFormat",
                    ProductBulkCatalog.AttributeLabel(attribute), value ?? string.Empty, error ?? string.Empty));
            updates.Add(update);
        }

        // Images are uploaded here, before the price checks below, so an upload is already done if
        // a later check throws. Order continues after existing images: with 3 images, two new ones
        // get 3 and 4.
        foreach (var (image, order) in row.NewImages.Select((it, i) => (it, i)))
        {
            var mediaItemId = Throttle.Measure("write", cancellationToken,
                () => UploadImage(image, "Image file"));
            updates.Add(new AddProductImageModelUpdate
            {
                MediaItemId = mediaItemId,
                IsPrimary = row.IsPrimary(image).ToOptional(),
                Order = row.ImageCount + order,
            });
        }

        if (row.NewPrimaryImageId is { } primary)
            updates.Add(new ChangeProductImageModelUpdate { ProductImageId = primary, IsPrimary = true.ToOptional() });

        if (row.Disable)
            updates.Add(new DisableProductModelUpdate());

        // The cost cell is parsed even when unchanged, because the markup text below needs it; the
        // entered value is converted with ToDkk.
        var rawCost = ProductCreation.Number(row.Value("CostPrice"), out var decimalCommaError);
        var cost = rawCost.HasValue ? rules.ToDkk(rawCost.Value) : null as decimal?;
        // A bad or negative cost only stops the save when the CostPrice cell itself changed.
        if (row.IsChanged("CostPrice") && (decimalCommaError != null || !cost.HasValue || cost.Value < 0))
            throw new InvalidOperationException(Format("CreateBadNumberFormat", decimalCommaError ?? row.Value("CostPrice") ?? string.Empty));
        var (newCost, newSale, pricesError) = ProductEditing.NewPrices(row, layout, rules, text);
        if (pricesError != null)
            throw new InvalidOperationException(pricesError);
        if (newSale is < 0)
            throw new InvalidOperationException(Format("CreateBadNumberFormat", row.Value("SalesPrice") ?? string.Empty));

        // All checks that throw come before this write, except the image uploads above.
        if (updates.Count > 0)
        {
            var failure = Throttle.Measure("write", cancellationToken,
                () => Update(row.ProductId, updates));
            if (failure != null)
                throw new InvalidOperationException(failure);
        }

        // A cost from NewPrices takes precedence over the edited cost cell; cost2 is in the
        // converted currency.
        if ((newCost ?? (row.IsChanged("CostPrice") ? cost : null)) is { } cost2)
        {
            var error = UpdateStandardCostPrice(row.ProductId, cost2, null);
            if (error != null)
                throw new InvalidOperationException(error);

            // The cell is rewritten from the saved value converted back with FromDkk, and cost is
            // updated so the markup below uses the saved cost.
            row.Values["CostPrice"] = ProductEditing.Money(rules.FromDkk(cost2));
            cost = cost2;
        }

        if (newSale is { } sale)
        {
            // A sales price can only be set through the row's standard price type.
            var priceType = row.PriceTypeId ?? throw new InvalidOperationException(text("BulkPricesNoStandardType"));
            var error = SetStandardSalesPrice(row.ProductId, priceType, sale);
            if (error != null)
                throw new InvalidOperationException(error);

            row.Values["SalesPrice"] = ProductEditing.Money(sale);
            // The net price and markup are derived from the saved sale price and the row's VAT
            // rate.
            row.Values["SalesPriceNet"] = ProductEditing.Money(ProductEditing.Net(sale, row.VatRate));
            row.Values["Markup"] = ProductEditing.MarkupText(cost, sale, row.VatRate);
        }

        // The flag is read before Commit so the message matches the row as it was saved.
        var disabled = row.Disable;
        row.Commit(row.Values);
        return text(disabled ? "EditSavedDisabled" : "EditSaved");
    }

    /// <summary>A compressed preview of one media item as a data URL.</summary>
    public string ImagePreview(int mediaItemId, int size)
    {
        // Returns null when the compressor gives no image; otherwise the MIME type and Base64
        // bytes form the data URL.
        var image = ImageCompressor.Compress(DownloadMediaItem(mediaItemId), new ImageCompressionSettings(size, 80));
        return image == null ? null : "data:" + image.MimeType + ";base64," + Convert.ToBase64String(image.Bytes);
    }

    private List<ProductPageEntry> LoadEntries(IReadOnlyList<int> ids, ProductPageEntryProperties entryProperties,
        CancellationToken cancellationToken = default)
    {
        // ForBatches splits the ids and joins each batch's Entries; each request asks for exactly
        // its batch from offset 0, and EnableStateOptions.All keeps disabled products in the
        // result.
        return ForBatches(ids, cancellationToken, (client, batch) => client.GetProductPage(new GetProductPageRequest
        {
            Offset = 0,
            Count = batch.Count,
            Ids = Optional.New<IList<int>>(batch.ToList()),
            OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
            PropertiesToLoad = (ProductProperties.Barcodes | ProductProperties.AttributeValues |
                               ProductProperties.ProductInfoForBarcode | ProductProperties.ProductImages |
                               ProductProperties.Manufacturer | ProductProperties.Location |
                               ProductProperties.SeoProperties | ProductProperties.WebProperties).ToOptional(),
            PageEntryPropertiesToLoad = entryProperties.ToOptional(),
            EnableStateOptions = EnableStateOptions.All.ToOptional(),
        }).UnwrapValue().Entries);
    }

    /// <summary>
    /// Every selected product that is used by a financial product, a point-of-sale product,
    /// a sales subscription or a product setting, with the usage keys for each.
    /// </summary>
    internal Dictionary<int, List<string>> ActiveUsages(IReadOnlyList<int> productIds,
        CancellationToken cancellationToken)
    {
        // Products with no usage are left out of the map, so an empty map means none of them is in
        // use.
        var result = new Dictionary<int, List<string>>();
        if (productIds.Count == 0)
            return result;

        using var scope = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(Token);
        var financial = Resolve<IFinancialProductApiServiceClient>();
        var pos = Resolve<IPosProductApiServiceClient>();

        // Financial and point-of-sale usages are fetched per chunk; a usage kind K becomes the key
        // "BulkUsage_Financial_K" or "BulkUsage_Pos_K".
        foreach (var batch in productIds.Chunk(UsageBatchSize))
        {
            cancellationToken.ThrowIfCancellationRequested();

            var financialUsages = financial.GetFinancialProductUsages(new GetFinancialProductUsagesRequest
            {
                ProductIds = batch.ToList(),
            }).UnwrapValue().Usages;
            foreach (var usage in financialUsages.Where(it => it.IsUsed))
                foreach (var kind in usage.UsageKinds)
                    Mark(usage.EntityId, $"BulkUsage_Financial_{kind}", result);

            var posUsages = pos.GetPosProductUsages(new GetPosProductUsagesRequest
            {
                ProductIds = batch.ToList(),
            }).UnwrapValue().Usages;
            foreach (var usage in posUsages.Where(it => it.IsUsed))
                foreach (var kind in usage.UsageKinds)
                    Mark(usage.EntityId, $"BulkUsage_Pos_{kind}", result);
        }

        // Subscription and setting product ids are collected across the whole system, then
        // filtered to the selected products.
        var selected = productIds.ToHashSet();
        foreach (var id in SubscriptionProductIds(cancellationToken).Where(selected.Contains))
            Mark(id, "BulkUsage_Subscription", result);
        foreach (var id in SettingProductIds().Where(selected.Contains))
            Mark(id, "BulkUsage_Setting", result);

        return result;
    }

    private HashSet<int> SubscriptionProductIds(CancellationToken cancellationToken)
    {
        var client = Resolve<ISalesSubscriptionApiServiceClient>();
        var ids = new HashSet<int>();

        // Reads pages of 100 until a page comes back shorter; with exactly 200 subscriptions a
        // third, empty page ends the loop.
        for (var offset = 0; ; offset += 100)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var page = client.GetSalesSubscriptionsPage(new GetSalesSubscriptionsPageRequest
            {
                Offset = offset,
                Count = 100,
                IsDeleted = BoolFilterOptions.No.ToOptional(),
            }).UnwrapValue();

            foreach (var entry in page.Entries)
            {
                // Each listed subscription is loaded in full, one call per subscription, to read
                // its item lists.
                var subscription = client.GetSalesSubscription(new GetSalesSubscriptionRequest
                {
                    Id = entry.Id,
                }).UnwrapGetResultValue();
                // A null item list counts as empty; items for the first run are counted as usage
                // too.
                ids.UnionWith((subscription.Items ?? new List<SalesSubscriptionItem>()).Select(it => it.ProductId));
                ids.UnionWith((subscription.ItemsForFirstRun ?? new List<SalesSubscriptionItemForFirstRun>()).Select(it => it.ProductId));
            }

            if (page.Entries.Count < 100)
                break;
        }

        return ids;
    }

    private HashSet<int> SettingProductIds()
    {
        // Only setting values whose SystemName is in ProductSettingNames and that hold an integer
        // are kept, and that integer is taken as the product id.
        return Resolve<ISettingsApiServiceClient>()
            .GetAllSettingValues(new GetAllSettingValuesRequest())
            .UnwrapValue()
            .Select(it => it.SettingValue)
            .Where(it => it != null && ProductSettingNames.Contains(it.SystemName ?? string.Empty) && it.IntValue.HasValue)
            .Select(it => it.IntValue.Value)
            .ToHashSet();
    }

    /// <summary>
    /// Ordinal comparison, so a system name must match one of these exactly, including case.
    /// </summary>
    private static readonly HashSet<string> ProductSettingNames = new(StringComparer.Ordinal)
    {
        "TextProductSetting",
        "UnknownProductSetting",
        "IncomingEanEmptyLineProductSetting",
        "SalesOrderWorklogProductSetting",
    };

    /// <summary>A setting name without spaces, in upper case.</summary>
    internal static string ProductSettingNameFor(string name)
    {
        // Example: "Text Product Setting" gives "TEXTPRODUCTSETTING"; null gives an empty string.
        return (name ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
    }

    private static void Mark(int productId, string key, Dictionary<int, List<string>> result)
    {
        // The list is created on a product's first key; repeated keys are skipped, so keys stay in
        // the order first seen.
        if (!result.TryGetValue(productId, out var keys))
            result[productId] = keys = new();
        if (!keys.Contains(key))
            keys.Add(key);
    }
}
