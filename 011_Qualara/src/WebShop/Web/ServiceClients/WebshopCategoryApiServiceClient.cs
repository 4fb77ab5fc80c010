/*
 * Gives callers typed access to remote webshop category operations: changing display order,
 * creating, deleting, updating, and reading root categories or the child categories named by a
 * request. Every operation is a pair that posts its payload under "webShop" and "webshopCategory"
 * plus an operation name through the inherited IHttpSender. The Async member returns the sender's
 * task as is; the blocking member logs any exception as a warning and rethrows it. The class holds
 * no state; configuration, sender and logger live in the WebClient base.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the sync category interfaces on one instance, and Service
    /// below exposes that same instance to the base class.
    /// </summary>
    internal class WebshopCategoryApiServiceClient : WebClient<IWebshopCategoryApiServiceAsyncClient>, IWebshopCategoryApiServiceAsyncClient, IWebshopCategoryApiServiceClient
    {
        #region Constructors

        /// <summary>
        /// Forwards everything to WebClient, which supplies _httpSender and _log to the methods
        /// below.
        /// </summary>
        public WebshopCategoryApiServiceClient(Core.Contract.WebClient.WebClientConfiguration config, ILog<WebshopCategoryApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// The reordering itself happens remotely; the command alone says what moves, and Unit
        /// means nothing comes back but the response envelope.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> ChangeCategoryDisplayOrderAsync(ChangeCategoryDisplayOrderCommand command)
        {
            // Keep "changeCategoryDisplayOrder" in step with the blocking twin below, or the two
            // variants would address different operations.
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopCategory", "changeCategoryDisplayOrder");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Same call made synchronously; the caller's thread waits for the reply.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> ChangeCategoryDisplayOrder(ChangeCategoryDisplayOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopCategory", "changeCategoryDisplayOrder");
            }
            catch (Exception ex)
            {
                // Warning-level log of the full exception text, including stack trace and inner
                // exceptions.
                _log.Warn(ex.ToString());
                // Rethrows the original exception, so the caller still has to handle it after it
                // is logged.
                throw;
            }
        }

        /// <summary>
        /// The async path does not log failures; they surface only to whoever awaits the task.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<int>> CreateWebshopCategoryAsync(CreateWebshopCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<int>>(command, "webShop", "webshopCategory", "createWebshopCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Response&lt;int&gt; is whatever integer the remote operation puts into the response
        /// envelope.
        /// </summary>
        public Core.Contract.Api.Response.Response<int> CreateWebshopCategory(CreateWebshopCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<int>>(command, "webShop", "webshopCategory", "createWebshopCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletion is requested by command; any rule about what may be deleted is enforced
        /// remotely, not here.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> DeleteWebshopCategoryAsync(DeleteWebshopCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopCategory", "deleteWebshopCategory");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> DeleteWebshopCategory(DeleteWebshopCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopCategory", "deleteWebshopCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Root and child reads return the same shape, IList&lt;WebshopCategory&gt;, and differ
        /// only in request type and operation name.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<WebshopCategory>>> GetChildWebshopCategoriesAsync(GetChildWebshopCategoriesRequest request)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<WebshopCategory>>>(request, "webShop", "webshopCategory", "getChildWebshopCategories");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<IList<WebshopCategory>> GetChildWebshopCategories(GetChildWebshopCategoriesRequest request)
        {
            try
            {
                // The request object is sent as is; this class does no checks on its content.
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<WebshopCategory>>>(request, "webShop", "webshopCategory", "getChildWebshopCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Route segment "getRootWebshopCategories" selects the root listing rather than the child
        /// listing.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<WebshopCategory>>> GetRootWebshopCategoriesAsync(GetRootWebshopCategoriesRequest request)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<WebshopCategory>>>(request, "webShop", "webshopCategory", "getRootWebshopCategories");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<IList<WebshopCategory>> GetRootWebshopCategories(GetRootWebshopCategoriesRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<WebshopCategory>>>(request, "webShop", "webshopCategory", "getRootWebshopCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update uses the same Unit response as delete and reorder.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> UpdateWebshopCategoryAsync(UpdateWebshopCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopCategory", "updateWebshopCategory");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> UpdateWebshopCategory(UpdateWebshopCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopCategory", "updateWebshopCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns this so the base class reaches the async methods of this very object.
        /// </summary>
        public override IWebshopCategoryApiServiceAsyncClient Service { get { return this; } }

        #endregion Public methods
    }
}
