/*
 * Turns a draft line into a payment for one open entry: the settlement holds the given amount,
 * while the line itself gets that amount negated.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public partial class DraftEntriesEditor : ComponentBase, IAsyncDisposable
{
    private sealed record PaymentLineFiller(DraftEntriesEditor Editor)
    {
        internal void Fill(DraftLine it, OpenEntry entry, decimal amount)
        {
            it.Settlements = [(entry.Id, amount)];
            it.InvoiceIdentifier = entry.Invoice;
            // Trim drops the trailing space when the entry's description is empty or null.
            it.Description = $"{Editor.T["Betaling"]} {entry.Description}".Trim();
            SetAmount(it, -amount);
        }
    }
}
