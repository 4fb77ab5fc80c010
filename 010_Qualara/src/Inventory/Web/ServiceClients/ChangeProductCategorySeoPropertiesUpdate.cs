/*
 * Optional changes to a product category's SEO title, description and keywords, with no required
 * member.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductCategorySeoPropertiesUpdate
    : IModelUpdateContract<ProductCategory>
{
    public Optional<string> Description { get; set; }
    public Optional<string> Keywords { get; set; }
    public Optional<string> Title { get; set; }
}
