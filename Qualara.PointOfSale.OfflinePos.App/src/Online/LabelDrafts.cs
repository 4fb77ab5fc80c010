/*
 * Wraps the remote label-draft service behind the register's session: it lists, creates, saves,
 * deletes and clears drafts, and reads, adds, changes and removes their lines. Each remote call
 * runs inside access.Session.CallAsync with a freshly resolved service client, and its response is
 * unwrapped with UnwrapValue. DeleteAsync differs in that it turns the result code into a message
 * for the caller. LastDraftId is the only shared state: Used and AddAsync set it, and DeleteAsync
 * clears it. Printing makes no remote call; label data comes from the local snapshot catalog,
 * overlaid with each line's own values, and goes to the label printer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Labelkladder der findes i Sapera: de delte kladder og dem der hører til kassens egen enhed,
/// bortset fra skjulte kladder.
/// </summary>
public sealed class LabelDrafts
{
    /// <summary>
    /// Supplies the session for every remote call and the organizational unit that decides which
    /// drafts belong to this register and which unit a non-shared draft is saved under.
    /// </summary>
    private readonly RegisterAccess access;
    /// <summary>
    /// Local snapshot, read for the "Labels" settings and for label data when printing.
    /// </summary>
    private readonly Qualara.PointOfSale.OfflinePos.Store.SnapshotCatalog catalog;
    private readonly Qualara.PointOfSale.OfflinePos.App.Printing.LabelPrinter printer;

    private const string LastDraftKey = "label_draft_last";

    public LabelDrafts(RegisterAccess access, Qualara.PointOfSale.OfflinePos.Store.SnapshotCatalog catalog, Qualara.PointOfSale.OfflinePos.App.Printing.LabelPrinter printer)
    {
        this.access = access;
        this.catalog = catalog;
        this.printer = printer;
    }

    /// <summary>
    /// Re-read on each use, so every AddAsync loads the "Labels" settings again; when the key or
    /// its IntValue is missing, the kind falls back to 3.
    /// </summary>
    private int DefaultBarcodeKind => catalog.LoadSettings("Labels").GetValueOrDefault("AddToLabelDraftDefaultBarcodeKind")?.IntValue ?? 3;

    /// <summary>Seneste brugte kladde, således at en henvendelse kan lægges i kladden du allerede er i.</summary>
    public int? LastDraftId { get; private set; }

    /// <summary>
    /// Remembers a draft picked elsewhere so later adds can go to it; the id is not checked against
    /// the server.
    /// </summary>
    public void Used(int draftId) => LastDraftId = draftId;

    public async Task<IReadOnlyList<LabelDraftSummary>> ListAsync()
    {
        // CalculateCounts is set so each result carries the entry count that becomes the summary's
        // count.
        var all = await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftApiServiceAsyncClient>().GetAllLabelDraftsAsync(new Qualara.Inventory.Web.ServiceClients.GetAllLabelDraftsRequest { CalculateCounts = true.ToOptional() });
            return response.UnwrapValue();
        });
        // Keeps drafts that are not hidden and are either shared (no unit) or owned by this
        // register's unit, so drafts of other units never appear. IsShared is true exactly when
        // the unit is null, and a blank description becomes null. Names sort culture-aware and
        // case-insensitive, so "apple" comes before "Banana".
        return all.Where(it => !it.LabelDraft.IsHidden && (it.LabelDraft.OrganizationalUnitId == null || it.LabelDraft.OrganizationalUnitId == access.OrganizationalUnitId))
            .Select(it => new LabelDraftSummary(it.LabelDraft.Id, it.LabelDraft.DisplayName, it.EntriesCount) { Description = string.IsNullOrWhiteSpace(it.LabelDraft.Description) ? null : it.LabelDraft.Description, IsShared = it.LabelDraft.OrganizationalUnitId == null })
            .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    /// <summary>
    /// Sends all three fields on every save. The name is trimmed, the description is trimmed or
    /// null when blank, and the unit is null when shared or else this register's unit, so saving a
    /// draft as not shared moves it to this register's unit.
    /// </summary>
    public Task SaveAsync(int draftId, string name, string? description, bool isShared) => access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftApiServiceAsyncClient>().UpdateLabelDraftAsync(new Qualara.Inventory.Web.ServiceClients.UpdateLabelDraftCommand
        {
            EntityId = draftId,
            ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Inventory.Web.ServiceClients.LabelDraft>>
            {
                new Qualara.Inventory.Web.ServiceClients.ChangeLabelDraftModelUpdate
                {
                    // The Optional wrappers are always present here, so a null description or unit
                    // is stated in the update rather than left out.
                    DisplayName = name.Trim().ToOptional(),
                    Descirption = new Qualara.Core.Contract.Api.Optional<string?> { Value = string.IsNullOrWhiteSpace(description) ? null : description.Trim() },
                    OrganizationalUnitId = new Qualara.Core.Contract.Api.Optional<int?> { Value = isShared ? null : access.OrganizationalUnitId },
                },
            },
        });
        return response.UnwrapValue();
    });

    public async Task<string?> DeleteAsync(int draftId)
    {
        var code = await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftApiServiceAsyncClient>().DeleteLabelDraftAsync(new Qualara.Inventory.Web.ServiceClients.DeleteLabelDraftCommand { LabelDraftId = draftId });
            return response.UnwrapValue();
        });
        // Cleared before the result code is checked, so LastDraftId is forgotten even when the
        // server answers EntityInUse or another failure.
        if (LastDraftId == draftId) LastDraftId = null;
        // A null result means success. EntityNotExists also counts as success, since the draft is
        // absent either way, and every other code returns a localized message.
        return code switch
        {
            Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.Success or Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.EntityNotExists => null,
            Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.EntityInUse => Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Sapera kan ikke slette kladden, da den er i brug."),
            _ => Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Sapera slettede ikke kladden."),
        };
    }

    public async Task<LabelDraftSummary> CreateAsync(string name)
    {
        var id = await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftApiServiceAsyncClient>().CreateLabelDraftAsync(new Qualara.Inventory.Web.ServiceClients.CreateLabelDraftCommand { DisplayName = name.Trim() });
            return response.UnwrapValue();
        });
        // Built locally from the trimmed name and a count of 0 instead of being read back; the
        // create command sends no unit, description or sharing flag.
        return new LabelDraftSummary(id, name.Trim(), 0);
    }

    public async Task<IReadOnlyList<LabelDraftLine>> LinesAsync(int draftId)
    {
        var entries = await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftEntryApiServiceAsyncClient>().GetLabelDraftEntriesAsync(new Qualara.Inventory.Web.ServiceClients.GetLabelDraftEntriesRequest { LabelDraftId = draftId });
            return response.UnwrapValue();
        });
        // Variant fields, barcode code and ids are null when the entry lacks a variant, barcode or
        // price type. BarcodeId and PriceTypeId are kept so ChangeAsync can tell which fields
        // changed.
        return entries.Select(it => new LabelDraftLine(it.Id, it.Product.Id, it.ProductVariant?.Id, it.Product.DisplayName, it.ProductVariant?.DisplayName, it.Product.Identifier, it.ProductVariant?.Identifier, it.BarCode?.Code, it.Quantity, it.SalesPrice) { BarcodeId = it.BarCode?.Id, PriceTypeId = it.PriceType?.Id }).ToList();
    }

    public Task AddFromReturnsAsync(int draftId, DateTime from, DateTime to) => access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftEntryApiServiceAsyncClient>().AddToLabelDraftFromReturnSalesAsync(new Qualara.Inventory.Web.ServiceClients.AddToLabelDraftFromReturnSalesCommand
        {
            LabelDraftId = draftId,
            Period = new Qualara.Core.Contract.Api.Range<DateTime>(from.Date, to.Date.AddDays(1).AddTicks(-1)),
        });
        return response.UnwrapValue();
    });

    /// <summary>
    /// Lægger en vare i kladden med en af varens stregkoder fra Sapera. Foretrukket er en stregkode til
    /// instansen, dernæst den type der er valgt i indstillingerne, dernæst en til varianten.
    /// </summary>
    public async Task AddAsync(int draftId, int productId, int? variantId, int quantity, int? instanceId = null)
    {
        // Fetches the product's barcodes first, because the add command needs a barcode id.
        var barcodes = await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.IInventoryBarCodeApiServiceAsyncClient>().GetProductBarCodesAsync(new Qualara.Inventory.Web.ServiceClients.GetProductBarCodesRequest { ProductId = productId, VariantId = variantId is not null ? variantId.Value.ToOptional() : null });
            return response.UnwrapValue();
        });
        var preferred = (Qualara.Inventory.Web.ServiceClients.ProductBarCodeKind)DefaultBarcodeKind;
        // A barcode qualifies if it has no instance or the requested one, and no variant or the
        // requested one. Ranking goes by instance match, then the preferred kind, then variant
        // match. With variant 5 and no instance, a product-level barcode of the preferred kind
        // beats variant 5's barcode of another kind. With no candidates, nothing is added and a
        // localized error is thrown.
        var barcode = barcodes.Where(it => (it.ProductInstanceId == null || it.ProductInstanceId == instanceId) && (it.ProductVariantId == variantId || it.ProductVariantId == null))
            .OrderBy(it => it.ProductInstanceId == instanceId ? 0 : 1)
            .ThenBy(it => it.Kind == preferred ? 0 : 1)
            .ThenBy(it => it.ProductVariantId == variantId ? 0 : 1).FirstOrDefault()
            ?? throw new InvalidOperationException(Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Produktet har ingen stregkode, så Sapera kan ikke lave en label til det."));

        await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftEntryApiServiceAsyncClient>().AddItemsToLabelDraftAsync(new Qualara.Inventory.Web.ServiceClients.AddItemsToLabelDraftCommand
            {
                Items = new List<Qualara.Inventory.Web.ServiceClients.AddItemToLabelDraftModel>
                {
                    new() { LabelDraftId = draftId, StockItem = new Qualara.Inventory.Web.ServiceClients.StockItem { ProductId = productId, VariantId = variantId, InstanceId = instanceId }, BarCodeId = barcode.Id, Quantity = quantity },
                },
            });
            return response.UnwrapValue();
        });
        // Set only after the add call returns, so a failed add leaves the previous draft
        // remembered.
        LastDraftId = draftId;
    }

    /// <summary>
    /// Hvilke prisberegninger (kun for varer uden variant) og stregkoder der kan vælges til en linje i kladden.
    /// </summary>
    public async Task<LabelLineChoices> ChoicesAsync(LabelDraftLine line) => await access.Session.CallAsync(async clients =>
    {
        // Only lines without a variant get price types, and only enabled ones, which fits
        // PriceAsync ignoring the price type for variants.
        var types = line.VariantId is null
            ? (await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ISalesPriceTypeApiServiceAsyncClient>().GetSalesPriceTypesAsync(new Qualara.Inventory.Web.ServiceClients.GetSalesPriceTypesRequest())).UnwrapValue()
                .Where(it => it.IsEnabled).Select(it => (it.Id, it.DisplayName)).ToList()
            : new List<(int, string)>();
        // Unlike AddAsync, instance-specific barcodes are never offered; both the variant's
        // barcodes and product-level ones are listed.
        var barcodes = (await clients.Resolve<Qualara.Inventory.Web.ServiceClients.IInventoryBarCodeApiServiceAsyncClient>().GetProductBarCodesAsync(new Qualara.Inventory.Web.ServiceClients.GetProductBarCodesRequest { ProductId = line.ProductId, VariantId = line.VariantId is not null ? line.VariantId.Value.ToOptional() : null }))
            .UnwrapValue().Where(it => it.ProductInstanceId == null && (it.ProductVariantId == line.VariantId || it.ProductVariantId == null))
            .Select(it => (it.Id, it.Code)).ToList();
        return new LabelLineChoices(types, barcodes);
    });

    /// <summary>
    /// Slår prisen op: variantens pris, ellers prisberegningens pris, ellers varens pris, afrundet til to decimaler.
    /// </summary>
    public Task<decimal> PriceAsync(LabelDraftLine line, int? priceTypeId) => access.Session.CallAsync(async clients =>
    {
        // A variant price wins even when a price type is given. The price type is used only when
        // its result is Success with a price; otherwise the product price is used, and missing
        // info yields 0. Math.Round defaults to rounding half to even, so 2.345 becomes 2.34 and
        // 2.355 becomes 2.36.
        if (line.VariantId is { } variantId)
        {
            var variant = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.IProductVariantApiServiceAsyncClient>().GetProductVariantInfoAsync(new Qualara.Inventory.Web.ServiceClients.GetProductVariantInfoRequest { Id = variantId });
            return Math.Round(variant.UnwrapValue().GetValueOrDefault()?.SalesPrice ?? 0m, 2);
        }
        if (priceTypeId is { } typeId)
        {
            var prices = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ISalesPriceApiServiceAsyncClient>().GetProductSalesPricesAsync(new Qualara.Inventory.Web.ServiceClients.GetProductSalesPricesRequest { ProductId = line.ProductId, SalesPriceTypesIds = new List<int> { typeId } });
            // Only the first result is read, since exactly one type id was requested.
            var price = prices.UnwrapValues().FirstOrDefault();
            if (price is { Code: Qualara.Inventory.Web.ServiceClients.GetProductSalesPriceResultCode.Success, SalesPrice: { } sales }) return Math.Round(sales.Amount, 2);
        }
        var product = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.IProductApiServiceAsyncClient>().GetProductInfoAsync(new Qualara.Inventory.Web.ServiceClients.GetProductInfoRequest { Id = line.ProductId });
        return Math.Round(product.UnwrapValue().GetValueOrDefault()?.SalesPrice ?? 0m, 2);
    });

    /// <summary>
    /// Ændrer en eksisterende linje pr. felt: prisberegning, stregkode og pris sendes kun med,
    /// når de afviger fra linjen.
    /// </summary>
    public Task ChangeAsync(LabelDraftLine before, int? priceTypeId, decimal? price, int? barcodeId) => access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftEntryApiServiceAsyncClient>().UpdateLabelDraftEntryAsync(new Qualara.Inventory.Web.ServiceClients.UpdateLabelDraftEntryCommand
        {
            EntityId = before.Id,
            ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Inventory.Web.ServiceClients.LabelDraftEntry>>
            {
                new Qualara.Inventory.Web.ServiceClients.ChangeLabelDraftEntryModelUpdate
                {
                    // A field equal to the line's current value is sent as null, so it is left
                    // unchanged. A changed price type is wrapped even when it is null, but a price
                    // or barcode changed to null also becomes null, the same as no change.
                    SalesPriceTypeId = priceTypeId == before.PriceTypeId ? null : new Qualara.Core.Contract.Api.Optional<int?> { Value = priceTypeId },
                    SalesPrice = price == before.SalesPrice ? null : price is { } amount ? amount.ToOptional() : null,
                    BarCodeId = barcodeId == before.BarcodeId ? null : barcodeId is { } code ? code.ToOptional() : null,
                },
            },
        });
        return response.UnwrapValue();
    });

    /// <summary>
    /// Only the quantity is sent; zero or negative values are passed on as given.
    /// </summary>
    public Task SetQuantityAsync(int lineId, int quantity) => access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftEntryApiServiceAsyncClient>().UpdateLabelDraftEntryAsync(new Qualara.Inventory.Web.ServiceClients.UpdateLabelDraftEntryCommand
        {
            EntityId = lineId,
            ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Inventory.Web.ServiceClients.LabelDraftEntry>>
            {
                new Qualara.Inventory.Web.ServiceClients.ChangeLabelDraftEntryModelUpdate { Quantity = quantity.ToOptional() },
            },
        });
        return response.UnwrapValue();
    });

    public Task RemoveAsync(int lineId) => access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftEntryApiServiceAsyncClient>().RemoveLabelDraftEntryAsync(new Qualara.Inventory.Web.ServiceClients.RemoveLabelDraftEntryCommand { LabelDraftEntryId = lineId });
        return response.UnwrapValue();
    });

    public Task ClearAsync(int draftId) => access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ILabelDraftApiServiceAsyncClient>().ClearLabelDraftAsync(new Qualara.Inventory.Web.ServiceClients.ClearLabelDraftCommand { LabelDraftId = draftId });
        return response.UnwrapValue();
    });

    /// <summary>Udskriver linjerne, hver med sit antal.</summary>
    public Task<string?> PrintAsync(IReadOnlyList<LabelDraftLine> lines) => printer.PrintAsync(lines.Select(it => (Label(it), it.Quantity)).ToList());

    /// <summary>Labeldata for varen ud fra snapshottet.</summary>
    public Qualara.PointOfSale.OfflinePos.App.Printing.LabelData Label(int productId, int? variantId)
    {
        // The identifier falls back to an empty string, and the variant identifier is set only for
        // a variant, where it repeats product.Identifier. The barcode is the catalog's first
        // barcode for the product or variant.
        var product = catalog.GetProduct(productId, variantId);
        return new Qualara.PointOfSale.OfflinePos.App.Printing.LabelData(product.Identifier ?? "", product.Name, catalog.FirstBarcode(productId, variantId), product.PriceValue?.SalesPriceAmount, product.PriceValue?.OrdinalSalesPriceAmount, variantId is null ? null : product.Identifier, product.VariantName, null);
    }

    private Qualara.PointOfSale.OfflinePos.App.Printing.LabelData Label(LabelDraftLine line)
    {
        var label = Label(line.ProductId, line.VariantId);
        // Identifier, names and variant identifier always come from the line, even when null.
        // Barcode and sales price come from the line only when it has one, and otherwise from the
        // snapshot, so a label shows the draft's price beside the snapshot's ordinal price.
        return label with { Identifier = line.Identifier, DisplayName = line.Name, VariantIdentifier = line.VariantIdentifier, VariantName = line.VariantName, Barcode = line.Barcode ?? label.Barcode, SalesPrice = line.SalesPrice ?? label.SalesPrice };
    }
}
