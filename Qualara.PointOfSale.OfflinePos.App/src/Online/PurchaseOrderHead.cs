
/*
 * Holds a purchase order's head as an immutable record: the constructor sets all four values, init
 * setters allow copies through with-expressions, and Deconstruct hands them back.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The purchase order's head: supplier reference, subject, ordered date and whether
/// it may be edited.</summary>
public sealed record PurchaseOrderHead
{
    public PurchaseOrderHead(string? SupplierReference, string? Subject, DateTimeOffset? OrderedDate, bool Editable)
    {
        this.SupplierReference = SupplierReference;
        this.Subject = Subject;
        this.OrderedDate = OrderedDate;
        this.Editable = Editable;
    }

    /// <summary>The supplier's own reference.</summary>
    public string? SupplierReference { get; init; }

    public string? Subject { get; init; }

    public DateTimeOffset? OrderedDate { get; init; }

    /// <summary>
    /// Only a flag; nothing in this record blocks changes when it is false.
    /// </summary>
    public bool Editable { get; init; }

    /// <summary>
    /// Yields the values in constructor order, so positional patterns match the constructor's
    /// parameters.
    /// </summary>
    public void Deconstruct(out string? SupplierReference, out string? Subject, out DateTimeOffset? OrderedDate, out bool Editable)
    {
        SupplierReference = this.SupplierReference;
        Subject = this.Subject;
        OrderedDate = this.OrderedDate;
        Editable = this.Editable;
    }
}
