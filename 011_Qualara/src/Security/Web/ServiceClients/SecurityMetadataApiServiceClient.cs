/*
 * Fetches security metadata, namely entity types and permission types, from the security web API.
 * Each query has an async and a blocking method posting to "security", "securityMetadata" and an
 * operation name. Results come back as concrete List<T> inside Response, unlike the IList results
 * in the entity client. The blocking methods log exceptions as warnings and rethrow.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    internal class SecurityMetadataApiServiceClient :
        WebClient<ISecurityMetadataApiServiceAsyncClient>,
        ISecurityMetadataApiServiceAsyncClient,ISecurityMetadataApiServiceClient
    {
        public SecurityMetadataApiServiceClient(WebClientConfiguration config, ILog<SecurityMetadataApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns itself as the async service the base class exposes.
        /// </summary>
        public override ISecurityMetadataApiServiceAsyncClient Service => this;
        /// <summary>
        /// Posts a GetEntityTypesRequest and reads back List&lt;EntityType&gt;. The task is
        /// returned without awaiting and without error logging.
        /// </summary>
        public Task<Response<List<EntityType>>> GetEntityTypesAsync(GetEntityTypesRequest request)
        {
            var t = _httpSender.PostAsync<Response<List<EntityType>>>(request, "security", "securityMetadata", "getEntityTypes");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Warning text is e.ToString(), so the stack trace is logged too.
        /// </summary>
        public Response<List<EntityType>> GetEntityTypes(GetEntityTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<EntityType>>>(request, "security", "securityMetadata", "getEntityTypes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Same shape as the entity-type query, with the operation name "getPermissionTypes".
        /// </summary>
        public Task<Response<List<PermissionType>>> GetPermissionTypesAsync(GetPermissionTypesRequest request)
        {
            var t = _httpSender.PostAsync<Response<List<PermissionType>>>(request, "security", "securityMetadata", "getPermissionTypes");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Blocking form with the same log-and-rethrow handling.
        /// </summary>
        public Response<List<PermissionType>> GetPermissionTypes(GetPermissionTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<PermissionType>>>(request, "security", "securityMetadata", "getPermissionTypes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
