/*
 * Command carrying only the organizational unit whose own number series settings are to be reset.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

[PublicModel]
public class ResetNumberSeriesDefinedOnCurrentLevelCommand : ICommand
{
    public int OrganizationalUnitId { get; set; }
}
