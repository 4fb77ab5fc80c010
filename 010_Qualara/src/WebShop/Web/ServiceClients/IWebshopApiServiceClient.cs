/*
 * Declares the blocking webshop calls, each returning its payload inside Response. Create yields
 * an int, and the page call yields an IList of Webshop. Delete and Update carry Unit, meaning no
 * payload. The page call takes a request object, while the others take command objects.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWebshopApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> CreateWebshop(CreateWebshopCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteWebshop(DeleteWebshopCommand command);

        [MustUseReturnValue]
        Response<IList<Webshop>> GetWebshopPage(GetWebshopPageRequest request);

        [MustUseReturnValue]
        Response<TestWooConnectionResult> TestWooConnection(TestWooConnectionCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateWebshop(UpdateWebshopCommand command);
    }
}
