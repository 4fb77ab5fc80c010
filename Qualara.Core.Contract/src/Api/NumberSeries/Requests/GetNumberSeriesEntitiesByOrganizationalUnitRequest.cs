/*
 * Request for number series entities, optionally narrowed to one organizational unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.NumberSeries.Requests;

[PublicModel]
public class GetNumberSeriesEntitiesByOrganizationalUnitRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
