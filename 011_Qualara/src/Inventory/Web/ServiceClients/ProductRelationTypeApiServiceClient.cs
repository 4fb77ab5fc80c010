/*
 * Exposes each product relation type operation (create, delete, get all, get one, get a page,
 * check system name uniqueness and update) as a pair of async and sync methods that pass the
 * request object to the injected HTTP sender. Each call sends the same "inventory" and
 * "productRelationType" strings plus an operation name, and reads go through the sender's post
 * methods just like writes. The async member returns the sender's task directly. The sync member
 * blocks on the sender's Post, logs any exception as a warning and rethrows it. The class keeps no
 * state of its own beyond what the base WebClient holds from the constructor.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;
	
    /// <summary>
    /// Implements both the async and sync client interfaces; the base class is typed on the async
    /// one, which the Service property satisfies by returning this instance.
    /// </summary>
    internal class ProductRelationTypeApiServiceClient : WebClient<IProductRelationTypeApiServiceAsyncClient>, IProductRelationTypeApiServiceAsyncClient, IProductRelationTypeApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base, which supplies the _httpSender and _log
        /// fields that every method below uses.
        /// </summary>
        public ProductRelationTypeApiServiceClient(WebClientConfiguration config, ILog<ProductRelationTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender){
        }

        /// <summary>
        /// Returns the client itself rather than a separate object, so callers going through the
        /// base's Service reach these same async methods.
        /// </summary>
        public override IProductRelationTypeApiServiceAsyncClient Service
        {
            get { return this; }
        }
		
		/// <summary>
		/// Has no try/catch, so a faulted task is not logged by this class and its exception
		/// reaches the caller only when the task is awaited.
		/// </summary>
		public Task<Response<CreateResult>> CreateProductRelationTypeAsync(CreateProductRelationTypeCommand command)
        {
            Task<Response<CreateResult>> task = _httpSender.PostAsync<Response<CreateResult>>(command,
                "inventory",
                "productRelationType",
                "createProductRelationType"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		/// <summary>
		/// Sync counterpart of CreateProductRelationTypeAsync with the same strings; the caller's
		/// thread waits until the sender's Post returns.
		/// </summary>
		public Response<CreateResult> CreateProductRelationType(CreateProductRelationTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command,
                    "inventory",
                    "productRelationType",
                    "createProductRelationType"
                );
            }
            catch (Exception ex)
            {
                // Logs the full exception text, including stack trace and inner exceptions, at
                // warning level before passing it on.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the sender's failure unchanged once it has been logged.
                throw;
            }
        }
		
		/// <summary>
		/// The delete outcome comes back as a DeleteResultCode inside the Response, unlike the
		/// CreateResult from create or the Unit from update.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteProductRelationTypeAsync(DeleteProductRelationTypeCommand command)
        {
            Task<Response<DeleteResultCode>> task = _httpSender.PostAsync<Response<DeleteResultCode>>(command,
                "inventory",
                "productRelationType",
                "deleteProductRelationType"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		/// <summary>
		/// Uses the same log-and-rethrow wrapping as the sync create; only the command type, result
		/// type and operation name differ.
		/// </summary>
		public Response<DeleteResultCode> DeleteProductRelationType(DeleteProductRelationTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command,
                    "inventory",
                    "productRelationType",
                    "deleteProductRelationType"
                );
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
		
		/// <summary>
		/// Returns the whole set wrapped in GetListResult; paged retrieval is the separate
		/// getProductRelationTypePage operation.
		/// </summary>
		public Task<Response<GetListResult<ProductRelationType>>> GetAllProductRelationTypesAsync(GetAllProductRelationTypesRequest request)
        {
            Task<Response<GetListResult<ProductRelationType>>> task = _httpSender.PostAsync<Response<GetListResult<ProductRelationType>>>(request,
                "inventory",
                "productRelationType",
                "getAllProductRelationTypes"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		/// <summary>
		/// Sync counterpart of GetAllProductRelationTypesAsync; a failure is logged here and then
		/// rethrown to the caller.
		/// </summary>
		public Response<GetListResult<ProductRelationType>> GetAllProductRelationTypes(GetAllProductRelationTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<ProductRelationType>>>(request,
                    "inventory",
                    "productRelationType",
                    "getAllProductRelationTypes"
                );
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
		
		/// <summary>
		/// Single-item lookup whose Response carries a GetResult around one ProductRelationType
		/// rather than a list.
		/// </summary>
		public Task<Response<GetResult<ProductRelationType>>> GetProductRelationTypeAsync(GetProductRelationTypeRequest request)
        {
            Task<Response<GetResult<ProductRelationType>>> task = _httpSender.PostAsync<Response<GetResult<ProductRelationType>>>(request,
                "inventory",
                "productRelationType",
                "getProductRelationType"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		public Response<GetResult<ProductRelationType>> GetProductRelationType(GetProductRelationTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductRelationType>>>(request,
                    "inventory",
                    "productRelationType",
                    "getProductRelationType"
                );
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
		
		/// <summary>
		/// Paged variant: the paging criteria travel inside the request object, and the response
		/// type is ProductRelationTypePagedResult rather than GetListResult.
		/// </summary>
		public Task<Response<ProductRelationTypePagedResult>> GetProductRelationTypePageAsync(GetProductRelationTypePageRequest request)
        {
            Task<Response<ProductRelationTypePagedResult>> task = _httpSender.PostAsync<Response<ProductRelationTypePagedResult>>(request,
                "inventory",
                "productRelationType",
                "getProductRelationTypePage"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		/// <summary>
		/// Sync counterpart of GetProductRelationTypePageAsync with the same operation name and
		/// result type.
		/// </summary>
		public Response<ProductRelationTypePagedResult> GetProductRelationTypePage(GetProductRelationTypePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ProductRelationTypePagedResult>>(request,
                    "inventory",
                    "productRelationType",
                    "getProductRelationTypePage"
                );
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
		
		/// <summary>
		/// The answer is a bool inside Response, and the name to check travels in the request
		/// object.
		/// </summary>
		public Task<Response<bool>> IsProductRelationTypeSystemNameUniqueAsync(IsProductRelationTypeSystemNameUniqueRequest request)
        {
            Task<Response<bool>> task = _httpSender.PostAsync<Response<bool>>(request,
                "inventory",
                "productRelationType",
                "isProductRelationTypeSystemNameUnique"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		public Response<bool> IsProductRelationTypeSystemNameUnique(IsProductRelationTypeSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request,
                    "inventory",
                    "productRelationType",
                    "isProductRelationTypeSystemNameUnique"
                );
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
		
		/// <summary>
		/// Update yields a Unit value in place of data, so callers learn the outcome only from the
		/// Response wrapper.
		/// </summary>
		public Task<Response<Unit>> UpdateProductRelationTypeAsync(UpdateProductRelationTypeCommand command)
        {
            Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command,
                "inventory",
                "productRelationType",
                "updateProductRelationType"
            );
			task.ConfigureAwait(false);
			return task;
        }
		
		/// <summary>
		/// Sync counterpart of UpdateProductRelationTypeAsync; like every sync method here, it logs
		/// a warning and rethrows on failure.
		/// </summary>
		public Response<Unit> UpdateProductRelationType(UpdateProductRelationTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "inventory",
                    "productRelationType",
                    "updateProductRelationType"
                );
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
