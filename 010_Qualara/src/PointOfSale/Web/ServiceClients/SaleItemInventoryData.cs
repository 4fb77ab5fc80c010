/*
 * Holds product settings for a sale item: identity, kind, category, variant and instance ids, cost
 * and purchase prices, profit percent, and flags for pricing, quantity, booking, customer and
 * printing.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemInventoryData {
    public bool AddAsIndividualItemToBasket { get; set; }
    public int? CommunicationWorkflowTypeIdForInstancesSoldTogether { get; set; }
    public decimal? CostPrice { get; set; }
    public string DisplayName { get; set; }
    public bool ForcePrintCompositionSheetOnSaleComplete { get; set; }
    public int? InstanceId { get; set; }
    public bool IsBookingProhibited { get; set; }
    public bool IsCustomDisplayNameAllowed { get; set; }
    public bool IsCustomerNeeded { get; set; }
    public bool IsFractionalQuantityAllowed { get; set; }
    public bool IsIntervalSalesPriceUsed { get; set; }
    public bool IsPriceChangeAllowed { get; set; }
    /// <summary>
    /// IsUsed and IsUserDefinedPriceAllowed are nullable, so null is a third state distinct from
    /// false. The other flags default to false.
    /// </summary>
    public bool? IsUsed { get; set; }
    public bool? IsUserDefinedPriceAllowed { get; set; }
    /// <summary>
    /// A nullable decimal, so null differs from a profit percent of 0.
    /// </summary>
    public decimal? PredefinedProfitPercent { get; set; }
    public string ProductCategoryIdentifier { get; set; }
    public int ProductId { get; set; }
    public string ProductIdentifier { get; set; }
    public ProductKind ProductKind { get; set; }
    public decimal? PurchasePrice { get; set; }
    public bool ShouldBeBookedStandalone { get; set; }
    public int? VariantId { get; set; }

    public SaleItemInventoryData() { }

}
