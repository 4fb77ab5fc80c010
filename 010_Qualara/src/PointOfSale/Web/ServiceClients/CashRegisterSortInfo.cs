/*
 * Sort request for cash register lists, with a required property and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterSortInfo
{
    public required CashRegisterSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
