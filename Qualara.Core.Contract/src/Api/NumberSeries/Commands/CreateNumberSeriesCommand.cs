/*
 * Command creating a named number series for an organizational unit, starting at StartNumber with
 * an optional EndNumber.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

[PublicModel]
public class CreateNumberSeriesCommand : ICreateNumberSeriesCommand, IHaveOrganizationalUnitId
{
    public required string SystemName { get; set; }

    public int StartNumber { get; set; }

    public Optional<int> EndNumber { get; set; }

    public int OrganizationalUnitId { get; set; }
}
