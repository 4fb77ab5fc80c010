/*
 * Client for the recalculate-stock-consumption endpoints. Each of its six operations comes as a
 * task-returning method and a blocking method, and both post the same request object to the same
 * pos / recalculateStockConsumption / action route through the inherited sender. The blocking
 * variants log any exception text as a warning and rethrow it. The task variants hand back the
 * sender's task untouched, so nothing is logged on that path. Service returns the instance itself,
 * tying the base WebClient to this async contract. Calls share no state beyond the injected
 * configuration, log and sender.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class RecalculateStockConsumptionApiServiceClient: WebClient<IRecalculateStockConsumptionApiServiceAsyncClient>, IRecalculateStockConsumptionApiServiceAsyncClient, IRecalculateStockConsumptionApiServiceClient
    {
		/// <summary>
		/// Dependencies pass straight to the base class. The _log and _httpSender used below are
		/// inherited from it.
		/// </summary>
		public RecalculateStockConsumptionApiServiceClient(WebClientConfiguration config, ILog<RecalculateStockConsumptionApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
        {
        }

        public override IRecalculateStockConsumptionApiServiceAsyncClient Service => this;

        /// <summary>
        /// The action string must match the server route exactly. It is not checked at compile
        /// time, so a mismatch only shows up as a failed request at run time.
        /// </summary>
        public Task<Response<CancelRecalculateStockConsumptionResultCode>> CancelRecalculateStockConsumptionAsync(CancelRecalculateStockConsumptionCommand command)
        {
			var _response = _httpSender.PostAsync<Response<CancelRecalculateStockConsumptionResultCode>>(command, "pos", "recalculateStockConsumption", "cancelRecalculateStockConsumption");
			_response.ConfigureAwait(false);
			return _response;
        }

		public Response<CancelRecalculateStockConsumptionResultCode> CancelRecalculateStockConsumption(CancelRecalculateStockConsumptionCommand command)
        {
			try {
				return _httpSender.Post<Response<CancelRecalculateStockConsumptionResultCode>>(command, "pos", "recalculateStockConsumption", "cancelRecalculateStockConsumption");
			}
			catch(Exception ex)  {
				// ex.ToString() keeps the type, message, inner exceptions and stack trace in the
				// log. The bare throw then rethrows the same exception with its original stack, so
				// the caller's handling is unchanged.
				_log.Warn(ex.ToString());
				throw;
			}
		}

        /// <summary>
        /// Текущее состояние документа (записи) "Отложить. Пересчет остатков"
        /// </summary>
        public Task<Response<RecalculateStockConsumptionEntryPageResult>> GetRecalculateStockConsumptionEntryPageAsync(GetRecalculateStockConsumptionEntryPageRequest request)
        {
			// Reads state through a POST carrying the whole request object, as every call in this
			// client does.
			var _response = _httpSender.PostAsync<Response<RecalculateStockConsumptionEntryPageResult>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionEntryPage");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Текущее состояние документа (записи) "Отложить. Пересчет остатков"
		/// </summary>
		public Response<RecalculateStockConsumptionEntryPageResult> GetRecalculateStockConsumptionEntryPage(GetRecalculateStockConsumptionEntryPageRequest request)
        {
			try {
				return _httpSender.Post<Response<RecalculateStockConsumptionEntryPageResult>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionEntryPage");
			}
			catch(Exception ex)  {
				_log.Warn(ex.ToString());
				throw;
			}
		}

        /// <summary>
        /// Операция пересчета остатков (для выполнения операции в другой задаче (на уровне предприятия))
        /// </summary>
        public Task<Response<GetResult<RecalculateStockConsumptionOperation>>> GetRecalculateStockConsumptionOperationAsync(GetRecalculateStockConsumptionOperationRequest request)
        {
			// The payload comes wrapped twice, GetResult inside Response, so callers unwrap both
			// layers to reach the operation.
			var _response = _httpSender.PostAsync<Response<GetResult<RecalculateStockConsumptionOperation>>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionOperation");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Операция пересчета остатков (для выполнения операции в другой задаче (на уровне предприятия))
		/// </summary>
		public Response<GetResult<RecalculateStockConsumptionOperation>> GetRecalculateStockConsumptionOperation(GetRecalculateStockConsumptionOperationRequest request)
        {
			try {
				// As with every blocking method here, only a thrown exception is logged. An
				// unsuccessful Response returned normally passes to the caller unlogged.
				return _httpSender.Post<Response<GetResult<RecalculateStockConsumptionOperation>>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionOperation");
			}
			catch(Exception ex)  {
				_log.Warn(ex.ToString());
				throw;
			}
		}

        /// <summary>
        /// Модель (данные) операции пересчета остатков
        /// </summary>
        public Task<Response<GetResult<RecalculateStockConsumptionOperationModel>>> GetRecalculateStockConsumptionOperationModelAsync(GetRecalculateStockConsumptionOperationModelRequest request)
        {
			// Same double wrapping as the operation fetch, but the inner type is the operation
			// model rather than the operation itself.
			var _response = _httpSender.PostAsync<Response<GetResult<RecalculateStockConsumptionOperationModel>>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionOperationModel");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Модель (данные) операции пересчета остатков
		/// </summary>
		public Response<GetResult<RecalculateStockConsumptionOperationModel>> GetRecalculateStockConsumptionOperationModel(GetRecalculateStockConsumptionOperationModelRequest request)
        {
			try {
				return _httpSender.Post<Response<GetResult<RecalculateStockConsumptionOperationModel>>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionOperationModel");
			}
			catch(Exception ex)  {
				_log.Warn(ex.ToString());
				throw;
			}
		}

        /// <summary>
        /// Данные операции пересчета остатков для просмотра на границах уровней pos-предприятия и сервера
        /// </summary>
        public Task<Response<RecalculateStockConsumptionOperationPageResult>> GetRecalculateStockConsumptionOperationPageAsync(GetRecalculateStockConsumptionOperationPageRequest request)
        {
			// The page result comes directly inside Response, without the GetResult layer used by
			// the two operation fetches above.
			var _response = _httpSender.PostAsync<Response<RecalculateStockConsumptionOperationPageResult>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionOperationPage");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Данные операции пересчета остатков для просмотра на границах уровней pos-предприятия и сервера
		/// </summary>
		public Response<RecalculateStockConsumptionOperationPageResult> GetRecalculateStockConsumptionOperationPage(GetRecalculateStockConsumptionOperationPageRequest request)
        {
			try {
				return _httpSender.Post<Response<RecalculateStockConsumptionOperationPageResult>>(request, "pos", "recalculateStockConsumption", "getRecalculateStockConsumptionOperationPage");
			}
			catch(Exception ex)  {
				_log.Warn(ex.ToString());
				throw;
			}
		}

        /// <summary>
        /// Запустить выполнение операции пересчета остатков (асинхронно)
        /// </summary>
        public Task<Response<int>> StartRecalculateStockConsumptionAsync(StartRecalculateStockConsumptionCommand command)
        {
			// The reply carries a bare int inside Response. The blocking variant below returns the
			// same shape, since both use the same route and type argument.
			var _response = _httpSender.PostAsync<Response<int>>(command, "pos", "recalculateStockConsumption", "startRecalculateStockConsumption");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Запустить выполнение операции пересчета остатков (асинхронно)
		/// </summary>
		public Response<int> StartRecalculateStockConsumption(StartRecalculateStockConsumptionCommand command)
        {
			try {
				// Blocks the calling thread until the sender returns. A failure here is logged and
				// rethrown like every blocking method in this client.
				return _httpSender.Post<Response<int>>(command, "pos", "recalculateStockConsumption", "startRecalculateStockConsumption");
			}
			catch(Exception ex)  {
				_log.Warn(ex.ToString());
				throw;
			}
		}
    }
}
