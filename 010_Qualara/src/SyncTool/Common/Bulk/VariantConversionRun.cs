/*
 * Plans and then carries out the conversion of products into variants under a chosen parent
 * attribute. Propose only reads: it fetches candidate products for the attribute and pattern,
 * looks up which parent identifiers already exist, and builds the group plan that ApplyAsync later
 * takes. ApplyAsync first enables variants on the plan's categories that lack them, stopping at
 * the first failure, then works through the groups in parallel rounds. Within each group a parent
 * is found or created and each ready child is converted, has its stock booked and its old product
 * closed, with one report per child. All workers share one StockAppendices, which holds a lock and
 * keeps one appendix per organizational unit for the whole run.
 */
using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>Drives the per-category conversion: parents first, then each child as its own request.</summary>
public sealed class VariantConversionRun
{
    /// <summary>
    /// The degree of parallelism handed to AdaptiveParallel in ApplyAsync.
    /// </summary>
    private const int Parallelism = 3;

    /// <summary>
    /// Must be set before Propose, which throws a localized error while it is null.
    /// </summary>
    public int? AttributeId { get; set; }
    /// <summary>
    /// Passed unchanged to VariantSources as the search pattern.
    /// </summary>
    public string Pattern { get; set; } = "%";
    public int? StockDraftId { get; set; }
    /// <summary>
    /// When false, ApplyAsync skips the category step and converts groups in categories that may
    /// not support variants.
    /// </summary>
    public bool EnableCategories { get; set; } = true;

    /// <summary>Searches and matches only; nothing is written.</summary>
    public IReadOnlyList<VariantGroupPlan> Propose(ProductBulkClient client, ProductBulkCatalog catalog, IProgress<BulkSearchProgress> progress, Func<string, string> text, CancellationToken cancellationToken)
    {
        var attribute = AttributeId ?? throw new InvalidOperationException(text("VariantsChooseField"));
        var sources = client.VariantSources(attribute, Pattern, catalog, progress, cancellationToken);
        // Null parents become empty and are trimmed, blanks are dropped and case is ignored, so "
        // ab " and "AB" give a single lookup.
        var parents = sources.Select(it => (it.Parent ?? "").Trim()).Where(it => it.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        var existing = client.VariantParents(parents, catalog, attribute, cancellationToken);

        return VariantConversion.Plan(sources, existing, text);
    }

    /// <summary>The categories of the plan's groups that do not support variants.</summary>
    public static IReadOnlyList<(int Id, string Name)> CategoriesWithoutVariants(IEnumerable<VariantGroupPlan> groups, ProductBulkCatalog catalog) =>
        groups.Select(it => it.CategoryId).Distinct()
            .Select(id => catalog.Categories.FirstOrDefault(it => it.Id == id))
            .Where(it => it is { IsVariantsSupported: false })
            .Select(it => (it.Id, it.DisplayName ?? $"#{it.Id}")).ToList();

    /// <summary>
    /// Enables variants on the categories first, then converts each group.
    /// Events are reported as they happen so the operator sees progress.
    /// </summary>
    public async Task<IReadOnlyList<VariantStockAppendix>> ApplyAsync(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<VariantGroupPlan> groups, StockJournal journal, Action<VariantResult> report, Func<string, string> text, CancellationToken cancellationToken)
    {
        if (EnableCategories)
        {
            foreach (var category in CategoriesWithoutVariants(groups, catalog))
            {
                // Categories are enabled one at a time, and a non-null error aborts the apply
                // before any group is converted.
                var error = await Task.Run(() => client.EnableVariantsOnCategory(category.Id), cancellationToken);
                if (error != null) throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, text("VariantsCategoryFailedFormat"), category.Name, error));
            }
        }

        // Computed once and shared by every group's conversion calls.
        var priceTypeIds = catalog.OrdinalPriceTypes.Select(it => it.Id).ToList();
        // Every appendix made during this run gets the same description, which carries today's
        // date in short format.
        var stock = new StockAppendices(client, journal, string.Format(CultureInfo.CurrentCulture, text("VariantsAppendixFormat"), DateTime.Today.ToString("d", CultureInfo.CurrentCulture)), text);

        // A failing group is reported as an error and the others go on, while cancellation is
        // rethrown so the whole run stops; groups are processed in rounds of 10.
        await Task.Run(() => new AdaptiveParallel(Parallelism).ForEachInRounds(groups.ToList(), 10, group =>
        {
            try { ApplyGroup(client, group, priceTypeIds, stock, report, text, cancellationToken); }
            catch (OperationCanceledException) { throw; }
            catch (Exception error) { report(new VariantResult(group, null, error.Message, true)); }
        }, cancellationToken), cancellationToken);

