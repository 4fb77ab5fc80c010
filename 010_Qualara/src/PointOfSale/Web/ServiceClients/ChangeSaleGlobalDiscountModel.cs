/*
 * Change set for a sale-wide discount: an Optional fixed value, an Optional whole-number percent
 * and a plain Type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ChangeSaleGlobalDiscountModel
{
    public Optional<decimal> FixedValue { get; set; }
    public Optional<int> Percent { get; set; }
    public GlobalDiscountChangeType Type { get; set; }
}
