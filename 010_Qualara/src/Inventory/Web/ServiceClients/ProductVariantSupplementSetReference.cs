/*
 * Holds a product variant and a supplement set, each as an object and as an id, plus an integer
 * Order value.
 */
using Newtonsoft.Json;

namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("ProductVariantSupplementSetReference Id={Id}")]
	public class ProductVariantSupplementSetReference
	{
		public int Id { get; set; }
		public int Order { get; set; }
		public ProductSupplementSet SupplementSet { get; set; }
		public int SupplementSetId { get; set; }
		public ProductVariant Variant { get; set; }
		public int VariantId { get; set; }
	}
}
