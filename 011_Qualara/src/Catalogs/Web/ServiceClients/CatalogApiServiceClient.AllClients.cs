/*
 * Defines HTTP clients for the catalogs module's operations and registers them with the
 * application container. The clients cover catalogs, catalog values, simple catalogs and their
 * values, two batch endpoints, country lookup and postal districts. Each client derives from
 * WebClient, passes configuration, log and sender to the base, and returns itself as its typed
 * Service. Each operation comes as a pair: an async method that returns the sender's PostAsync
 * task, and a sync method that calls Post, logs any exception as a warning and rethrows it. Reads
 * and lookups are posted just like writes, with the request object as the payload. ModuleInit
 * binds each client class to four service types, so callers can resolve it by its sync or async
 * interface, either bare or wrapped in IWebClient.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Views.Catalogs;
using Qualara.Core.Contract.WebClient;
using Qualara.Catalogs.Api.Contract.Catalog.Commands;
using Qualara.Catalogs.Api.Contract.Catalog.Requests;
using Qualara.Catalogs.Api.Client.Commands;
using Qualara.Catalogs.Api.Client.Requests;

namespace Qualara.Catalogs.Web.ServiceClients
{
    #region Service Clients

    /// <summary>
    /// Client for catalog records, with create, list, get, update and remove, each in async and
    /// sync form. Create yields Response&lt;int&gt;, get wraps one CatalogViewModel in a GetResult,
    /// list yields an IList of them, and update and remove yield Response&lt;Unit&gt;.
    /// </summary>
    internal class CatalogApiServiceClient : WebClient<ICatalogApiServiceAsyncClient>,
       ICatalogApiServiceAsyncClient, ICatalogApiServiceClient
    {
        /// <summary>
        /// Nothing is stored here. The base receives all three arguments, and the methods reach the
        /// sender and log through the inherited _httpSender and _log.
        /// </summary>
        public CatalogApiServiceClient(WebClientConfiguration config, ILog<CatalogApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The override returns the instance itself, so code holding the base type gets this object
        /// as the async catalog client.
        /// </summary>
        public override ICatalogApiServiceAsyncClient Service => this;

        /// <summary>
        /// The task is handed back unawaited, so nothing in this method sees a failure. Errors
        /// reach the caller unlogged, either thrown by PostAsync or carried by the task, unlike the
        /// sync pair below.
        /// </summary>
        public Task<Response<int>> CreateCatalogAsync(CreateCatalogCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command,
                "catalogs", "catalog", "createCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Synchronous twin of the async create. It uses the same payload, the same three names and
        /// the same response type, but blocks on Post and wraps it in a log-and-rethrow guard.
        /// </summary>
        public Response<int> CreateCatalog(CreateCatalogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command,
                    "catalogs", "catalog", "createCatalog");
            }
            catch (Exception exception)
            {
                // ToString puts the type, message, stack trace and any inner exceptions into one
                // warning line.
                _log.Warn(exception.ToString());
                // A bare throw keeps the original stack trace. Writing "throw exception" would
                // reset it to this frame.
                throw;
            }
        }

        /// <summary>
        /// The parameter is named query, but it travels exactly like a command: it is posted as the
        /// payload, and the list comes back inside the Response.
        /// </summary>
        public Task<Response<IList<CatalogViewModel>>> GetAllCatalogsAsync(GetAllCatalogsRequest query)
        {
            var result = _httpSender.PostAsync<Response<IList<CatalogViewModel>>>(query,
                "catalogs", "catalog", "getAllCatalogs");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// The result is whatever Post deserialises into
        /// Response&lt;IList&lt;CatalogViewModel&gt;&gt;. Exceptions are logged and rethrown, never
        /// turned into an empty list.
        /// </summary>
        public Response<IList<CatalogViewModel>> GetAllCatalogs(GetAllCatalogsRequest query)
        {
            try
            {
                return _httpSender.Post<Response<IList<CatalogViewModel>>>(query,
                    "catalogs", "catalog", "getAllCatalogs");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Remove returns Response&lt;Unit&gt;, so the caller gets the response wrapper with no
        /// result value of its own.
        /// </summary>
        public Task<Response<Unit>> RemoveCatalogAsync(RemoveCatalogCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "catalog", "removeCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Logs and rethrows in the same way as the other sync methods, so a failed removal still
        /// surfaces to the caller as an exception.
        /// </summary>
        public Response<Unit> RemoveCatalog(RemoveCatalogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "catalog", "removeCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts the update command and returns the sender's task unchanged.
        /// </summary>
        public Task<Response<Unit>> UpdateCatalogAsync(UpdateCatalogCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "catalog", "updateCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateCatalog(UpdateCatalogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "catalog", "updateCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// A single-item read: the view model comes wrapped in GetResult inside Response, so two
        /// layers sit between the caller and the data.
        /// </summary>
        public Task<Response<GetResult<CatalogViewModel>>> GetCatalogAsync(GetCatalogRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<CatalogViewModel>>>(request,
                "catalogs", "catalog", "getCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking form of GetCatalogAsync with the same names and result type.
        /// </summary>
        public Response<GetResult<CatalogViewModel>> GetCatalog(GetCatalogRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CatalogViewModel>>>(request,
                    "catalogs", "catalog", "getCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client for catalog values, with the same five operations as the catalog client. It posts
    /// under the catalogValue name and returns CatalogValueViewModel where the catalog client
    /// returns CatalogViewModel.
    /// </summary>
    internal class CatalogValueApiServiceClient : WebClient<ICatalogValueApiServiceAsyncClient>,
       ICatalogValueApiServiceAsyncClient, ICatalogValueApiServiceClient
    {
        public CatalogValueApiServiceClient(WebClientConfiguration config, ILog<CatalogValueApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ICatalogValueApiServiceAsyncClient Service => this;

        /// <summary>
        /// Create yields Response&lt;int&gt;, like the catalog create. The command is posted with
        /// the catalogValue names.
        /// </summary>
        public Task<Response<int>> CreateCatalogValueAsync(CreateCatalogValueCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command,
                "catalogs", "catalogValue", "createCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Synchronous create with the log-and-rethrow guard.
        /// </summary>
        public Response<int> CreateCatalogValue(CreateCatalogValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command,
                    "catalogs", "catalogValue", "createCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Lists values as an IList of CatalogValueViewModel. The query object is posted as the
        /// payload.
        /// </summary>
        public Task<Response<IList<CatalogValueViewModel>>> GetAllCatalogValuesAsync(GetAllCatalogValuesRequest query)
        {
            var result = _httpSender.PostAsync<Response<IList<CatalogValueViewModel>>>(query,
                "catalogs", "catalogValue", "getAllCatalogValues");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<CatalogValueViewModel>> GetAllCatalogValues(GetAllCatalogValuesRequest query)
        {
            try
            {
                return _httpSender.Post<Response<IList<CatalogValueViewModel>>>(query,
                    "catalogs", "catalogValue", "getAllCatalogValues");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Remove yields Response&lt;Unit&gt;, so there is no result value to read.
        /// </summary>
        public Task<Response<Unit>> RemoveCatalogValueAsync(RemoveCatalogValueCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "catalogValue", "removeCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> RemoveCatalogValue(RemoveCatalogValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "catalogValue", "removeCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update likewise yields Response&lt;Unit&gt;, and its failures are not logged in this
        /// async form.
        /// </summary>
        public Task<Response<Unit>> UpdateCatalogValueAsync(UpdateCatalogValueCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "catalogValue", "updateCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateCatalogValue(UpdateCatalogValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "catalogValue", "updateCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads one value, wrapped in GetResult inside Response.
        /// </summary>
        public Task<Response<GetResult<CatalogValueViewModel>>> GetCatalogValueAsync(GetCatalogValueRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<CatalogValueViewModel>>>(request,
                "catalogs", "catalogValue", "getCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<CatalogValueViewModel>> GetCatalogValue(GetCatalogValueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CatalogValueViewModel>>>(request,
                    "catalogs", "catalogValue", "getCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client for simple catalogs. Unlike CreateCatalog, its create yields Response&lt;Unit&gt;
    /// rather than Response&lt;int&gt;, so the caller gets no result value back. Reads reuse
    /// CatalogViewModel, the same model the full catalog client returns.
    /// </summary>
    internal class SimpleCatalogApiServiceClient : WebClient<ISimpleCatalogApiServiceAsyncClient>,
       ISimpleCatalogApiServiceAsyncClient, ISimpleCatalogApiServiceClient
    {
        public SimpleCatalogApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ISimpleCatalogApiServiceAsyncClient Service => this;

        /// <summary>
        /// Posts the create command and returns the task, typed Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> CreateSimpleCatalogAsync(CreateSimpleCatalogCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "simpleCatalog", "createSimpleCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking create with the same Response&lt;Unit&gt; type. Exceptions are logged as
        /// warnings and rethrown.
        /// </summary>
        public Response<Unit> CreateSimpleCatalog(CreateSimpleCatalogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "simpleCatalog", "createSimpleCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Lists simple catalogs as CatalogViewModel items, the same element type GetAllCatalogs
        /// returns.
        /// </summary>
        public Task<Response<IList<CatalogViewModel>>> GetAllSimpleCatalogsAsync(GetAllSimpleCatalogsRequest query)
        {
            var result = _httpSender.PostAsync<Response<IList<CatalogViewModel>>>(query,
                "catalogs", "simpleCatalog", "getAllSimpleCatalogs");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<CatalogViewModel>> GetAllSimpleCatalogs(GetAllSimpleCatalogsRequest query)
        {
            try
            {
                return _httpSender.Post<Response<IList<CatalogViewModel>>>(query,
                    "catalogs", "simpleCatalog", "getAllSimpleCatalogs");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Remove yields Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> RemoveSimpleCatalogAsync(RemoveSimpleCatalogCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "simpleCatalog", "removeSimpleCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> RemoveSimpleCatalog(RemoveSimpleCatalogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "simpleCatalog", "removeSimpleCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update yields Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> UpdateSimpleCatalogAsync(UpdateSimpleCatalogCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "simpleCatalog", "updateSimpleCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateSimpleCatalog(UpdateSimpleCatalogCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "simpleCatalog", "updateSimpleCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single read, wrapped in GetResult&lt;CatalogViewModel&gt;.
        /// </summary>
        public Task<Response<GetResult<CatalogViewModel>>> GetSimpleCatalogAsync(GetSimpleCatalogRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<CatalogViewModel>>>(request,
                "catalogs", "simpleCatalog", "getSimpleCatalog");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<CatalogViewModel>> GetSimpleCatalog(GetSimpleCatalogRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CatalogViewModel>>>(request,
                    "catalogs", "simpleCatalog", "getSimpleCatalog");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Batch client for simple catalogs. Its BatchCommand and SequenceResult are written fully
    /// qualified because this file imports neither batching namespace. It posts under the
    /// simpleCatalogBatch name, where the app builder batch client uses appBuilderBatch.
    /// </summary>
    internal class SimpleCatalogBatchApiServiceClient : WebClient<ISimpleCatalogBatchApiServiceAsyncClient>,
       ISimpleCatalogBatchApiServiceAsyncClient, ISimpleCatalogBatchApiServiceClient
    {
        public SimpleCatalogBatchApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ISimpleCatalogBatchApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task for the batch without awaiting it. The Response holds one
        /// SequenceResult per entry in the list.
        /// </summary>
        public Task<Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>> ExecuteBatchAsync(Qualara.Core.Contract.Api.Batching.BatchCommand command)
        {
            var result = _httpSender.PostAsync<Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command,
                "catalogs", "simpleCatalogBatch", "executeBatch");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocks on the same batch post. Any exception is logged as a warning and rethrown
        /// unchanged.
        /// </summary>
        public Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>> ExecuteBatch(Qualara.Core.Contract.Api.Batching.BatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command,
                    "catalogs", "simpleCatalogBatch", "executeBatch");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client for simple catalog values. It has five operation pairs, one of which returns an edit
    /// model instead of the plain value. Create yields Response&lt;int&gt;, while update and remove
    /// yield Response&lt;Unit&gt;.
    /// </summary>
    internal class SimpleCatalogValueApiServiceClient : WebClient<ISimpleCatalogValueApiServiceAsyncClient>,
       ISimpleCatalogValueApiServiceAsyncClient, ISimpleCatalogValueApiServiceClient
    {
        public SimpleCatalogValueApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogValueApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ISimpleCatalogValueApiServiceAsyncClient Service => this;

        /// <summary>
        /// Create yields Response&lt;int&gt;, unlike the simple catalog create above.
        /// </summary>
        public Task<Response<int>> CreateSimpleCatalogValueAsync(CreateSimpleCatalogValueCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command,
                "catalogs", "simpleCatalogValue", "createSimpleCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<int> CreateSimpleCatalogValue(CreateSimpleCatalogValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command,
                    "catalogs", "simpleCatalogValue", "createSimpleCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads one SimpleCatalogValue wrapped in GetResult inside Response.
        /// </summary>
        public Task<Response<GetResult<SimpleCatalogValue>>> GetSimpleCatalogValueAsync(GetSimpleCatalogValueRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<SimpleCatalogValue>>>(request,
                "catalogs", "simpleCatalogValue", "getSimpleCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<SimpleCatalogValue>> GetSimpleCatalogValue(GetSimpleCatalogValueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SimpleCatalogValue>>>(request,
                    "catalogs", "simpleCatalogValue", "getSimpleCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Separate read that returns SimpleCatalogValueResourceEditModel instead of
        /// SimpleCatalogValue. It is posted under its own getSimpleCatalogValueForEdit name.
        /// </summary>
        public Task<Response<GetResult<SimpleCatalogValueResourceEditModel>>> GetSimpleCatalogValueForEditAsync(GetSimpleCatalogValueForEditRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<SimpleCatalogValueResourceEditModel>>>(request,
                "catalogs", "simpleCatalogValue", "getSimpleCatalogValueForEdit");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking form of the edit-model read, with the log-and-rethrow guard.
        /// </summary>
        public Response<GetResult<SimpleCatalogValueResourceEditModel>> GetSimpleCatalogValueForEdit(GetSimpleCatalogValueForEditRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SimpleCatalogValueResourceEditModel>>>(request,
                    "catalogs", "simpleCatalogValue", "getSimpleCatalogValueForEdit");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Remove yields Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> RemoveSimpleCatalogValueAsync(RemoveSimpleCatalogValueCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "simpleCatalogValue", "removeSimpleCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> RemoveSimpleCatalogValue(RemoveSimpleCatalogValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "simpleCatalogValue", "removeSimpleCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update yields Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> UpdateSimpleCatalogValueAsync(UpdateSimpleCatalogValueCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "catalogs", "simpleCatalogValue", "updateSimpleCatalogValue");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateSimpleCatalogValue(UpdateSimpleCatalogValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "catalogs", "simpleCatalogValue", "updateSimpleCatalogValue");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Batch client for simple catalog values. It has the same shape and fully qualified types as
    /// the simple catalog batch client, but posts under simpleCatalogValueBatch.
    /// </summary>
    internal class SimpleCatalogValueBatchApiServiceClient : WebClient<ISimpleCatalogValueBatchApiServiceAsyncClient>,
       ISimpleCatalogValueBatchApiServiceAsyncClient, ISimpleCatalogValueBatchApiServiceClient
    {
        public SimpleCatalogValueBatchApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogValueBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ISimpleCatalogValueBatchApiServiceAsyncClient Service => this;

        /// <summary>
        /// Posts the batch and returns the task, whose Response holds a list of SequenceResult.
        /// </summary>
        public Task<Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>> ExecuteBatchAsync(Qualara.Core.Contract.Api.Batching.BatchCommand command)
        {
            var result = _httpSender.PostAsync<Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command,
                "catalogs", "simpleCatalogValueBatch", "executeBatch");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking batch call. A failure is logged and rethrown.
        /// </summary>
        public Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>> ExecuteBatch(Qualara.Core.Contract.Api.Batching.BatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command,
                    "catalogs", "simpleCatalogValueBatch", "executeBatch");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client with a single lookup operation for countries. Matches come back as EntityDescriptor
    /// items.
    /// </summary>
    internal class CountryApiServiceClient : WebClient<ICountryApiServiceAsyncClient>,
       ICountryApiServiceAsyncClient, ICountryApiServiceClient
    {
        public CountryApiServiceClient(WebClientConfiguration config, ILog<CountryApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ICountryApiServiceAsyncClient Service => this;

        /// <summary>
        /// Typed as Response&lt;List&lt;EntityDescriptor&gt;&gt;, a concrete List rather than the
        /// IList that the other list calls in this file use.
        /// </summary>
        public Task<Response<List<EntityDescriptor>>> LookupCountryAsync(LookupCountryRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request,
                "catalogs", "country", "lookupCountry");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking lookup with the same List result type.
        /// </summary>
        public Response<List<EntityDescriptor>> LookupCountry(LookupCountryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<EntityDescriptor>>>(request,
                    "catalogs", "country", "lookupCountry");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Client for postal districts, with one read by code and one lookup. Both return
    /// PostalDistrict items rather than view models.
    /// </summary>
    internal class PostalDistrictApiServiceClient : WebClient<IPostalDistrictApiServiceAsyncClient>,
       IPostalDistrictApiServiceAsyncClient, IPostalDistrictApiServiceClient
    {
        public PostalDistrictApiServiceClient(WebClientConfiguration config, ILog<PostalDistrictApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IPostalDistrictApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns one PostalDistrict wrapped in GetResult, found by the code carried in the
        /// request.
        /// </summary>
        public Task<Response<GetResult<PostalDistrict>>> GetPostalDistrictByCodeAsync(GetPostalDistrictByCodeRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<PostalDistrict>>>(request,
                "catalogs", "postalDistrict", "getPostalDistrictByCode");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking form of the lookup by code.
        /// </summary>
        public Response<GetResult<PostalDistrict>> GetPostalDistrictByCode(GetPostalDistrictByCodeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<PostalDistrict>>>(request,
                    "catalogs", "postalDistrict", "getPostalDistrictByCode");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a concrete List of PostalDistrict, like LookupCountry returns a List.
        /// </summary>
        public Task<Response<List<PostalDistrict>>> LookupPostalDistrictAsync(LookupPostalDistrictRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<PostalDistrict>>>(request,
                "catalogs", "postalDistrict", "lookupPostalDistrict");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking lookup. Exceptions are logged as warnings and rethrown.
        /// </summary>
        public Response<List<PostalDistrict>> LookupPostalDistrict(LookupPostalDistrictRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<PostalDistrict>>>(request,
                    "catalogs", "postalDistrict", "lookupPostalDistrict");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
    #endregion

    #region Module Registration

    /// <summary>
    /// Registers every client class in this file with the application container through the
    /// IModuleRegistrar hook.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Each client class is registered four times: under IWebClient of its async interface, the
        /// async interface itself, IWebClient of its sync interface, and the sync interface itself.
        /// That gives 32 registrations for the 8 classes. No lifetime is passed in these calls.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
        	// The catalog client's four bindings come first. A new client class needs its own four
        	// lines here, or its interfaces cannot be resolved from the registry.
        	registry.Register<IWebClient<ICatalogApiServiceAsyncClient>, CatalogApiServiceClient>();
        	registry.Register<ICatalogApiServiceAsyncClient, CatalogApiServiceClient>();
        	registry.Register<IWebClient<ICatalogApiServiceClient>, CatalogApiServiceClient>();
        	registry.Register<ICatalogApiServiceClient, CatalogApiServiceClient>();
        	// The catalog value client, bound under the same four service types.
        	registry.Register<IWebClient<ICatalogValueApiServiceAsyncClient>, CatalogValueApiServiceClient>();
        	registry.Register<ICatalogValueApiServiceAsyncClient, CatalogValueApiServiceClient>();
        	registry.Register<IWebClient<ICatalogValueApiServiceClient>, CatalogValueApiServiceClient>();
        	registry.Register<ICatalogValueApiServiceClient, CatalogValueApiServiceClient>();
        	// The simple catalog client's bindings.
        	registry.Register<IWebClient<ISimpleCatalogApiServiceAsyncClient>, SimpleCatalogApiServiceClient>();
        	registry.Register<ISimpleCatalogApiServiceAsyncClient, SimpleCatalogApiServiceClient>();
        	registry.Register<IWebClient<ISimpleCatalogApiServiceClient>, SimpleCatalogApiServiceClient>();
        	registry.Register<ISimpleCatalogApiServiceClient, SimpleCatalogApiServiceClient>();
        	// The simple catalog batch client's bindings.
        	registry.Register<IWebClient<ISimpleCatalogBatchApiServiceAsyncClient>, SimpleCatalogBatchApiServiceClient>();
        	registry.Register<ISimpleCatalogBatchApiServiceAsyncClient, SimpleCatalogBatchApiServiceClient>();
        	registry.Register<IWebClient<ISimpleCatalogBatchApiServiceClient>, SimpleCatalogBatchApiServiceClient>();
        	registry.Register<ISimpleCatalogBatchApiServiceClient, SimpleCatalogBatchApiServiceClient>();
        	// The simple catalog value client's bindings.
        	registry.Register<IWebClient<ISimpleCatalogValueApiServiceAsyncClient>, SimpleCatalogValueApiServiceClient>();
        	registry.Register<ISimpleCatalogValueApiServiceAsyncClient, SimpleCatalogValueApiServiceClient>();
        	registry.Register<IWebClient<ISimpleCatalogValueApiServiceClient>, SimpleCatalogValueApiServiceClient>();
        	registry.Register<ISimpleCatalogValueApiServiceClient, SimpleCatalogValueApiServiceClient>();
        	// The simple catalog value batch client's bindings.
        	registry.Register<IWebClient<ISimpleCatalogValueBatchApiServiceAsyncClient>, SimpleCatalogValueBatchApiServiceClient>();
        	registry.Register<ISimpleCatalogValueBatchApiServiceAsyncClient, SimpleCatalogValueBatchApiServiceClient>();
        	registry.Register<IWebClient<ISimpleCatalogValueBatchApiServiceClient>, SimpleCatalogValueBatchApiServiceClient>();
        	registry.Register<ISimpleCatalogValueBatchApiServiceClient, SimpleCatalogValueBatchApiServiceClient>();
        	// The country client's bindings.
        	registry.Register<IWebClient<ICountryApiServiceAsyncClient>, CountryApiServiceClient>();
        	registry.Register<ICountryApiServiceAsyncClient, CountryApiServiceClient>();
        	registry.Register<IWebClient<ICountryApiServiceClient>, CountryApiServiceClient>();
        	registry.Register<ICountryApiServiceClient, CountryApiServiceClient>();
        	// The postal district client's bindings close the list.
        	registry.Register<IWebClient<IPostalDistrictApiServiceAsyncClient>, PostalDistrictApiServiceClient>();
        	registry.Register<IPostalDistrictApiServiceAsyncClient, PostalDistrictApiServiceClient>();
        	registry.Register<IWebClient<IPostalDistrictApiServiceClient>, PostalDistrictApiServiceClient>();
        	registry.Register<IPostalDistrictApiServiceClient, PostalDistrictApiServiceClient>();
        }
    }

    #endregion
}
