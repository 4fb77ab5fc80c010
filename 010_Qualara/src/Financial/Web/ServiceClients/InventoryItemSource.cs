/*
 * Points to a product, optionally narrowed to one variant and one instance.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InventoryItemSource
{
	public int? InstanceId { get; set; }

	public int ProductId { get; set; }

	public int? VariantId { get; set; }
}
