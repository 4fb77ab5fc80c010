namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Describes one link between a warehouse item row and a product, stored in the product
///     warehouse table.
/// </summary>
public class ProductLink
{
    /// <summary>
    ///     Gets and sets the identifier of the link row.
    ///     When <c>0</c> or negative, the row will be created.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the identifier of the product.
    /// </summary>
    public int ProductId { get; set; }
}
