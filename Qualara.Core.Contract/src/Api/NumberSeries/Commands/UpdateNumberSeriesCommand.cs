/*
 * Command updating a number series for an organizational unit. Each Optional member tells a value
 * that was left out apart from one that was sent.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

[PublicModel]
public class UpdateNumberSeriesCommand : IUpdateNumberSeriesCommand, IHaveOrganizationalUnitId
{
    public int EntityId { get; set; }

    public Optional<int> StartNumber { get; set; }

    public Optional<int> EndNumber { get; set; }
    public Optional<bool> IsInternal { get; set; }

    public int OrganizationalUnitId { get; set; }
}
