namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>A cell of the per-bucket analysis: one variant of one stock-location, with which off-FIFO stock it holds and why.</summary>
public sealed record OffFifoBucket(
    string Identifier,
    string Variant,
    string Serial,
    string Location,
    string OrganizationalUnit,
    decimal? Count,
    decimal Value,
    System.Collections.Generic.IReadOnlyList<string> CoveredElsewhere,
    string OpenIncoming,
    string OpenIncomingReference,
    string RecommendedHandling);

/// <summary>The result of the per-bucket analysis: totals, counts per handling, the buckets and an error when the analysis failed.</summary>
public sealed record OffFifoBucketsResult(
    int BucketCount,
    decimal TotalOffFifoValue,
    decimal NegativeStockValue,
    decimal StrandedPositiveValue,
    int CrossLocationCoverable,
    int CoveredByOpenIncoming,
    int ToReset,
    int ToAfstem,
    System.Collections.Generic.IReadOnlyList<OffFifoBucket> Buckets,
    string Error);
