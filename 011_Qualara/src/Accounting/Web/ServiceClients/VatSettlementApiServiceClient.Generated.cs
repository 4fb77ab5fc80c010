/*
 * Calls the accounting service's VAT settlement operations through the inherited IHttpSender under
 * the "vatSettlement" route. These cover reading one settlement, its calendar, its detailed data
 * or a page of settlements, performing a settlement, refreshing a status and starting a status
 * update. Every operation comes in two forms: an Async one that returns the sender's task
 * untouched and a blocking one that logs any exception as a warning and rethrows it. No fields are
 * declared here, so each call depends only on its argument and the inherited sender and log.
 */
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
	/// <summary>
	/// One instance implements both the async and the blocking client interface.
	/// </summary>
	internal class VatSettlementApiServiceClient : WebClient<IVatSettlementApiServiceAsyncClient>, IVatSettlementApiServiceAsyncClient, IVatSettlementApiServiceClient
	{
		public VatSettlementApiServiceClient(WebClientConfiguration config, ILog<VatSettlementApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{

		}

		/// <summary>
		/// Service returns this instance itself as the async client.
		/// </summary>
		public override IVatSettlementApiServiceAsyncClient Service => this;
	
		public Task<Response<GetResult<VatSettlement>>> GetVatSettlementAsync(GetVatSettlementRequest request)
		{
			// The sender's task is returned without a try/catch, so failures show up when the
			// caller awaits it and are not logged by this method.
			var task = _httpSender.PostAsync<Response<GetResult<VatSettlement>>>(request, "accounting", "vatSettlement", "getVatSettlement");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<VatSettlement>> GetVatSettlement(GetVatSettlementRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<VatSettlement>>>(request, "accounting", "vatSettlement", "getVatSettlement");
			}
			catch (Exception e)
			{
				// The warning holds the exception's full ToString text, and the bare throw keeps
				// the original stack trace for the caller.
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetResult<VatSettlementCalendar>>> GetVatSettlementCalendarAsync(GetVatSettlementCalendarRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<VatSettlementCalendar>>>(request, "accounting", "vatSettlement", "getVatSettlementCalendar");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<VatSettlementCalendar>> GetVatSettlementCalendar(GetVatSettlementCalendarRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<VatSettlementCalendar>>>(request, "accounting", "vatSettlement", "getVatSettlementCalendar");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetResult<VatSettlementDataWithDetails>>> GetVatSettlementDataAsync(GetVatSettlementDataRequest request)
		{
			// The reply type is VatSettlementDataWithDetails, not a type named after the
			// operation. The sender reads the response into whatever type argument is given here,
			// so it must match the interface signature.
			var task = _httpSender.PostAsync<Response<GetResult<VatSettlementDataWithDetails>>>(request, "accounting", "vatSettlement", "getVatSettlementData");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<VatSettlementDataWithDetails>> GetVatSettlementData(GetVatSettlementDataRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<VatSettlementDataWithDetails>>>(request, "accounting", "vatSettlement", "getVatSettlementData");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// The page result comes as VatSettlementPagedResult directly inside Response, not wrapped
		/// in GetResult like the single-item reads above.
		/// </summary>
		public Task<Response<VatSettlementPagedResult>> GetVatSettlementPageAsync(GetVatSettlementPageRequest request)
		{
			var task = _httpSender.PostAsync<Response<VatSettlementPagedResult>>(request, "accounting", "vatSettlement", "getVatSettlementPage");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<VatSettlementPagedResult> GetVatSettlementPage(GetVatSettlementPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<VatSettlementPagedResult>>(request, "accounting", "vatSettlement", "getVatSettlementPage");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<PerformVatSettlementResult>> PerformVatSettlementAsync(PerformVatSettlementCommand command)
		{
			// Commands that perform a settlement are posted the same way as the reads, with the
			// command object passed where requests go elsewhere.
			var task = _httpSender.PostAsync<Response<PerformVatSettlementResult>>(command, "accounting", "vatSettlement", "performVatSettlement");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<PerformVatSettlementResult> PerformVatSettlement(PerformVatSettlementCommand command)
		{
			try
			{
				return _httpSender.Post<Response<PerformVatSettlementResult>>(command, "accounting", "vatSettlement", "performVatSettlement");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<RefreshVatSettlementStatusResult>> RefreshVatSettlementStatusAsync(RefreshVatSettlementStatusCommand command)
		{
			// Refreshing a status returns a typed RefreshVatSettlementStatusResult, unlike the
			// start command below, which returns no data.
			var task = _httpSender.PostAsync<Response<RefreshVatSettlementStatusResult>>(command, "accounting", "vatSettlement", "refreshVatSettlementStatus");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<RefreshVatSettlementStatusResult> RefreshVatSettlementStatus(RefreshVatSettlementStatusCommand command)
		{
			try
			{
				return _httpSender.Post<Response<RefreshVatSettlementStatusResult>>(command, "accounting", "vatSettlement", "refreshVatSettlementStatus");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<Unit>> StartUpdateVatSettlementsStatusAsync(StartUpdateVatSettlementsStatusCommand command)
		{
			// With Unit as the result type, the reply tells the caller only what the Response
			// wrapper holds and carries no status data.
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "vatSettlement", "startUpdateVatSettlementsStatus");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<Unit> StartUpdateVatSettlementsStatus(StartUpdateVatSettlementsStatusCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "vatSettlement", "startUpdateVatSettlementsStatus");
			}
			catch (Exception e)
			{
				// The blocking form is the only place a failure of this operation gets logged; the
				// Async form above leaves logging to its caller.
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
