/*
 * Task-returning form of the address-type operations: create, delete, single read, list read and
 * update. It extends IActorAddressTypeApiServiceClient, so an implementation must supply the
 * synchronous members too, and a caller holding this type may use either form.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorAddressTypeApiServiceAsyncClient : IActorAddressTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateActorAddressTypeAsync(CreateActorAddressTypeCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteActorAddressTypeAsync(DeleteActorAddressTypeCommand command);

    /// <summary>
    /// The single read wraps its AddressType in a GetResult inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<AddressType>>> GetActorAddressTypeAsync(GetActorAddressTypeRequest request);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, AddressType>>> GetActorAddressTypesAsync(GetActorAddressTypesRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorAddressTypeAsync(UpdateActorAddressTypeCommand command);
}
