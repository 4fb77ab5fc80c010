namespace Qualara.PointOfSale.OfflinePos.Store;

// En værdikupon med beløb, restbeløb og status.
public sealed record Voucher(
    string Kind,
    long Number,
    decimal Amount,
    decimal Remaining,
    int? IssuedInOu,
    bool IsSold,
    bool IsDiscarded,
    bool IsMultipleWithdrawsAllowed,
    bool HasWithdraws,
    string Description);
