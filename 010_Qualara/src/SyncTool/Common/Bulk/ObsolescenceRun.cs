using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>Outcome of an apply: the appendix number and, when booking was asked for, its result.</summary>
public sealed record ObsolescenceApplyResult(int AppendixNo, bool Booked, string? BookError, int? BookingRequisitionId = null);

/// <summary>
/// Inventory obsolescence (ukurans) writes down products aged past their rule or class. The
/// classification is a tag type whose tags carry a percentage; the age rule writes down by years
/// on hand. Proposals are computed per product from its stock layers, and applying puts the lines
/// on an appendix of a stock journal, optionally booking it.
/// </summary>
public sealed class ObsolescenceRun
{
    private const int Parallelism = 4;
    
    public const string DefaultAgeRule = "1:20; 2:40; 3:60; 4:80; 5:100";
    
    public int? StockDraftId { get; set; }
    
    public string AgeRule { get; set; } = DefaultAgeRule;
    /// <summary>
    /// The as-of date is read as a local date; AsOf and the booked stock date both derive from it.
    /// </summary>
    public DateTime AsOfDate { get; set; } = DateTime.Today;
    public int? ClassTagTypeId { get; set; }
    public int? ExcludeTagId { get; set; }

    /// <summary>Last tick of the as-of day: stock received <i>on</i> the as-of date is already due.</summary>
    public DateTimeOffset AsOf =>
        new DateTimeOffset(AsOfDate.Date.AddDays(1).AddTicks(-1));

    /// <summary>Blocking problem in the selection; null when ready.</summary>
    public string? ValidateProposal(Func<string, string> text)
    {
        if (!Obsolescence.TryParseRule(AgeRule, out var steps))
        {
	        return text("BulkObsolescenceRuleInvalid");
        }
        // With no step above 0 % and no class type picked, no product could ever get a line, so
        // the selection is refused up front.
        if (steps.All(it => it.Percent <= 0) && ClassTagTypeId is null)
        {
	        return text("BulkObsolescenceNothing");
        }
        if (AsOfDate.Date > DateTime.Today)
        {
	        return text("BulkObsolescenceFutureDate");
        }

        return null;
    }

    /// <summary>
    /// Products with write-down lines as of the as-of date, largest write-down first. Candidates
    /// are limited to stock older than the youngest writing-down rule step (or carrying a class
    /// tag), then their stock layers are loaded and lines computed per product.
    /// </summary>
    public IReadOnlyList<ObsolescenceProposal> Propose(
	    ProductBulkClient client,
	    ProductBulkCatalog catalog,
	    IProgress<BulkSearchProgress>? progress,
	    CancellationToken cancellationToken)
    {
        // An unparsable rule falls back to no steps rather than throwing, so only class tags can
        // then drive proposals.
        var steps = Obsolescence.TryParseRule(AgeRule, out var parsed) ? parsed : (IReadOnlyList<ObsolescenceStep>)[];
        var asOf = AsOf;
        // The youngest step with a positive percent sets the cutoff, e.g. rule "1:20; 2:40" limits
        // candidates to stock on or before one year before the as-of date.
        var oldestStockDate = steps.Where(it => it.Percent > 0).Select(it => (int?)it.Years).Min() is { } years
	        ? asOf.AddYears(-years)
	        : (DateTimeOffset?)null;
        // Only tags of the class type that carry a percentage above zero widen the candidate set
        // beyond the age cutoff.
        var ceiling = ClassTagTypeId is { } typeId
	        ? catalog.SearchTags.Where(it => it.TagTypeId == typeId && Obsolescence.TagPercent(it.DisplayName) is > 0).Select(it => it.Id).ToHashSet()
	        : [];
        // Products already written down are looked up across the deprecation journals and passed
        // on, so the candidate search can take their earlier bookings into account.
        var writtenDown = client.ObsolescenceWrittenDownProductIds(
	        client.DeprecationJournals().Select(it => it.Id), cancellationToken);
        
        var candidates = client.ObsolescenceCandidates(oldestStockDate, ceiling, writtenDown, catalog, progress, cancellationToken);
        var layers = client.ObsolescenceLayers(candidates.Select(it => it.Id).ToList(), progress, cancellationToken);
        
        return candidates
	        .Select(product =>
	        {
		        var productLayers = layers.GetValueOrDefault(product.Id) ?? [];
		        var classPercent = ClassPercent(product);

		        // Lines are always computed here without exclusion; the exclusion flag travels on
		        // the proposal instead.
		        var lines = Obsolescence.Lines(productLayers, steps, classPercent, false, asOf);

		        var excludeId = ExcludeTagId;

		        var excluded = excludeId is not null
			        && product.SearchTags.Any(it => it.Id == excludeId.Value);

		        return new ObsolescenceProposal(product, productLayers, lines, classPercent, excluded);
	        })
	        .Where(it => it.Lines.Count > 0)
	        .OrderByDescending(it => it.WriteDown)
	        .ToList();
    }

