/*
 * Pairs a product attribute id with its value, held as a string.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AttributeValueInfo
{
    public int ProductAttributeId { get; set; }
    public string Value { get; set; }
}
