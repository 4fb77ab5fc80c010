using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Inventory product to upsert during the bulk supplier-feed sync.
/// </summary>
public sealed record ProductToCreate(
    string Identifier,
    string DisplayName,
    int CategoryId,
    ProductKind Kind,
    string Description,
    decimal? CostPrice,
    decimal? SalesPrice,
    decimal? MarkupPercent,
    string? Ean,
    string? Barcode,
    bool? IsFractionalQuantityAllowed,
    IReadOnlyList<int>? SearchTagIds,
    int? LocationId,
    IReadOnlyList<IModelUpdateContract<ProductUpdateModel>>? AttributeUpdates,
    IReadOnlyList<CreateImage>? Images,
    int? ManufacturerActorId = null,
    string? ManufacturerNumber = null,
    bool ManufacturerIsMainSupplier = false,
    decimal? StockCount = null,
    int? StockJournalId = null,
    decimal? MarginPercent = null,
    bool DeriveCostFromPrice = false,
    decimal? SalesPriceNet = null,
    ProductDimensions? Dimensions = null,
    bool CreateDisabled = false,
    decimal? RoundNetTo = null,
    decimal? RoundGrossTo = null,
    ProductWebTexts? Web = null);
