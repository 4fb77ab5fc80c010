/*
 * Declares Task-based user-reference operations: an existence check returning bool and a
 * display-name update returning Unit. Extending IUserReferenceApiServiceClient means implementers
 * also provide the blocking pair.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Both members keep their blocking twins' request and payload types.
    /// </summary>
    public interface IUserReferenceApiServiceAsyncClient : IUserReferenceApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<bool>> IsUserReferenceExistAsync(IsUserReferenceExistRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> UpdateDisplayNameAsync(UpdateDisplayNameCommand command);

    }
}
