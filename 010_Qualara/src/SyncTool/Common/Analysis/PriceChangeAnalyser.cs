namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// One observed price change for one product at one OU, with the sales on either
/// side of it. PriceChange is the log of the ratio of the two prices; Effect is the
/// log of the ratio of sales, corrected for the control ratio.
/// </summary>
public sealed record PriceChangeEvent(
	int ProductId,
	int OuId,
	int? CategoryId,
	DateTime Month,
	double OldPrice,
	double NewPrice,
	double UnitsBefore,
	double UnitsAfter,
	double ControlRatio,
	double? LastYearBefore = null,
	double? LastYearAfter = null)
{
	// Both are log space quantities, so the two share an axis. A 50% price
	// increase is log(1.5).
	public double PriceChange => Math.Log(NewPrice / OldPrice);

	/// <summary>
	/// Log ratio of units, with 0.5 added so a zero month doesn't blow the estimate
	/// out, less the log of the control ratio.
	/// </summary>
	public double Effect => Math.Log((UnitsAfter + 0.5) / (UnitsBefore + 0.5)) - Math.Log(ControlRatio);

	/// <summary>
	/// The change in year-on-year growth: whether this month grew faster or slower
	/// than the same month last year. Null when either last year figure is missing
	/// or the two together come to less than 2 units.
	/// </summary>
	public double? OwnSeasonEffect
	{
		get
		{
			// Both last year figures must be present, and together reach at least 2 units, before
			// a year-on-year effect is given. This keeps a near-empty prior year from dominating
			// the log ratio.
			if (LastYearBefore is not { } ly || LastYearAfter is not { } after ||
				ly + after < 2)
			{
				return null;
			}

			// The same 0.5 smoothing as Effect applies, but no control ratio is taken off. For
			// example, 9 to 19 units this year against 9 to 9 last year gives log(19.5/9.5) -
			// log(1), about 0.72.
			return Math.Log((UnitsAfter + 0.5) / (UnitsBefore + 0.5)) -
				   Math.Log((after + 0.5) / (ly + 0.5));
		}
	}
}

/// <summary>
/// The price elasticity coefficient for a group of events.
/// </summary>
public sealed record PriceChangeEstimate(
	string Group,
	int Events,
	double Elasticity,
	double StandardError,
	double MedianPriceChange);
