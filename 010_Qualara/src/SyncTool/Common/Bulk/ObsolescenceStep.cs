/*
 * Pairs a whole number of years with a decimal percentage as an immutable value.
 */
namespace Qualara.SyncTool.Common.Bulk;

public sealed record ObsolescenceStep(int Years, decimal Percent);
