/*
 * Gives callers typed access to the remote webshop operations: create, delete, page listing, Woo
 * connection test and update. Each operation comes as a pair that posts the same payload with the
 * same three route strings through the IHttpSender inherited from WebClient. The Async member
 * hands back the sender's task, while the blocking member logs any exception as a warning and
 * rethrows it. Nothing is stored here; configuration, sender and logger stay in the base class.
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
    /// One object serves as both the async and the sync client, and Service returns this same
    /// instance, so both interfaces share one sender, logger and configuration.
    /// </summary>
    internal class WebshopApiServiceClient : WebClient<IWebshopApiServiceAsyncClient>, IWebshopApiServiceAsyncClient, IWebshopApiServiceClient
    {
        #region Constructors

        /// <summary>
        /// Only forwards its arguments; the _httpSender and _log used below are base-class members
        /// set from them.
        /// </summary>
        public WebshopApiServiceClient(Core.Contract.WebClient.WebClientConfiguration config, ILog<WebshopApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// No try/catch here, so a failed post reaches the caller only when the task is awaited,
        /// and it is never written to the log.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<int>> CreateWebshopAsync(CreateWebshopCommand command)
        {
            // The route strings must stay identical to those in CreateWebshop so both variants
            // reach the same remote operation.
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<int>>(command, "webShop", "webshop", "createWebshop");
            task.ConfigureAwait(false);
            // The task is returned rather than awaited, so this method adds no async state machine
            // of its own.
            return task;
        }

        /// <summary>
        /// Blocks inside _httpSender.Post until the reply arrives or the call throws.
        /// </summary>
        public Core.Contract.Api.Response.Response<int> CreateWebshop(CreateWebshopCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<int>>(command, "webShop", "webshop", "createWebshop");
            }
            catch (Exception ex)
            {
                // ToString includes the exception type, message, stack trace and any inner
                // exceptions, so the warning holds the whole failure.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace,
                // so logging does not swallow the failure.
                throw;
            }
        }

        /// <summary>
        /// Unit as the payload type means the response carries no data value of its own.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> DeleteWebshopAsync(DeleteWebshopCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshop", "deleteWebshop");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> DeleteWebshop(DeleteWebshopCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshop", "deleteWebshop");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The request is passed through untouched; this read goes out as a POST like every other
        /// call in the class.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<Webshop>>> GetWebshopPageAsync(GetWebshopPageRequest request)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<Webshop>>>(request, "webShop", "webshop", "getWebshopPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<IList<Webshop>> GetWebshopPage(GetWebshopPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<Webshop>>>(request, "webShop", "webshop", "getWebshopPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The connection test is run remotely; its outcome comes back as TestWooConnectionResult
        /// inside the response.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<TestWooConnectionResult>> TestWooConnectionAsync(TestWooConnectionCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<TestWooConnectionResult>>(command, "webShop", "webshop", "testWooConnection");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<TestWooConnectionResult> TestWooConnection(TestWooConnectionCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<TestWooConnectionResult>>(command, "webShop", "webshop", "testWooConnection");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> UpdateWebshopAsync(UpdateWebshopCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshop", "updateWebshop");
            task.ConfigureAwait(false);
            return task;
        }

        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> UpdateWebshop(UpdateWebshopCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshop", "updateWebshop");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Satisfies the abstract member of WebClient by returning this, so code reaching the async
        /// interface through Service calls the methods above on this object.
        /// </summary>
        public override IWebshopApiServiceAsyncClient Service { get { return this; } }

        #endregion Public methods
    }
}
