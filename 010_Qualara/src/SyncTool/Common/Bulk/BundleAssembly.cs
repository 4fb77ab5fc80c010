using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// How many product bundles can be assembled from the available stock, and which components must be drawn down
    /// for them.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A bundle consists of parts — products and services — with a quantity per bundle. The buildable count is
    /// limited by the part with the fewest available components: services never limit (see <see cref="Buildable"/>).
    /// Components are drawn down per part over the <see cref="LocationStock"/> directly, locations with the most
    /// stock first, as many locations as it takes.
    /// </para>
    /// <para>
    /// When the requested number of a bundle can't be covered by the remaining components, that bundle is not
    /// built at all and carries no movement, only a shortage text.
    /// </para>
    /// </remarks>
    public static class BundleAssembly
    {
        /// <summary>The upper limit for the requested number of bundles.</summary>
        public const int MaxBundles = 500;

        /// <summary>How many bundles the available stock supports.</summary>
        /// <remarks>
        /// Services and parts without a quantity per bundle don't limit; with no limiting part the result is 0.
        /// </remarks>
        public static decimal Buildable(IReadOnlyList<BundlePart> parts)
        {
            // Parts without a positive quantity per bundle are left out here, which also keeps the
            // division below from dividing by zero.
            List<BundlePart> partAvailable = parts.Where(it => !it.IsService && it.PerBundle > 0).ToList();
            if (partAvailable.Count == 0) return 0;

            // Each part allows floor(Available / PerBundle) bundles and the scarcest part decides;
            // 7 available at 2 per bundle allows 3. The Max keeps a negative balance from yielding
            // a negative count.
            return Math.Max(0, partAvailable.Min(it => Math.Floor(it.Available / it.PerBundle)));
        }

        /// <summary>
        /// Plans the job run: per bundle row the component entries to post — or the shortage reason for a bundle
        /// that can't be built at the requested number.
        /// </summary>
        /// <remarks>
        /// The components are drawn down per product item over all its locations, keeping a running balance per
        /// product and location across the rows, so components shared by several bundles are shared this way too —
        /// a bundle that no longer finds its components isn't built and its partial reductions are given back.
        /// </remarks>
        public static IReadOnlyList<(BundleAssemblyRow Row, IReadOnlyList<BundleEntry> Entries, string Shortage)> Plan(
            IReadOnlyList<BundleAssemblyRow> rows, Func<string, string> text)
        {
            // Keyed by product and variant, so a component shared by several bundle rows is read
            // from its LocationStock once and then drawn down across all rows.
            Dictionary<(int ProductId, int? VariantId), Dictionary<int, decimal>> stock = [];
            List<(BundleAssemblyRow Row, IReadOnlyList<BundleEntry> Entries, string Shortage)> results = [];

            // Rows with a problem or without a positive quantity are skipped entirely and get no
            // result entry.
            foreach (BundleAssemblyRow bundle in rows.Where(it => it.Problem == null && it.Quantity > 0))
            {
                decimal quantity = bundle.Quantity.Value;
                // Records every reduction of this row so that a shortage on a later part can give
                // the earlier parts' components back.
                var drawn = new List<(Dictionary<int, decimal> Stock, int LocationId, decimal Amount)>();
                var entries = new List<BundleEntry>();
                string shortage = null;

                foreach (BundlePart part in bundle.Parts.Where(it => !it.IsService))
                {
                    // The running balance per location of the product, shared by all rows of this plan.
                    if (!stock.TryGetValue((part.ProductId, part.VariantId), out Dictionary<int, decimal> locations))
                    {
                        // Several stock records for one location are summed into a single balance.
                        stock[(part.ProductId, part.VariantId)] = locations = part.Stock
                            .GroupBy(it => it.LocationId)
                            .ToDictionary(it => it.Key, it => it.Sum(stock => stock.Available));
                    }

                    decimal needed = part.PerBundle * quantity;

                    // Only locations with a positive balance count as available; negative ones stay untouched.
                    decimal available = locations.Values.Where(it => it > 0).Sum();
                    if (available < needed)
                    {
                        // The format receives the part identifier, the needed amount and the
                        // positive balance still left after earlier rows.
                        shortage = string.Format(CultureInfo.CurrentCulture, text("AssembleShortageFormat"), part.Identifier, needed, available);
                        break;
                    }

                    // Materialised with ToList because the loop writes to the same dictionary it
                    // enumerates. Largest balance first, ties by location id, so the plan is
                    // repeatable.
                    foreach ((int locationId, decimal balance) in locations
                        .Where(it => it.Value > 0).OrderByDescending(it => it.Value).ThenBy(it => it.Key).ToList())
                    {
                        if (needed <= 0) break;
                        decimal amount = Math.Min(needed, balance);
                        locations[locationId] -= amount;
                        drawn.Add((locations, locationId, amount));
                        entries.Add(new BundleEntry(part.ProductId, part.VariantId, locationId, -amount, null));
                        needed -= amount;
                    }
                }

                if (shortage != null)
                {
                    // Restores the balances this row took, so later rows can still use components
                    // from a bundle that wasn't built.
                    foreach ((Dictionary<int, decimal> locations, int locationId, decimal amount) in drawn)
                    {
                        locations[locationId] += amount;
                    }

                    results.Add((bundle, Array.Empty<BundleEntry>(), shortage));
                    continue;
                }

                // The bundle itself is posted as a positive entry at its location at its own cost
                // price; it assumes LocationId is set for every valid row.
                entries.Add(new BundleEntry(bundle.ProductId, null, bundle.LocationId.Value, quantity, bundle.CostPrice));
                results.Add((bundle, entries, null));
            }

            return results;
        }
    }
}
