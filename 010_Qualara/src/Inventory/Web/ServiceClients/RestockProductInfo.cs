using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a simple model containing product info.
	/// </summary>
	public class RestockProductInfo {
		/// <summary>
		/// Gets or sets a value indicating whether an entry can have a custom display name
		/// (<see cref="StockTransferEntry.DisplayName"/> property) and its value can be changed.
		/// </summary>
		public bool IsCustomDisplayNameAllowed { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether related to the input product a financial account
		/// field can be changed.
		/// </summary>
		public bool IsFinancialAccountChangeAllowed { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether related to the input product a
		/// entry quantity can be fractional.
		/// </summary>
		public bool IsFractionalQuantityAllowed { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether price can be changed
		/// for the input product into the input organizational unit.
		/// </summary>
		public bool IsPriceChangeAllowed { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether price can be changed
		/// for the input product.
		/// </summary>
		public bool IsUserDefinedPriceAllowed { get; set; }

		/// <summary>
		/// Gets or sets a product kind.
		/// </summary>
		public ProductKind Kind { get; set; }

		/// <summary>
		/// Gets or sets the product cost price.
		/// This value is current only if <see cref="IsNonStock"/> is true.
		/// Otherwise substitute is used.
		/// </summary>
		public decimal? ProductCostPrice { get; set; }

		/// <summary>
		/// Gets or sets the product display name.
		/// This value is current only if <see cref="IsNonStock"/> is true.
		/// Otherwise substitute is used.
		/// </summary>
		public string ProductDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the input product identifier.
		/// </summary>
		public int ProductId { get; set; }

		/// <summary>
		/// Gets or sets the optional product identifier.
		/// </summary>
		public string ProductIdentifier { get; set; }

		/// <summary>
		/// Supplier descriptors for the input product. The constructor always sets this to an empty
		/// list, so callers can enumerate it without a null check unless a setter or deserializer
		/// assigns null.
		/// </summary>
		public IList<ProductSupplierDescriptor> ProductSupplierDescriptors { get; set; }

		/// <summary>
		/// Gets or sets the input product purchase max quantity in the input organizational unit.
		/// </summary>
		public int PurchaseMaxQuantity { get; set; }

		/// <summary>
		/// Gets or sets the input product purchase min quantity in the input organizational unit.
		/// </summary>
		public int PurchaseMinQuantity { get; set; }
		/// <summary>
		/// Sales account number for the input product. It is a plain int, so an unset value reads
		/// as zero rather than null and cannot be told apart from a real account numbered zero.
		/// </summary>
		public int SalesAccountNumber { get; set; }

		/// <summary>
		/// Gets or sets the sales price.
		/// </summary>
		public decimal SalesPrice { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a stock entry representing an input product
		/// should be booked as single entry (i.e. without references).
		/// </summary>
		/// <returns>
		/// If the input product is associated with organizational unit with a warehouse system
		/// then <c>true</c>; otherwise <c>false</c>.
		/// </returns>
		public bool ShouldBeBookedStandalone { get; set; }

		/// <summary>
		/// Gets or sets the current stock count for this product.
		/// Meaningfull only when calling <see cref="IStockEntryInfoProvider.GetRestockProductInfosPageAsync"/>.
		/// </summary>
		public decimal StockCount { get; set; }

		/// <summary>
		/// Gets or sets the product variant cost price.
		/// This value is current only if <see cref="IsNonStock"/> is true.
		/// Otherwise substitute is used.
		/// </summary>
		public decimal? VariantCostPrice { get; set; }

		/// <summary>
		/// Gets or sets the optional product variant identifier.
		/// </summary>
		public int? VariantId { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RestockProductInfo"/> class.
		/// </summary>
		public RestockProductInfo() {
			// Start with an empty supplier list so a product with no suppliers shows up as an
			// empty collection and not as null. Code that reads the list can then loop over it
			// without a guard, and a serializer that leaves the property out keeps this empty
			// list.
			ProductSupplierDescriptors = new List<ProductSupplierDescriptor>();
		}
	}
}
