/*
 * Wraps the inventory service's attachment commands and queries behind paired async and blocking
 * methods. Each method posts its request or command to _httpSender under "inventory" and
 * "inventoryAttachment", plus an action name matching the method name in camel case. The generic
 * argument names the Response payload the sender is asked to return. The blocking methods log any
 * exception at warning level and rethrow it; the async ones neither catch nor log. Commands that
 * change data travel the same way as queries, by POST.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Service returns this same instance, so code written against the base class's Service
    /// property reaches these methods directly.
    /// </summary>
    internal class InventoryAttachmentApiServiceClient :
       Qualara.Core.Contract.WebClient.WebClient<IInventoryAttachmentApiServiceAsyncClient>, IInventoryAttachmentApiServiceAsyncClient, IInventoryAttachmentApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base class. This class declares no fields of
        /// its own, so an instance holds no per-call state.
        /// </summary>
        public InventoryAttachmentApiServiceClient(WebClientConfiguration config, ILog<InventoryAttachmentApiServiceClient> log, IHttpSender httpSender)
              : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Used for the async pattern
        /// </summary>
        public override IInventoryAttachmentApiServiceAsyncClient Service { get { return this; } }


    #region SyncRegion 

        /// <summary>
        /// The create call yields a Response&lt;int&gt;. This method adds nothing to it and does
        /// not check the command before sending it.
        /// </summary>
        public async Task<Response<int>> CreateInventoryAttachmentAsync(CreateInventoryAttachmentCommand command)
    {

        // ConfigureAwait(false) means the continuation does not need the caller's synchronization
        // context. The awaited value is returned without inspection.
        var result = await _httpSender.PostAsync<Response<int>>(command, "inventory", "inventoryAttachment", "createInventoryAttachment").ConfigureAwait(false);

        return result;
    }

    public Response<int> CreateInventoryAttachment(CreateInventoryAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "inventory", "inventoryAttachment", "createInventoryAttachment");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        /// <summary>
        /// Deletion is sent as a POST like every other call here, not as a separate verb. The
        /// outcome comes back as a DeleteResultCode inside the Response.
        /// </summary>
        public async Task<Response<DeleteResultCode>> DeleteInventoryAttachmentAsync(DeleteInventoryAttachmentCommand command)
    {

        var result = await _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "inventoryAttachment", "deleteInventoryAttachment").ConfigureAwait(false);

        return result;
    }

    public Response<DeleteResultCode> DeleteInventoryAttachment(DeleteInventoryAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "inventoryAttachment", "deleteInventoryAttachment");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        /// <summary>
        /// The single get wraps its payload in GetResult&lt;InventoryAttachment&gt;, while the
        /// paged get below returns an InventoryAttachmentPagedResult instead.
        /// </summary>
        public async Task<Response<GetResult<InventoryAttachment>>> GetInventoryAttachmentAsync(GetInventoryAttachmentRequest request)
    {

        var result = await _httpSender.PostAsync<Response<GetResult<InventoryAttachment>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachment").ConfigureAwait(false);

        return result;
    }

    public Response<GetResult<InventoryAttachment>> GetInventoryAttachment(GetInventoryAttachmentRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<InventoryAttachment>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachment");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        public async Task<Response<InventoryAttachmentPagedResult>> GetInventoryAttachmentPageAsync(GetInventoryAttachmentPageRequest request)
    {

        var result = await _httpSender.PostAsync<Response<InventoryAttachmentPagedResult>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentPage").ConfigureAwait(false);

        return result;
    }

    public Response<InventoryAttachmentPagedResult> GetInventoryAttachmentPage(GetInventoryAttachmentPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<InventoryAttachmentPagedResult>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        /// <summary>
        /// Declared as IReadOnlyList, unlike the IList returned by the product-instance and target
        /// lookups, so callers cannot add to this list through the declared type.
        /// </summary>
        public async Task<Response<IReadOnlyList<InventoryAttachment>>> GetInventoryAttachmentsByProductAsync(GetInventoryAttachmentsByProductRequest request)
    {

        var result = await _httpSender.PostAsync<Response<IReadOnlyList<InventoryAttachment>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentsByProduct").ConfigureAwait(false);

        return result;
    }

    public Response<IReadOnlyList<InventoryAttachment>> GetInventoryAttachmentsByProduct(GetInventoryAttachmentsByProductRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IReadOnlyList<InventoryAttachment>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentsByProduct");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        public async Task<Response<IList<InventoryAttachment>>> GetInventoryAttachmentsByProductInstanceAsync(GetInventoryAttachmentsByProductInstanceRequest request)
    {

        var result = await _httpSender.PostAsync<Response<IList<InventoryAttachment>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentsByProductInstance").ConfigureAwait(false);

        return result;
    }

    public Response<IList<InventoryAttachment>> GetInventoryAttachmentsByProductInstance(GetInventoryAttachmentsByProductInstanceRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<InventoryAttachment>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentsByProductInstance");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        /// <summary>
        /// The response holds a list of KeyedResult entries, each pairing an int key with its own
        /// list of attachments.
        /// </summary>
        public async Task<Response<IList<KeyedResult<int, IList<InventoryAttachment>>>>> GetInventoryAttachmentsByTargetAsync(GetInventoryAttachmentsByTargetRequest request)
    {

        var result = await _httpSender.PostAsync<Response<IList<KeyedResult<int, IList<InventoryAttachment>>>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentsByTarget").ConfigureAwait(false);

        return result;
    }

    public Response<IList<KeyedResult<int, IList<InventoryAttachment>>>> GetInventoryAttachmentsByTarget(GetInventoryAttachmentsByTargetRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<int, IList<InventoryAttachment>>>>>(request, "inventory", "inventoryAttachment", "getInventoryAttachmentsByTarget");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }

    }

        /// <summary>
        /// Update returns Response&lt;Unit&gt; rather than a typed payload, and the async form
        /// passes it back untouched.
        /// </summary>
        public async Task<Response<Unit>> UpdateInventoryAttachmentAsync(UpdateInventoryAttachmentCommand command)
    {

        var result = await _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryAttachment", "updateInventoryAttachment").ConfigureAwait(false);

        return result;
    }

    public Response<Unit> UpdateInventoryAttachment(UpdateInventoryAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryAttachment", "updateInventoryAttachment");
        }
        catch (Exception ex)
        {
            // Same log-then-rethrow pattern as every blocking method in this class: the warning is
            // written first, then the original exception propagates.
            _log.Warn(ex.ToString());
            throw;
        }

    }

    #endregion

    }
}
