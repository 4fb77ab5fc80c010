/*
 * Has the same three properties as SaleDiscountInfo, so the two map one to one by name. Instances
 * fill AppliedDiscounts in SaleItemCalculatedDiscountsChangeSet.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleDiscountInfoModel {
    public int DiscountId { get; set; }
    public string DisplayName { get; set; }
    public string SystemName { get; set; }

    public SaleDiscountInfoModel() { }
}
