/*
 * Declares account-level Billwerk operations in two layers: a synchronous client interface and an
 * async interface that extends it, so an async implementation must also supply the synchronous
 * methods. The async interface repeats each of the four operations with an Async suffix and the
 * same argument, returning the same Response inside a Task. The operations clear synchronization
 * data, check or set the account API key, and fetch the account.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IBillwerkAccountApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> ClearSynchronizationData(ClearSynchronizationDataCommand command);

    [MustUseReturnValue]
    Response<bool> CheckBillwerkAccountApiKeySet(CheckBillwerkAccountApiKeySetRequest request);

    [MustUseReturnValue]
    Response<Unit> SetBillwerkAccountApiKey(SetBillwerkAccountApiKeyCommand command);

    [MustUseReturnValue]
    Response<GetBillwerkAccountResult> GetBillwerkAccount(GetBillwerkAccountRequest request);
}

public interface IBillwerkAccountApiServiceAsyncClient : IBillwerkAccountApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> ClearSynchronizationDataAsync(ClearSynchronizationDataCommand command);

    [MustUseReturnValue]
    Task<Response<bool>> CheckBillwerkAccountApiKeySetAsync(CheckBillwerkAccountApiKeySetRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> SetBillwerkAccountApiKeyAsync(SetBillwerkAccountApiKeyCommand command);

    [MustUseReturnValue]
    Task<Response<GetBillwerkAccountResult>> GetBillwerkAccountAsync(GetBillwerkAccountRequest request);
}
