/*
 * Pairs an integer minimum with an integer maximum for one period.
 */
namespace Qualara.SyncTool.Common.Analysis
{
    public sealed record MinMaxPeriod(int Min, int Max);
}
