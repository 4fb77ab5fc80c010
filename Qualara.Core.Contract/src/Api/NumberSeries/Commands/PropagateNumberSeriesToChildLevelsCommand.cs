using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

/// <summary>
/// Propagates number series on the current organizational unit and all its children when number series isn't defined on them individually.
/// </summary>
/// <remarks>
/// The entity id is the id of entity referred from number series
/// </remarks>
[PublicModel]
public class PropagateNumberSeriesToChildLevelsCommand : NumberSeriesCommandBase
{
}
