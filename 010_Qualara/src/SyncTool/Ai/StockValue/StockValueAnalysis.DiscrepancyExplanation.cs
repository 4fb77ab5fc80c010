/*
 * Builds an explanation of why a product's stock value differs from its FIFO value. It resolves
 * the identifier to a product, then reads the stock and FIFO values from the availability summary.
 * It pages through the product's stock movements and derives signals such as negative buckets, old
 * settlement adjustments, uncovered credit notes, low-cost receipts, disabled auto-adjustment and
 * failed or blocked cost-price adjustments. These become Danish cause texts plus one recommended
 * action. An optional location narrows the headline figures and the signals, while the
 * per-location breakdown always covers every scanned entry. All service calls run inside a token
 * scope taken from the active session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Returns either a full explanation or an error-shaped one from ExplainError. Exceptions
    /// inside the try block are caught and returned as errors rather than thrown. A null or blank
    /// location means the whole product.
    /// </summary>
    public StockDiscrepancyExplanation Explain(string identifier, string location = null)
    {
        // A null or blank identifier returns early, before any token scope is opened or any
        // service is resolved.
        if (string.IsNullOrWhiteSpace(identifier))
            return ExplainError("", "No product identifier given.");

        // Any exception from Resolve, a service call or UnwrapValue below lands in the final catch
        // and becomes an error explanation carrying the exception message.
        try
        {
            // The scope lives until the try block ends, so every service call below, including
            // those in helper methods, runs with the session token applied.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

            var productApi = _modelController.Resolve<IProductApiServiceClient>();
            var stockApi = _modelController.Resolve<IStockEntryApiServiceClient>();

            // 1) Resolve the product (source key) first — we need the Sapera Id for the movement query.
            var infoResponse = productApi.GetProductInfosByIdentifiers(new GetProductInfosByIdentifiersRequest
            {
                Identifiers = new List<string> { identifier }
            });
            // A failed product lookup is fatal; the error text falls back to "unknown" when the
            // response carries no Error.
            if (infoResponse.IsFailed)
                return ExplainError(identifier, $"Product lookup failed: {infoResponse.Error?.ToString() ?? "unknown"}");

            // Only the first successful per-identifier result is used, and failed entries are
            // skipped, so info stays null when none succeeded.
            var info = infoResponse.UnwrapValue().FirstOrDefault(k => k.IsSuccess())?.GetValueOrDefault();
            if (info == null)
                return ExplainError(identifier, "Product not found in Sapera.");

            // 2) Stock value from Sapera's availability summary.
            decimal? stockValue = null;
            // These stay null when the summary call fails, so the result reports the values as
            // unknown rather than as zero.
            decimal? fifoStockValue = null;
            decimal? diff = null;
            var summaryResponse = stockApi.GetProductsAvailabilitySummary(new GetProductsAvailabilitySummaryRequest
            {
                ProductId = info.Id
            });
            // A failed summary is not fatal; the movement analysis still runs without headline
            // values.
            if (!summaryResponse.IsFailed)
            {
                var summary = summaryResponse.UnwrapValue();
                stockValue = summary.StockValue;
                fifoStockValue = summary.FifoStockValue;
                // Positive means stock value above FIFO; for example, a stock value of 1200 and a
                // FIFO value of 1000 gives a diff of 200.
                diff = summary.StockValue - summary.FifoStockValue;
            }

            // 3) Movement entries from Sapera, fetched page by page up to the scan limit.
            var allEntries = new List<StockEntry>();
            // Filled only from the first page, the only request that asks the server for the
            // total.
            int? overallEntryCount = null;
            int offset = 0;
            // The cap is checked before each request and whole pages are added, so the scan can
            // overshoot it. With a limit of 1000 and pages of 300, the fourth page is still
            // fetched and ends at 1200 entries.
            while (allEntries.Count < MaxMovementsToScan)
            {
                var pageResponse = stockApi.GetStockEntryPage(new GetStockEntryPageRequest
                {
                    ProductId = info.Id.ToOptional(),
                    Offset = offset,
                    Count = MovementsPageSize,
                    IncludeOverallEntryCount = offset == 0 // only needed on the first page
                });
                // The first page failing means there is nothing to analyse, so it is an error. A
                // later page failing keeps the entries already collected.
                if (pageResponse.IsFailed)
                {
                    if (allEntries.Count == 0)
                        return ExplainError(identifier, $"Stock movements lookup failed: {pageResponse.Error?.ToString() ?? "unknown"}");
                    break; // keep what we have
                }

                var page = pageResponse.UnwrapValue();
                if (offset == 0)
                    overallEntryCount = page.OverallEntryCount;

                // Null entries are treated as an empty page, which ends the loop below.
                var pageEntries = page.Entries ?? new List<StockEntry>();
                if (pageEntries.Count == 0)
                    break;

                allEntries.AddRange(pageEntries);
                // The offset advances by the number actually returned, so a server that returns
                // fewer rows than requested does not cause rows to be skipped.
                offset += pageEntries.Count;

                // A short page means the end of the data has been reached.
                if (pageEntries.Count < MovementsPageSize)
                    break;
                // Stops once the reported total has been collected, which avoids one extra request
                // that would return an empty page.
                if (overallEntryCount.HasValue && allEntries.Count >= overallEntryCount.Value)
                    break;
            }

            // Without a server total, the collected entries are taken as complete. A total of 5000
            // against 1000 scanned marks the movements as truncated.
            var overallCount = overallEntryCount ?? allEntries.Count;
            var movementsTruncated = overallCount > allEntries.Count;

            // 4) Resolve serial numbers for serialised products, so the per-location / per-instance
            //    totals and the movement rows are readable.
            var serialByInstanceId = ResolveSerialNumbers(allEntries
                .Where(e => e.ProductInstanceId.HasValue)
                .Select(e => e.ProductInstanceId.Value)
                .ToList());

            // 5) Location breakdown over ALL scanned entries (signal), before applying any location filter.
            var locationBreakdown = BuildLocationBreakdown(allEntries, serialByInstanceId);

            // 6) Apply the optional location filter for the headline numbers.
            var effectiveEntries = string.IsNullOrWhiteSpace(location)
                ? allEntries
                : allEntries.Where(e => MatchesLocation(e, location)).ToList();

            // When a location is given and the breakdown has that exact location name
            // (case-insensitive), its figures replace the product-wide summary values. Otherwise
            // the summary values stay.
            if (!string.IsNullOrWhiteSpace(location))
            {
                var hit = locationBreakdown.FirstOrDefault(b =>
                    string.Equals(b.Location, location, StringComparison.OrdinalIgnoreCase));
                if (hit != null)
                {
                    stockValue = hit.StockValue;
                    fifoStockValue = hit.FifoStockValue;
                    diff = hit.Diff;
                }
            }

            // Signed sum of the entry counts, so outgoing movements reduce it.
            var stockCount = effectiveEntries.Sum(e => e.Count);
            var positiveReceipts = effectiveEntries.Where(e => e.Count > 0).ToList();

            var settlementAdjustments = effectiveEntries.Count(e => e.Kind == StockEntryKind.SettlementAdjustment);
            // Zero-cost and distinct-cost counts look only at positive receipts, so cost prices on
            // outgoing entries do not create extra layers.
            var zeroCostEntries = positiveReceipts.Count(e => e.CostPrice == 0m);
            var distinctCosts = positiveReceipts.Select(e => e.CostPrice).Distinct().Count();

            // 7) Open (failed) stock-adjustment requisitions — a silent blocker for automatic cost-price
            //    adjustment. The listing endpoint has no product filter, so we fetch the small Failed
            //    backlog system-wide and report its size and the first error.
            var failedCostPriceRequisitions = 0;
            string firstRequisitionError = null;
            // The failed-requisition listing is system-wide and limited to 20 rows. Any exception
            // here is swallowed so this diagnostic cannot abort the explanation.
            try
            {
                var requisitionsResponse = _modelController.Resolve<IStockAdjustmentRequisitionApiServiceClient>()
                    .GetStockAdjustmentRequisitionsPage(new GetStockAdjustmentRequisitionsPageRequest
                    {
                        Offset = 0,
                        Count = 20,
                        IncludeOverallEntryCount = true,
                        States = new List<StockAdjustmentRequisitionState>
                            { StockAdjustmentRequisitionState.Failed }.ToOptionalIList()
                    });
                if (!requisitionsResponse.IsFailed)
                {
                    var page = requisitionsResponse.UnwrapValue();
                    // The server total is preferred over the rows actually fetched. A total of 57
                    // with 20 rows returned reports 57.
                    failedCostPriceRequisitions
                        = page.OverallEntryCount ?? page.Entries?.Count ?? 0;
                    // Takes the first non-blank error among the fetched rows, or null when none
                    // has text.
                    firstRequisitionError = page.Entries?.Select(r => r.Error)
                        .FirstOrDefault(e => !string.IsNullOrWhiteSpace(e));
                }
                // Fetch failure → counters stay zero (best-effort diagnostic, never an error).
            }
            catch { /* best-effort diagnostic only */ }

            // Checks auto-adjustment once per distinct org unit that appears in the filtered
            // entries.
            var orgUnitIds = effectiveEntries.Select(e => e.OrganizationalUnitId).Distinct().ToList();
            var autoAdjustBlockedOrgUnits = orgUnitIds.Where(ou => !IsAutoAdjustmentEnabled(ou)).ToList();
            // With no entries, there are no org units, so auto-adjustment counts as enabled.
            var autoAdjustmentEnabled = autoAdjustBlockedOrgUnits.Count == 0;

            // 8) Cost-price adjustments the system wrote for this product's entries, and blocked ones.
            var blockedAdjustments = GetBlockedAdjustmentCount(info.Id);
            var priorAdjustments = FetchCostPriceAdjustments(info.Id, effectiveEntries, location);

            // 9) Serial stock still on hand, and negative buckets per location / variant / instance.
            var hasSerialStock = effectiveEntries
                .Where(e => e.ProductInstanceId.HasValue)
                .GroupBy(e => e.ProductInstanceId.Value)
                .Any(g => g.Sum(e => e.Count) > 0.5m);

            // Groups by location, location name, variant and instance. The -0.5 threshold ignores
            // fractional noise around zero. Value is cost times a negative count, so a bucket of
            // -3 at 100 gives -300.
            var negativeBuckets = effectiveEntries
                .GroupBy(e => new { e.ProductLocationId, Name = e.ProductLocation?.DisplayName, e.ProductVariantId, e.ProductInstanceId })
                .Select(g => new { g.Key, Count = g.Sum(e => e.Count), Value = g.Sum(e => e.CostPrice * e.Count) })
                .Where(x => x.Count < -0.5m)
                .ToList();
            var hasNegativeStock = negativeBuckets.Count > 0;
            // Summed over all negative buckets and rounded to two decimals; the result is zero or
            // negative.
            var negativeStockValue = Math.Round(negativeBuckets.Sum(b => b.Value), 2);

            // 10) Adjustments before the recalculation cutoff without a later stock count.
            var hasOldSettlementAdjustments = effectiveEntries.Any(e =>
                e.Kind == StockEntryKind.SettlementAdjustment && e.StockDate < SettlementRecalcCutoff);
            // Safe status holds only when there is a settlement adjustment before the cutoff and
            // no settlement on or after the cutoff.
            var hasRecentSettlement = effectiveEntries.Any(e =>
                e.Kind == StockEntryKind.Settlement && e.StockDate >= SettlementRecalcCutoff);
            var safeStatusCount = hasOldSettlementAdjustments && !hasRecentSettlement;
            // The cast to nullable makes Max return null instead of throwing when no settlement
            // exists, which then yields the "never counted" wording.
            var lastSettlement = effectiveEntries
                .Where(e => e.Kind == StockEntryKind.Settlement)
                .Select(e => (DateTimeOffset?)e.StockDate)
                .Max();
            var lastSettlementDate = lastSettlement?.ToString("yyyy-MM-dd");

            // Cause texts are Danish instructions for the reader. Their order is the order of the
            // checks below.
            var possibleCauses = new List<string>();
            // The customer-facing part names only the last count date, or states that the product
            // was never counted.
            if (safeStatusCount)
            {
                var countedText = lastSettlementDate != null
                    ? "sidst statusoptalt d. " + lastSettlementDate
                    : "aldrig statusoptalt";
                possibleCauses.Add($"ANBEFAL STATUSOPTÆLLING — SIKKER (intern årsag: justeringer uden efterfølgende optælling siden skæringsdato; må IKKE nævnes for kunden). Til kunden skrives KUN: produktet er {countedText}, derfor anbefales en statusoptælling. Ingen forklaring på hvorfor.");
            }

            var negativeCoveredByOpenDocuments = false;
            var hasUncoveredCreditNote = false;
            if (hasNegativeStock)
            {
                // Lists at most TopUnpostedAppendices buckets. The label falls back to the
                // location id when the name is blank and marks serial buckets.
                var bucketText = string.Join("; ", negativeBuckets.Take(TopUnpostedAppendices).Select(b =>
                    $"{(string.IsNullOrWhiteSpace(b.Key.Name) ? "lokation " + b.Key.ProductLocationId : b.Key.Name)}{(b.Key.ProductInstanceId.HasValue ? " (serie)" : "")}: {b.Count:N0} stk"));
                // Open documents are checked as a cascade, and each later query runs only when the
                // earlier check found nothing. Open deliveries come first, then open invoices,
                // then open orders.
                var openDeliveryQuantity = GetOpenIncomingDeliveryQuantity(info.Id);
                var hasOpenInvoice = openDeliveryQuantity <= 0.5m && HasOpenIncomingInvoice(info.Id);
                var orderedQuantity = openDeliveryQuantity > 0.5m || hasOpenInvoice
                    ? 0m
                    : GetOpenOrderedNotInStockQuantity(info.Id);
                // Counts as covered when any of the three checks exceeds 0.5. This choice decides
                // between "Bogfør" and "Nulstil" further down.
                negativeCoveredByOpenDocuments = openDeliveryQuantity > 0.5m || hasOpenInvoice || orderedQuantity > 0.5m;

                // Exactly one negative-stock cause is added, following the same priority as the
                // cascade above. The uncovered branch is the one that cites the negative stock
                // value.
                if (openDeliveryQuantity > 0.5m)
                    possibleCauses.Add($"NEGATIV lager (solgt før købt) på {bucketText}. MEN der ligger ÅBNE, ikke-lagerførte KØBSMODTAGELSER med ca. {openDeliveryQuantity:N0} stk af produktet (tilgangen er endnu ikke dannet). HANDLING: ægte timing, IKKE en fejloptælling — anbefal at LAGERFØRE de(n) åbne modtagelse(r) (det danner tilgangen og retter det negative lager). Anbefal IKKE statusoptælling og IKKE nulstilling.");
                else if (hasOpenInvoice)
                    possibleCauses.Add($"NEGATIV lager (solgt før købt) på {bucketText}. Der ligger ÅBNE KØBSFAKTURAER (ikke lager-afsluttet) for produktet. HANDLING: ægte timing, IKKE en fejloptælling — anbefal at bogføre/lagerføre de(n) åbne faktura(er) (det danner tilgangen og retter det negative lager). Anbefal IKKE statusoptælling.");
                else if (orderedQuantity > 0.5m)
                    possibleCauses.Add($"NEGATIV lager (solgt før købt) på {bucketText}. Der er en ÅBEN KØBSORDRE med ca. {orderedQuantity:N0} stk bestilt men endnu ikke leveret/lagerført. HANDLING: det negative er på vej ind — det retter sig af sig selv når varen modtages og modtagelsen lagerføres. Ingen statusoptælling nu; nævn den åbne bestilling.");
                else
                    possibleCauses.Add($"NEGATIV lager (solgt før købt) på {bucketText}. Ingen åbne, ikke-lagerførte købsmodtagelser/-fakturaer/-ordrer dækker det. FIFO medregner ikke negative mængder, men Lagerværdi gør — derfor ligger Lagerværdi UNDER FIFO, og negativ-lager forklarer ca. {negativeStockValue:N0} kr af forskellen. HANDLING: sig det ligeud og anbefal en STATUSOPTÆLLING for de(n) negative bucket(s) — ikke flere gæt, ingen konkurrerende fortolkninger, ingen jagt på ventende/blokerede kostprisreguleringer. En optælling retter det uanset årsag og gør næste kørsel ren. Send produktet gennem samme status/review-fil som de sikre optællings-sager (Ja/Nej → statuskladde). Sæt IKKE priorAdjustmentsFound her.");
            }

            // The credit-note check runs only when neither safe status nor negative stock applied.
            // It compares cost prices rounded to two decimals, so a credit at 89.00 against
            // purchases only at 99.95 is uncovered.
            if (!safeStatusCount && !hasNegativeStock)
            {
                var purchaseCostPrices = effectiveEntries
                    .Where(e => e.Count > 0 && IsPurchaseInvoice(e))
                    .Select(e => Math.Round(e.CostPrice, 2))
                    .ToHashSet();
                var uncoveredCreditNotes = effectiveEntries
                    .Where(e => e.Count < 0 && IsPurchaseInvoice(e) && !purchaseCostPrices.Contains(Math.Round(e.CostPrice, 2)))
                    .ToList();
                hasUncoveredCreditNote = uncoveredCreditNotes.Count > 0;
                if (uncoveredCreditNotes.Count > 0)
                {
                    var first = uncoveredCreditNotes[0];
                    possibleCauses.Add($"KREDITNOTA UDEN DÆKNING: {uncoveredCreditNotes.Count} negativ(e) købsfaktura(er)/kreditnota(er) er bogført til en kostpris der IKKE matcher noget køb på produktet (fx bilag {first.Appendix?.AppendixNo} @ {first.CostPrice:N2} kr d. {first.StockDate:yyyy-MM-dd}). En leverandør-kreditnota bogført til en kostpris der ikke svarer til lagets forklarer sandsynligvis Lagerværdi-vs-FIFO-forskellen. HANDLING: dette er IKKE længere 'ukendt' — anbefal BESTEMT en statusoptælling (den re-baser Lager til FIFO og lukker forskellen) og send produktet gennem status/review-filen. Du må gerne nævne over for kunden at en leverandør-kreditnota er bogført til en afvigende kostpris; brug ikke intern jargon. Sæt IKKE priorAdjustmentsFound.");
                }
            }

            // A location is stranded when its count is within 0.5 of zero but its value differs
            // from zero by more than 1, for example a count of 0 with a value of 250.
            var strandedLocations = locationBreakdown
                .Where(b => Math.Abs(b.StockCount) < 0.5m && Math.Abs(b.StockValue) > 1m)
                .ToList();
            // Reported only without a location filter, because the breakdown covers all locations
            // while a filtered run concerns just one.
            if (string.IsNullOrWhiteSpace(location) && strandedLocations.Count > 0)
                possibleCauses.Add("Værdi strandet på ~tomme lokationer (antal ≈ 0, men lagerværdi ≠ 0): "
                    + string.Join("; ", strandedLocations.Select(b => $"{b.Location} = {b.StockValue:N0} kr"))
                    + " — se kostprisreguleringerne for hvad der flyttede kostprisen.");

            // Added whenever any instance still has more than 0.5 units on hand across the
            // filtered entries.
            if (hasSerialStock)
                possibleCauses.Add("Produktet har serie-/instance-lager. Konvertering basis→serie er en hyppig ÅRSAG til at basis-produktet kortvarigt går i minus (der konverteres/sælges flere end der står på lager) — det er den negative basis-linje der giver forskellen, ikke serie-enhederne. Serie-enhederne beholder deres egen kostpris.");

            // The example uses the first adjustment returned by FetchCostPriceAdjustments.
            if (priorAdjustments.Count > 0)
                possibleCauses.Add($"{priorAdjustments.Count} automatisk(e) kostprisregulering(er) på produktets lagerposter (fx {priorAdjustments[0].CostPriceBefore:N2} → {priorAdjustments[0].CostPriceAfter:N2} kr d. {priorAdjustments[0].CreatedAt} på post {priorAdjustments[0].StockEntryId}) — det er systemet der omskriver kostpris mod FIFO (samme mekanisme som ved salg). Det er KUREN, ikke årsagen: en gennemført regulering lukker forskellen mellem Lagerværdi og FIFO — nævn den ALDRIG som forklaring på en forskel.");

            // Lists every org unit in the filtered entries whose automatic adjustment check
            // returned false.
            if (autoAdjustBlockedOrgUnits.Count > 0)
                possibleCauses.Add("Automatisk kostprisregulering (\"Adjust stock cost prices\") er SLÅET FRA for org.enhed "
                    + string.Join(", ", autoAdjustBlockedOrgUnits)
                    + " — kostpriser reguleres ikke automatisk mod FIFO for produktets lager dér. Det er i sig selv en sandsynlig årsag til afvigelsen.");

            // This count is system-wide, not limited to this product. The first error is appended
            // only when one had text.
            if (failedCostPriceRequisitions > 0)
                possibleCauses.Add($"{failedCostPriceRequisitions} lager-reguleringsrekvisition(er) i systemet er i FEJLET tilstand — automatisk kostprisregulering fejler, hvilket er en sandsynlig årsag til at kostpriser ikke slår igennem.{(firstRequisitionError != null ? " Fejl: " + firstRequisitionError : "")}");

            // The count comes from GetBlockedAdjustmentCount for the product id, independent of
            // the location filter.
            if (blockedAdjustments > 0)
                possibleCauses.Add($"{blockedAdjustments} kostprisregulering(er) på dette produkt er BLOKERET — typisk fordi posteringen ligger i en lukket regnskabsperiode; de slår først igennem når de godkendes / perioden åbnes.");

            // The highest receipt cost above 1 is taken as the normal purchase cost; it is 0 when
            // no receipt exceeds 1.
            var normalReceiptCost = positiveReceipts
                .Where(e => e.CostPrice > 1m)
                .Select(e => e.CostPrice)
                .DefaultIfEmpty(0m)
                .Max();
            // Flags receipts under 1 from purchase-invoice sources, but only when the normal cost
            // exceeds 10. The source type from the external reference is preferred over the
            // appendix source. A normal cost of 450 with a receipt at 0.01 is flagged; a normal
            // cost of 8 flags nothing.
            var lowCostReceipts = positiveReceipts
                .Where(e => e.CostPrice < 1m && normalReceiptCost > 10m
                    && (e.ExternalReference?.SourceType ?? e.Appendix?.Source?.SourceType ?? "")
                        .Contains("PurchaseInvoice", StringComparison.OrdinalIgnoreCase))
                .ToList();
            if (lowCostReceipts.Count > 0)
            {
                var first = lowCostReceipts[0];
                possibleCauses.Add($"DATAKVALITET — {lowCostReceipts.Count} tilgang(e) er modtaget til en unormalt LAV kostpris ({first.CostPrice:N2} kr) mens produktets normale købskostpris er ~{normalReceiptCost:N2} kr (fx bilag {first.Appendix?.AppendixNo} d. {first.StockDate:yyyy-MM-dd}). Sandsynligvis en modtagelses-/fakturafejl (varen bogført til næsten 0). Det er IKKE i sig selv en Lagerværdi-vs-FIFO-årsag, men når enhederne sælges bogføres ~0 i vareforbrug = forkert margin/kostpris. HANDLING: bed kunden VERIFICERE at kostprisen er korrekt (fx gratis/demo-enhed) eller RETTE modtagelsens kostpris. Anbefal IKKE statusoptælling for dette alene.");
            }

            // Added whenever receipts carry more than one distinct cost price; the text itself
            // states that this is not a cause.
            if (distinctCosts > 1)
                possibleCauses.Add($"Produktet har {distinctCosts} FIFO-lag (forskellige købskostpriser). Antal lag i sig selv skaber IKKE en Lagerværdi-vs-FIFO forskel når automatisk kostprisregulering kører — nævn det ALDRIG som årsag til en forskel.");
            // Uses the signed total over the filtered entries, so it can fire alongside the
            // per-bucket negative message.
            if (stockCount < 0)
                possibleCauses.Add("Negativ lagerbeholdning — afgang uden tilhørende tilgang.");
            // Reports how many entries were actually scanned, which can exceed the scan limit by
            // part of a page.
            if (movementsTruncated)
                possibleCauses.Add($"Produktet har rigtig mange lagerbevægelser (kun de første {allEntries.Count} er gennemgået) — i sig selv et tegn på et produkt med kompleks/problematisk historik; signalerne er beregnet på dette udsnit.");
            // The fallback text appears only when no earlier check added anything.
            if (possibleCauses.Count == 0)
                possibleCauses.Add("Ingen entydige signaler i posteringerne — undersøg åbne/blokerede kostprisreguleringer og uafsluttede varemodtagelser i Sapera.");

            // Negative stock yields "Bogfør" when open documents cover it and "Nulstil" otherwise.
            // Without negative stock, "RetKostpris" requires low-cost receipts with neither safe
            // status nor an uncovered credit note. Every other case, including one with no
            // signals, yields "Statusoptælling".
            var recommendedAction = hasNegativeStock
                ? (negativeCoveredByOpenDocuments ? "Bogfør" : "Nulstil")
                : (lowCostReceipts.Count > 0 && !safeStatusCount && !hasUncoveredCreditNote ? "RetKostpris" : "Statusoptælling");

            // 11) The newest movements, as readable rows.
            var returnedEntries = effectiveEntries
                .OrderByDescending(e => e.StockDate)
                .Take(MaxMovementsToReturn)
                .ToList();
            // User names are resolved only for the returned rows, not for every scanned entry.
            var userNames = ResolveUserNames(returnedEntries.Select(e => e.CreatedBy).ToList());
            // The serial number prefers the instance loaded on the entry and falls back to the map
            // resolved earlier. A missing location name becomes a "lokation" label carrying the
            // id.
            var movements = returnedEntries.Select(e => new StockMovementRow(
                    e.StockDate.ToString("yyyy-MM-dd"),
                    e.BookDate.ToString("yyyy-MM-dd"),
                    e.Appendix?.AppendixNo,
                    e.ProductLocation?.DisplayName ?? $"lokation {e.ProductLocationId}",
                    e.ProductInstance?.SerialNumber
                        ?? (e.ProductInstanceId.HasValue ? serialByInstanceId.GetValueOrDefault(e.ProductInstanceId.Value) : null),
                    userNames.GetValueOrDefault(e.CreatedBy),
                    IsManualMovement(e),
                    e.ExternalReference?.SourceType ?? e.Appendix?.Source?.SourceType,
                    e.Appendix?.Source?.SourceIdentifier,
                    e.Kind.ToString(),
                    e.Count,
                    e.CostPrice,
                    e.CostAmount,
                    e.SupplierActorId,
                    string.IsNullOrWhiteSpace(e.Description) ? null : e.Description))
                .ToList();

            // A blank location is normalised to null in the result, and the entry count reported
            // is the filtered count, not the scanned one.
            return new StockDiscrepancyExplanation(identifier, info.DisplayName ?? "", info.Id,
                string.IsNullOrWhiteSpace(location) ? null : location,
                stockValue, fifoStockValue, diff, stockCount,
                effectiveEntries.Count, settlementAdjustments, zeroCostEntries, distinctCosts,
                failedCostPriceRequisitions, firstRequisitionError, blockedAdjustments,
                autoAdjustmentEnabled, locationBreakdown, movements,
                possibleCauses, movementsTruncated, priorAdjustments,
                hasSerialStock, hasNegativeStock, negativeStockValue,
                safeStatusCount, lastSettlementDate, recommendedAction, null);
        }
        catch (Exception ex)
        {
            // Only the message is kept; the identifier is passed through so the caller can tell
            // which product failed.
            return ExplainError(identifier, ex.Message);
        }
    }
}
