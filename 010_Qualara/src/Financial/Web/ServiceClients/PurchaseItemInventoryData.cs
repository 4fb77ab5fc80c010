/*
 * Describes a product as seen from a purchase: its ids, identifier, display name and kind. It also
 * carries flags for what a purchase may change or must supply, such as instances, fractional
 * quantities, custom names, prices, accounts and packet sizes.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Inventory.Web.ServiceClients;

public class PurchaseItemInventoryData {
   /// <summary>
   /// Nullable; WarnIfDeliveryPacketSizeIsNotMet is a separate flag, and nothing here ties the two
   /// together.
   /// </summary>
   public int? DeliveryPacketSize { get; set; }
   public string DisplayName { get; set; }
   public int? InstanceId { get; set; }
   public InstanceRequirementOnPurchaseKind InstanceRequirement { get; set; }
   public bool IsCustomDisplayNameAllowed { get; set; }
   public bool IsFinancialAccountChangeAllowed { get; set; }
   public bool IsFractionalQuantityAllowed { get; set; }
   public bool IsOneInstancePerLineRequired { get; set; }
   public bool IsPriceChangeAllowed { get; set; }
   public bool IsProductInstanceRequired { get; set; }
   public bool IsUserDefinedPriceAllowed { get; set; }
   public int ProductId { get; set; }
   public string ProductIdentifier { get; set; }
   public ProductKind ProductKind { get; set; }
   public bool ShouldBeBookedStandalone { get; set; }
   public int? VariantId { get; set; }
   public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
}
