/*
 * Declares the Task-returning versions of the webshop calls: create, delete, page, update and test
 * a Woo connection. It inherits IWebshopApiServiceClient, so an implementer must also supply the
 * blocking version of each call. Each blocking call takes the same command or request type and
 * wraps the same payload in Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
	public interface IWebshopApiServiceAsyncClient:IWebshopApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<int>> CreateWebshopAsync(CreateWebshopCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> DeleteWebshopAsync(DeleteWebshopCommand command);

		[MustUseReturnValue]
		Task<Response<IList<Webshop>>> GetWebshopPageAsync(GetWebshopPageRequest request);

		[MustUseReturnValue]
		Task<Response<TestWooConnectionResult>> TestWooConnectionAsync(TestWooConnectionCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> UpdateWebshopAsync(UpdateWebshopCommand command);
	}
}