    /// <summary>
    /// Creates one appendix on the chosen stock journal, writes each chosen proposal's lines into
    /// it (at most four products at a time), reports the outcome per product and books the
    /// appendix when asked to.
    /// </summary>
    public async Task<ObsolescenceApplyResult> ApplyAsync(
		ProductBulkClient client,
		IReadOnlyList<ObsolescenceProposal> chosen,
		bool book,
		Action<BulkResult> report,
		Func<string, string> text,
		CancellationToken cancellationToken)
    {
	    var stockDraftId = StockDraftId ?? throw new InvalidOperationException(text("BulkObsolescenceChooseJournal"));

        if (chosen.Count == 0)
        {
	        // An empty choice returns null instead of a result, and no appendix is created.
	        return null!;
        }

        var description = string.Format(
	        CultureInfo.CurrentCulture,
	        text("BulkObsolescenceAppendixFormat"),
	        AsOfDate.ToString("d", CultureInfo.CurrentCulture));
        var (categoryId, appendixNo) = await Task.Run(() =>
	        client.CreateObsolescenceAppendix(stockDraftId, description), cancellationToken);

        var throttle = client.Throttle;
        var asOf = AsOf;
        // Today's run books at the current time; a past as-of date books at noon of that day,
        // keeping the entry inside that date in any nearby time zone.
        var stockDate = AsOfDate.Date == DateTime.Today
	        ? DateTimeOffset.Now
	        : new DateTimeOffset(AsOfDate.Date.AddHours(12)); // noon of the as-of day
        
        var gate = new SemaphoreSlim(Parallelism);
        
        try
        {
	        await Task.WhenAll(chosen.Select(async proposal =>
	        {
		        // The semaphore caps concurrent line writes at four products.
		        await gate.WaitAsync(cancellationToken);
		        
		        try
		        {
			        var error = await Task.Run(() => throttle.Measure("write", cancellationToken, () =>
				        client.CreateObsolescenceLines(categoryId, proposal.Product.Id, proposal.Lines, asOf, stockDate)), cancellationToken);
			        
			        report(error is null
				        ? new BulkResult(
					        proposal.Product,
					        BulkOutcome.Changed,
					        string.Format(
						        CultureInfo.CurrentCulture,
						        text("BulkObsolescenceDoneFormat"),
						        proposal.WriteDown.ToString("N2", CultureInfo.CurrentCulture),
						        proposal.Lines.Count))
				        : new BulkResult(proposal.Product, BulkOutcome.Failed, error));
		        }
		        catch (OperationCanceledException)
		        {
			        // Cancellation propagates to stop the whole apply, while any other failure is
			        // reported for that product only and the rest continue.
			        throw;
		        }
		        catch (Exception exception)
		        {
			        report(new BulkResult(proposal.Product, BulkOutcome.Failed, exception.Message));
		        }
		        finally
		        {
			        // Releasing in finally keeps a failed product from holding a slot and stalling
			        // the others.
			        gate.Release();
		        }
	        }));

	        if (!book)
	        {
		        return new ObsolescenceApplyResult(appendixNo, false, null);
	        }

	        // Booking runs only after every product has finished writing, so the appendix is
	        // complete when booked.
	        var (bookingRequisitionId, bookError) =
		        await Task.Run(() => client.BookObsolescenceAppendix(stockDraftId, appendixNo, text), cancellationToken);
	        return new ObsolescenceApplyResult(appendixNo, bookError is null, bookError, bookingRequisitionId);
        }
        finally
        {
	        gate.Dispose();
        }
    }

    /// <summary>The deepest percentage among the product's tags of the class tag type; 0 when no type is picked.</summary>
    private decimal ClassPercent(ProductRow product)
    {
	    if (ClassTagTypeId is not { } typeId)
	    {
		    return 0;
	    }

	    // A product with several class tags takes the deepest percentage; tags without a
	    // percentage count as 0.
	    return product.SearchTags
		    .Where(it => it.TagTypeId == typeId)
		    .Select(it => Obsolescence.TagPercent(it.DisplayName).GetValueOrDefault())
		    .DefaultIfEmpty(0)
		    .Max();
    }
}
