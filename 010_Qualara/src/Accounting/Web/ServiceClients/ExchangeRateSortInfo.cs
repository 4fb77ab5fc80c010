/*
 * Required sort property and direction for ordering exchange rates.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class ExchangeRateSortInfo
{
    public required ExchangeRateSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
