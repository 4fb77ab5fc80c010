/*
 * A webshop-category update carrying an SEO description, keywords and a title, each an Optional
 * string with none required, so any subset can be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class ChangeWebshopCategorySeoPropertiesUpdate : IModelUpdateContract<WebshopCategory>
    {
        public Optional<string> Description { get; set; }
        public Optional<string> Keywords { get; set; }
        public Optional<string> Title { get; set; }
    }
}
