/*
 * Exposes the number-series operations of the accounting area as remote calls, each as an async
 * and a sync method that post the given command or request through the inherited _httpSender and
 * return its typed response. Every endpoint is named by a three-string array: "accounting", the
 * service segment "accountingCommonNumberSeries", and the method name without its Async suffix and
 * with its first letter lowercased. The two variants differ only in failure handling: the sync
 * methods log any exception as a warning and rethrow it, while the async methods return the
 * sender's task without logging. The class declares no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One instance implements both the async and the sync client interface, and the base WebClient
    /// is closed over the async interface, which pairs with the Service override below.
    /// </summary>
    internal class AccountingCommonNumberSeriesApiServiceClient : WebClient<IAccountingCommonNumberSeriesApiServiceAsyncClient>, IAccountingCommonNumberSeriesApiServiceAsyncClient, IAccountingCommonNumberSeriesApiServiceClient
    {
        /// <summary>
        /// Adds nothing of its own; config, log and sender go straight to the base, which supplies
        /// the _log and _httpSender members every method uses, and the logger's type argument is
        /// this class.
        /// </summary>
        public AccountingCommonNumberSeriesApiServiceClient(WebClientConfiguration config, ILog<AccountingCommonNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        { }

        /// <summary>
        /// Returns this same instance, so code that reaches the async interface through Service
        /// calls the methods declared here rather than a separate object.
        /// </summary>
        public override IAccountingCommonNumberSeriesApiServiceAsyncClient Service => this;

        /// <summary>
        /// Async variant with no try/catch, so a failed post reaches the caller through the
        /// returned task, or as a direct throw from PostAsync, without the warning log the sync
        /// twin writes; its segment "createNumberSeries" is CreateNumberSeriesAsync with Async
        /// dropped and the C lowered.
        /// </summary>
        public Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command)
        { var result = _httpSender.PostAsync<Response<int>>(command, new[] { "accounting", "accountingCommonNumberSeries", "createNumberSeries" }); result.ConfigureAwait(false); return result; }
        /// <summary>
        /// Sync variant: the warning gets ex.ToString(), which holds both message and stack trace,
        /// and the bare throw rethrows the same exception with its original stack, so callers still
        /// see the failure; every sync method below repeats this.
        /// </summary>
        public Response<int> CreateNumberSeries(CreateNumberSeriesCommand command)
        { try { return _httpSender.Post<Response<int>>(command, new[] { "accounting", "accountingCommonNumberSeries", "createNumberSeries" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Reads go out as POST too: the request object is the body, and the result comes back as a
        /// Response wrapping a List of NumberSeriesModel.
        /// </summary>
        public Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request)
        { var result = _httpSender.PostAsync<Response<List<NumberSeriesModel>>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getAllNumberSeriesModels" }); result.ConfigureAwait(false); return result; }
        public Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request)
        { try { return _httpSender.Post<Response<List<NumberSeriesModel>>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getAllNumberSeriesModels" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Both variants share the type Response&lt;int&gt; and the literal
        /// "getNextNumberSeriesValue"; nothing ties the pair together but these repeated values, so
        /// a renamed endpoint or changed result must be edited in both.
        /// </summary>
        public Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request)
        { var result = _httpSender.PostAsync<Response<int>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getNextNumberSeriesValue" }); result.ConfigureAwait(false); return result; }
        public Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request)
        { try { return _httpSender.Post<Response<int>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getNextNumberSeriesValue" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        public Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request)
        { var result = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getNumberSeriesDefinedLevels" }); result.ConfigureAwait(false); return result; }
        public Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request)
        { try { return _httpSender.Post<Response<DefinedLevelsInfo>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getNumberSeriesDefinedLevels" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// The type argument given to PostAsync is also the declared return type, so the nested
        /// GetResult of ListInheritanceRecordModel of NumberSeriesEntity must change in both places
        /// at once.
        /// </summary>
        public Task<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
        { var result = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getNumberSeriesEntitiesByOrganizationalUnit" }); result.ConfigureAwait(false); return result; }
        public Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
        { try { return _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>>(request, new[] { "accounting", "accountingCommonNumberSeries", "getNumberSeriesEntitiesByOrganizationalUnit" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Operations without a data result return Response&lt;Unit&gt;; each of the four commands
        /// from here to the end uses it.
        /// </summary>
        public Task<Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "propagateNumberSeriesToChildLevels" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "propagateNumberSeriesToChildLevels" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        public Task<Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "resetNumberSeriesDefinedOnCurrentLevel" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "resetNumberSeriesDefinedOnCurrentLevel" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        public Task<Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "updateNumberSeries" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "updateNumberSeries" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Last pair; its segment "useNumberSeriesFromBaseLevel" follows the same naming rule as
        /// every other operation here.
        /// </summary>
        public Task<Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "useNumberSeriesFromBaseLevel" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "accountingCommonNumberSeries", "useNumberSeriesFromBaseLevel" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
    }
}
