namespace Qualara.SyncTool.Common.Analysis;

/// <summary>One dealer's sales of one EAN in one month.</summary>
public sealed record DealerEanMonth(string Dealer, string Ean, DateTime Month, double Units, double ShelfPrice, double NetPrice);

/// <summary>An elasticity estimate for one design, with its standard error and sample counts.</summary>
public sealed record CrossTenantEstimate(string Design, double Elasticity, double StandardError, int Observations, int Eans, int Dealers);
