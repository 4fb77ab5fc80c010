/*
 * A webshop-category update for image and name. ImageId wraps int?, so a present value may itself
 * be null, unlike the Optional<int> ImageId on CreateWebshopCategoryCommand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class ChangeWebshopCategoryPropertiesUpdate : IModelUpdateContract<WebshopCategory>
    {
        public Optional<int?> ImageId { get; set; }
        public Optional<string> Name { get; set; }
    }
}
