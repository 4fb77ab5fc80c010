namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One charge line on a supplier invoice; a discount is taken off rather than added.</summary>
public sealed record PurchaseCharge
{
    /// <summary>
    /// Caption is non-nullable here but the property is nullable, so an initializer can still clear
    /// it.
    /// </summary>
    public PurchaseCharge(int Kind, string Caption, bool IsDiscount, bool HasVat, decimal Amount)
    {
        this.Kind = Kind;
        this.Caption = Caption;
        this.IsDiscount = IsDiscount;
        this.HasVat = HasVat;
        this.Amount = Amount;
    }

    public int Kind { get; init; }

    public string? Caption { get; init; }

    public bool IsDiscount { get; init; }

    public bool HasVat { get; init; }

    /// <summary>
    /// Kept as entered; the sign comes from IsDiscount, so a discount of 5 is stored as 5 and
    /// Signed gives −5.
    /// </summary>
    public decimal Amount { get; init; }

    /// <summary>What it adds (+) or takes off (−).</summary>
    public decimal Signed =>
        IsDiscount ? -Amount : Amount;

    /// <summary>
    /// Deconstructs in constructor order; Signed is not included.
    /// </summary>
    public void Deconstruct(out int Kind, out string? Caption, out bool IsDiscount, out bool HasVat, out decimal Amount)
    {
        Kind = this.Kind;
        Caption = this.Caption;
        IsDiscount = this.IsDiscount;
        HasVat = this.HasVat;
        Amount = this.Amount;
    }
}
