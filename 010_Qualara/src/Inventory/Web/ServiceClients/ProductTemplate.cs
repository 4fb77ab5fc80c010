/*
 * A named product template listing its attributes and the groups they fall into. Both lists start
 * empty, and the debugger shows Id and SystemName.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductTemplate Id={Id} SystemName={SystemName}")]
public class ProductTemplate
{
    public List<ProductTemplateAttributeGroup> AttributeGroups { get; set; } = new();

    public List<ProductTemplateAttribute> Attributes { get; set; } = new();

    public string DisplayName { get; set; }

    public int Id { get; set; }

    public string SystemName { get; set; }
}
