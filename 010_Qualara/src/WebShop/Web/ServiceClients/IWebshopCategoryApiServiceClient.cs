/*
 * Declares the blocking webshop category calls, each wrapping its result in Response. The two Get
 * calls return an IList of WebshopCategory, and CreateWebshopCategory returns an int. The
 * display-order change, update and delete carry Unit. Reads take request objects and changes take
 * command objects.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWebshopCategoryApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> ChangeCategoryDisplayOrder(ChangeCategoryDisplayOrderCommand command);

        [MustUseReturnValue]
        Response<int> CreateWebshopCategory(CreateWebshopCategoryCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteWebshopCategory(DeleteWebshopCategoryCommand command);

        [MustUseReturnValue]
        Response<IList<WebshopCategory>> GetChildWebshopCategories(GetChildWebshopCategoriesRequest request);

        [MustUseReturnValue]
        Response<IList<WebshopCategory>> GetRootWebshopCategories(GetRootWebshopCategoriesRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateWebshopCategory(UpdateWebshopCategoryCommand command);
    }
}
