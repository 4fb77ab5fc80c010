/*
 * Queries the remote scheduling data-existence operations. One returns a list of
 * SchedulingDataExistenceResult for related data, and the other returns a single bool about task
 * worklogs. Each comes as an async method returning the sender's task and a sync method that
 * posts, logs exceptions as warnings and rethrows.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients
{
	class SchedulingDataExistenceApiServiceClient : WebClient<ISchedulingDataExistenceApiServiceAsyncClient>, ISchedulingDataExistenceApiServiceAsyncClient, ISchedulingDataExistenceApiServiceClient
	{
		public SchedulingDataExistenceApiServiceClient(WebClientConfiguration config, ILog<SchedulingDataExistenceApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		public override ISchedulingDataExistenceApiServiceAsyncClient Service => this;

		/// <summary>
		/// The result is a concrete List rather than an IList. A change to this type has to match
		/// the interface contract this class implements.
		/// </summary>
		public Task<Response<List<SchedulingDataExistenceResult>>> CheckSchedulingRelatedDataAsync(CheckSchedulingRelatedDataRequest request)
        {
			var t = _httpSender.PostAsync<Response<List<SchedulingDataExistenceResult>>>(request, "scheduling", "schedulingDataExistence", "checkSchedulingRelatedData");
			t.ConfigureAwait(false);
			return t;
        }

		/// <summary>
		/// Posts the same request to the same segments as the async method, so both return the same
		/// shape of result.
		/// </summary>
		public Response<List<SchedulingDataExistenceResult>> CheckSchedulingRelatedData(CheckSchedulingRelatedDataRequest request)
        {
			try
            {
				return _httpSender.Post<Response<List<SchedulingDataExistenceResult>>>(request, "scheduling", "schedulingDataExistence", "checkSchedulingRelatedData");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
        }

		/// <summary>
		/// The bool sits inside a Response, and this method does not unwrap it. The caller reads it
		/// from the wrapper once the task completes.
		/// </summary>
		public Task<Response<bool>> CheckTaskWorklogExistenceAsync(CheckTaskWorklogExistenceRequest request)
        {
			var t = _httpSender.PostAsync<Response<bool>>(request, "scheduling", "schedulingDataExistence", "checkTaskWorklogExistence");
			t.ConfigureAwait(false);
			return t;
        }

		public Response<bool> CheckTaskWorklogExistence(CheckTaskWorklogExistenceRequest request)
        {
			try
            {
				return _httpSender.Post<Response<bool>>(request, "scheduling", "schedulingDataExistence", "checkTaskWorklogExistence");
			}
			catch (Exception ex)
			{
				// The warning carries the full exception text, and the bare throw keeps the
				// sender's original stack for the caller.
				_log.Warn(ex.ToString());
				throw;
			}
        }

	}
}
