/*
 * Gives callers both awaitable and blocking access to the inventory bulk operations on product
 * locations: cancelling one, creating a delete or set-priority batch, and reading a batch's
 * status. Each pair posts its command or request to a route that starts with inventory and
 * productLocationBulkOperation. The async form returns the sender's task directly, while the
 * blocking form logs any exception as a warning and rethrows it. Dependencies reach the base
 * client through the constructor, and the class keeps no state of its own.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Like the product-location client, this class implements the async and blocking contracts
    /// itself, so Service can return the same instance.
    /// </summary>
    internal class ProductLocationBulkOperationApiServiceClient : WebClient<IProductLocationBulkOperationApiServiceAsyncClient>, IProductLocationBulkOperationApiServiceAsyncClient, IProductLocationBulkOperationApiServiceClient
    {
        public ProductLocationBulkOperationApiServiceClient(WebClientConfiguration config, ILog<ProductLocationBulkOperationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IProductLocationBulkOperationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Cancellation is sent as its own command, and its outcome comes back as a
        /// CancelBulkOperationResult inside Response.
        /// </summary>
        public Task<Response<CancelBulkOperationResult>> CancelProductLocationBulkOperationAsync(CancelProductLocationBulkOperationCommand command)
        {
            var t = _httpSender.PostAsync<Response<CancelBulkOperationResult>>(command, ["inventory", "productLocationBulkOperation", "cancelProductLocationBulkOperation"]);
            t.ConfigureAwait(false);

            return t;
        }

        /// <summary>
        /// Rethrows after logging, so a failed cancel request surfaces to the caller as the
        /// sender's own exception.
        /// </summary>
        public Response<CancelBulkOperationResult> CancelProductLocationBulkOperation(CancelProductLocationBulkOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CancelBulkOperationResult>>(command, ["inventory", "productLocationBulkOperation", "cancelProductLocationBulkOperation"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creating a bulk operation and reading its status are separate calls: both create methods
        /// return a CreateBulkOperationResult, and status is fetched through
        /// GetProductLocationBulkOperationStatus.
        /// </summary>
        public Task<Response<CreateBulkOperationResult>> CreateProductLocationDeleteBulkOperationAsync(CreateProductLocationDeleteBulkOperationCommand command)
        {
            var t = _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, ["inventory", "productLocationBulkOperation", "createProductLocationDeleteBulkOperation"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<CreateBulkOperationResult> CreateProductLocationDeleteBulkOperation(CreateProductLocationDeleteBulkOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, ["inventory", "productLocationBulkOperation", "createProductLocationDeleteBulkOperation"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shares its result type with the delete variant; only the command type and the route name
        /// tell the two operations apart.
        /// </summary>
        public Task<Response<CreateBulkOperationResult>> CreateProductLocationSetPriorityBulkOperationAsync(CreateProductLocationSetPriorityBulkOperationCommand command)
        {
            var t = _httpSender.PostAsync<Response<CreateBulkOperationResult>>(command, ["inventory", "productLocationBulkOperation", "createProductLocationSetPriorityBulkOperation"]);
            t.ConfigureAwait(false);

            return t;
        }

        public Response<CreateBulkOperationResult> CreateProductLocationSetPriorityBulkOperation(CreateProductLocationSetPriorityBulkOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateBulkOperationResult>>(command, ["inventory", "productLocationBulkOperation", "createProductLocationSetPriorityBulkOperation"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Status comes wrapped in GetResult inside Response, the same shape the single-item reads
        /// in the product-location client use.
        /// </summary>
        public Task<Response<GetResult<BulkOperationStatus>>> GetProductLocationBulkOperationStatusAsync(GetProductLocationBulkOperationStatusRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<BulkOperationStatus>>>(request, ["inventory", "productLocationBulkOperation", "getProductLocationBulkOperationStatus"]);
            t.ConfigureAwait(false);

            return t;
        }

        /// <summary>
        /// Keep the route identical to the async form so that both report the status of the same
        /// server operation.
        /// </summary>
        public Response<GetResult<BulkOperationStatus>> GetProductLocationBulkOperationStatus(GetProductLocationBulkOperationStatusRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<BulkOperationStatus>>>(request, ["inventory", "productLocationBulkOperation", "getProductLocationBulkOperationStatus"]);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
