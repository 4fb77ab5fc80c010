/*
 * Two immutable records hold label-draft data: one line of product, variant, barcode, quantity and
 * optional price, and id/text option lists for price types and barcodes.
 */
using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record LabelDraftLine(
    int Id,
    int ProductId,
    int? VariantId,
    string Name,
    string VariantName,
    string Identifier,
    string VariantIdentifier,
    string Barcode,
    int Quantity,
    decimal? SalesPrice)
{
    /// <summary>
    /// Outside the positional constructor, this and PriceTypeId stay null unless set in an
    /// initializer or with-expression.
    /// </summary>
    public int? BarcodeId { get; init; }
    public int? PriceTypeId { get; init; }
}

public sealed record LabelLineChoices(
    IReadOnlyList<(int Id, string Text)> PriceTypes,
    IReadOnlyList<(int Id, string Text)> Barcodes);
