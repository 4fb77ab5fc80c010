/*
 * Sends eight product-instance rental operations to a remote inventory service, and offers each
 * one as a Task-returning method and as a blocking method. Both methods of a pair post the same
 * request or command object through the inherited IHttpSender, along with the strings "inventory",
 * "productInstanceRental" and the operation name, and type the reply as a Response wrapping that
 * operation's result. A blocking call logs an exception's full text as a warning and rethrows it.
 * A Task call returns the sender's Task untouched, so its failures reach the awaiting caller
 * without being logged.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The async interface serves as the base's type argument, and the same object also satisfies
    /// the sync interface.
    /// </summary>
    internal class ProductInstanceRentalApiServiceClient : WebClient<IProductInstanceRentalApiServiceAsyncClient>, IProductInstanceRentalApiServiceAsyncClient, IProductInstanceRentalApiServiceClient
    {
        /// <summary>
        /// Configuration, logger and sender are passed straight to WebClient, which supplies the
        /// _httpSender and _log fields used throughout the class.
        /// </summary>
        public ProductInstanceRentalApiServiceClient(WebClientConfiguration config, ILog<ProductInstanceRentalApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
        /// <summary>
        /// Exposes this instance as the async interface; no second object is created.
        /// </summary>
        public override IProductInstanceRentalApiServiceAsyncClient Service => this;
        /// <summary>
        /// Each async method returns the sender's Task directly and does no awaiting of its own, so
        /// no exception can be caught or logged in this method.
        /// </summary>
        public Task<Response<CancelProductInstanceRentalResult>> CancelProductInstanceRentalAsync(CancelProductInstanceRentalCommand command)
        {
            var task = _httpSender.PostAsync<Response<CancelProductInstanceRentalResult>>(command, "inventory", "productInstanceRental", "cancelProductInstanceRental");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<CancelProductInstanceRentalResult> CancelProductInstanceRental(CancelProductInstanceRentalCommand command)
        {
            // On failure, the exception is logged with ex.ToString() and then rethrown with
            // "throw;", which keeps the original stack trace for the caller.
            try { return _httpSender.Post<Response<CancelProductInstanceRentalResult>>(command, "inventory", "productInstanceRental", "cancelProductInstanceRental"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// This operation takes a different command type and result type from the single-instance
        /// cancel above, and its operation string differs from that one only by the extra "s".
        /// </summary>
        public Task<Response<CancelProductInstancesRentalResult>> CancelProductInstancesRentalAsync(CancelProductInstancesRentalCommand command)
        {
            var task = _httpSender.PostAsync<Response<CancelProductInstancesRentalResult>>(command, "inventory", "productInstanceRental", "cancelProductInstancesRental");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<CancelProductInstancesRentalResult> CancelProductInstancesRental(CancelProductInstancesRentalCommand command)
        {
            try { return _httpSender.Post<Response<CancelProductInstancesRentalResult>>(command, "inventory", "productInstanceRental", "cancelProductInstancesRental"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// This operation is sent as a request object rather than a command, but it is posted
        /// through the same call as the other methods.
        /// </summary>
        public Task<Response<InstanceCanBeRentedCheckResult>> CheckInstanceCanBeRentedAsync(CheckInstanceCanBeRentedRequest request)
        {
            var task = _httpSender.PostAsync<Response<InstanceCanBeRentedCheckResult>>(request, "inventory", "productInstanceRental", "checkInstanceCanBeRented");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<InstanceCanBeRentedCheckResult> CheckInstanceCanBeRented(CheckInstanceCanBeRentedRequest request)
        {
            // The result type is InstanceCanBeRentedCheckResult, wrapped in a Response; it goes
            // through the same log-and-rethrow path as the other blocking calls.
            try { return _httpSender.Post<Response<InstanceCanBeRentedCheckResult>>(request, "inventory", "productInstanceRental", "checkInstanceCanBeRented"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Returns a GetListResult of ProductInstanceRental, which is the same element type that
        /// the by-source lookup below wraps in a GetResult.
        /// </summary>
        public Task<Response<GetListResult<ProductInstanceRental>>> GetInstanceRentalsForPeriodAsync(GetInstanceRentalsForPeriodRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<ProductInstanceRental>>>(request, "inventory", "productInstanceRental", "getInstanceRentalsForPeriod");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<GetListResult<ProductInstanceRental>> GetInstanceRentalsForPeriod(GetInstanceRentalsForPeriodRequest request)
        {
            try { return _httpSender.Post<Response<GetListResult<ProductInstanceRental>>>(request, "inventory", "productInstanceRental", "getInstanceRentalsForPeriod"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Looks up one rental through the "getProductInstanceRentalBySource" operation, with a
        /// GetResult rather than a list as the payload.
        /// </summary>
        public Task<Response<GetResult<ProductInstanceRental>>> GetProductInstanceRentalBySourceAsync(GetProductInstanceRentalBySourceRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ProductInstanceRental>>>(request, "inventory", "productInstanceRental", "getProductInstanceRentalBySource");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<GetResult<ProductInstanceRental>> GetProductInstanceRentalBySource(GetProductInstanceRentalBySourceRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<ProductInstanceRental>>>(request, "inventory", "productInstanceRental", "getProductInstanceRentalBySource"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Paging goes through its own result type, ProductInstanceRentalPageResult, rather than
        /// GetListResult.
        /// </summary>
        public Task<Response<ProductInstanceRentalPageResult>> GetProductInstanceRentalPageAsync(GetProductInstanceRentalPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<ProductInstanceRentalPageResult>>(request, "inventory", "productInstanceRental", "getProductInstanceRentalPage");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<ProductInstanceRentalPageResult> GetProductInstanceRentalPage(GetProductInstanceRentalPageRequest request)
        {
            try { return _httpSender.Post<Response<ProductInstanceRentalPageResult>>(request, "inventory", "productInstanceRental", "getProductInstanceRentalPage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The single-instance and multi-instance rent operations use separate command and result
        /// types, so each pair of methods must be changed together.
        /// </summary>
        public Task<Response<ProductInstanceRentalResult>> RentProductInstanceAsync(RentProductInstanceCommand command)
        {
            var task = _httpSender.PostAsync<Response<ProductInstanceRentalResult>>(command, "inventory", "productInstanceRental", "rentProductInstance");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<ProductInstanceRentalResult> RentProductInstance(RentProductInstanceCommand command)
        {
            try { return _httpSender.Post<Response<ProductInstanceRentalResult>>(command, "inventory", "productInstanceRental", "rentProductInstance"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        public Task<Response<ProductInstancesRentalResult>> RentProductInstancesAsync(RentProductInstancesCommand command)
        {
            var task = _httpSender.PostAsync<Response<ProductInstancesRentalResult>>(command, "inventory", "productInstanceRental", "rentProductInstances");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<ProductInstancesRentalResult> RentProductInstances(RentProductInstancesCommand command)
        {
            // The blocking multi-instance rent logs a failure and rethrows it; the Task version
            // just above it does neither.
            try { return _httpSender.Post<Response<ProductInstancesRentalResult>>(command, "inventory", "productInstanceRental", "rentProductInstances"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
