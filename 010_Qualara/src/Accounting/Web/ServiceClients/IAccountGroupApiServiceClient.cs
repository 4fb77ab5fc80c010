/*
 * Synchronous account group client covering create, delete, single and paged reads, a system name
 * uniqueness check and update. Every call takes one command or request and returns a Response, and
 * the async interface extends this one with Task twins.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountGroupApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateResult> CreateAccountGroup(
            CreateAccountGroupCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteAccountGroup(
            DeleteAccountGroupCommand command);

        /// <summary>
        /// The single read wraps the group in GetResult, while the page call has its own paged
        /// result type.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<AccountGroup>> GetAccountGroup(
            GetAccountGroupRequest request);

        [MustUseReturnValue]
        Response<AccountGroupPagedResult> GetAccountGroupPage(
            GetAccountGroupPageRequest request);

        [MustUseReturnValue]
        Response<bool> IsAccountGroupSystemNameUnique(
            IsAccountGroupSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateAccountGroup(
            UpdateAccountGroupCommand command);
    }
}
