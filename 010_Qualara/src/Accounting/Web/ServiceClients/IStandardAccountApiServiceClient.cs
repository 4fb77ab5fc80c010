/*
 * Blocking standard account contract: one creation command and three reads, each taking a single
 * command or request object and returning Response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IStandardAccountApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateAccountsByStandardAccountsResult> CreateAccountsByStandardAccounts(CreateAccountsByStandardAccountsCommand command);

        [MustUseReturnValue]
        Response<List<StandardAccount>> GetAllStandardAccounts(GetAllStandardAccountsRequest request);

        /// <summary>
        /// Missing accounts are reported as one MissingStandardAccountsModel inside GetResult
        /// rather than as a list.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<MissingStandardAccountsModel>> GetMissingStandardAccounts(GetMissingStandardAccountsRequest request);

        [MustUseReturnValue]
        Response<GetResult<StandardAccount>> GetStandardAccount(GetStandardAccountRequest request);
    }
}
