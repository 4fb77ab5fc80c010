/*
 * Wraps the point-of-sale data health check endpoints in a client that offers every operation both
 * asynchronously and as a blocking call over one shared IHttpSender. Each pair of methods sends
 * the same request or command object to the same three segments: "pos", "dataHealthCheck" and an
 * operation name. Both members of a pair also expect the same Response type back, so renaming an
 * endpoint means editing both of them. The Async member returns the sender's task untouched and
 * leaves errors to whoever awaits it, while the blocking member logs any exception as a warning
 * before rethrowing it. The class declares no fields and keeps no state of its own.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients {
	
	/// <summary>
	/// One instance implements both the async and the blocking client interfaces, and the async
	/// interface is also the base class's type argument.
	/// </summary>
	internal class DataHealthCheckApiServiceClient : WebClient<IDataHealthCheckApiServiceAsyncClient>, IDataHealthCheckApiServiceAsyncClient, IDataHealthCheckApiServiceClient {

		/// <summary>
		/// Does nothing itself; the base receives config, log and sender and provides the _log and
		/// _httpSender members that every method below uses.
		/// </summary>
		public DataHealthCheckApiServiceClient(WebClientConfiguration config, ILog<DataHealthCheckApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) {
		}

		/// <summary>
		/// Returns this same object, which works because the class implements the async interface
		/// named as the base's type argument.
		/// </summary>
		public override IDataHealthCheckApiServiceAsyncClient Service => this;

		/// <summary>
		/// Returns the sender's task without awaiting or wrapping it, so a failure is seen only by
		/// the code that awaits the result and is not logged by this class.
		/// </summary>
		public Task<Response<Unit>> CancelPostponingDataHealthCheckSnapshotAsync(CancelPostponingDataHealthCheckSnapshotCommand command) {
			var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "dataHealthCheck", "cancelPostponingDataHealthCheckSnapshot");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Writes the exception's full ToString text, including stack trace and inner exceptions,
		/// at Warn level, then uses a bare throw so the caller still gets the original exception
		/// with its original stack trace.
		/// </summary>
		public Response<Unit> CancelPostponingDataHealthCheckSnapshot(CancelPostponingDataHealthCheckSnapshotCommand command) {
			try {
				return _httpSender.Post<Response<Unit>>(command, "pos", "dataHealthCheck", "cancelPostponingDataHealthCheckSnapshot");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads one health check; the payload comes back as GetResult&lt;DataHealthCheck&gt;
		/// inside the Response envelope.
		/// </summary>
		public Task<Response<GetResult<DataHealthCheck>>> GetDataHealthCheckAsync(GetDataHealthCheckRequest request) {
			var task = _httpSender.PostAsync<Response<GetResult<DataHealthCheck>>>(request, "pos", "dataHealthCheck", "getDataHealthCheck");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Uses the same segment "getDataHealthCheck" as the async variant; the two strings must
		/// stay identical or the pair would call different endpoints.
		/// </summary>
		public Response<GetResult<DataHealthCheck>> GetDataHealthCheck(GetDataHealthCheckRequest request) {
			try {
				return _httpSender.Post<Response<GetResult<DataHealthCheck>>>(request, "pos", "dataHealthCheck", "getDataHealthCheck");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Fetches a page of health checks; the request object is passed through as given, and this
		/// method adds no paging values of its own.
		/// </summary>
		public Task<Response<DataHealthCheckPageResult>> GetDataHealthCheckPageAsync(GetDataHealthCheckPageRequest request) {
			var task = _httpSender.PostAsync<Response<DataHealthCheckPageResult>>(request, "pos", "dataHealthCheck", "getDataHealthCheckPage");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Any exception from Post is logged and rethrown, never converted into an empty page or a
		/// null result.
		/// </summary>
		public Response<DataHealthCheckPageResult> GetDataHealthCheckPage(GetDataHealthCheckPageRequest request) {
			try {
				return _httpSender.Post<Response<DataHealthCheckPageResult>>(request, "pos", "dataHealthCheck", "getDataHealthCheckPage");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads one snapshot, which is returned as GetResult&lt;DataHealthCheckSnapshot&gt; inside
		/// the Response.
		/// </summary>
		public Task<Response<GetResult<DataHealthCheckSnapshot>>> GetDataHealthCheckSnapshotAsync(GetDataHealthCheckSnapshotRequest request) {
			var task = _httpSender.PostAsync<Response<GetResult<DataHealthCheckSnapshot>>>(request, "pos", "dataHealthCheck", "getDataHealthCheckSnapshot");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// As in every blocking method here, the warning is logged once and the exception is not
		/// swallowed.
		/// </summary>
		public Response<GetResult<DataHealthCheckSnapshot>> GetDataHealthCheckSnapshot(GetDataHealthCheckSnapshotRequest request) {
			try {
				return _httpSender.Post<Response<GetResult<DataHealthCheckSnapshot>>>(request, "pos", "dataHealthCheck", "getDataHealthCheckSnapshot");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The type argument given to PostAsync decides the Response shape the caller receives,
		/// here DataHealthCheckSnapshotPageResult.
		/// </summary>
		public Task<Response<DataHealthCheckSnapshotPageResult>> GetDataHealthCheckSnapshotPageAsync(GetDataHealthCheckSnapshotPageRequest request) {
			var task = _httpSender.PostAsync<Response<DataHealthCheckSnapshotPageResult>>(request, "pos", "dataHealthCheck", "getDataHealthCheckSnapshotPage");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocking snapshot page fetch with the same log-and-rethrow handling as the other
		/// blocking methods.
		/// </summary>
		public Response<DataHealthCheckSnapshotPageResult> GetDataHealthCheckSnapshotPage(GetDataHealthCheckSnapshotPageRequest request) {
			try {
				return _httpSender.Post<Response<DataHealthCheckSnapshotPageResult>>(request, "pos", "dataHealthCheck", "getDataHealthCheckSnapshotPage");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// For example, a PerformDataHealthCheckCommand goes to "pos", "dataHealthCheck",
		/// "performDataHealthCheck", and the task yields
		/// Response&lt;PerformDataHealthCheckResult&gt;.
		/// </summary>
		public Task<Response<PerformDataHealthCheckResult>> PerformDataHealthCheckAsync(PerformDataHealthCheckCommand command) {
			var task = _httpSender.PostAsync<Response<PerformDataHealthCheckResult>>(command, "pos", "dataHealthCheck", "performDataHealthCheck");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocks the calling thread until Post returns the result of the run.
		/// </summary>
		public Response<PerformDataHealthCheckResult> PerformDataHealthCheck(PerformDataHealthCheckCommand command) {
			try {
				return _httpSender.Post<Response<PerformDataHealthCheckResult>>(command, "pos", "dataHealthCheck", "performDataHealthCheck");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Postponing and cancelling a postponement use separate segments; this one sends
		/// "postponeDataHealthCheckSnapshot" and types the Response with Unit.
		/// </summary>
		public Task<Response<Unit>> PostponeDataHealthCheckSnapshotAsync(PostponeDataHealthCheckSnapshotCommand command) {
			var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "dataHealthCheck", "postponeDataHealthCheckSnapshot");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocking postpone, returning Response&lt;Unit&gt; like the other snapshot commands.
		/// </summary>
		public Response<Unit> PostponeDataHealthCheckSnapshot(PostponeDataHealthCheckSnapshotCommand command) {
			try {
				return _httpSender.Post<Response<Unit>>(command, "pos", "dataHealthCheck", "postponeDataHealthCheckSnapshot");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Sends the recalculation command; the reply is typed only as the Response envelope with
		/// Unit.
		/// </summary>
		public Task<Response<Unit>> RecalculateDataHealthCheckSnapshotAsync(RecalculateDataHealthCheckSnapshotCommand command) {
			var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "dataHealthCheck", "recalculateDataHealthCheckSnapshot");
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			task.ConfigureAwait(false);
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed
			return task;
		}

		/// <summary>
		/// Blocking recalculation, with the same Warn log and rethrow as every other blocking
		/// wrapper in this class.
		/// </summary>
		public Response<Unit> RecalculateDataHealthCheckSnapshot(RecalculateDataHealthCheckSnapshotCommand command) {
			try {
				return _httpSender.Post<Response<Unit>>(command, "pos", "dataHealthCheck", "recalculateDataHealthCheckSnapshot");
			} catch (Exception ex) {
				_log.Warn(ex.ToString());
				throw;
			}
		}

	}
}
