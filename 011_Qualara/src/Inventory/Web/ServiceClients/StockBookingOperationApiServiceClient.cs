namespace Qualara.Inventory.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;
    using Core.Contract.Api.Response;
    using Core.Contract.Api.Response.Result;
    using Core.Contract.Logging;
    using Core.Contract.WebClient;

    /// <summary>
    /// Same pattern as the appendix client, routed under "inventory", "stockBookingOperation" with
    /// one action per call. Blocking calls log and rethrow, and async calls return the sender's
    /// task as is.
    /// </summary>
    internal class StockBookingOperationApiServiceClient : WebClient<IStockBookingOperationApiServiceAsyncClient>, IStockBookingOperationApiServiceAsyncClient, IStockBookingOperationApiServiceClient
    {
        public StockBookingOperationApiServiceClient(WebClientConfiguration config, ILog<StockBookingOperationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IStockBookingOperationApiServiceAsyncClient Service
        {
            get
            {
                // Returning itself means the async interface and this class share one route table,
                // so any route change applies to both.
                return this;
            }
        }

        /// <summary>
        /// Gets booking operations count<br/>
        /// Получает количество проводочных операций для учета
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetBookingOperationsCountRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<int>> GetBookingOperationsCountAsync(GetBookingOperationsCountRequest request)
        {
            // The count comes back as a plain int inside Response, with no GetResult wrapper.
            var task = _httpSender.PostAsync<Response<int>>(request, "inventory", "stockBookingOperation", "getBookingOperationsCount");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets booking operations count<br/>
        /// Получает количество проводочных операций для учета
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetBookingOperationsCountRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<int> GetBookingOperationsCount(GetBookingOperationsCountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "inventory", "stockBookingOperation", "getBookingOperationsCount");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets specific booking operation by booking operation id<br/>
        /// Получает проводочную операцию по его id
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockBookingOperationRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with the specific result of <see cref="StockBookingOperation"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<GetResult<StockBookingOperation>>> GetStockBookingOperationAsync(GetStockBookingOperationRequest request)
        {
            // GetResult wraps the operation, so a missing id is reported through the wrapper
            // rather than as a null Response.
            var task = _httpSender.PostAsync<Response<GetResult<StockBookingOperation>>>(request, "inventory", "stockBookingOperation", "getStockBookingOperation");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets specific booking operation by booking operation id<br/>
        /// Получает проводочную операцию по его id
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockBookingOperationRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with the specific result of <see cref="StockBookingOperation"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<GetResult<StockBookingOperation>> GetStockBookingOperation(GetStockBookingOperationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockBookingOperation>>>(request, "inventory", "stockBookingOperation", "getStockBookingOperation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets booking operation model by booking operation id<br/>
        /// Получает проводочную операцию по её идентификатору
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockBookingOperationModelRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="StockBookingOperationModel"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<GetResult<StockBookingOperationModel>>> GetStockBookingOperationModelAsync(GetStockBookingOperationModelRequest request)
        {
            // This is a separate action from getStockBookingOperation and returns the model type.
            // The two must not be swapped, since their result types differ.
            var task = _httpSender.PostAsync<Response<GetResult<StockBookingOperationModel>>>(request, "inventory", "stockBookingOperation", "getStockBookingOperationModel");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets booking operation model by booking operation id<br/>
        /// Получает проводочную операцию по её идентификатору
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockBookingOperationModelRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="StockBookingOperationModel"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<GetResult<StockBookingOperationModel>> GetStockBookingOperationModel(GetStockBookingOperationModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockBookingOperationModel>>>(request, "inventory", "stockBookingOperation", "getStockBookingOperationModel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets booking operation page<br/>
        /// Получает страницу проводочных операций
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockBookingOperationPageRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="GetStockBookingOperationPageResult"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<GetStockBookingOperationPageResult>> GetStockBookingOperationPageAsync(GetStockBookingOperationPageRequest request)
        {
            // The page result has its own type here, unlike the appendix page result.
            var task = _httpSender.PostAsync<Response<GetStockBookingOperationPageResult>>(request, "inventory", "stockBookingOperation", "getStockBookingOperationPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets booking operation page<br/>
        /// Получает страницу проводочных операций
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockBookingOperationPageRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="GetStockBookingOperationPageResult"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<GetStockBookingOperationPageResult> GetStockBookingOperationPage(GetStockBookingOperationPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetStockBookingOperationPageResult>>(request, "inventory", "stockBookingOperation", "getStockBookingOperationPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reverts booking operation to its initial state<br/>
        /// Откатывает проводку к исходному состоянию
        /// </summary>
        /// <param name="command">
        /// command of <see cref="RevertBookingOperationCommand"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with <see cref="Unit.Instance"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<Unit>> RevertBookingOperationAsync(RevertBookingOperationCommand command)
        {
            // A revert changes server state. Retrying after a failed or timed-out call may hit an
            // operation that was already reverted.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockBookingOperation", "revertBookingOperation");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Reverts booking operation to its initial state<br/>
        /// Откатывает проводку к исходному состоянию
        /// </summary>
        /// <param name="command">
        /// command of <see cref="RevertBookingOperationCommand"/>
        /// </param>
        /// <returns>
        /// Simple response with <see cref="Unit.Instance"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<Unit> RevertBookingOperation(RevertBookingOperationCommand command)
        {
            try
            {
                // This is the blocking revert. Failures are logged at warning level and rethrown
                // unchanged with their original stack trace.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockBookingOperation", "revertBookingOperation");
            }
            catch (Exception ex)
            {
                // Only the blocking path logs. Async callers have to log failures themselves.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
