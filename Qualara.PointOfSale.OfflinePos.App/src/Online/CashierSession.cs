using System;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One open invoice/receipt/credit as returned by the cashier API.
/// </summary>
public sealed record OpenEntry(
    int Id,
    DateTimeOffset Date,
    DateTimeOffset? DueDate,
    string? Invoice,
    string? Description,
    int Appendix,
    decimal Amount,             // gross amount
    decimal Remaining)          // outstanding gross amount; `Open = Remaining <> 0 AND Sign(Remaining) = Sign(Amount)`
{
    /// <summary>
    /// Open only while a balance remains with the same sign as the amount; e.g. Amount 100,
    /// Remaining -5 is not open, and zero Amount is never open.
    /// </summary>
    public bool IsOpen => Remaining != 0m && Math.Sign(Remaining) == Math.Sign(Amount);

    /// <summary>
    /// Set only through an initializer; the constructor leaves it false.
    /// </summary>
    public bool IsSettledByOthers { get; init; }
}

/// <summary>An order-entry-capable appendix.</summary>
public sealed record OrderAppendix(bool IsStock, int AppendixNo, string Caption);
