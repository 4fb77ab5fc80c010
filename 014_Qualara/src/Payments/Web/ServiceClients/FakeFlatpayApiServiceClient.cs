/*
 * Declares operations to set up a fake Billwerk and read back its state, as a synchronous
 * interface and an async interface that inherits it and adds Task-returning twins.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IFakeBillwerkApiServiceClient
{
    [MustUseReturnValue]
    Response<FakeBillwerkStateResult> GetFakeBillwerkState(GetFakeBillwerkStateRequest request);

    [MustUseReturnValue]
    Response<Unit> SetupFakeBillwerk(SetupFakeBillwerkCommand command);
}

public interface IFakeBillwerkApiServiceAsyncClient : IFakeBillwerkApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<FakeBillwerkStateResult>> GetFakeBillwerkStateAsync(GetFakeBillwerkStateRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> SetupFakeBillwerkAsync(SetupFakeBillwerkCommand command);
}
