using System;
using System.Collections.Generic;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// A single voucher on the Andre koncepter voucher list.
/// </summary>
public sealed record VoucherRow(
    int Id,
    string Identifier,
    string? TypeName,
    string? Description,
    decimal Amount,
    decimal Remaining,
    DateTimeOffset CreatedAt,
    DateTimeOffset? SoldAt,
    bool IsDiscarded,
    bool HasWithdraws,
    bool IsMultipleWithdrawsAllowed,
    IReadOnlyList<VoucherWithdrawRow> Withdraws)
{
    /// <summary>
    /// Cancelled → redeemed → not sold → partially redeemed or active.
    /// </summary>
    public string Status
    {
        get
        {
            // Returned without localization, as is "Aktiv".
            if (IsDiscarded) return "Annulleret";
            // Checked after cancellation so a discarded voucher reads as cancelled even when fully
            // used; a negative remainder also counts as redeemed.
            if (Remaining <= 0) return Texts.L("Indløst");
            // Requires a type name, so an unsold voucher without one falls through to active or
            // partially redeemed.
            if (!SoldAt.HasValue && TypeName is not null) return Texts.L("Ikke solgt");
            return HasWithdraws ? Texts.L("Delvist indløst") : "Aktiv";
        }
    }
}
