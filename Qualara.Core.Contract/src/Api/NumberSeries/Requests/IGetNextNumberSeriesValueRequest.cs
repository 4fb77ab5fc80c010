using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.NumberSeries.Requests;

/// <summary>
/// Use this request to get the next number series value of an organizational unit.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IGetNextNumberSeriesValueRequest : IRequest
{
    /// <summary>
    /// The series is looked up by system name within the given org unit.
    /// </summary>
    string NumberSeriesSystemName { get; }
    int OrganizationalUnitId { get; }
}
