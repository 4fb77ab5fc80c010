/*
 * Nine optional criteria over blocked adjustments. Approval and decline dates use nullable date
 * range filters, while creation and stock dates use ranges with nullable bounds. The remaining
 * criteria are a processed-flag option and id lists for instances, organizational units, products
 * and variants.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class BlockedCostPriceAdjustmentFilter
{
    public Optional<NullableDateRangeFilter> ApprovedAt { get; set; }
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
    public Optional<NullableDateRangeFilter> DeclinedAt { get; set; }
    public Optional<IReadOnlyList<int>> InstanceIds { get; set; }
    public Optional<BoolFilterOptions> IsProcessed { get; set; }
    public Optional<IReadOnlyList<int>> OrganizationalUnitIds { get; set; }
    public Optional<IReadOnlyList<int>> ProductIds { get; set; }
    public Optional<Range<DateTimeOffset?>> StockDate { get; set; }
    public Optional<IReadOnlyList<int>> VariantIds { get; set; }
}
