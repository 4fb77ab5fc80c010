/*
 * Awaitable read and update of the accounting global settings: the read returns the settings
 * inside GetResult, and the update returns Unit, so the Response alone reports how the update
 * went.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IAccountingGlobalSettingsApiServiceAsyncClient : IAccountingGlobalSettingsApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<AccountingGlobalSettings>>> GetAccountingGlobalSettingsAsync(GetAccountingGlobalSettingsRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateAccountingGlobalSettingsAsync(UpdateAccountingGlobalSettingsCommand command);
    }
}
