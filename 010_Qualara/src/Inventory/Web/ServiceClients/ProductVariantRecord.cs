/*
 * Pairs a variant id with its product id, as listed in update messages.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantRecord
{
    public int Id { get; set; }

    public int ProductId { get; set; }
}
