/*
 * Declares the awaitable standard account client, which inherits IStandardAccountApiServiceClient.
 * Its four Task members mirror the blocking ones: creating accounts from standard accounts,
 * listing all standard accounts, getting the missing ones and fetching a single one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IStandardAccountApiServiceAsyncClient : IStandardAccountApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateAccountsByStandardAccountsResult>> CreateAccountsByStandardAccountsAsync(CreateAccountsByStandardAccountsCommand command);

        /// <summary>
        /// The full set comes back as a List inside Response, not wrapped in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<StandardAccount>>> GetAllStandardAccountsAsync(GetAllStandardAccountsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<MissingStandardAccountsModel>>> GetMissingStandardAccountsAsync(GetMissingStandardAccountsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<StandardAccount>>> GetStandardAccountAsync(GetStandardAccountRequest request);
    }
}
