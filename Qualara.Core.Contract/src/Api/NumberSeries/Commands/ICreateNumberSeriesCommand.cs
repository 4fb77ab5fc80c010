using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

/// <summary>
/// An unset EndNumber creates an open-ended series. The system name is unique per org unit.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature | ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface ICreateNumberSeriesCommand : ICommand, IRequest, IHaveOrganizationalUnitId
{
    // The stable identifier of the number series within an org unit.
    string SystemName { get; }
    
    // The start number of the number series.
    int StartNumber { get; }
    
    // The end number of the number series. If not set, the number series can be extended endlessly.
    Optional<int> EndNumber { get; }
}
