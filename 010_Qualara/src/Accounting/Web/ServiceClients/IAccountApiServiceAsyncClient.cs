using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Defines async client of an account api service.
    /// </summary>
    public interface IAccountApiServiceAsyncClient : IAccountApiServiceClient
    {
        /// <summary>
		/// Deletes account.<br />
		/// Execute <br />
		/// Permissions: account.update, account.delete
		/// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteAccountResult>> DeleteAccountAsync(DeleteAccountCommand command);

        /// <summary>
		/// Gets account. <br />
		/// Execute <br />
		/// Permissions: account.view
		/// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<IAccount>>> GetAccountAsync(GetAccountRequest request);

        /// <summary>
		/// Gets accounts. <br />
		/// List <br />
		/// Permissions: account.view
		/// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, IAccount>>> GetAccountsAsync(GetAccountsRequest request);

        /// <summary>
		/// Gets account usage. <br />
		/// Execute <br />
		/// Permissions: account.view
		/// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<AccountUsageKind>>>> GetAccountUsageAsync(GetAccountUsageRequest request);

        /// <summary>
		/// Gets all accounts. List items are fetched using paging resulting in overall execution of all required requests to return all requested items. For increased performance it is recommended to set items count as high as possible. <br />
		/// List <br />
		/// Permissions: account.view
		/// </summary>
        [MustUseReturnValue]
        Task<Response<IList<IAccount>>> GetAllAccountsAsync(GetAllAccountsRequest request);
        /// <summary>
        /// Checks if account exists.<br />
        /// Info <br />
        /// Permissions: account.view
        /// </summary>
        [MustUseReturnValue]
        Task<global::Qualara.Core.Contract.Api.Response.Response<EntityExistenceCheckResult>> IsAccountExistsAsync(IsAccountExistsRequest request);
        /// <summary>
        /// Checks if account number is unique.<br />
        /// Execute <br />
        /// Permissions: account.view
        /// </summary>
        [MustUseReturnValue]
        Task<global::Qualara.Core.Contract.Api.Response.Response<bool>> IsAccountNumberUniqueAsync(IsAccountNumberUniqueRequest request);

        /// <summary>
        /// Filters accounts based on the parameters provided.<br />
        /// Info <br />
        /// Permissions: account.view
        /// </summary>
        [MustUseReturnValue]
        Task<global::Qualara.Core.Contract.Api.Response.Response<List<IAccount>>> LookupAccountsAsync(LookupAccountsRequest request);

        /// <summary>
		/// Changes account to specified account kind. <br />
		/// Execute <br />
		/// Permissions: account.update
		/// </summary>
        [MustUseReturnValue]
        Task<Response<MoveToAccountKindResult>> MoveToAccountKindAsync(MoveToAccountKindCommand command);

        /// <summary>
		/// Updates account number. <br />
		/// Execute <br />
		/// Permissions: account.update
		/// </summary>
        [MustUseReturnValue]
        Task<Response<UpdateAccountNumberResult>> UpdateAccountNumberAsync(UpdateAccountNumberCommand command);
    }
}
