using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.NumberSeries;

[PublicModel]
public static class CoreNumberSeriesConstants
{
    /// <summary>
    /// The threshold in percent relative to the end number of a number series based on when its remaining availability should be considered low.
    /// If the remaining availability is lower than this threshold, the number series should be considered low on availability.
    /// E.g. if a number series has a start number of 1 and an end number of 200, the remaining availability threshold is 10% of 200.
    /// If the number series has value assigned distributed between 191 and 210, the remaining availability is 9 (number of values from 191 to 199).
    /// Since the remaining availability is lower than the threshold of 10%, the number series should be considered low on availability.
    /// </summary>
    public const int RemainingThresholdInPercent = 10;
}
