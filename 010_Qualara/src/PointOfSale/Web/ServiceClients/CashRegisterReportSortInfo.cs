/*
 * Pairs a report sort property with a direction; both are required, so each initializer must set
 * them.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterReportSortInfo
{
    public required CashRegisterReportSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
