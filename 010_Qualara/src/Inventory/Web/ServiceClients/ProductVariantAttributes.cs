/*
 * Pairs a variant id with its attribute values, a list that starts empty.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantAttributes
{
    public IList<AttributeValueInfo> AttributeValues { get; set; } = new List<AttributeValueInfo>();

    public int ProductVariantId { get; set; }
}
