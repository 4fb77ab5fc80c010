/*
 * Exposes the sales-subscription attachment operations as typed client calls. Each operation
 * exists in an asynchronous form that returns the sender's task unchanged and a synchronous form
 * that logs any exception and rethrows it. Every call sends its object through the inherited
 * _httpSender with "financial", "salesSubscriptionAttachment" and an operation name.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients {
	/// <summary>
	/// The class implements both the asynchronous and the synchronous interface, so one instance
	/// serves either.
	/// </summary>
	class SalesSubscriptionAttachmentApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ISalesSubscriptionAttachmentApiServiceAsyncClient>, ISalesSubscriptionAttachmentApiServiceAsyncClient, ISalesSubscriptionAttachmentApiServiceClient {
        public SalesSubscriptionAttachmentApiServiceClient(WebClientConfiguration config, ILog<SalesSubscriptionAttachmentApiServiceClient> log, IHttpSender httpSender) : 
                base(config, log, httpSender) {
        }
        
        /// <summary>
        /// Returns this same instance as the asynchronous interface.
        /// </summary>
        public override ISalesSubscriptionAttachmentApiServiceAsyncClient Service {
            get {
                return this;
            }
        }

		/// <summary>
		/// Not awaited, so exceptions reach the caller at await time without being logged here.
		/// </summary>
		public Task<Response<CreateResult>> CreateSalesSubscriptionAttachmentAsync(CreateSalesSubscriptionAttachmentCommand command){
			var result = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesSubscriptionAttachment", "createSalesSubscriptionAttachment");
			result.ConfigureAwait(false);
			return result;
		}
		
		public Response<CreateResult> CreateSalesSubscriptionAttachment(CreateSalesSubscriptionAttachmentCommand command){
			try {
				return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesSubscriptionAttachment", "createSalesSubscriptionAttachment");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Deletion yields a DeleteResultCode, which is a different type from the result of the
		/// subscription delete.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteSalesSubscriptionAttachmentAsync(DeleteSalesSubscriptionAttachmentCommand command){
			var result = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "financial", "salesSubscriptionAttachment", "deleteSalesSubscriptionAttachment");
			result.ConfigureAwait(false);
			return result;
		}
		
		/// <summary>
		/// The exception is logged in full and rethrown unchanged with its stack trace.
		/// </summary>
		public Response<DeleteResultCode> DeleteSalesSubscriptionAttachment(DeleteSalesSubscriptionAttachmentCommand command){
			try {
				return _httpSender.Post<Response<DeleteResultCode>>(command, "financial", "salesSubscriptionAttachment", "deleteSalesSubscriptionAttachment");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Attachments come back wrapped in GetListResult.
		/// </summary>
		public Task<Response<GetListResult<SalesSubscriptionAttachment>>> GetSalesSubscriptionAttachmentsAsync(GetSalesSubscriptionAttachmentsRequest request){
			var result = _httpSender.PostAsync<Response<GetListResult<SalesSubscriptionAttachment>>>(request, "financial", "salesSubscriptionAttachment", "getSalesSubscriptionAttachments");
			result.ConfigureAwait(false);
			return result;
		}
		
		/// <summary>
		/// The synchronous counterpart sends the same operation name and logs any failure before
		/// rethrowing it.
		/// </summary>
		public Response<GetListResult<SalesSubscriptionAttachment>> GetSalesSubscriptionAttachments(GetSalesSubscriptionAttachmentsRequest request){
			try {
				return _httpSender.Post<Response<GetListResult<SalesSubscriptionAttachment>>>(request, "financial", "salesSubscriptionAttachment", "getSalesSubscriptionAttachments");
			}
			catch (Exception ex) {
				this._log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
