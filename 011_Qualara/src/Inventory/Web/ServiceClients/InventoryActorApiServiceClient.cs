/*
 * Exposes the inventory service's actor operations as paired async and blocking methods. Each
 * method hands its request object and three route segments ("inventory", "inventoryActor" and the
 * action name) to the shared _httpSender. The async variants return whatever PostAsync yields and
 * let exceptions pass through. The blocking variants log any exception as a warning before
 * rethrowing it. The class keeps no state beyond the configuration, log and sender passed to the
 * base class.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Actors.Web.ServiceClients;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Implements the async and the blocking interface on one instance, and Service returns this
    /// same object, so code using the base class's Service property reaches these methods directly.
    /// </summary>
    internal class InventoryActorApiServiceClient :
       Qualara.Core.Contract.WebClient.WebClient<IInventoryActorApiServiceAsyncClient>, IInventoryActorApiServiceAsyncClient, IInventoryActorApiServiceClient
    {
        public InventoryActorApiServiceClient(WebClientConfiguration config, ILog<InventoryActorApiServiceClient> log, IHttpSender httpSender)
              : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Used for the async pattern
        /// </summary>
        public override IInventoryActorApiServiceAsyncClient Service { get { return this; } }


    #region SyncRegion 

        public async Task<Response<IList<Actor>>> GetActorsAsync(GetInventoryActorsRequest request)
    {

        // ConfigureAwait(false) lets the continuation run without the caller's synchronization
        // context. The result is returned as received, with no null check or logging.
        var result = await _httpSender.PostAsync<Response<IList<Actor>>>(request, "inventory", "inventoryActor", "getActors").ConfigureAwait(false);

        return result;
    }

    public Response<IList<Actor>> GetActors(GetInventoryActorsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<Actor>>>(request, "inventory", "inventoryActor", "getActors");
        }
        catch (Exception ex)
        {
            // ex.ToString() records type, message and stack trace. The bare throw then rethrows
            // the original exception with its stack intact, so callers see the same failure as
            // they would without the catch.
            _log.Warn(ex.ToString());
            throw;
        }

    }

    public async Task<Response<GetActorsPageResult>> GetActorsPageAsync(GetInventoryActorsPageRequest request)
    {

        var result = await _httpSender.PostAsync<Response<GetActorsPageResult>>(request, "inventory", "inventoryActor", "getActorsPage").ConfigureAwait(false);

        return result;
    }

    public Response<GetActorsPageResult> GetActorsPage(GetInventoryActorsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetActorsPageResult>>(request, "inventory", "inventoryActor", "getActorsPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        /// <summary>
        /// Unlike the list and page calls above, this one expects a list of KeyedResult entries
        /// pairing an int key with an EntityDescriptor. The entries are passed on unchanged.
        /// </summary>
        public async Task<Response<IList<KeyedResult<int, EntityDescriptor>>>> GetActorTextsAsync(GetInventoryActorTextsRequest request)
    {

        var result = await _httpSender.PostAsync<Response<IList<KeyedResult<int, EntityDescriptor>>>>(request, "inventory", "inventoryActor", "getActorTexts").ConfigureAwait(false);

        return result;
    }

    public Response<IList<KeyedResult<int, EntityDescriptor>>> GetActorTexts(GetInventoryActorTextsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<int, EntityDescriptor>>>>(request, "inventory", "inventoryActor", "getActorTexts");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

    #endregion

    }
}
