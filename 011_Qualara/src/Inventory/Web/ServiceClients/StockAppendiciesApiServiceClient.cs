namespace Qualara.Inventory.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Core.Contract.Api.Response;
    using Core.Contract.Api.Response.Result;
    using Core.Contract.Logging;
    using Core.Contract.WebClient;

    /// <summary>
    /// Exposes one remote inventory area as both a blocking and an asynchronous client. Every call
    /// is an HTTP POST routed by "inventory", "stockAppendicies" and an action name, including the
    /// read-only calls. The async form of each call returns the sender's task directly. The
    /// blocking form logs any failure and rethrows it.
    /// </summary>
    internal class StockAppendiciesApiServiceClient : WebClient<IStockAppendiciesApiServiceAsyncClient>, IStockAppendiciesApiServiceAsyncClient, IStockAppendiciesApiServiceClient
    {
        /// <summary>
        /// All sending and logging go through the injected sender and log held by the base class.
        /// This class keeps no state of its own, so one instance can serve both call forms.
        /// </summary>
        public StockAppendiciesApiServiceClient(WebClientConfiguration config, ILog<StockAppendiciesApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IStockAppendiciesApiServiceAsyncClient Service
        {
            get
            {
                // The client hands itself out as the async service, so anything reached through
                // Service runs these same methods and hits the same routes.
                return this;
            }
        }

        /// <summary>
        /// Checks stock appendixes for failed automatic booking operations, skipping appendixes with existing booking operations<br/>
        /// Проверяет желтые платежные вставки на наличие операций автоматической проводки, пропуская вставки с существующими операциями
        /// </summary>
        /// <param name="request">
        /// request of <see cref="CheckStockAppendixesAutomaticBookingFailedRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="IList{KeyedResult}"/> instances
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<IList<KeyedResult<int, bool>>>> CheckStockAppendixesAutomaticBookingFailedAsync(CheckStockAppendixesAutomaticBookingFailedRequest request)
        {
            // Reads and checks are posted like commands. The route segment is spelled
            // "stockAppendicies" and must match the server exactly, so keep that spelling as it
            // stands rather than correcting it. The blocking twin must use the same three
            // segments.
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, bool>>>>(request, "inventory", "stockAppendicies", "checkStockAppendixesAutomaticBookingFailed");
            task.ConfigureAwait(false);
            // No logging happens on this path. Failures reach the caller either as a faulted task
            // or as an exception thrown by PostAsync before a task exists.
            return task;
        }

        /// <summary>
        /// Checks stock appendixes for failed automatic booking operations, skipping appendixes with existing booking operations<br/>
        /// Проверяет желтые платежные вставки на наличие операций автоматической проводки, пропуская вставки с существующими операциями
        /// </summary>
        /// <param name="request">
        /// request of <see cref="CheckStockAppendixesAutomaticBookingFailedRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="IList{KeyedResult}"/> instances
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<IList<KeyedResult<int, bool>>> CheckStockAppendixesAutomaticBookingFailed(CheckStockAppendixesAutomaticBookingFailedRequest request)
        {
            // The blocking and async forms differ only in logging. Keep the route segments and
            // response type identical in both when either one changes.
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, bool>>>>(request, "inventory", "stockAppendicies", "checkStockAppendixesAutomaticBookingFailed");
            }
            catch (Exception ex)
            {
                // The full exception text is logged at warning level, including inner exceptions
                // and the stack, before it propagates.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace. Replacing it with throw ex would
                // reset the trace to this method.
                throw;
            }
        }

        /// <summary>
        /// Checks stock appendixes for booked booking operations, skipping appendixes with existing booking operations<br/>
        /// Проверяет желтые платежные вставки на наличие проведенных операций, пропуская вставки с существующими операциями
        /// </summary>
        /// <param name="request">
        /// request of <see cref="CheckStockAppendixesBookedRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="IList{KeyedResult}"/> instances
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<IList<KeyedResult<int, bool>>>> CheckStockAppendixesBookedAsync(CheckStockAppendixesBookedRequest request)
        {
            // Same route shape as the failed-booking check. Only the action name differs, and the
            // result is keyed by an int per checked appendix.
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, bool>>>>(request, "inventory", "stockAppendicies", "checkStockAppendixesBooked");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Checks stock appendixes for booked booking operations, skipping appendixes with existing booking operations<br/>
        /// Проверяет желтые платежные вставки на наличие проведенных операций, пропуская вставки с существующими операциями
        /// </summary>
        /// <param name="request">
        /// request of <see cref="CheckStockAppendixesBookedRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="IList{KeyedResult}"/> instances
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<IList<KeyedResult<int, bool>>> CheckStockAppendixesBooked(CheckStockAppendixesBookedRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, bool>>>>(request, "inventory", "stockAppendicies", "checkStockAppendixesBooked");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates stock appendixes and optionally prints cash receipt<br/>
        /// Создает желтые платежные вставки и при необходимости печатает кассовый чек
        /// </summary>
        /// <param name="command">
        /// command of <see cref="CreateStockAppendixCommand"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="StockAppendixCreateResult"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<StockAppendixCreateResult>> CreateStockAppendixAsync(CreateStockAppendixCommand command)
        {
            // The server may print a cash receipt while handling this command. Repeating the call
            // after a failure might therefore create or print twice.
            var task = _httpSender.PostAsync<Response<StockAppendixCreateResult>>(command, "inventory", "stockAppendicies", "createStockAppendix");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Creates stock appendixes and optionally prints cash receipt<br/>
        /// Создает желтые платежные вставки и при необходимости печатает кассовый чек
        /// </summary>
        /// <param name="command">
        /// command of <see cref="CreateStockAppendixCommand"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="StockAppendixCreateResult"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<StockAppendixCreateResult> CreateStockAppendix(CreateStockAppendixCommand command)
        {
            try
            {
                // A failure here is logged and rethrown. Whether the appendix was created on the
                // server is not known from the exception alone.
                return _httpSender.Post<Response<StockAppendixCreateResult>>(command, "inventory", "stockAppendicies", "createStockAppendix");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets specific stock appendix by id<br/>
        /// Получает конкретную желтую платежную вставку по идентификатору
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with the specific result of <see cref="StockAppendix"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<GetResult<StockAppendix>>> GetStockAppendixAsync(GetStockAppendixRequest request)
        {
            // The item comes back wrapped in GetResult, so callers should check that wrapper
            // rather than assume the appendix exists.
            var task = _httpSender.PostAsync<Response<GetResult<StockAppendix>>>(request, "inventory", "stockAppendicies", "getStockAppendix");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets specific stock appendix by id<br/>
        /// Получает конкретную желтую платежную вставку по идентификатору
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with the specific result of <see cref="StockAppendix"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<GetResult<StockAppendix>> GetStockAppendix(GetStockAppendixRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockAppendix>>>(request, "inventory", "stockAppendicies", "getStockAppendix");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets specific stock appendix by appendix number<br/>
        /// Получает желтую платежную вставку по номеру вставки
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixByAppendixNoRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with the specific result of <see cref="StockAppendix"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<GetResult<StockAppendix>>> GetStockAppendixByAppendixNoAsync(GetStockAppendixByAppendixNoRequest request)
        {
            // Lookup is by appendix number instead of id, but the response shape is the same as
            // getStockAppendix.
            var task = _httpSender.PostAsync<Response<GetResult<StockAppendix>>>(request, "inventory", "stockAppendicies", "getStockAppendixByAppendixNo");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets specific stock appendix by appendix number<br/>
        /// Получает желтую платежную вставку по номеру вставки
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixByAppendixNoRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with the specific result of <see cref="StockAppendix"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<GetResult<StockAppendix>> GetStockAppendixByAppendixNo(GetStockAppendixByAppendixNoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockAppendix>>>(request, "inventory", "stockAppendicies", "getStockAppendixByAppendixNo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets stock appendices descriptors by specific appendix numbers<br/>
        /// Получает описания желтых платежных вставок по указанным номерам
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixDescriptorsByAppendixNumbersRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="IList{KeyedResult}"/> instances
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<IList<KeyedResult<int, StockAppendixDescriptor>>>> GetStockAppendixDescriptorsByAppendixNumbersAsync(GetStockAppendixDescriptorsByAppendixNumbersRequest request)
        {
            // Each descriptor comes keyed by an int, so callers can match results back to the
            // numbers they requested.
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, StockAppendixDescriptor>>>>(request, "inventory", "stockAppendicies", "getStockAppendixDescriptorsByAppendixNumbers");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets stock appendices descriptors by specific appendix numbers<br/>
        /// Получает описания желтых платежных вставок по указанным номерам
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixDescriptorsByAppendixNumbersRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="IList{KeyedResult}"/> instances
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<IList<KeyedResult<int, StockAppendixDescriptor>>> GetStockAppendixDescriptorsByAppendixNumbers(GetStockAppendixDescriptorsByAppendixNumbersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, StockAppendixDescriptor>>>>(request, "inventory", "stockAppendicies", "getStockAppendixDescriptorsByAppendixNumbers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets specific stock appendix information by appendix number<br/>
        /// Получает информацию о позициях для указанных желтых платежных вставок по номерам вставок
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixInfosRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response list with result of <see cref="IList{StockEntryInfo}"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<ResponseList<KeyedResult<int, List<StockEntryInfo>>>> GetStockAppendixInfosAsync(GetStockAppendixInfosRequest request)
        {
            // Unlike most calls here, this one returns a ResponseList of keyed lists instead of a
            // Response. Callers must read it through that type.
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, List<StockEntryInfo>>>>(request, "inventory", "stockAppendicies", "getStockAppendixInfos");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets specific stock appendix information by appendix number<br/>
        /// Получает информацию о позициях для указанных желтых платежных вставок по номерам вставок
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixInfosRequest"/>
        /// </param>
        /// <returns>
        /// Response list with result of <see cref="IList{StockEntryInfo}"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public ResponseList<KeyedResult<int, List<StockEntryInfo>>> GetStockAppendixInfos(GetStockAppendixInfosRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, List<StockEntryInfo>>>>(request, "inventory", "stockAppendicies", "getStockAppendixInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets stock appendix page<br/>
        /// Получает страницу желтой платежной вставки.
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixPageRequest"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with result of <see cref="StockAppendixPageResult"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<StockAppendixPageResult>> GetStockAppendixPageAsync(GetStockAppendixPageRequest request)
        {
            // Paging parameters travel inside the request body, because every call here is a POST.
            var task = _httpSender.PostAsync<Response<StockAppendixPageResult>>(request, "inventory", "stockAppendicies", "getStockAppendixPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets stock appendix page<br/>
        /// Получает страницу желтой платежной вставки.
        /// </summary>
        /// <param name="request">
        /// request of <see cref="GetStockAppendixPageRequest"/>
        /// </param>
        /// <returns>
        /// Simple response with result of <see cref="StockAppendixPageResult"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<StockAppendixPageResult> GetStockAppendixPage(GetStockAppendixPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<StockAppendixPageResult>>(request, "inventory", "stockAppendicies", "getStockAppendixPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates stock appendix<br/>
        /// Обновляет желтую платежную вставку
        /// </summary>
        /// <param name="command">
        /// command of <see cref="UpdateStockAppendixCommand"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with <see cref="Unit.Instance"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<Unit>> UpdateStockAppendixAsync(UpdateStockAppendixCommand command)
        {
            // The Unit result only signals completion. There is no updated data to read back.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockAppendicies", "updateStockAppendix");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Updates stock appendix<br/>
        /// Обновляет желтую платежную вставку
        /// </summary>
        /// <param name="command">
        /// command of <see cref="UpdateStockAppendixCommand"/>
        /// </param>
        /// <returns>
        /// Simple response with <see cref="Unit.Instance"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<Unit> UpdateStockAppendix(UpdateStockAppendixCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockAppendicies", "updateStockAppendix");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates stock appendix source identifier<br/>
        /// Обновляет идентификатор источника желтой платежной вставки
        /// </summary>
        /// <param name="command">
        /// command of <see cref="UpdateStockAppendixSourceIdentifierCommand"/>
        /// </param>
        /// <returns>
        /// An async task with result of response with <see cref="Unit.Instance"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Task<Response<Unit>> UpdateStockAppendixSourceIdentifierAsync(UpdateStockAppendixSourceIdentifierCommand command)
        {
            // Only the source identifier is sent to its own action. Other fields go through
            // updateStockAppendix.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockAppendicies", "updateStockAppendixSourceIdentifier");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Updates stock appendix source identifier<br/>
        /// Обновляет идентификатор источника желтой платежной вставки
        /// </summary>
        /// <param name="command">
        /// command of <see cref="UpdateStockAppendixSourceIdentifierCommand"/>
        /// </param>
        /// <returns>
        /// Simple response with <see cref="Unit.Instance"/> instance
        /// </returns>
        /// <exception cref="Exception">Any communication exception</exception>
        public Response<Unit> UpdateStockAppendixSourceIdentifier(UpdateStockAppendixSourceIdentifierCommand command)
        {
            try
            {
                // Logged and rethrown like the other blocking calls, so the caller still sees the
                // failure.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockAppendicies", "updateStockAppendixSourceIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
