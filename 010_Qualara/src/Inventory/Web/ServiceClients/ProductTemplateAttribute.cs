/*
 * Places one product attribute in a template at a position, optionally within a group, with a flag
 * for web shop visibility.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductTemplateAttribute Id={Id}")]
public class ProductTemplateAttribute
{
    /// <summary>
    /// Group and GroupId are nullable, so an attribute may belong to no group.
    /// </summary>
    public ProductTemplateAttributeGroup? Group { get; set; }

    public int? GroupId { get; set; }

    public int Id { get; set; }

    public bool IsVisibleInWebShop { get; set; }

    public int Order { get; set; }

    public ProductAttribute ProductAttribute { get; set; }

    public int ProductAttributeId { get; set; }
}
