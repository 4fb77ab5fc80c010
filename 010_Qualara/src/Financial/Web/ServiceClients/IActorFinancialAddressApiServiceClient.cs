/*
 * Declares create, read, paged listing, update and delete operations for actor financial
 * addresses, in a sync interface and an async interface that extends it. Each async method takes
 * the same argument as its sync counterpart and wraps the same response in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IActorFinancialAddressApiServiceClient
{
    /// <summary>
    /// Create returns a plain int in the response rather than the CreateResult type that other
    /// clients here use.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateActorFinancialAddress(CreateActorFinancialAddressCommand command);

    /// <summary>
    /// Delete reports through the shared DeleteResultCode type instead of a service-specific result
    /// type.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteActorFinancialAddress(DeleteActorFinancialAddressCommand command);

    [MustUseReturnValue]
    Response<GetResult<ActorFinancialAddress>> GetActorFinancialAddress(GetActorFinancialAddressRequest request);

    [MustUseReturnValue]
    Response<ActorFinancialAddressPagedResult> GetActorFinancialAddressPage(GetActorFinancialAddressPageRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateActorFinancialAddress(UpdateActorFinancialAddressCommand command);
}

public interface IActorFinancialAddressApiServiceAsyncClient : IActorFinancialAddressApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateActorFinancialAddressAsync(CreateActorFinancialAddressCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteActorFinancialAddressAsync(DeleteActorFinancialAddressCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ActorFinancialAddress>>> GetActorFinancialAddressAsync(GetActorFinancialAddressRequest request);

    [MustUseReturnValue]
    Task<Response<ActorFinancialAddressPagedResult>> GetActorFinancialAddressPageAsync(GetActorFinancialAddressPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorFinancialAddressAsync(UpdateActorFinancialAddressCommand command);
}
