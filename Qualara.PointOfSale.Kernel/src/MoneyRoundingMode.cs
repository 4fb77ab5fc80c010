namespace Qualara.PointOfSale.Kernel;

/// <summary>How the midpoint case is rounded.</summary>
public enum MoneyRoundingMode
{
    /// <summary>Round away from zero (MidpointRounding.AwayFromZero).</summary>
    Standard = 1,

    /// <summary>Round to even (MidpointRounding.ToEven) — banker's rounding.</summary>
    ToEven = 2,
}
