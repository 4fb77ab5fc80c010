/*
 * Points to a variant by a nullable Id or a nullable temporary identifier.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantReference
{
    public int? Id { get; set; }

    public string? TemporaryIdentifier { get; set; }
}
