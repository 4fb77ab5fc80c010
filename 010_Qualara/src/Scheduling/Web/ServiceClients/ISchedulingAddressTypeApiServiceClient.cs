/*
 * Declares the blocking scheduling address type lookups. One looks up a type by system name and
 * yields a single GetResult. The other lists the matching types as int-keyed results in a
 * ResponseList.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingAddressTypeApiServiceClient
	{
		[MustUseReturnValue]
		Response<GetResult<AddressType>> GetSchedulingAddressTypeBySystemName(
			GetSchedulingAddressTypeBySystemNameRequest request);

		[MustUseReturnValue]
		ResponseList<KeyedResult<int, AddressType>> GetSchedulingAddressTypes(
			GetSchedulingAddressTypesRequest request);
	}
}
