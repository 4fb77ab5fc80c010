/*
 * Exposes the accounting service's booking-operation actions as typed methods. Each method posts
 * its request or command through the shared IHttpSender, with the path segments "accounting",
 * "bookingOperation" and an action name, and returns a Response wrapper. Every action comes as a
 * pair: the asynchronous form hands back the sender's task untouched, while the blocking form
 * calls Post, logs any exception at warning level and rethrows it. Apart from the sender and
 * logger given to the constructor, the methods share no state, so they can be called in any order.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;

    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Audit;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    
    /// <summary>
    /// One instance serves both the async and the blocking client interfaces, and the generic
    /// argument tells the WebClient base which interface its Service property exposes.
    /// </summary>
    internal class BookingOperationApiServiceClient : WebClient<IBookingOperationApiServiceAsyncClient>, IBookingOperationApiServiceAsyncClient, IBookingOperationApiServiceClient
    {
        /// <summary>
        /// All three dependencies go to the base unchanged, and the _httpSender and _log used by
        /// every method below come from there; nothing is checked here.
        /// </summary>
        public BookingOperationApiServiceClient(WebClientConfiguration config, ILog<BookingOperationApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this object itself, so callers that reach the client through Service end up in
        /// the async methods of this same class.
        /// </summary>
        public override IBookingOperationApiServiceAsyncClient Service => this;

        /// <summary>
        /// The three export actions differ only in command type and action name, and all three
        /// share the result type GetResult&lt;ExportAccountingEntriesResult&gt;. The task is
        /// returned without awaiting, so a failure surfaces only when the caller awaits it, and it
        /// is not logged here.
        /// </summary>
        public Task<Response<GetResult<ExportAccountingEntriesResult>>> ExportBookingOperationEntriesToBCMicrosoftCloudAsync(ExportBookingOperationEntriesToBCMicrosoftCloudCommand command)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ExportAccountingEntriesResult>>>(command, "accounting", "bookingOperation", "exportBookingOperationEntriesToBCMicrosoftCloud");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// The catch takes every exception from Post and logs ex.ToString(), so the type, message,
        /// stack trace and inner exceptions reach the log. The bare throw then rethrows the same
        /// exception with its original stack trace.
        /// </summary>
        public Response<GetResult<ExportAccountingEntriesResult>> ExportBookingOperationEntriesToBCMicrosoftCloud(ExportBookingOperationEntriesToBCMicrosoftCloudCommand command)
        {
            try {
                return _httpSender.Post<Response<GetResult<ExportAccountingEntriesResult>>>(command, "accounting", "bookingOperation", "exportBookingOperationEntriesToBCMicrosoftCloud");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        public Task<Response<GetResult<ExportAccountingEntriesResult>>> ExportBookingOperationEntriesToEconomicAsync(ExportBookingOperationEntriesToEconomicCommand command)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ExportAccountingEntriesResult>>>(command, "accounting", "bookingOperation", "exportBookingOperationEntriesToEconomic");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<ExportAccountingEntriesResult>> ExportBookingOperationEntriesToEconomic(ExportBookingOperationEntriesToEconomicCommand command)
        {
            try {
                return _httpSender.Post<Response<GetResult<ExportAccountingEntriesResult>>>(command, "accounting", "bookingOperation", "exportBookingOperationEntriesToEconomic");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        public Task<Response<GetResult<ExportAccountingEntriesResult>>> ExportBookingOperationEntriesToInventioItAsync(ExportBookingOperationEntriesToInventioItCommand command)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ExportAccountingEntriesResult>>>(command, "accounting", "bookingOperation", "exportBookingOperationEntriesToInventioIt");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<ExportAccountingEntriesResult>> ExportBookingOperationEntriesToInventioIt(ExportBookingOperationEntriesToInventioItCommand command)
        {
            try {
                return _httpSender.Post<Response<GetResult<ExportAccountingEntriesResult>>>(command, "accounting", "bookingOperation", "exportBookingOperationEntriesToInventioIt");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        /// <summary>
        /// Entries and operations are fetched through two distinct actions,
        /// getBookingOperationEntriesPage here and getBookingOperationsPage below, each with its
        /// own request and result types, so changing one leaves the other untouched.
        /// </summary>
        public Task<Response<GetBookingOperationEntriesPageResult>> GetBookingOperationEntriesPageAsync(GetBookingOperationEntriesPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetBookingOperationEntriesPageResult>>(request, "accounting", "bookingOperation", "getBookingOperationEntriesPage");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetBookingOperationEntriesPageResult> GetBookingOperationEntriesPage(GetBookingOperationEntriesPageRequest request)
        {
            try {
                return _httpSender.Post<Response<GetBookingOperationEntriesPageResult>>(request, "accounting", "bookingOperation", "getBookingOperationEntriesPage");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    
        public Task<Response<GetBookingOperationsPageResult>> GetBookingOperationsPageAsync(GetBookingOperationsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetBookingOperationsPageResult>>(request, "accounting", "bookingOperation", "getBookingOperationsPage");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetBookingOperationsPageResult> GetBookingOperationsPage(GetBookingOperationsPageRequest request)
        {
            try {
                return _httpSender.Post<Response<GetBookingOperationsPageResult>>(request, "accounting", "bookingOperation", "getBookingOperationsPage");
            } catch (Exception ex) {
              _log.Warn(ex.ToString());
              throw;
            }
        }
    }
}
