/*
 * Creates, reads, lists, checks, updates and deletes inventory document types through the
 * inventory service. Each operation is posted to "inventory", "inventoryDocumentType" and its own
 * operation name. Each Async method returns the IHttpSender task directly and logs nothing. Each
 * blocking twin calls Post with identical arguments, writes any thrown exception to the log as a
 * warning, and rethrows it unchanged. Results come back in the shared Response envelope, except
 * the list query, which uses ResponseList. Commands and requests are both sent as POST bodies.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Implements the async and the blocking interface on one object. The generic base is given the
    /// async one.
    /// </summary>
    internal class InventoryDocumentTypeApiServiceClient : WebClient<IInventoryDocumentTypeApiServiceAsyncClient>, IInventoryDocumentTypeApiServiceAsyncClient,
        IInventoryDocumentTypeApiServiceClient
    {
        public InventoryDocumentTypeApiServiceClient(WebClientConfiguration config, ILog<InventoryDocumentTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {}

        /// <summary>
        /// Service returns this, so the base's async contract is served by the methods below.
        /// </summary>
        public override IInventoryDocumentTypeApiServiceAsyncClient Service => this;

          /// <summary>
          /// Create answers with an int inside Response. Nothing here reads or checks that value.
          /// </summary>
          public Task<Response<int>> CreateInventoryDocumentTypeAsync(CreateInventoryDocumentTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "inventory", "inventoryDocumentType", "createInventoryDocumentType");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Only exceptions thrown by Post are logged. A Response that reports failure returns
        /// normally to the caller.
        /// </summary>
        public Response<int> CreateInventoryDocumentType(CreateInventoryDocumentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "inventoryDocumentType", "createInventoryDocumentType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Delete reports its outcome as a DeleteResultCode, the same result type the eBike Connect
        /// delete uses.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteInventoryDocumentTypeAsync(DeleteInventoryDocumentTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "inventoryDocumentType", "deleteInventoryDocumentType");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteInventoryDocumentType(DeleteInventoryDocumentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "inventoryDocumentType", "deleteInventoryDocumentType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// A single lookup wrapped in GetResult, unlike the list query below, which has no
        /// GetResult layer.
        /// </summary>
        public Task<Response<GetResult<InventoryDocumentType>>> GetInventoryDocumentTypeAsync(GetInventoryDocumentTypeRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<InventoryDocumentType>>>(request, "inventory", "inventoryDocumentType", "getInventoryDocumentType");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<InventoryDocumentType>> GetInventoryDocumentType(GetInventoryDocumentTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<InventoryDocumentType>>>(request, "inventory", "inventoryDocumentType", "getInventoryDocumentType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// The list query returns ResponseList&lt;InventoryDocumentType&gt; rather than
        /// Response&lt;IList&lt;...&gt;&gt;. Callers read its items through ResponseList's own
        /// members.
        /// </summary>
        public Task<ResponseList<InventoryDocumentType>> GetInventoryDocumentTypesAsync(GetInventoryDocumentTypesRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<InventoryDocumentType>>(request, "inventory", "inventoryDocumentType", "getInventoryDocumentTypes");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<InventoryDocumentType> GetInventoryDocumentTypes(GetInventoryDocumentTypesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<InventoryDocumentType>>(request, "inventory", "inventoryDocumentType", "getInventoryDocumentTypes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Checks whether a system name is unique and answers with a bool in Response. Like every
        /// read here, it is still sent as POST.
        /// </summary>
        public Task<Response<bool>> IsInventoryDocumentTypeSystemNameUniqueAsync(IsInventoryDocumentTypeSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "inventory", "inventoryDocumentType", "isInventoryDocumentTypeSystemNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsInventoryDocumentTypeSystemNameUnique(IsInventoryDocumentTypeSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "inventoryDocumentType", "isInventoryDocumentTypeSystemNameUnique");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Update returns Response&lt;Unit&gt;, which carries no data, only the envelope's outcome.
        /// </summary>
        public Task<Response<Unit>> UpdateInventoryDocumentTypeAsync(UpdateInventoryDocumentTypeCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryDocumentType", "updateInventoryDocumentType");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateInventoryDocumentType(UpdateInventoryDocumentTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryDocumentType", "updateInventoryDocumentType");
            }
            catch (Exception e)
            {
                // The bare throw keeps the original exception and stack trace for the caller after
                // the warning is written.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
