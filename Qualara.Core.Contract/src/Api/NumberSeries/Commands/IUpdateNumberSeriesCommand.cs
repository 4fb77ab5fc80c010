using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

/// <summary>
/// Only set members change. The series is located by EntityId within the org unit.
/// </summary>
public interface IUpdateNumberSeriesCommand : ICommand, IRequest, IHaveOrganizationalUnitId
{
    int EntityId { get; }
    
    // The start number of the number series.
    Optional<int> StartNumber { get; }
    
    // The end number of the number series. If not set, the number series can be extended endlessly.
    Optional<int> EndNumber { get; }
}
