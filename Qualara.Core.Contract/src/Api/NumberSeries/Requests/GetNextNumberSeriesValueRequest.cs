/*
 * Request for the next value of the number series named by system name, within the given
 * organizational unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.NumberSeries.Requests;

[PublicModel]
public class GetNextNumberSeriesValueRequest : IGetNextNumberSeriesValueRequest
{
    public required string NumberSeriesSystemName { get; init; }

    public int OrganizationalUnitId { get; init; }
}
