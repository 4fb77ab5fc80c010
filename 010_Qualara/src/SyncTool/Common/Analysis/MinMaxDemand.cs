/*
 * Pairs a winter demand figure with a season demand figure, both as decimals.
 */
namespace Qualara.SyncTool.Common.Analysis
{
    public sealed record MinMaxDemand(decimal Winter, decimal Season);
}
