/*
 * A named, ordered group within the template given by ProductTemplateId, carrying both an integer
 * Id and a Guid UniqueId.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductTemplateAttributeGroup Id={Id}")]
public class ProductTemplateAttributeGroup
{
    public string DisplayName { get; set; }

    public int Id { get; set; }

    public int Order { get; set; }

    public int ProductTemplateId { get; set; }

    public Guid UniqueId { get; set; }
}
