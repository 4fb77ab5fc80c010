/*
 * A request holding one required parent category id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class GetChildWebshopCategoriesRequest : IRequest
    {
        public required int ParentCategoryId { get; set; }
    }
}
