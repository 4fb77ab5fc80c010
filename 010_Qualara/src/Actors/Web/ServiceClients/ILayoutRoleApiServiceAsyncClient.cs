/*
 * Declares the Task-based form of the layout-role service contract. It extends
 * ILayoutRoleApiServiceClient, so an implementer must supply the blocking methods as well as these
 * async counterparts. Each async method takes the same request or command type as its blocking
 * twin and wraps the same response type in a Task. Every member carries an attribute whose text
 * forbids ignoring the response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface ILayoutRoleApiServiceAsyncClient : ILayoutRoleApiServiceClient
    {

        /// <summary>
        /// Create yields an int payload, while OrderLayoutRolesAsync and UpdateLayoutRoleAsync
        /// yield Unit.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<int>> CreateLayoutRoleAsync(CreateLayoutRoleCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<LayoutRole>>> GetLayoutRoleAsync(GetLayoutRoleRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<LayoutRole>>> GetLayoutRoleByRoleIdAsync(GetLayoutRoleByRoleIdRequest request);

        /// <summary>
        /// Unlike the two single-role getters, this returns a ResponseList whose items pair an int
        /// key with each LayoutRole.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<ResponseList<KeyedResult<int, LayoutRole>>> GetLayoutRolesAsync(GetLayoutRolesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> OrderLayoutRolesAsync(OrderLayoutRolesCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> UpdateLayoutRoleAsync(UpdateLayoutRoleCommand command);

    }
}
