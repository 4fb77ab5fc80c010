namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Describes one link between a warehouse item row and a manufacturer, stored in the
///     manufacturer warehouse table.
/// </summary>
public class ManufacturerLink
{
    /// <summary>
    ///     Gets and sets the identifier of the link row.
    ///     When <c>0</c> or negative, the row will be created.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the identifier of the manufacturer.
    /// </summary>
    public int ManufacturerId { get; set; }
}
