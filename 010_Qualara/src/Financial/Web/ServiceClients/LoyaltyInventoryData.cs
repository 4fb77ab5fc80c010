/*
 * Inventory details for loyalty points: product, category, search tags, quantity, money amount,
 * the SellingAmountToPoint value and the points source.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class LoyaltyInventoryData
{
    public decimal MoneyAmount { get; set; }
    public int PointsSourceEntityId { get; set; }
    public LoyaltyPointsSourceKind PointsSourceKind { get; set; }
    public int ProductCategoryId { get; set; }
    public int ProductId { get; set; }
    public decimal Quantity { get; set; }
    public List<int> SearchTagIds { get; set; }
    public int SellingAmountToPoint { get; set; }
    public Optional<LoyaltyPointsSourceItemReferenceModel> SourceItemReference { get; set; }

    /// <summary>
    /// SearchTagIds starts empty; SourceItemReference is Optional and has no initial value set
    /// here.
    /// </summary>
    public LoyaltyInventoryData()
    {
        SearchTagIds = [];
    }
}