        // Made is a copy taken under the lock, listing only the appendices actually created.
        return stock.Made;
    }

    private static void ApplyGroup(ProductBulkClient client, VariantGroupPlan group, IReadOnlyList<int> priceTypeIds, StockAppendices stock, Action<VariantResult> report, Func<string, string> text, CancellationToken cancellationToken)
    {
        var ready = group.Ready;
        // A group with no ready children does nothing, so no parent is created for it.
        if (ready.Count == 0) return;

        // A new parent is built from the first ready child and reported; an existing parent is
        // reused silently.
        var parentId = group.ExistingParent?.Id ?? client.CreateVariantParent(group, ready[0]);
        if (group.ExistingParent == null) report(new VariantResult(group, null, string.Format(CultureInfo.CurrentCulture, text("VariantsParentCreatedFormat"), group.ParentIdentifier, group.CategoryName), false));

        foreach (var child in ready)
        {
            // Cancellation is checked only between children, so a child already under conversion
            // finishes first.
            cancellationToken.ThrowIfCancellationRequested();

            var result = client.ConvertToVariant(parentId, child, priceTypeIds, cancellationToken);
            // Without a variant id, stock and closing are skipped, and "?" stands in when no error
            // text came back.
            if (result.VariantId is not { } variantId) { report(new VariantResult(group, child, result.Error ?? "?", true)); continue; }

            var segments = new List<string>();
            // A variant id together with an error counts as a partial success: the message is
            // kept, the later steps still run, and the result is flagged as an error.
            if (result.Error != null) segments.Add(result.Error);

            /// <summary>The stock follows as adjustments; a failed line says so, because the variant itself stands.</summary>
            var lines = VariantConversion.StockLines(child.Product.Id, parentId, variantId, result.Stock);
            // Stock problems only show up in the report text; they do not set the error flag.
            if (lines.Count > 0) segments.Add(stock.Add(lines, child.Product.Identifier));

            // The last argument tells the close call whether any stock was moved off the old
            // product.
            var (done, closeError) = client.CloseOldProduct(child.Product.Id, parentId, lines.Count > 0);
            // A close error takes precedence; otherwise done picks between deleted and phased out
            // under its old identifier.
            segments.Add(closeError != null
                ? string.Format(CultureInfo.CurrentCulture, text("VariantsCloseFailedFormat"), closeError)
                : done
                    ? text("VariantsOldDeleted")
                    : string.Format(CultureInfo.CurrentCulture, text("VariantsOldPhasedOutFormat"), VariantConversion.OldIdentifier(child.Product.Identifier)));

            report(new VariantResult(group, child, string.Join(" ", segments), result.Error != null || closeError != null));
        }
    }

    /// <summary>
    /// The stock-adjustment appendices the moved stock is booked on, one per organizational unit,
    /// created on first use at the journal that unit books against.
    /// </summary>
    private sealed class StockAppendices(ProductBulkClient client, StockJournal chosen, string description, Func<string, string> text)
    {
        /// <summary>
        /// Guards both _byUnit and _made, because parallel workers call Add at the same time.
        /// </summary>
        private readonly object _lock = new();
        /// <summary>
        /// Null values are cached as well, so a unit without a journal is not queried again.
        /// </summary>
        private readonly Dictionary<int, (StockJournal Journal, int AppendixId, int AppendixNumber)?> _byUnit = new();
        private readonly List<VariantStockAppendix> _made = new();

        public IReadOnlyList<VariantStockAppendix> Made { get { lock (_lock) return _made.ToList(); } }

        public string Add(IReadOnlyList<VariantStockLine> lines, string identifier)
        {
            var parts = new List<string>();
            // Lines are booked per unit, so lines for units 4, 4 and 7 give two calls and two
            // message parts.
            foreach (var unit in lines.GroupBy(it => it.OrganizationalUnitId))
            {
                // Lines of a unit with no journal are not booked; the message names that unit
                // instead.
                if (For(unit.Key) is not { } book) { parts.Add(string.Format(CultureInfo.CurrentCulture, text("VariantsNoJournalFormat"), unit.Key)); continue; }

                // Only positive counts enter the reported total: counts 3, -1 and 2 report 5
                // moved, while all three lines are sent.
                var moved = unit.Where(it => it.Count > 0).Sum(it => it.Count);
                var failure = client.CreateVariantStockLines(book.AppendixId, unit.ToList(), string.Format(CultureInfo.CurrentCulture, text("VariantsStockLineFormat"), identifier));
                parts.Add(failure != null
                    ? string.Format(CultureInfo.CurrentCulture, text("VariantsStockFailedFormat"), failure)
                    : string.Format(CultureInfo.CurrentCulture, text("VariantsStockMovedFormat"), moved.ToString("0.##", CultureInfo.CurrentCulture), book.Journal.DisplayName, book.AppendixNumber));
            }
            return string.Join(" ", parts);
        }

        /// <summary>Null when the warehouse has no usable stock-movement journal, which is said and named, never invented.</summary>
        private (StockJournal Journal, int AppendixId, int AppendixNumber)? For(int organizationalUnitId)
        {
            // The lock is held across the remote calls, so concurrent first uses of a unit create
            // only one appendix.
            lock (_lock)
            {
                if (_byUnit.TryGetValue(organizationalUnitId, out var known)) return known;

                /// <summary>The user's pick is that warehouse's journal already; asking that same warehouse again only
                /// repeats its ordering.</summary>
                var journal = chosen.OrganizationalUnitId is null || chosen.OrganizationalUnitId == organizationalUnitId
                    ? chosen
                    : client.StockAdjustmentJournals(organizationalUnitId) is { Count: > 0 } journals
                        ? journals.FirstOrDefault(it => string.Equals(it.DisplayName, chosen.DisplayName, StringComparison.CurrentCultureIgnoreCase))
                          ?? journals.First()
                        : null;
                (StockJournal Journal, int AppendixId, int AppendixNumber)? made = null;
                // The appendix is created once per unit and recorded in Made straight away.
                if (journal != null)
                {
                    var (id, number) = client.CreateObsolescenceAppendix(journal.Id, description);
                    made = (journal, id, number);
                    _made.Add(new VariantStockAppendix(journal.DisplayName, number));
                }
                // Stores the result, including null, and returns it in a single step.
                return _byUnit[organizationalUnitId] = made;
            }
        }
    }
}
