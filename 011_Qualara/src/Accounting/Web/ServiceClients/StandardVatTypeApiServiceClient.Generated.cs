/*
 * Fetches standard VAT types from the accounting service, either all of them or a single one,
 * through the inherited IHttpSender under the "standardVatType" route. Each operation has an Async
 * form that returns the sender's task directly and a blocking form that logs failures as warnings
 * and rethrows them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
	internal class StandardVatTypeApiServiceClient : WebClient<IStandardVatTypeApiServiceAsyncClient>, IStandardVatTypeApiServiceAsyncClient, IStandardVatTypeApiServiceClient
	{
		public StandardVatTypeApiServiceClient(WebClientConfiguration config, ILog<StandardVatTypeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{

		}

		public override IStandardVatTypeApiServiceAsyncClient Service => this;
	
		public Task<Response<List<StandardVatType>>> GetAllStandardVatTypesAsync(GetAllStandardVatTypesRequest request)
		{
			// Even this read-only call goes through PostAsync with the request object. Errors are
			// not caught here, so they reach the caller through the task.
			var task = _httpSender.PostAsync<Response<List<StandardVatType>>>(request, "accounting", "standardVatType", "getAllStandardVatTypes");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<List<StandardVatType>> GetAllStandardVatTypes(GetAllStandardVatTypesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<StandardVatType>>>(request, "accounting", "standardVatType", "getAllStandardVatTypes");
			}
			catch (Exception e)
			{
				// The exception is logged and then rethrown rather than turned into an empty list,
				// so a failed call surfaces as the same exception and not as a default result.
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetResult<StandardVatType>>> GetStandardVatTypeAsync(GetStandardVatTypeRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<StandardVatType>>>(request, "accounting", "standardVatType", "getStandardVatType");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<StandardVatType>> GetStandardVatType(GetStandardVatTypeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<StandardVatType>>>(request, "accounting", "standardVatType", "getStandardVatType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
