/*
 * Finds stock buckets whose entries sum to a negative count, where a bucket is the entries of one
 * organizational unit, location, variant and instance, and moves their outgoing entries to another
 * location of the same unit, variant and instance that holds positive stock. The step settings
 * give an optional product identifier and a list of excluded locations. Without an identifier, the
 * products are those that have entries matching a CountTo filter of 0. With one, the single
 * resolved product is used, and an unknown identifier ends the step with an error. All entries are
 * read through the paging helper. In test mode nothing is updated, but the same counts are
 * reported.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Resource = Qualara.SyncTool.Properties.Resource;

namespace Qualara.SyncTool.Actions.MoveNegativeEntriesToOnStockLocationAction
{
    /// <summary>
    /// Moves the outgoing entries of a negative stock bucket (product, variant and instance on one location) to the
    /// location of the same organizational unit that holds the most stock of it, as far as that stock covers them.
    /// </summary>
    public class MoveNegativeEntriesToOnStockLocationAction : BaseExecuteAction
    {
        /// <summary>
        /// Page size for the paging helper; a page shorter than this ends the reading.
        /// </summary>
        private const int PageSize = 500;

        public override string ActionName { get; } = "Stock move entries to new location";

        public MoveNegativeEntriesToOnStockLocationAction(ModelController modelController) : base(modelController) { }

        public override string GetLocalizedActionName() => Resource.ActionMoveEntriesToNewLocation;

        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameters = base.GetParameters();
            parameters.AddRange(
            [
                new ParameterInfo { ParameterName = MoveNegativeEntriesToOnStockLocationSettingNames.ProductIdentifier, IsBasic = true, SortOrder = 1 },
                new ParameterInfo { ParameterName = MoveNegativeEntriesToOnStockLocationSettingNames.MoveToLocationExceptionList, IsBasic = true, SortOrder = 2 },
            ]);
            return parameters;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            var step = Model.Settings.ActiveStepSettings;
            // Blank or missing means all products found through the CountTo filter; otherwise it
            // is looked up as a product identifier.
            var identifier = step.GetParameterValue(MoveNegativeEntriesToOnStockLocationSettingNames.ProductIdentifier)?.Trim();
            // Locations named here never receive entries.
            var exceptions = (step.GetParameterValue(MoveNegativeEntriesToOnStockLocationSettingNames.MoveToLocationExceptionList) ?? "")
                .Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet(StringComparer.OrdinalIgnoreCase);
            var stock = _modelController.Resolve<IStockEntryApiServiceClient>();

            List<int> productIds;
            if (string.IsNullOrEmpty(identifier))
                productIds = Entries(stock, request => request.CountTo = Optional.New(0m), cancellationToken).Select(it => it.ProductId).Distinct().ToList();
            else if (_modelController.Resolve<IProductApiServiceClient>().GetProductInfosByIdentifiers(new GetProductInfosByIdentifiersRequest { Identifiers = [identifier] })
                         .UnwrapValue().FirstOrDefault(it => it.IsSuccess())?.GetValueOrDefault() is { } product)
                productIds = [product.Id];
            else
            {
                Model.AddError($"Product '{identifier}' not found.");
                return;
            }

            // Totals for the result line: entries moved, negative buckets with no usable target,
            // and units moved as a positive sum.
            int moved = 0, uncovered = 0;
            decimal quantity = 0;
            foreach (var productId in productIds)
            {
                // The bucket key is the four-part tuple, and Count is the sum over its entries.
                // Location is the display name on the bucket's first entry and is only used to
                // match the exception list.
                var buckets = Entries(stock, request => request.ProductId = Optional.New(productId), cancellationToken)
                    .GroupBy(it => (it.OrganizationalUnitId, it.ProductLocationId, it.ProductVariantId, it.ProductInstanceId))
                    .Select(it => (it.Key, Count: it.Sum(entry => entry.Count), Entries: it.ToList(), Location: it.First().ProductLocation?.DisplayName))
                    .ToList();
                // Only buckets with a negative sum are handled; positive buckets serve as possible
                // targets.
                foreach (var negative in buckets.Where(it => it.Count < 0))
                {
                    // A target must share the unit, variant and instance, sit at another location,
                    // hold positive stock and not be excluded. The largest count wins, so with
                    // candidates of 3 and 8 the one with 8 is chosen.
                    var target = buckets.Where(it => it.Key.OrganizationalUnitId == negative.Key.OrganizationalUnitId && it.Key.ProductVariantId == negative.Key.ProductVariantId
                            && it.Key.ProductInstanceId == negative.Key.ProductInstanceId && it.Key.ProductLocationId != negative.Key.ProductLocationId
                            && it.Count > 0 && !exceptions.Contains(it.Location ?? ""))
                        .OrderByDescending(it => it.Count).FirstOrDefault();
                    // FirstOrDefault on a tuple gives the default tuple, so null Entries means no
                    // target matched.
                    if (target.Entries == null)
                    {
                        uncovered++;
                        continue;
                    }
                    // The newest outgoing entries move first, each whole, while the bucket is negative and the target covers them.
                    var (missing, available) = (-negative.Count, target.Count);
                    foreach (var entry in negative.Entries.Where(it => it.Count < 0).OrderByDescending(it => it.StockDate))
                    {
                        // Stops once the bucket is no longer negative or the target cannot cover
                        // the whole entry, so entries are never split.
                        if (missing <= 0 || -entry.Count > available) break;
                        cancellationToken.ThrowIfCancellationRequested();
                        // In test mode the update is skipped but the counters below still advance,
                        // so the result shows what would be moved.
                        if (!IsTestMode)
                            _modelController.Resolve<IStockEntryApiServiceClient>().UpdateStockEntry(new UpdateStockEntryCommand
                            {
                                EntityId = entry.Id,
                                ModelUpdates = [new ChangeStockEntryModelUpdate { ProductLocationId = Optional.New(target.Key.ProductLocationId) }],
                            }).UnwrapValue();
                        (missing, available) = (missing + entry.Count, available + entry.Count);
                        moved++;
                        quantity -= entry.Count;
                    }
                }
            }
            // The product count is the number of products examined, not only those where entries
            // moved.
            AddToJobResult($"{(IsTestMode ? "Would move" : "Moved")} {moved} entries ({quantity:N0} units) of {productIds.Count} products to the location with stock; {uncovered} negative buckets have no other location with stock.");
        }

        /// <summary>
        /// Reads every entry matching the filter page by page, using offset steps of PageSize. When
        /// the total is an exact multiple of PageSize, one extra empty page is requested before it
        /// returns.
        /// </summary>
        private static List<StockEntry> Entries(IStockEntryApiServiceClient client, Action<GetStockEntryPageRequest> filter, CancellationToken cancellationToken)
        {
            var entries = new List<StockEntry>();
            for (var offset = 0; ; offset += PageSize)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var request = new GetStockEntryPageRequest { Offset = offset, Count = PageSize };
                // Runs on each new request after Offset and Count are set, so every page carries
                // the same filter.
                filter(request);
                var page = client.GetStockEntryPage(request).UnwrapValue().Entries;
                entries.AddRange(page);
                if (page.Count < PageSize) return entries;
            }
        }
    }
}
