/*
 * Holds one stock entry's cost price before and after an adjustment, with its creation time as
 * text.
 */
namespace Qualara.SyncTool.Ai.StockValue;

public sealed record CostPriceAdjustmentRow(
    string CreatedAt,
    int StockEntryId,
    decimal CostPriceBefore,
    decimal CostPriceAfter
);
