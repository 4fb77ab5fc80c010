/*
 * Declares Task-returning versions of the webshop category calls: create, update, delete, change
 * display order, and list root or child categories. It inherits IWebshopCategoryApiServiceClient,
 * so every implementer also provides the six blocking calls with matching parameter and payload
 * types. Both listing calls return an IList of WebshopCategory, but root and child lookups take
 * separate request types.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWebshopCategoryApiServiceAsyncClient : IWebshopCategoryApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> ChangeCategoryDisplayOrderAsync(ChangeCategoryDisplayOrderCommand command);

        [MustUseReturnValue]
        Task<Response<int>> CreateWebshopCategoryAsync(CreateWebshopCategoryCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteWebshopCategoryAsync(DeleteWebshopCategoryCommand command);

        [MustUseReturnValue]
        Task<Response<IList<WebshopCategory>>> GetChildWebshopCategoriesAsync(GetChildWebshopCategoriesRequest request);

        [MustUseReturnValue]
        Task<Response<IList<WebshopCategory>>> GetRootWebshopCategoriesAsync(GetRootWebshopCategoriesRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateWebshopCategoryAsync(UpdateWebshopCategoryCommand command);
    }
}
