/*
 * Sets a quantity for one grouping source; neither member is Optional or required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ChangeSaleGroupingSourceModel
{
    public int GroupingSourceId { get; set; }
    public decimal Quantity { get; set; }
}
