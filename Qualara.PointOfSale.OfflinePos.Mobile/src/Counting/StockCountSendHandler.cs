/*
 * Turns a journal entry holding a sent working list into one stock appendix on the server. The
 * payload is read into a batch, and an empty batch creates nothing. Inside a single server call,
 * the batch lines become draft entries. For StockAdjustment drafts, the counts are first replaced
 * by differences against the stock on hand, and when no line differs the call ends with a message
 * instead of an appendix.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Counting;

/// <summary>
/// Replays a sent working list ("stockcount.send") into its stock draft as one appendix: an inventory draft
/// gets the counted quantities, a VarianceCount draft one regulation per line that differs from the stock on
/// hand (<see cref="StockCountService.Regulations"/>).
/// </summary>
public sealed class StockCountSendHandler(SaperaSession session) : IChangeHandler
{
    public string Kind => StockCountService.SendKind;

    /// <summary>
    /// No preconditions are checked, so every entry goes on to be applied.
    /// </summary>
    public Task<PreconditionCheck> CheckAsync(JournalEntry entry) => Task.FromResult(PreconditionCheck.Ok);

    public async Task<string?> ApplyAsync(JournalEntry entry)
    {
        var batch = StockCountService.ReadBatch(entry.Payload)
                    ?? throw new ChangeRefusedException(Texts.L("Optællingen kunne ikke læses"));
        // A batch without lines creates no appendix and reports no text.
        if (batch.Lines.Count == 0) return null;

        return await session.CallAsync(async clients =>
        {
            var entries = clients.Resolve<IStockDraftEntryApiServiceAsyncClient>();
            var now = DateTimeOffset.Now;
            // By default the entries carry the counted quantities as they are; this holds for
            // every draft kind other than StockAdjustment.
            IReadOnlyList<(CountLine Line, decimal Count)> counts = batch.Lines.Select(it => (it, it.Quantity)).ToList();
            if (batch.DraftKind == StockDraftKind.StockAdjustment)
            {
                var available = (await clients.Resolve<IStockEntryApiServiceAsyncClient>()
                    .GetStockItemsInLocationAvailabilityAsync(new()
                    {
                        StockItems = batch.Lines.Select(it => new StockItemAndLocation
                        {
                            OrganizationalUnitId = batch.OrganizationalUnitId,
                            LocationId = it.LocationId,
                            ProductId = it.ProductId,
                            VariantId = it.VariantId,
                            StockDate = now,
                        }).ToList(),
                    })).UnwrapValue();
                // Zip pairs each line with the availability at the same position. Lines without
                // availability are dropped, and for a repeated product, variant and location the
                // first pair's stock count is kept.
                var stock = batch.Lines.Zip(available)
                    .Where(it => it.Second.GetValueOrDefault() is not null)
                    .GroupBy(it => (it.First.ProductId, it.First.VariantId, it.First.LocationId))
                    .ToDictionary(it => it.Key, it => it.First().Second.GetValueOrDefault()!.StockCount);
                // Each count becomes counted minus on hand; for example, 7 counted against 10 on
                // hand gives -3.
                counts = StockCountService.Regulations(batch.Lines, stock).Select(it => (it.Line, it.Difference)).ToList();
                if (counts.Count == 0) return Texts.L("Ingen forskelle at regulere");
            }

            // Each entry's StockDate is the line's own count time, while the stock on hand above
            // was looked up at now.
            var created = (await entries.CreateStockAppendixWithDraftEntriesAsync(new()
            {
                StockAppendixSource = new()
                {
                    StockDraftId = batch.DraftId,
                    Description = ("Sapera Go: " + batch.UserName).ToOptional(),
                },
                StockDraftEntrySources = counts.Select(it => new CreateStockDraftEntrySource
                {
                    ProductId = it.Line.ProductId,
                    VariantId = it.Line.VariantId,
                    Count = it.Count,
                    ProductLocationId = it.Line.LocationId,
                    OrganizationalUnitId = batch.OrganizationalUnitId,
                    StockDate = it.Line.CountedAt,
                }).ToList(),
            })).UnwrapValue();
            return Texts.LF("Bilag {0}", created.StockAppendixCreateResult.AppendixNo);
        }, nameof(ApplyAsync));
    }
}
