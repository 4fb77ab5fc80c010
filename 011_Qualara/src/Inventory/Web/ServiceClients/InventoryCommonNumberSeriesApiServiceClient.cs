/*
 * Exposes the inventory service's number-series operations as typed client calls. Each operation
 * is a pair sharing one route: "inventory", "inventoryCommonNumberSeries" and the operation name,
 * all sent as POST through the sender inherited from WebClient. The async member of each pair
 * returns the sender's task directly. The blocking member makes the same call, logs any exception
 * as a warning and rethrows it. The class keeps no state beyond what the base class holds.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The class is its own async client, which is why the base type takes the async interface as
    /// its type argument and Service returns this.
    /// </summary>
    internal class InventoryCommonNumberSeriesApiServiceClient : WebClient<IInventoryCommonNumberSeriesApiServiceAsyncClient>, IInventoryCommonNumberSeriesApiServiceAsyncClient, IInventoryCommonNumberSeriesApiServiceClient
    {
        /// <summary>
        /// Dependencies pass straight to the base class, whose _log and _httpSender fields the
        /// methods below use.
        /// </summary>
        public InventoryCommonNumberSeriesApiServiceClient(WebClientConfiguration config, ILog<InventoryCommonNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IInventoryCommonNumberSeriesApiServiceAsyncClient Service => this;

        /// <summary>
        /// Commands and reads go through the same POST call. Only the payload type and the result
        /// type given to the sender differ.
        /// </summary>
        public Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "inventory", "inventoryCommonNumberSeries", "createNumberSeries");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The try/catch adds logging only. The exception is rethrown unchanged with throw, so
        /// callers get exactly what the sender raised, with its stack trace kept.
        /// </summary>
        public Response<int> CreateNumberSeries(CreateNumberSeriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "inventory", "inventoryCommonNumberSeries", "createNumberSeries");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the type, message, inner exceptions and stack trace into a
                // single warning entry.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The models arrive as one List inside the response wrapper. This class does no paging or
        /// filtering of its own.
        /// </summary>
        public Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request)
        {
            var response = _httpSender.PostAsync<Response<List<NumberSeriesModel>>>(request, "inventory", "inventoryCommonNumberSeries", "getAllNumberSeriesModels");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<NumberSeriesModel>>>(request, "inventory", "inventoryCommonNumberSeries", "getAllNumberSeriesModels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each call is a separate POST and nothing is cached here. Retrying after a failure
        /// therefore sends the request again rather than reusing an earlier result.
        /// </summary>
        public Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request)
        {
            var response = _httpSender.PostAsync<Response<int>>(request, "inventory", "inventoryCommonNumberSeries", "getNextNumberSeriesValue");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "inventory", "inventoryCommonNumberSeries", "getNextNumberSeriesValue");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// DefinedLevelsInfo is produced by the sender from its generic type argument. This class
        /// does no mapping of the response itself.
        /// </summary>
        public Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request)
        {
            var response = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, "inventory", "inventoryCommonNumberSeries", "getNumberSeriesDefinedLevels");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DefinedLevelsInfo>>(request, "inventory", "inventoryCommonNumberSeries", "getNumberSeriesDefinedLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The nested generic type is the sender's deserialization target, so it has to match what
        /// the server returns. The async and blocking forms name the same type.
        /// </summary>
        public Task<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>>(request, "inventory", "inventoryCommonNumberSeries", "getNumberSeriesEntitiesByOrganizationalUnit");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>>(request, "inventory", "inventoryCommonNumberSeries", "getNumberSeriesEntitiesByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// State-changing commands return Response&lt;Unit&gt;, a wrapper with no data value of its
        /// own, so the result reports only the outcome.
        /// </summary>
        public Task<Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "propagateNumberSeriesToChildLevels");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "propagateNumberSeriesToChildLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The async form is not awaited here. Any exception from the sender's task surfaces only
        /// where the caller awaits it, and this class logs nothing for it.
        /// </summary>
        public Task<Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "resetNumberSeriesDefinedOnCurrentLevel");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "resetNumberSeriesDefinedOnCurrentLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update follows the same pattern as create, but its result carries no value; any
        /// identifier has to travel inside the command.
        /// </summary>
        public Task<Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "updateNumberSeries");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "updateNumberSeries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The command object is passed through as is. This class adds no level or
        /// organizational-unit data of its own.
        /// </summary>
        public Task<Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "useNumberSeriesFromBaseLevel");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command)
        {
            try
            {
                // This call shares its route strings with the async twin above. Renaming the
                // operation means changing both literals, or the two forms will call different
                // endpoints.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "inventoryCommonNumberSeries", "useNumberSeriesFromBaseLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
