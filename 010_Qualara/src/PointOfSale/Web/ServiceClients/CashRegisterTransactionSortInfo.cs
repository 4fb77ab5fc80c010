/*
 * Sort request for transaction lists; both the property and the direction must be set in
 * initializers.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterTransactionSortInfo
{
    public required CashRegisterTransactionSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
