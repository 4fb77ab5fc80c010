/*
 * One offline sale line with product identifier and display name, quantity, sales price, discount
 * and amount, marked as a polymorphic model.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OfflineSaleItem : IPolymorphicModel
{
    public decimal Amount { get; set; }

    public decimal Discount { get; set; }

    public string ProductDisplayName { get; set; }

    public string ProductIdentifier { get; set; }

    public decimal Quantity { get; set; }

    public decimal SalesPrice { get; set; }
}
