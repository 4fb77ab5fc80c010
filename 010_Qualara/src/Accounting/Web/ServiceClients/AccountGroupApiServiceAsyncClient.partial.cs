/*
 * Awaitable account group client that extends the synchronous one, so an implementation must
 * supply both styles; each method mirrors a synchronous member with the same argument and Response
 * payload.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IAccountGroupApiServiceAsyncClient : IAccountGroupApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateAccountGroupAsync(CreateAccountGroupCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteAccountGroupAsync(DeleteAccountGroupCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<AccountGroup>>> GetAccountGroupAsync(GetAccountGroupRequest request);

        [MustUseReturnValue]
        Task<Response<AccountGroupPagedResult>> GetAccountGroupPageAsync(GetAccountGroupPageRequest request);

        /// <summary>
        /// The uniqueness check answers with a bare bool in the Response, not a GetResult wrapper.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsAccountGroupSystemNameUniqueAsync(IsAccountGroupSystemNameUniqueRequest request);

        /// <summary>
        /// Update returns Unit, so no data comes back beyond the Response itself.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateAccountGroupAsync(UpdateAccountGroupCommand command);
    }
}
