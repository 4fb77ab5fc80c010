/*
 * Synchronous address-type operations, each marked MustUseReturnValue, each wrapping its payload
 * in a Response, and using Unit where there is no payload.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorAddressTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateActorAddressType(CreateActorAddressTypeCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteActorAddressType(DeleteActorAddressTypeCommand command);

    [MustUseReturnValue]
    Response<GetResult<AddressType>> GetActorAddressType(GetActorAddressTypeRequest request);

    /// <summary>
    /// The list read returns a ResponseList of int-keyed KeyedResult entries rather than a Response
    /// holding a list.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, AddressType>> GetActorAddressTypes(GetActorAddressTypesRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateActorAddressType(UpdateActorAddressTypeCommand command);
}
