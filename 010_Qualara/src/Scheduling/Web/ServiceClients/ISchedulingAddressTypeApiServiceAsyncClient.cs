/*
 * Adds awaitable versions of the scheduling address type lookups to the synchronous client it
 * extends, with matching request and result types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingAddressTypeApiServiceAsyncClient : ISchedulingAddressTypeApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<GetResult<AddressType>>> GetSchedulingAddressTypeBySystemNameAsync(
			GetSchedulingAddressTypeBySystemNameRequest request);

		/// <summary>
		/// Returns a ResponseList of int-keyed results, not a Response of GetResult like the single
		/// lookup.
		/// </summary>
		[MustUseReturnValue]
		Task<ResponseList<KeyedResult<int, AddressType>>> GetSchedulingAddressTypesAsync(
			GetSchedulingAddressTypesRequest request);
	}
}
