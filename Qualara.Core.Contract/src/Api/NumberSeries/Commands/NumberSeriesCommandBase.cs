/*
 * Abstract base for number series commands that name an entity and an organizational unit.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.NumberSeries.Commands;

public abstract class NumberSeriesCommandBase : ICommand
{
    public int EntityId { get; set; }

    public int OrganizationalUnitId { get; set; }
}
