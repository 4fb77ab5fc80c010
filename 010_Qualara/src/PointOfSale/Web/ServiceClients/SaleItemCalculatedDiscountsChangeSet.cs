/*
 * Carries a recalculated discount amount, its kind and the discounts applied.
 */
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemCalculatedDiscountsChangeSet {
    public DiscountAmountKind AmountKind { get; set; }
    public IList<SaleDiscountInfoModel> AppliedDiscounts { get; set; }
    public decimal CalculatedAmount { get; set; }

    /// <summary>
    /// AppliedDiscounts starts as an empty List, so adding to it needs no null check.
    /// </summary>
    public SaleItemCalculatedDiscountsChangeSet() {
        AppliedDiscounts = [];
    }
}
