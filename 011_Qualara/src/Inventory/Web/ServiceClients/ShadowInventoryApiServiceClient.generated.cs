/*
 * Sends the inventory service's four shadow-inventory operations: creating, deleting and listing
 * tenants, and importing a product. Each operation is offered both as an awaitable task and as a
 * blocking call. Every call posts its argument with "inventory", "shadowInventory" and the
 * operation's name through the HTTP sender inherited from WebClient. The reply is decoded into the
 * Response type written in the call. The blocking calls log an exception as a warning and rethrow
 * it, while the task-returning calls pass the sender's task straight back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class ShadowInventoryApiServiceClient : WebClient<IShadowInventoryApiServiceAsyncClient>, IShadowInventoryApiServiceAsyncClient, IShadowInventoryApiServiceClient
    {
        #region Implementation of IShadowInventoryApi

        public ShadowInventoryApiServiceClient(WebClientConfiguration config, ILog<ShadowInventoryApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Async interface of WebClient
        /// </summary>
        public override IShadowInventoryApiServiceAsyncClient Service => this;

        /// <summary>
        ///  Async Method  CreateShadowInventoryTenant
        /// </summary>
        public Task<Response<CreateResult>> CreateShadowInventoryTenantAsync(CreateShadowInventoryTenantCommand command)
        {
            // Tenant creation decodes into a CreateResult rather than the plain int that the
            // search-tag clients use.
            var postAsync = _httpSender.PostAsync<Response<CreateResult>>(command, "inventory", "shadowInventory", "createShadowInventoryTenant");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method CreateShadowInventoryTenant
        /// </summary>
        public Response<CreateResult> CreateShadowInventoryTenant(CreateShadowInventoryTenantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "inventory", "shadowInventory", "createShadowInventoryTenant");
            }
            catch (Exception ex)
            {
                // The exception text, including inner exceptions and stack trace, is written as a
                // warning, then the bare throw rethrows the same exception without losing its
                // origin.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  DeleteShadowInventoryTenant
        /// </summary>
        public Task<Response<Unit>> DeleteShadowInventoryTenantAsync(DeleteShadowInventoryTenantCommand command)
        {
            // Tenant deletion returns Response<Unit>, so the envelope is the only content of the
            // reply.
            var postAsync = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "shadowInventory", "deleteShadowInventoryTenant");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method DeleteShadowInventoryTenant
        /// </summary>
        public Response<Unit> DeleteShadowInventoryTenant(DeleteShadowInventoryTenantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "shadowInventory", "deleteShadowInventoryTenant");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  GetShadowInventoryTenants
        /// </summary>
        public Task<Response<IList<ShadowInventoryTenant>>> GetShadowInventoryTenantsAsync(GetShadowInventoryTenantsRequest request)
        {
            // Listing tenants posts a request object and decodes the reply as an IList of
            // ShadowInventoryTenant.
            var postAsync = _httpSender.PostAsync<Response<IList<ShadowInventoryTenant>>>(request, "inventory", "shadowInventory", "getShadowInventoryTenants");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method GetShadowInventoryTenants
        /// </summary>
        public Response<IList<ShadowInventoryTenant>> GetShadowInventoryTenants(GetShadowInventoryTenantsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<ShadowInventoryTenant>>>(request, "inventory", "shadowInventory", "getShadowInventoryTenants");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///  Async Method  ImportShadowProduct
        /// </summary>
        public Task<Response<ImportShadowProductResult>> ImportShadowProductAsync(ImportShadowProductCommand command)
        {
            // The import decodes into its own ImportShadowProductResult. Changing that type here
            // without changing it in the blocking ImportShadowProduct below would make the two
            // variants read the same reply differently.
            var postAsync = _httpSender.PostAsync<Response<ImportShadowProductResult>>(command, "inventory", "shadowInventory", "importShadowProduct");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method ImportShadowProduct
        /// </summary>
        public Response<ImportShadowProductResult> ImportShadowProduct(ImportShadowProductCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ImportShadowProductResult>>(command, "inventory", "shadowInventory", "importShadowProduct");
            }
            catch (Exception ex)
            {
                // For example, if Post throws during importShadowProduct, the warning log records
                // ex.ToString() and the caller of ImportShadowProduct receives that same
                // exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
