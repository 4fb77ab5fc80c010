namespace Qualara.SyncTool.Common.Analysis;

// En min/max-skrivning för en produkt eller variant i en OU.
public sealed record MinMaxWrite(int OuId, int ProductId, int? VariantId, MinMaxPeriod Target);
