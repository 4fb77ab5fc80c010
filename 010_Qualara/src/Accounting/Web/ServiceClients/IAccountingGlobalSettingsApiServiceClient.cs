/*
 * Synchronous accounting global settings client with a read that returns the settings in GetResult
 * and an update that returns Unit; the async interface extends it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingGlobalSettingsApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<AccountingGlobalSettings>> GetAccountingGlobalSettings(
            GetAccountingGlobalSettingsRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateAccountingGlobalSettings(
            UpdateAccountingGlobalSettingsCommand command);
    }
}
