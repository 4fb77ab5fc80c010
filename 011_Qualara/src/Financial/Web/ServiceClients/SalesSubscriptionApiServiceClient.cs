/*
 * Exposes the sales-subscription operations as typed client calls, each offered in two forms. The
 * asynchronous form returns the sender's task unchanged. The synchronous form blocks on the
 * sender, logs any exception at warning level and rethrows it. Every method passes its command or
 * request object to the inherited _httpSender together with the fixed strings "financial" and
 * "salesSubscription" and an operation name, and gives the expected response type as the generic
 * argument. The class declares no fields of its own and only uses the inherited _httpSender and
 * _log, so its methods can be called in any order.
 */
namespace Qualara.Financial.Web.ServiceClients {
	using Qualara.Core.Contract.Api.Requests;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;
	using Qualara.Core.Contract.WebClient;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	/// <summary>
	/// One class implements both the asynchronous and the synchronous interface, so a single
	/// instance answers to either of them.
	/// </summary>
	class SalesSubscriptionApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ISalesSubscriptionApiServiceAsyncClient>, ISalesSubscriptionApiServiceAsyncClient, ISalesSubscriptionApiServiceClient {
        /// <summary>
        /// Configuration, the typed logger and the sender go straight to the base type, and nothing
        /// else is set up here. What every call below does on the wire therefore depends on the
        /// sender that is passed in.
        /// </summary>
        public SalesSubscriptionApiServiceClient(WebClientConfiguration config, ILog<SalesSubscriptionApiServiceClient> log, IHttpSender httpSender) : 
                base(config, log, httpSender) {
        }
        
        /// <summary>
        /// Returns this instance, because the class itself implements the asynchronous interface.
        /// Callers that go through Service reach the same methods defined below.
        /// </summary>
        public override ISalesSubscriptionApiServiceAsyncClient Service {
            get {
                return this;
            }
        }

		/// <summary>
		/// The sender's task is returned without being awaited. A failure therefore surfaces only
		/// when the caller awaits it and is never logged here, unlike in the synchronous twin. Unit
		/// as the payload type means the operation returns no data.
		/// </summary>
		public Task<Response<Unit>> ActivateSalesSubscriptionAsync(ActivateSalesSubscriptionCommand command){
			var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesSubscription", "activateSalesSubscription");
			result.ConfigureAwait(false);
			return result;
		}
		
