using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

/// <summary>
/// Drops number series value on current level and sets its value to null, which means usage of number series from base level
/// </summary>
/// <remarks>
/// The entity id is the id of entity referred from number series
/// </remarks>
[PublicModel]
public class UseNumberSeriesFromBaseLevelCommand : NumberSeriesCommandBase
{
}
