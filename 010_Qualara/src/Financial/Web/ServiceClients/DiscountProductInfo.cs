/*
 * Identifies the product a discount line refers to, with optional variant and instance ids.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscountProductInfo
{
    public int? InstanceId { get; set; }
    public int ProductId { get; set; }
    public int? VariantId { get; set; }
}
