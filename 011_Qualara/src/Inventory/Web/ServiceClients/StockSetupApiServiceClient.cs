/*
 * Forwards stock setup queries and commands to a remote service through the injected HTTP sender.
 * These cover metadata records and their definition scopes, the mapping between organizational
 * units and stock organizational units, the stock setup and its edit model, and setup overrides
 * with their defined levels. Each operation has a task-returning and a blocking method, and both
 * post the same request or command with "inventory", "stockSetup" and an operation name. The
 * blocking methods log any exception as a warning and rethrow it unchanged, while the Async
 * methods hand back the sender's task without catching anything. The class declares no fields of
 * its own, so it keeps no state between calls beyond what the base client holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// One object serves both the async and the blocking interface, so the two methods of each
    /// operation share this instance's configuration, log and sender.
    /// </summary>
    internal class StockSetupApiServiceClient : WebClient<IStockSetupApiServiceAsyncClient>,
        IStockSetupApiServiceAsyncClient, IStockSetupApiServiceClient
    {
        /// <summary>
        /// Hands the configuration, typed log and sender straight to the WebClient base; this class
        /// adds no construction logic of its own.
        /// </summary>
        public StockSetupApiServiceClient(WebClientConfiguration config, ILog<StockSetupApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Satisfies the generic base's service property with this instance, since the class itself
        /// implements the async interface the base is typed with.
        /// </summary>
        public override IStockSetupApiServiceAsyncClient Service => this;

        /// <summary>
        /// Like every Async method here, returns the task from PostAsync unawaited, so nothing is
        /// caught or logged in this class. Errors surface when the caller awaits, or immediately if
        /// PostAsync throws before returning a task.
        /// </summary>
        public Task<Response<GetResult<StockMetadataRecord>>> GetCurrentMetadataRecordAsync(GetCurrentMetadataRecordRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<StockMetadataRecord>>>(request, "inventory", "stockSetup", "getCurrentMetadataRecord");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<StockMetadataRecord>> GetCurrentMetadataRecord(GetCurrentMetadataRecordRequest request)
        {
            // Every blocking method follows this shape: it logs the exception's full ToString text
            // (type, message and stack trace) at Warn level, then rethrows with a bare throw so
            // callers see the original exception and stack trace.
            try
            {
                return _httpSender.Post<Response<GetResult<StockMetadataRecord>>>(request, "inventory", "stockSetup", "getCurrentMetadataRecord");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result is a GetResult wrapping a List&lt;int&gt; inside the Response. That is one
        /// wrapper deeper than the scope-list and mapping queries, which put an IList directly in
        /// the Response.
        /// </summary>
        public Task<Response<GetResult<List<int>>>> GetOrganizationalUnitIdsByStockOrganizationalUnitAsync(GetOrganizationalUnitIdsByStockOrganizationalUnitRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<List<int>>>>(request, "inventory", "stockSetup", "getOrganizationalUnitIdsByStockOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<List<int>>> GetOrganizationalUnitIdsByStockOrganizationalUnit(GetOrganizationalUnitIdsByStockOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<List<int>>>>(request, "inventory", "stockSetup", "getOrganizationalUnitIdsByStockOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The single-scope and plural-scope lookups go to separate operation names,
        /// getStockMetadataRecordDefinitionScope and getStockMetadataRecordDefinitionScopes. They
        /// differ only in whether the Response holds one StockMetadataRecordDefinitionScope or an
        /// IList of them.
        /// </summary>
        public Task<Response<StockMetadataRecordDefinitionScope>> GetStockMetadataRecordDefinitionScopeAsync(GetStockMetadataRecordDefinitionScopeRequest request)
        {
            var task = _httpSender.PostAsync<Response<StockMetadataRecordDefinitionScope>>(request, "inventory", "stockSetup", "getStockMetadataRecordDefinitionScope");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<StockMetadataRecordDefinitionScope> GetStockMetadataRecordDefinitionScope(GetStockMetadataRecordDefinitionScopeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<StockMetadataRecordDefinitionScope>>(request, "inventory", "stockSetup", "getStockMetadataRecordDefinitionScope");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<StockMetadataRecordDefinitionScope>>> GetStockMetadataRecordDefinitionScopesAsync(GetStockMetadataRecordDefinitionScopesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<StockMetadataRecordDefinitionScope>>>(request, "inventory", "stockSetup", "getStockMetadataRecordDefinitionScopes");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<StockMetadataRecordDefinitionScope>> GetStockMetadataRecordDefinitionScopes(GetStockMetadataRecordDefinitionScopesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<StockMetadataRecordDefinitionScope>>>(request, "inventory", "stockSetup", "getStockMetadataRecordDefinitionScopes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a single int wrapped in GetResult. For many ids at once, the
        /// ByOrganizationalUnitIds pair below takes one request and yields keyed pairs in a single
        /// call.
        /// </summary>
        public Task<Response<GetResult<int>>> GetStockOrganizationalUnitIdAsync(GetStockOrganizationalUnitIdRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<int>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnitId");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<int>> GetStockOrganizationalUnitId(GetStockOrganizationalUnitIdRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<int>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnitId");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other operations, this one is typed as ResponseList&lt;KeyedResult&lt;int,
        /// int&gt;&gt; rather than Response&lt;...&gt;. Callers therefore read the results through
        /// that list wrapper, where each entry is a KeyedResult pairing two ints.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, int>>> GetStockOrganizationalUnitIdsByOrganizationalUnitIdsAsync(GetStockOrganizationalUnitIdsByOrganizationalUnitIdsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, int>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnitIdsByOrganizationalUnitIds");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, int>> GetStockOrganizationalUnitIdsByOrganizationalUnitIds(GetStockOrganizationalUnitIdsByOrganizationalUnitIdsRequest request)
        {
            try
            {
                // Posts to the same operation name as the Async variant above. The strings of each
                // pair must stay identical, or the two methods would reach different operations.
                return _httpSender.Post<ResponseList<KeyedResult<int, int>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnitIdsByOrganizationalUnitIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a List&lt;OrganizationalUnit&gt; directly in the Response, with no GetResult
        /// layer. The mapping query next to it instead returns an IList of
        /// StockOrganizationalUnitMappingEntry.
        /// </summary>
        public Task<Response<List<OrganizationalUnit>>> GetStockOrganizationalUnitsAsync(GetStockOrganizationalUnitsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<OrganizationalUnit>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnits");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<List<OrganizationalUnit>> GetStockOrganizationalUnits(GetStockOrganizationalUnitsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<OrganizationalUnit>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnits");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<StockOrganizationalUnitMappingEntry>>> GetStockOrganizationalUnitsMappingAsync(GetStockOrganizationalUnitsMappingRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<StockOrganizationalUnitMappingEntry>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnitsMapping");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<StockOrganizationalUnitMappingEntry>> GetStockOrganizationalUnitsMapping(GetStockOrganizationalUnitsMappingRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<StockOrganizationalUnitMappingEntry>>>(request, "inventory", "stockSetup", "getStockOrganizationalUnitsMapping");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// getStockSetup and getStockSetupEditModel are separate operations with separate request
        /// types, returning StockSetup and StockSetupEditModel respectively.
        /// </summary>
        public Task<Response<StockSetup>> GetStockSetupAsync(GetStockSetupRequest request)
        {
            var task = _httpSender.PostAsync<Response<StockSetup>>(request, "inventory", "stockSetup", "getStockSetup");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<StockSetup> GetStockSetup(GetStockSetupRequest request)
        {
            try
            {
                // If Post throws, the exception is logged and escapes, so a caller never receives
                // a default StockSetup in place of a failure.
                return _httpSender.Post<Response<StockSetup>>(request, "inventory", "stockSetup", "getStockSetup");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<StockSetupEditModel>> GetStockSetupEditModelAsync(GetStockSetupEditModelRequest request)
        {
            var task = _httpSender.PostAsync<Response<StockSetupEditModel>>(request, "inventory", "stockSetup", "getStockSetupEditModel");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<StockSetupEditModel> GetStockSetupEditModel(GetStockSetupEditModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<StockSetupEditModel>>(request, "inventory", "stockSetup", "getStockSetupEditModel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The override lookup wraps StockSetupOverrideInfo in GetResult, while the reset and
        /// update override commands below come back as Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<GetResult<StockSetupOverrideInfo>>> GetStockSetupOverrideAsync(GetStockSetupOverrideRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<StockSetupOverrideInfo>>>(request, "inventory", "stockSetup", "getStockSetupOverride");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<StockSetupOverrideInfo>> GetStockSetupOverride(GetStockSetupOverrideRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockSetupOverrideInfo>>>(request, "inventory", "stockSetup", "getStockSetupOverride");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// DefinedLevelsInfo is written with its full namespace path because
        /// Qualara.Core.Contract.Api.OrganizationalUnits is not among this file's usings. The
        /// global prefix makes the name lookup start at the root namespace.
        /// </summary>
        public Task<Response<global::Qualara.Core.Contract.Api.OrganizationalUnits.DefinedLevelsInfo>> GetStockSetupOverridesDefinedLevelsAsync(GetStockSetupOverridesDefinedLevelsRequest request)
        {
            var task = _httpSender.PostAsync<Response<global::Qualara.Core.Contract.Api.OrganizationalUnits.DefinedLevelsInfo>>(request, "inventory", "stockSetup", "getStockSetupOverridesDefinedLevels");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<global::Qualara.Core.Contract.Api.OrganizationalUnits.DefinedLevelsInfo> GetStockSetupOverridesDefinedLevels(GetStockSetupOverridesDefinedLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<global::Qualara.Core.Contract.Api.OrganizationalUnits.DefinedLevelsInfo>>(request, "inventory", "stockSetup", "getStockSetupOverridesDefinedLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Both the reset and update override commands are typed as Response&lt;Unit&gt;, so they
        /// return no payload type beyond Unit.
        /// </summary>
        public Task<Response<Unit>> ResetStockSetupOverrideAsync(ResetStockSetupOverrideCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockSetup", "resetStockSetupOverride");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> ResetStockSetupOverride(ResetStockSetupOverrideCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockSetup", "resetStockSetupOverride");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the override commands, updating the setup itself returns an
        /// UpdateStockSetupResult inside the Response, posted to updateStockSetup rather than
        /// updateStockSetupOverride.
        /// </summary>
        public Task<Response<UpdateStockSetupResult>> UpdateStockSetupAsync(UpdateStockSetupCommand command)
        {
            var task = _httpSender.PostAsync<Response<UpdateStockSetupResult>>(command, "inventory", "stockSetup", "updateStockSetup");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<UpdateStockSetupResult> UpdateStockSetup(UpdateStockSetupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateStockSetupResult>>(command, "inventory", "stockSetup", "updateStockSetup");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateStockSetupOverrideAsync(UpdateStockSetupOverrideCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockSetup", "updateStockSetupOverride");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateStockSetupOverride(UpdateStockSetupOverrideCommand command)
        {
            try
            {
                // Posts the same command object as its Async counterpart. An exception here is
                // logged once and then rethrown, so a caller that also logs will record it a
                // second time.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockSetup", "updateStockSetupOverride");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
