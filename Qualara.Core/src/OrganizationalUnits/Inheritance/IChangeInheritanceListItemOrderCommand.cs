/*
 * Command that moves one item in an organizational unit's inheritance list, chosen by item id and
 * direction.
 */
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Core.OrganizationalUnits.Inheritance
{
    public interface IChangeInheritanceListItemOrderCommand : IHaveOrganizationalUnitId
    {
        int ItemId { get; set; }

        InheritanceListItemOrderChangeDirection OrderChangeDirection { get; set; }
    }
}