		/// <summary>
		/// Blocks on the sender's Post. Any exception is written to the warning log through
		/// ToString, which includes the message and stack trace. The bare throw then rethrows the
		/// same exception object, so the caller still sees the original stack trace.
		/// </summary>
		public Response<Unit> ActivateSalesSubscription(ActivateSalesSubscriptionCommand command){
			try {
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesSubscription", "activateSalesSubscription");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The generic argument given to PostAsync has to equal the inner type of the declared
		/// return, because the task is handed back as is, with no conversion.
		/// </summary>
		public Task<Response<RentalOptionCanBeUsedCheckResult>> CheckRentalOptionCanBeUsedAsync(CheckRentalOptionCanBeUsedRequest request){
			var result = _httpSender.PostAsync<Response<RentalOptionCanBeUsedCheckResult>>(request, "financial", "salesSubscription", "checkRentalOptionCanBeUsed");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<RentalOptionCanBeUsedCheckResult> CheckRentalOptionCanBeUsed(CheckRentalOptionCanBeUsedRequest request){
			try {
				return _httpSender.Post<Response<RentalOptionCanBeUsedCheckResult>>(request, "financial", "salesSubscription", "checkRentalOptionCanBeUsed");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The sender is asked for Response&lt;Boolean&gt; while the method declares
		/// Response&lt;bool&gt;. These are the same type, since bool is the C# alias for
		/// System.Boolean.
		/// </summary>
		public Task<Response<bool>> CheckSubscriptionSystemNameUniqueAsync(CheckSubscriptionSystemNameUniqueRequest request){
			var result = _httpSender.PostAsync<Response<Boolean>>(request, "financial", "salesSubscription", "checkSubscriptionSystemNameUnique");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<bool> CheckSubscriptionSystemNameUnique(CheckSubscriptionSystemNameUniqueRequest request){
			try {
				return _httpSender.Post<Response<Boolean>>(request, "financial", "salesSubscription", "checkSubscriptionSystemNameUnique");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// CreateResult is returned here rather than Unit, so unlike activate, pause and update,
		/// this operation hands data back to the caller.
		/// </summary>
		public Task<Response<CreateResult>> CreateSalesSubscriptionAsync(CreateSalesSubscriptionCommand command){
			var result = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesSubscription", "createSalesSubscription");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<CreateResult> CreateSalesSubscription(CreateSalesSubscriptionCommand command){
			try {
				return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesSubscription", "createSalesSubscription");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The result type for deletion here is DeleteSalesSubscriptionResult, not the
		/// DeleteResultCode used by the attachment client. Callers of the two deletes must handle
		/// different shapes.
		/// </summary>
		public Task<Response<DeleteSalesSubscriptionResult>> DeleteSalesSubscriptionAsync(DeleteSalesSubscriptionCommand command){
			var result = _httpSender.PostAsync<Response<DeleteSalesSubscriptionResult>>(command, "financial", "salesSubscription", "deleteSalesSubscription");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<DeleteSalesSubscriptionResult> DeleteSalesSubscription(DeleteSalesSubscriptionCommand command){
			try {
				return _httpSender.Post<Response<DeleteSalesSubscriptionResult>>(command, "financial", "salesSubscription", "deleteSalesSubscription");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Both forms of each operation must pass the same operation-name string. If a name in one
		/// of them is changed, the asynchronous and synchronous calls reach different operations.
		/// </summary>
		public Task<Response<IList<SalesSubscriptionRentalOptionDescriptor>>> GetAllSalesSubscriptionRentalOptionsAsync(GetAllSalesSubscriptionRentalOptionsRequest request){
			var result = _httpSender.PostAsync<Response<IList<SalesSubscriptionRentalOptionDescriptor>>>(request, "financial", "salesSubscription", "getAllSalesSubscriptionRentalOptions");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<IList<SalesSubscriptionRentalOptionDescriptor>> GetAllSalesSubscriptionRentalOptions(GetAllSalesSubscriptionRentalOptionsRequest request){
			try {
				return _httpSender.Post<Response<IList<SalesSubscriptionRentalOptionDescriptor>>>(request, "financial", "salesSubscription", "getAllSalesSubscriptionRentalOptions");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// A single subscription comes back wrapped in GetResult, while the historic-record list
		/// below uses GetListResult. The two wrappers are different types.
		/// </summary>
		public Task<Response<GetResult<SalesSubscription>>> GetSalesSubscriptionAsync(GetSalesSubscriptionRequest request){
			var result = _httpSender.PostAsync<Response<GetResult<SalesSubscription>>>(request, "financial", "salesSubscription", "getSalesSubscription");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<GetResult<SalesSubscription>> GetSalesSubscription(GetSalesSubscriptionRequest request){
			try {
				return _httpSender.Post<Response<GetResult<SalesSubscription>>>(request, "financial", "salesSubscription", "getSalesSubscription");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetListResult<SalesSubscriptionHistoricRecord>>> GetSalesSubscriptionHistoricRecordsForRequisitionAsync(GetSalesSubscriptionHistoricRecordsForRequisitionRequest request){
			var result = _httpSender.PostAsync<Response<GetListResult<SalesSubscriptionHistoricRecord>>>(request, "financial", "salesSubscription", "getSalesSubscriptionHistoricRecordsForRequisition");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<GetListResult<SalesSubscriptionHistoricRecord>> GetSalesSubscriptionHistoricRecordsForRequisition(GetSalesSubscriptionHistoricRecordsForRequisitionRequest request){
			try {
				return _httpSender.Post<Response<GetListResult<SalesSubscriptionHistoricRecord>>>(request, "financial", "salesSubscription", "getSalesSubscriptionHistoricRecordsForRequisition");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns a page object rather than a GetListResult, which distinguishes it from the
		/// historic-record call for a requisition above.
		/// </summary>
		public Task<Response<SalesSubscriptionHistoricRecordsPage>> GetSalesSubscriptionHistoricRecordsPageAsync(GetSalesSubscriptionHistoricRecordsPageRequest request){
			var result = _httpSender.PostAsync<Response<SalesSubscriptionHistoricRecordsPage>>(request, "financial", "salesSubscription", "getSalesSubscriptionHistoricRecordsPage");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<SalesSubscriptionHistoricRecordsPage> GetSalesSubscriptionHistoricRecordsPage(GetSalesSubscriptionHistoricRecordsPageRequest request){
			try {
				return _httpSender.Post<Response<SalesSubscriptionHistoricRecordsPage>>(request, "financial", "salesSubscription", "getSalesSubscriptionHistoricRecordsPage");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<IList<SalesSubscriptionRentalOptionInfo>>> GetSalesSubscriptionRentalOptionsAsync(GetSalesSubscriptionRentalOptionsRequest request){
			var result = _httpSender.PostAsync<Response<IList<SalesSubscriptionRentalOptionInfo>>>(request, "financial", "salesSubscription", "getSalesSubscriptionRentalOptions");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<IList<SalesSubscriptionRentalOptionInfo>> GetSalesSubscriptionRentalOptions(GetSalesSubscriptionRentalOptionsRequest request){
			try {
				return _httpSender.Post<Response<IList<SalesSubscriptionRentalOptionInfo>>>(request, "financial", "salesSubscription", "getSalesSubscriptionRentalOptions");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paged subscription queries use their own GetSalesSubscriptionsPageResult type. The
		/// request object carries whatever selects the page.
		/// </summary>
		public Task<Response<GetSalesSubscriptionsPageResult>> GetSalesSubscriptionsPageAsync(GetSalesSubscriptionsPageRequest request){
			var result = _httpSender.PostAsync<Response<GetSalesSubscriptionsPageResult>>(request, "financial", "salesSubscription", "getSalesSubscriptionsPage");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<GetSalesSubscriptionsPageResult> GetSalesSubscriptionsPage(GetSalesSubscriptionsPageRequest request){
			try {
				return _httpSender.Post<Response<GetSalesSubscriptionsPageResult>>(request, "financial", "salesSubscription", "getSalesSubscriptionsPage");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> PauseSalesSubscriptionAsync(PauseSalesSubscriptionCommand command){
			var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesSubscription", "pauseSalesSubscription");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<Unit> PauseSalesSubscription(PauseSalesSubscriptionCommand command){
			try {
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesSubscription", "pauseSalesSubscription");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The retry call sends only its command and, as Unit shows, expects no data back.
		/// </summary>
		public Task<Response<Unit>> RetrySalesSubscriptionSynchronizationToBillwerkAsync(RetrySalesSubscriptionSynchronizationToBillwerkCommand command){
			var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesSubscription", "retrySalesSubscriptionSynchronizationToBillwerk");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<Unit> RetrySalesSubscriptionSynchronizationToBillwerk(RetrySalesSubscriptionSynchronizationToBillwerkCommand command){
			try {
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesSubscription", "retrySalesSubscriptionSynchronizationToBillwerk");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The update call has the same shape as activate and pause: a command object goes out and
		/// Response&lt;Unit&gt; comes back.
		/// </summary>
		public Task<Response<Unit>> UpdateSalesSubscriptionAsync(UpdateSalesSubscriptionCommand command){
			var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesSubscription", "updateSalesSubscription");
			result.ConfigureAwait(false);
			return result;
		}
		
		/// <summary>
		/// Logs at warning level and rethrows, the same as every other synchronous method here.
		/// </summary>
		public Response<Unit> UpdateSalesSubscription(UpdateSalesSubscriptionCommand command){
			try {
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesSubscription", "updateSalesSubscription");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
