/*
 * Forwards product template operations to a remote HTTP service through the `_httpSender` and
 * `_log` members inherited from `WebClient`. Each operation comes in two forms. The async form
 * hands back the sender's task unchanged. The blocking form calls the sender synchronously, logs
 * any exception as a warning and rethrows it. Every call posts its request or command object as
 * the payload, addressed by the segments "inventory", "productTemplate" and an operation name, and
 * gets its result wrapped in `Response<T>`.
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
    /// Implements both the async and the blocking client interfaces on one instance, so a caller
    /// can take either contract from the same object.
    /// </summary>
    internal class ProductTemplateApiServiceClient : WebClient<IProductTemplateApiServiceAsyncClient>, IProductTemplateApiServiceAsyncClient, IProductTemplateApiServiceClient
    {
        /// <summary>
        /// Holds no state of its own; the configuration, logger and sender all go to the base
        /// class.
        /// </summary>
        public ProductTemplateApiServiceClient(WebClientConfiguration config, ILog<ProductTemplateApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning `this` means the async interface reached through the base class is this same
        /// object, so its calls take the same routes as the direct methods.
        /// </summary>
        public override IProductTemplateApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Exceptions raised by the sender are not caught here, so they reach whoever awaits the
        /// task without the warning log that the blocking form writes.
        /// </summary>
        public Task<Response<int>> CreateProductTemplateAsync(CreateProductTemplateCommand command)
        {
            // The third segment must stay spelled exactly as in the blocking
            // `CreateProductTemplate`, since both forms address the same operation. The `int`
            // payload is whatever the service returns for the created template.
            var task = _httpSender.PostAsync<Response<int>>(command,
            "inventory", "productTemplate", "createProductTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateProductTemplate(CreateProductTemplateCommand command)
        {
            try
            {
                // This blocks the calling thread until the sender returns or throws.
                return _httpSender.Post<Response<int>>(command,
                "inventory", "productTemplate", "createProductTemplate");
            }
            catch (Exception err)
            {
                // `ToString` writes the exception type, message, inner exceptions and stack trace
                // into one warning entry.
                _log.Warn(err.ToString());
                // A bare `throw` rethrows the same exception with its original stack trace. The
                // caller therefore still sees the failure, and the log entry is only a side
                // record.
                throw;
            }
        }

        /// <summary>
        /// Delete reports its outcome as a `DeleteResultCode` inside the response rather than as a
        /// bare success flag.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteProductTemplateAsync(DeleteProductTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command,
            "inventory", "productTemplate", "deleteProductTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteProductTemplate(DeleteProductTemplateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command,
                "inventory", "productTemplate", "deleteProductTemplate");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Even read operations go out as POST, with the request object carried in the body rather
        /// than in the address.
        /// </summary>
        public Task<Response<GetResult<ProductTemplate>>> GetProductTemplateAsync(GetProductTemplateRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ProductTemplate>>>(request,
            "inventory", "productTemplate", "getProductTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The `GetResult` wrapper is passed through as received; this method does not check for a
        /// missing template.
        /// </summary>
        public Response<GetResult<ProductTemplate>> GetProductTemplate(GetProductTemplateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductTemplate>>>(request,
                "inventory", "productTemplate", "getProductTemplate");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Looks a template up by system name instead of the key carried by
        /// `GetProductTemplateRequest`, yet returns the same `GetResult&lt;ProductTemplate&gt;`
        /// shape, so callers can handle both lookups alike.
        /// </summary>
        public Task<Response<GetResult<ProductTemplate>>> GetProductTemplateBySystemNameAsync(GetProductTemplateBySystemNameRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ProductTemplate>>>(request,
            "inventory", "productTemplate", "getProductTemplateBySystemName");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<ProductTemplate>> GetProductTemplateBySystemName(GetProductTemplateBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ProductTemplate>>>(request,
                "inventory", "productTemplate", "getProductTemplateBySystemName");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the full `ProductTemplate` objects as an `IList`, unlike
        /// `LookupProductTemplatesAsync`, which returns descriptors.
        /// </summary>
        public Task<Response<IList<ProductTemplate>>> GetProductTemplatesAsync(GetProductTemplatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<ProductTemplate>>>(request,
            "inventory", "productTemplate", "getProductTemplates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<ProductTemplate>> GetProductTemplates(GetProductTemplatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ProductTemplate>>>(request,
                "inventory", "productTemplate", "getProductTemplates");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// The usage result is typed by `ProductTemplateUsageKind`, so each reported use carries a
        /// kind from that enumeration.
        /// </summary>
        public Task<Response<EntityUsage<ProductTemplateUsageKind>>> GetProductTemplateUsageAsync(GetProductTemplateUsageRequest request)
        {
            var task = _httpSender.PostAsync<Response<EntityUsage<ProductTemplateUsageKind>>>(request,
            "inventory", "productTemplate", "getProductTemplateUsage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<EntityUsage<ProductTemplateUsageKind>> GetProductTemplateUsage(GetProductTemplateUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<EntityUsage<ProductTemplateUsageKind>>>(request,
                "inventory", "productTemplate", "getProductTemplateUsage");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// The uniqueness decision is made by the service; the `bool` arrives inside `Response` and
        /// this client does no comparison itself.
        /// </summary>
        public Task<Response<bool>> IsProductTemplateDisplayNameUniqueAsync(IsProductTemplateDisplayNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request,
            "inventory", "productTemplate", "isProductTemplateDisplayNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsProductTemplateDisplayNameUnique(IsProductTemplateDisplayNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request,
                "inventory", "productTemplate", "isProductTemplateDisplayNameUnique");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the system-name counterpart of the display-name check, with the same
        /// `Response&lt;bool&gt;` shape and its own operation segment.
        /// </summary>
        public Task<Response<bool>> IsProductTemplateSystemNameUniqueAsync(IsProductTemplateSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request,
            "inventory", "productTemplate", "isProductTemplateSystemNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsProductTemplateSystemNameUnique(IsProductTemplateSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request,
                "inventory", "productTemplate", "isProductTemplateSystemNameUnique");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// Declared as a concrete `List` of `EntityDescriptor`, whereas `GetProductTemplatesAsync`
        /// uses `IList`. The blocking form must keep the same generic argument, because it
        /// deserializes the same reply.
        /// </summary>
        public Task<Response<List<EntityDescriptor>>> LookupProductTemplatesAsync(LookupProductTemplatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request,
            "inventory", "productTemplate", "lookupProductTemplates");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<List<EntityDescriptor>> LookupProductTemplates(LookupProductTemplatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<EntityDescriptor>>>(request,
                "inventory", "productTemplate", "lookupProductTemplates");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }

        /// <summary>
        /// `Unit` marks a response that carries no payload, so success or failure is read from the
        /// `Response` wrapper alone.
        /// </summary>
        public Task<Response<Unit>> UpdateProductTemplateAsync(UpdateProductTemplateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,
            "inventory", "productTemplate", "updateProductTemplate");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateProductTemplate(UpdateProductTemplateCommand command)
        {
            try
            {
                // Uses the same "updateProductTemplate" segment as the async form; renaming one
                // without the other would send the two forms to different server operations.
                return _httpSender.Post<Response<Unit>>(command,
                "inventory", "productTemplate", "updateProductTemplate");
            }
            catch (Exception err)
            {
                _log.Warn(err.ToString());
                throw;
            }
        }
    }
}
