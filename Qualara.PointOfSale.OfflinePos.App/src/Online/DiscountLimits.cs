using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Sales;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Rabatter over rabatbegrænsningen (<see cref="BasketLine.IsLimitExceeded"/>).
/// Opgørelsen laves online for de rabatterede linjer; offline tjekkes intet.
/// </summary>
public sealed class DiscountLimits(RegisterAccess access)
{
    /// <summary>
    /// Kun rabatterede salgslinjer (ikke returer og gavekort) tjekkes; de
    /// øvrige linjer nulstilles. Giver falsk, hvis der intet er at tjekke
    /// eller kassen er offline, og sand når svaret er sat på linjerne.
    /// </summary>
    public async Task<bool> CheckAsync(IReadOnlyList<BasketLine> lines) {
        var discounted = lines
            .Where(it => !it.IsReturn && it.GiftCard == null && it.DiscountAmount > 0m)
            .ToList();

        // Lines that are not checked are reset first, so a stale flag never survives even when the
        // method returns false.
        foreach (var line in lines.Except(discounted)) {
            line.IsLimitExceeded = false;
        }

        // Offline, discounted lines keep whatever flag they had before.
        if (discounted.Count == 0 || !access.IsOnline) {
            return false;
        }

        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<IDiscountCalculationApiServiceAsyncClient>()
                    .AreLimitsExceededAsync(new AreLimitsExceededRequest {
                        CalculationLines = discounted
                            .Select(it => new LimitLine {
                                ProductId = it.Product.ProductId,
                                Quantity = it.Quantity,
                                Amount = it.GrossAmount,
                                DiscountedAmount = it.Amount
                            })
                            .ToList()
                    }))
                .UnwrapValue(),
            nameof(CheckAsync));

        // Answers are matched to request lines by position, so the server is taken to keep the
        // order. If it returns fewer lines, the remaining discounted lines keep their old flag.
        for (var i = 0; i < discounted.Count && i < result.Lines.Count; i++) {
            discounted[i].IsLimitExceeded = result.Lines[i].IsLimitExceeded;
        }

        // This is true even when the server returned fewer lines than were sent.
        return true;
    }
}
