/*
 * Inventory-side settings for one purchase delivery line: the product, variant and instance it
 * refers to, its product kind and instance requirement, packet size, and flags that allow or
 * require custom names, price changes, account changes, fractional quantities, one instance per
 * line or standalone booking.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
	public class PurchaseDeliveryItemInventoryData
	{
		/// <summary>
		/// Nullable; the warning flag at the end of this type refers to this packet size.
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

		/// <summary>
		/// Nullable, unlike the other flags here, so it can be left without a value.
		/// </summary>
		public bool? IsUsed { get; set; }

		public bool IsUserDefinedPriceAllowed { get; set; }

		/// <summary>
		/// Specifies the identifier of the product.
		/// </summary>
		public int ProductId { get; set; }

		public string ProductIdentifier { get; set; }

		public ProductKind ProductKind { get; set; }

		public bool ShouldBeBookedStandalone { get; set; }

		public int? VariantId { get; set; }

		public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
	}
}
