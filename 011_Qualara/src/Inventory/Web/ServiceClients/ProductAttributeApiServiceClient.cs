/*
 * Forwards product attribute operations to a remote inventory service over HTTP through the
 * inherited _httpSender: create, delete, update, several lookups, a usage query, a
 * missing-attribute check and a system-name uniqueness check. Each operation has an async form
 * that returns the PostAsync task unawaited and a sync form that calls Post, logs any exception at
 * Warn level and rethrows it. Each call sends its command or request object as the body, with
 * three fixed strings naming the remote operation. The class holds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// A single instance serves both the async and the sync interface, sharing the configuration,
    /// log and sender given to the base constructor.
    /// </summary>
    internal class ProductAttributeApiServiceClient : WebClient<IProductAttributeApiServiceAsyncClient>, IProductAttributeApiServiceAsyncClient, IProductAttributeApiServiceClient
    {
        /// <summary>
        /// Returning this makes the async methods below the implementation of the interface that
        /// WebClient is parameterized on.
        /// </summary>
        public override IProductAttributeApiServiceAsyncClient Service => this;

        /// <summary>
        /// The constructor only forwards its arguments to WebClient, which supplies the _httpSender
        /// and _log members used below.
        /// </summary>
        public ProductAttributeApiServiceClient(WebClientConfiguration config,
            ILog<ProductAttributeApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #region Async methods

        /// <summary>
        /// Creates the product attribute
        /// </summary>
        /// <returns>int</returns>
        public Task<Response<int>> CreateProductAttributeAsync(CreateProductAttributeCommand command)
        {
            // Create returns a bare int inside the Response envelope. As with every async method
            // here, the task is returned as is, with no try/catch, so failures are not logged by
            // this class.
            var response = _httpSender.PostAsync<Response<int>>(command, "inventory", "productAttribute", "createProductAttribute");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Deletes the product attribute
        /// </summary>
        /// <returns>DeleteResultCode</returns>
        public Task<Response<DeleteResultCode>> DeleteProductAttributeAsync(DeleteProductAttributeCommand command)
        {
            // The outcome of the delete comes back as a DeleteResultCode value, so a refused
            // delete can arrive as a result rather than only as a faulted task.
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "productAttribute", "deleteProductAttribute");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the missi ng inventory attributes
        /// </summary>
        /// <returns>GetResult<MissingInventoryAttributesModel></returns>
        public Task<Response<GetResult<MissingInventoryAttributesModel>>> GetMissingInventoryAttributesAsync(GetMissingInventoryAttributesRequest request)
        {
            // The result is wrapped in GetResult, unlike GetProductAttributeAsync, which returns a
            // bare ProductAttribute.
            var response = _httpSender.PostAsync<Response<GetResult<MissingInventoryAttributesModel>>>(request, "inventory", "productAttribute", "getMissingInventoryAttributes");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the product attribute
        /// </summary>
        /// <returns>ProductAttribute</returns>
        public Task<Response<ProductAttribute>> GetProductAttributeAsync(GetProductAttributeRequest request)
        {
            // This lookup returns ProductAttribute directly, without the GetResult wrapper that
            // GetProductAttributeBySystemNameAsync uses, so callers handle the two results
            // differently.
            var response = _httpSender.PostAsync<Response<ProductAttribute>>(request, "inventory", "productAttribute", "getProductAttribute");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the product attribute by system name
        /// </summary>
        /// <returns>GetResult<ProductAttribute></returns>
        public Task<Response<GetResult<ProductAttribute>>> GetProductAttributeBySystemNameAsync(GetProductAttributeBySystemNameRequest request)
        {
            // The lookup key travels in the request body; the result comes back wrapped in
            // GetResult.
            var response = _httpSender.PostAsync<Response<GetResult<ProductAttribute>>>(request, "inventory", "productAttribute", "getProductAttributeBySystemName");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the product attributes
        /// </summary>
        /// <returns>IList<ProductAttribute></returns>
        public Task<Response<IList<ProductAttribute>>> GetProductAttributesAsync(GetProductAttributesRequest request)
        {
            // Returns a list in a single response with no paging type, in contrast to the paged
            // results used elsewhere in the inventory clients.
            var response = _httpSender.PostAsync<Response<IList<ProductAttribute>>>(request, "inventory", "productAttribute", "getProductAttributes");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the product attribute usage
        /// </summary>
        /// <returns>GetResult<EntityUsage<ProductAttributeUsageKind>></returns>
        public Task<Response<GetResult<EntityUsage<ProductAttributeUsageKind>>>> GetProductAttributeUsageAsync(GetProductAttributeUsageRequest request)
        {
            // Usage is reported as EntityUsage keyed by ProductAttributeUsageKind, inside a
            // GetResult wrapper.
            var response = _httpSender.PostAsync<Response<GetResult<EntityUsage<ProductAttributeUsageKind>>>>(request, "inventory", "productAttribute", "getProductAttributeUsage");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Get whether give system name is unique within product attributes
        /// </summary>
        /// <returns>bool</returns>
        public Task<Response<bool>> IsProductAttributeSystemNameUniqueAsync(IsProductAttributeSystemNameUniqueRequest request)
        {
            // The uniqueness answer is a bool inside Response, so the caller must read the
            // payload, not just check that the call succeeded.
            var response = _httpSender.PostAsync<Response<bool>>(request, "inventory", "productAttribute", "isProductAttributeSystemNameUnique");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Updates the product attribute
        /// </summary>
        /// <returns>Unit</returns>
        public Task<Response<Unit>> UpdateProductAttributeAsync(UpdateProductAttributeCommand command)
        {
            // An update returns Response<Unit>, with no payload beyond the envelope.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "productAttribute", "updateProductAttribute");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion

        #region Sync methods

        /// <summary>
        /// Creates the product attribute
        /// </summary>
        /// <returns>int</returns>
        public Response<int> CreateProductAttribute(CreateProductAttributeCommand command)
        {
            // Every sync method wraps its blocking Post in this try/catch, which adds only a
            // warning log entry before the same exception reaches the caller.
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "productAttribute", "createProductAttribute");
            }
            catch (Exception e)
            {
                // e.ToString() includes the type, message, stack trace and inner exceptions.
                _log.Warn(e.ToString());
                // A bare throw keeps the original stack trace, so the caller still sees where Post
                // failed.
                throw;
            }
        }

        /// <summary>
        /// Deletes the product attribute
        /// </summary>
        /// <returns>DeleteResultCode</returns>
        public Response<DeleteResultCode> DeleteProductAttribute(DeleteProductAttributeCommand command)
        {
            try
            {
                // Same operation string as DeleteProductAttributeAsync; the outcome is a
                // DeleteResultCode.
                return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "productAttribute", "deleteProductAttribute");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the missi ng inventory attributes
        /// </summary>
        /// <returns>GetResult<MissingInventoryAttributesModel></returns>
        public Response<GetResult<MissingInventoryAttributesModel>> GetMissingInventoryAttributes(GetMissingInventoryAttributesRequest request)
        {
            try
            {
                // Same operation string as GetMissingInventoryAttributesAsync.
                return _httpSender.Post<Response<GetResult<MissingInventoryAttributesModel>>>(request, "inventory", "productAttribute", "getMissingInventoryAttributes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the product attribute
        /// </summary>
        /// <returns>ProductAttribute</returns>
        public Response<ProductAttribute> GetProductAttribute(GetProductAttributeRequest request)
        {
            try
            {
                // Same operation string as GetProductAttributeAsync; the payload is a bare
                // ProductAttribute.
                return _httpSender.Post<Response<ProductAttribute>>(request, "inventory", "productAttribute", "getProductAttribute");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the product attribute by system name
        /// </summary>
        /// <returns>GetResult<ProductAttribute></returns>
        public Response<GetResult<ProductAttribute>> GetProductAttributeBySystemName(GetProductAttributeBySystemNameRequest request)
        {
            try
            {
                // Same operation string as GetProductAttributeBySystemNameAsync; the payload is
                // wrapped in GetResult.
                return _httpSender.Post<Response<GetResult<ProductAttribute>>>(request, "inventory", "productAttribute", "getProductAttributeBySystemName");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the product attributes
        /// </summary>
        /// <returns>IList<ProductAttribute></returns>
        public Response<IList<ProductAttribute>> GetProductAttributes(GetProductAttributesRequest request)
        {
            try
            {
                // Same operation string as GetProductAttributesAsync, returning the whole list at
                // once.
                return _httpSender.Post<Response<IList<ProductAttribute>>>(request, "inventory", "productAttribute", "getProductAttributes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the product attribute usage
        /// </summary>
        /// <returns>GetResult<EntityUsage<ProductAttributeUsageKind>></returns>
        public Response<GetResult<EntityUsage<ProductAttributeUsageKind>>> GetProductAttributeUsage(GetProductAttributeUsageRequest request)
        {
            try
            {
                // Same operation string as GetProductAttributeUsageAsync.
                return _httpSender.Post<Response<GetResult<EntityUsage<ProductAttributeUsageKind>>>>(request, "inventory", "productAttribute", "getProductAttributeUsage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get whether give system name is unique within product attributes
        /// </summary>
        /// <returns>bool</returns>
        public Response<bool> IsProductAttributeSystemNameUnique(IsProductAttributeSystemNameUniqueRequest request)
        {
            try
            {
                // Same operation string as IsProductAttributeSystemNameUniqueAsync; the bool
                // answer sits in the Response payload.
                return _httpSender.Post<Response<bool>>(request, "inventory", "productAttribute", "isProductAttributeSystemNameUnique");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates the product attribute
        /// </summary>
        /// <returns>Unit</returns>
        public Response<Unit> UpdateProductAttribute(UpdateProductAttributeCommand command)
        {
            try
            {
                // Same operation string as UpdateProductAttributeAsync, the last of the paired
                // operations.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "productAttribute", "updateProductAttribute");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        #endregion
    }
}
