/*
 * Declares a synchronous contract for reading and updating accounting draft settings, and an
 * asynchronous contract that extends it. Each async implementation must therefore provide both
 * sync methods as well.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IAccountingDraftSettingsApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<AccountingDraftSettings>> GetAccountingDraftSettings(GetAccountingDraftSettingsRequest request);

    /// <summary>
    /// Unlike the get, the update's payload type is Unit rather than a settings or result object.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateAccountingDraftSettings(UpdateAccountingDraftSettingsCommand command);
}

public interface IAccountingDraftSettingsApiServiceAsyncClient : IAccountingDraftSettingsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<AccountingDraftSettings>>> GetAccountingDraftSettingsAsync(GetAccountingDraftSettingsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateAccountingDraftSettingsAsync(UpdateAccountingDraftSettingsCommand command);
}
