/*
 * Describes a product tied to a parent product, optionally to a variant and a relation type, with
 * quantity, price or price percent, order, auto-add and printing flags, and created and updated
 * audit info.
 */
using Newtonsoft.Json;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("RelatedProduct Id={Id}")]
	public class RelatedProduct
	{
		public bool AddAutomatically { get; set; }
		public bool AddAutomaticallyOnPurchase { get; set; }
		public ModificationInfo CreatedInfo { get; set; }
		public int Id { get; set; }
		public bool IsPrintOnReceiptOrInvoiceNeeded { get; set; }
		public int Order { get; set; }
		public Product ParentProduct { get; set; }
		public int ParentProductId { get; set; }
		/// <summary>
		/// Price and PricePercent are both nullable and nothing here links them, so either, both or
		/// neither may be set.
		/// </summary>
		public decimal? Price { get; set; }
		public decimal? PricePercent { get; set; }
		public Product Product { get; set; }
		public int ProductId { get; set; }
		public decimal Quantity { get; set; }
		public ProductRelationType RelationType { get; set; }
		public int? RelationTypeId { get; set; }
		public bool ShouldScaleWithMainProductQuantity { get; set; }
		public ModificationInfo UpdatedInfo { get; set; }
		public ProductVariant Variant { get; set; }
		public int? VariantId { get; set; }
	}
}
