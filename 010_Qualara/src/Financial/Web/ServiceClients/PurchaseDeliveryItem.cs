using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// One delivered line. Quantity is nullable. Price and price in currency are both kept, and the
	/// primary flag says which one governs. Instance drafts become real product instances when the
	/// appendix is posted. The update flags decide whether product cost or sales prices are
	/// overwritten.
	/// </summary>
	[DebuggerDisplay("PurchaseDeliveryItem Id={Id}")]
	public class PurchaseDeliveryItem
	{
		public decimal Amount { get; set; }

		/// <summary>
		/// Created at and by identification.
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// Pending product instances that will be created on posting appendix.
		/// </summary>
		public IList<PurchaseProductInstanceDraft> InstanceDrafts { get; set; } = new List<PurchaseProductInstanceDraft>();

		/// <summary>
		/// Inventory item data.
		/// </summary>
		public PurchaseDeliveryItemInventoryData InventoryItemData { get; set; }

		public decimal InvoicedQuantity { get; set; }

		public bool IsCurrencyAmountPrimary { get; set; }

		public bool IsExemptVat { get; set; }

		public CurrencyInfo ItemCurrency { get; set; }

		public StockLocation Location { get; set; }

		public int Order { get; set; }

		/// <summary>
		/// Delivery packets quantity.
		/// </summary>
		public decimal? PacketsQuantity { get; set; }

		public decimal Price { get; set; }

		public decimal PriceInCurrency { get; set; }

		public PurchaseDelivery PurchaseDelivery { get; set; }

		public int PurchaseDeliveryId { get; set; }

		/// <summary>
		/// Product reference.
		/// </summary>
		public PurchaseOrderItemReference? PurchaseOrderItemReference { get; set; }

		public decimal? Quantity { get; set; }

		public string Remark { get; set; }

		public SaleEntityItemReference? SaleItemReference { get; set; }

		public decimal? SalesPrice { get; set; }

		/// <summary>
		/// Reference of stock draft entry.
		/// </summary>
		public int? StockDraftEntryId { get; set; }

		/// <summary>
		/// Updated at and by identification.
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }

		public bool UpdateProductCostPrice { get; set; }

		public bool UpdateProductSalesPrice { get; set; }

		public Guid Uuid { get; set; }
	}
}
