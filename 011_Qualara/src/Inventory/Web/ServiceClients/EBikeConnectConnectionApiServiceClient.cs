/*
 * Sends each eBike Connect connection operation of the inventory service as a POST through the
 * shared IHttpSender. Each call carries a request or command object as the body and returns a
 * typed Response. Every operation comes as a pair. The Async form hands back the sender's task
 * directly. The blocking form calls Post, logs any thrown exception as a warning with its full
 * text, and rethrows it. Both forms of a pair pass the same three route strings, "inventory",
 * "eBikeConnectConnection" and the operation name. The class declares no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking client interfaces, so it serves
    /// callers of either. The generic argument names the async contract that the base WebClient
    /// works with.
    /// </summary>
    internal class EBikeConnectConnectionApiServiceClient : WebClient<IEBikeConnectConnectionApiServiceAsyncClient>, IEBikeConnectConnectionApiServiceAsyncClient,
        IEBikeConnectConnectionApiServiceClient
    {
        /// <summary>
        /// Hands config, log and sender to the base class unchanged. The _httpSender and _log used
        /// below are inherited, not declared here.
        /// </summary>
        public EBikeConnectConnectionApiServiceClient(WebClientConfiguration config, ILog<EBikeConnectConnectionApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {}

        /// <summary>
        /// Returns this same instance as the async contract the generic base asks for, rather than
        /// a separate object.
        /// </summary>
        public override IEBikeConnectConnectionApiServiceAsyncClient Service => this;

          /// <summary>
          /// The sender's task is returned without being awaited, and nothing is logged here. Any
          /// failure reaches the caller through the task or from PostAsync itself.
          /// </summary>
          public Task<Response<DeleteResultCode>> DeleteEBikeConnectConnectionAsync(DeleteEBikeConnectConnectionCommand command)
        {
            // Reads and writes alike go out as POST. The delete reports its outcome as a
            // DeleteResultCode wrapped in Response.
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "eBikeConnectConnection", "deleteEBikeConnectConnection");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the call above with identical arguments. The calling thread waits until
        /// Post returns or throws.
        /// </summary>
        public Response<DeleteResultCode> DeleteEBikeConnectConnection(DeleteEBikeConnectConnectionCommand command)
        {
            // Only exceptions thrown by Post are caught. A Response that carries an error arrives
            // as a normal return value and is passed through without being logged.
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "eBikeConnectConnection", "deleteEBikeConnectConnection");
            }
            catch (Exception e)
            {
                // e.ToString() puts the exception type, message, stack trace and any inner
                // exceptions into the warning, not just the message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers still see the failure after it is logged.
                throw;
            }
        }
        
        /// <summary>
        /// Same pass-through pattern as the delete pair. Here the payload is an IList&lt;int&gt;
        /// inside Response.
        /// </summary>
        public Task<Response<IList<int>>> GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsAsync(GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<int>>>(request, "inventory", "eBikeConnectConnection", "getAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnections");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<int>> GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnections(GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<int>>>(request, "inventory", "eBikeConnectConnection", "getAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnections");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The authentication info arrives as a typed object inside Response. This class neither
        /// reads nor caches it, so each call goes to the server again.
        /// </summary>
        public Task<Response<EBikeConnectAuthenticationInfo>> GetEBikeConnectAuthenticationInfoAsync(GetEBikeConnectAuthenticationInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<EBikeConnectAuthenticationInfo>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectAuthenticationInfo");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<EBikeConnectAuthenticationInfo> GetEBikeConnectAuthenticationInfo(GetEBikeConnectAuthenticationInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<EBikeConnectAuthenticationInfo>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectAuthenticationInfo");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// This lookup and the one by stock organizational unit below both return
        /// GetResult&lt;EBikeConnectConnection&gt;. They differ only in request type and operation
        /// name.
        /// </summary>
        public Task<Response<GetResult<EBikeConnectConnection>>> GetEBikeConnectConnectionAsync(GetEBikeConnectConnectionRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<EBikeConnectConnection>>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectConnection");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<EBikeConnectConnection>> GetEBikeConnectConnection(GetEBikeConnectConnectionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EBikeConnectConnection>>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectConnection");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        public Task<Response<GetResult<EBikeConnectConnection>>> GetEBikeConnectConnectionByStockOrganizationalUnitAsync(GetEBikeConnectConnectionByStockOrganizationalUnitRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<EBikeConnectConnection>>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectConnectionByStockOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<EBikeConnectConnection>> GetEBikeConnectConnectionByStockOrganizationalUnit(GetEBikeConnectConnectionByStockOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EBikeConnectConnection>>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectConnectionByStockOrganizationalUnit");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// One page per call. Paging values travel inside the request object, and the page comes
        /// back as EBikeConnectConnectionPagedResult.
        /// </summary>
        public Task<Response<EBikeConnectConnectionPagedResult>> GetEBikeConnectConnectionPageAsync(GetEBikeConnectConnectionPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<EBikeConnectConnectionPagedResult>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectConnectionPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<EBikeConnectConnectionPagedResult> GetEBikeConnectConnectionPage(GetEBikeConnectConnectionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<EBikeConnectConnectionPagedResult>>(request, "inventory", "eBikeConnectConnection", "getEBikeConnectConnectionPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Response&lt;Unit&gt; carries no data. Success or failure is read only from the Response
        /// envelope.
        /// </summary>
        public Task<Response<Unit>> MarkEBikeConnectConnectionRefreshTokenExpiredAsync(MarkEBikeConnectConnectionRefreshTokenExpiredCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "eBikeConnectConnection", "markEBikeConnectConnectionRefreshTokenExpired");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> MarkEBikeConnectConnectionRefreshTokenExpired(MarkEBikeConnectConnectionRefreshTokenExpiredCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "eBikeConnectConnection", "markEBikeConnectConnectionRefreshTokenExpired");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Update also returns Response&lt;Unit&gt;. The updated connection is not sent back, so a
        /// caller needing it must fetch it again.
        /// </summary>
        public Task<Response<Unit>> UpdateEBikeConnectConnectionAsync(UpdateEBikeConnectConnectionCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "eBikeConnectConnection", "updateEBikeConnectConnection");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateEBikeConnectConnection(UpdateEBikeConnectConnectionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "eBikeConnectConnection", "updateEBikeConnectConnection");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
