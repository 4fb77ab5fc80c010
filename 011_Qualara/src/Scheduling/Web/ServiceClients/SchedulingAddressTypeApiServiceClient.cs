/*
 * Calls the remote scheduling address-type operations over HTTP through the shared IHttpSender.
 * Each operation has an async and a sync method that post the same request to the same three route
 * segments. The async method hands back the sender's task directly. The sync method blocks on
 * Post, logs any exception as a warning and rethrows it.
 */
using System;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Addresses;

namespace Qualara.Scheduling.Web.ServiceClients
{
	class SchedulingAddressTypeApiServiceClient : WebClient<ISchedulingAddressTypeApiServiceAsyncClient>, ISchedulingAddressTypeApiServiceAsyncClient, ISchedulingAddressTypeApiServiceClient
	{
		/// <summary>
		/// The constructor only forwards config, log and sender to the base, which supplies the
		/// _httpSender and _log used below.
		/// </summary>
		public SchedulingAddressTypeApiServiceClient(WebClientConfiguration config, ILog<SchedulingAddressTypeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this same instance as the async contract that the WebClient base is typed on.
		/// </summary>
		public override ISchedulingAddressTypeApiServiceAsyncClient Service => this;

		public Task<Response<GetResult<AddressType>>> GetSchedulingAddressTypeBySystemNameAsync(GetSchedulingAddressTypeBySystemNameRequest request)
        {
			var t = _httpSender.PostAsync<Response<GetResult<AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypeBySystemName");
			t.ConfigureAwait(false);
			return t;
        }

		/// <summary>
		/// The route segments must match the async twin exactly, or sync and async callers reach
		/// different operations.
		/// </summary>
		public Response<GetResult<AddressType>> GetSchedulingAddressTypeBySystemName(GetSchedulingAddressTypeBySystemNameRequest request)
        {
			try
            {
				return _httpSender.Post<Response<GetResult<AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypeBySystemName");
			}
			catch (Exception ex)
			{
				// ex.ToString() includes type, message and stack trace. The bare throw rethrows
				// the original exception with its stack intact.
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// There is no try/catch here, so this class logs nothing when the async path fails.
		/// </summary>
		public Task<ResponseList<KeyedResult<int,AddressType>>> GetSchedulingAddressTypesAsync(GetSchedulingAddressTypesRequest request)
        {
			var t = _httpSender.PostAsync<ResponseList<KeyedResult<int,AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypes");
			t.ConfigureAwait(false);
			return t;
        }

		public ResponseList<KeyedResult<int,AddressType>> GetSchedulingAddressTypes(GetSchedulingAddressTypesRequest request)
        {
			try
            {
				return _httpSender.Post<ResponseList<KeyedResult<int,AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

	}
}
