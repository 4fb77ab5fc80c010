/*
 * Sends the organizational-unit mirror synchronization command to the inventory service, either as
 * a task to await or as a blocking call. Both variants pass the same command and the same three
 * route strings to the HTTP sender inherited through the WebClient base, so they reach the same
 * server operation. The blocking variant logs any exception at warning level before rethrowing it.
 * The async variant returns the sender's task with no handling of its own.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class InventoryOrganizationalUnitMirrorsApiServiceClient : WebClient<IInventoryOrganizationalUnitMirrorsApiServiceAsyncClient>, IInventoryOrganizationalUnitMirrorsApiServiceAsyncClient, IInventoryOrganizationalUnitMirrorsApiServiceClient
    {
        #region Implementation of IInventoryOrganizationalUnitMirrorsApi

        public InventoryOrganizationalUnitMirrorsApiServiceClient(WebClientConfiguration config, ILog<InventoryOrganizationalUnitMirrorsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Async interface of WebClient
        /// </summary>
        public override IInventoryOrganizationalUnitMirrorsApiServiceAsyncClient Service => this;

        /// <summary>
        ///  Async Method  SynchronizeInventoryOrganizationalUnitMirrors
        /// </summary>
        public Task<Response<Unit>> SynchronizeInventoryOrganizationalUnitMirrorsAsync(SynchronizeInventoryOrganizationalUnitMirrorsCommand command)
        {
            var postAsync = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryOrganizationalUnitMirrors", "synchronizeInventoryOrganizationalUnitMirrors");
            postAsync.ConfigureAwait(false);
            return postAsync;
        }

        /// <summary>
        ///  Sync Method SynchronizeInventoryOrganizationalUnitMirrors
        /// </summary>
        public Response<Unit> SynchronizeInventoryOrganizationalUnitMirrors(SynchronizeInventoryOrganizationalUnitMirrorsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryOrganizationalUnitMirrors", "synchronizeInventoryOrganizationalUnitMirrors");
            }
            catch (Exception ex)
            {
                // ex.ToString() captures the exception type, message, inner exceptions and stack
                // trace. The bare throw then rethrows the same exception with its original stack
                // trace, so the caller sees the failure exactly as the sender raised it.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
