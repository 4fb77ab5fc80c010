/*
 * Push payload carrying a sale's register, ids, operator and total, together with a product id and
 * an optional SaleItemInfo.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemUpdatedMessagePayload : IPushMessagePayload, IPolymorphicModel {
    public CashRegister CashRegister { get; set; }
    public int ProductId { get; set; }
    public int SaleId { get; set; }
    public string SaleIdentifier { get; set; }
    /// <summary>
    /// Nullable, so readers must handle a payload that has ProductId set and no item summary.
    /// </summary>
    public SaleItemInfo? SaleItemInfo { get; set; }
    public int SaleOperatorId { get; set; }
    public string SaleOperatorName { get; set; }
    public decimal SaleTotalAmount { get; set; }

    public SaleItemUpdatedMessagePayload() { }
}
