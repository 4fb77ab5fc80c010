/*
 * Holds one immutable document line with product identity, quantities, prices, stock and
 * serial-number state. The positional members are set through the constructor, and the rest
 * through object initializers. Changed copies are made with `with` expressions.
 */
using System;
using System.Collections.Generic;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record DocumentLine(
    string Identifier,
    string Name,
    decimal Quantity,
    decimal Price,
    decimal Amount,
    decimal? Delivered = null)
{
    public string? Remark { get; init; }

    public decimal? SalesPrice { get; init; }

    public bool IsExemptVat { get; init; }

    public PurchaseInvoiceItemFinancialData? FinancialData { get; init; }

    public int Id { get; init; }

    public decimal? OrderedElsewhere { get; init; }

    public decimal? Reserved { get; init; }

    /// <summary>
    /// Record equality compares this list by reference, not by its contents, so two lines whose
    /// equal serials sit in separate lists are not equal.
    /// </summary>
    public IReadOnlyList<(int? Id, string Serial)>? Serials { get; init; }

    public bool NeedsSerials { get; init; }

    public Guid? Uuid { get; init; }

    public bool CanAddToStock { get; init; }

    public bool InStock { get; init; }

    public decimal NotInStock { get; init; }

    public int? ProductId { get; init; }

    public int? VariantId { get; init; }
}
