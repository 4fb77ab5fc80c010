/*
 * Gives the point-of-sale exchange label endpoints a client in which each operation exists in two
 * forms: an async method that returns the sender's task, and a blocking method that logs and
 * rethrows failures. Every call posts its request or command through the inherited _httpSender
 * with the segments "pos", "exchangeLabel" and the operation name. The type argument of each call
 * fixes which Response shape comes back. Operations cover filling, generating, reading, paging,
 * looking up and printing labels, and each pair must keep its segment string and result type in
 * step.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients {
	
	/// <summary>
	/// Serves as both the async and the blocking contract, and as the base class's async type
	/// argument.
	/// </summary>
	internal class ExchangeLabelApiServiceClient : WebClient<IExchangeLabelApiServiceAsyncClient>, IExchangeLabelApiServiceAsyncClient, IExchangeLabelApiServiceClient {

		/// <summary>
		/// Only forwards its arguments to the base, which holds the log and the sender used below.
		/// </summary>
		public ExchangeLabelApiServiceClient(WebClientConfiguration config, ILog<ExchangeLabelApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) {
		}

		/// <summary>
		/// Returns this instance as the async service, since the class implements that interface
		/// itself.
		/// </summary>
		public override IExchangeLabelApiServiceAsyncClient Service => this;

		/// <summary>
		/// Returns the task as produced, so failures are neither logged nor wrapped here; they
		/// surface when the caller awaits.
		/// </summary>
		public Task<Response<Unit>> FillExchangeLabelAsync(FillExchangeLabelCommand command) {
			var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "exchangeLabel", "fillExchangeLabel");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Logs exception.ToString() at Warn, then the bare throw keeps the original stack trace
		/// for the caller.
		/// </summary>
		public Response<Unit> FillExchangeLabel(FillExchangeLabelCommand command) {
			try {
				return _httpSender.Post<Response<Unit>>(command, "pos", "exchangeLabel", "fillExchangeLabel");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Generation returns a GenerateExchangeLabelsResult payload, unlike filling, which only
		/// gets Response&lt;Unit&gt;.
		/// </summary>
		public Task<Response<GenerateExchangeLabelsResult>> GenerateExchangeLabelsAsync(GenerateExchangeLabelsCommand command) {
			var task = _httpSender.PostAsync<Response<GenerateExchangeLabelsResult>>(command, "pos", "exchangeLabel", "generateExchangeLabels");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocking generation; it must use the same segment "generateExchangeLabels" as its async
		/// variant.
		/// </summary>
		public Response<GenerateExchangeLabelsResult> GenerateExchangeLabels(GenerateExchangeLabelsCommand command) {
			try {
				return _httpSender.Post<Response<GenerateExchangeLabelsResult>>(command, "pos", "exchangeLabel", "generateExchangeLabels");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads one label model, which is returned as GetResult&lt;ExchangeLabelModel&gt;.
		/// </summary>
		public Task<Response<GetResult<ExchangeLabelModel>>> GetExchangeLabelModelAsync(GetExchangeLabelModelRequest request) {
			var task = _httpSender.PostAsync<Response<GetResult<ExchangeLabelModel>>>(request, "pos", "exchangeLabel", "getExchangeLabelModel");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		public Response<GetResult<ExchangeLabelModel>> GetExchangeLabelModel(GetExchangeLabelModelRequest request) {
			try {
				return _httpSender.Post<Response<GetResult<ExchangeLabelModel>>>(request, "pos", "exchangeLabel", "getExchangeLabelModel");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paging criteria travel unchanged inside the request object passed to PostAsync.
		/// </summary>
		public Task<Response<ExchangeLabelPageResult>> GetExchangeLabelPageAsync(GetExchangeLabelPageRequest request) {
			var task = _httpSender.PostAsync<Response<ExchangeLabelPageResult>>(request, "pos", "exchangeLabel", "getExchangeLabelPage");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		public Response<ExchangeLabelPageResult> GetExchangeLabelPage(GetExchangeLabelPageRequest request) {
			try {
				return _httpSender.Post<Response<ExchangeLabelPageResult>>(request, "pos", "exchangeLabel", "getExchangeLabelPage");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The lookup payload is a plain List&lt;ExchangeLabelModel&gt;, not a GetResult or page
		/// result type.
		/// </summary>
		public Task<Response<List<ExchangeLabelModel>>> LookupExchangeLabelsAsync(LookupExchangeLabelsRequest request) {
			var task = _httpSender.PostAsync<Response<List<ExchangeLabelModel>>>(request, "pos", "exchangeLabel", "lookupExchangeLabels");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocking lookup; an exception is logged and rethrown, never replaced by an empty list.
		/// </summary>
		public Response<List<ExchangeLabelModel>> LookupExchangeLabels(LookupExchangeLabelsRequest request) {
			try {
				return _httpSender.Post<Response<List<ExchangeLabelModel>>>(request, "pos", "exchangeLabel", "lookupExchangeLabels");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// For example, a PrintExchangeLabelsCommand goes to "pos", "exchangeLabel",
		/// "printExchangeLabels", and the task yields Response&lt;PrintExchangeLabelsResult&gt;.
		/// </summary>
		public Task<Response<PrintExchangeLabelsResult>> PrintExchangeLabelsAsync(PrintExchangeLabelsCommand command) {
			var task = _httpSender.PostAsync<Response<PrintExchangeLabelsResult>>(command, "pos", "exchangeLabel", "printExchangeLabels");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocks until Post returns the print result; failures follow the same log-and-rethrow
		/// path.
		/// </summary>
		public Response<PrintExchangeLabelsResult> PrintExchangeLabels(PrintExchangeLabelsCommand command) {
			try {
				return _httpSender.Post<Response<PrintExchangeLabelsResult>>(command, "pos", "exchangeLabel", "printExchangeLabels");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

	}
}
