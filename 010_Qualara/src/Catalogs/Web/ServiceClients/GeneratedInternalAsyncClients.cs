/*
 * Typed HTTP clients for the catalogs service. Each class offers a Task-returning variant and a
 * blocking variant of every operation. Both variants hand the request or command object, plus
 * three endpoint strings, to the inherited _httpSender. Async variants return the sender's task as
 * is, with no try/catch. Blocking variants catch any exception, write its full text as a warning
 * through the inherited _log, and rethrow it. Each class returns itself from Service, so one
 * object stands behind both its async and its sync interface. ModuleInit maps those interfaces to
 * the client classes in the application container.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Catalogs.Web.ServiceClients
{
	
	
	#region Async Clients
	/// <summary>
	/// From Catalogs.WebApi.Contract api.
	/// </summary>
	internal class SimpleCatalogValueApiServiceClient : WebClient<ISimpleCatalogValueApiServiceAsyncClient>, ISimpleCatalogValueApiServiceAsyncClient, ISimpleCatalogValueApiServiceClient
	{
		/// <summary>
		/// The _httpSender and _log members used below are not declared in this class, so they come
		/// from WebClient. This constructor only forwards the configuration, logger and sender to
		/// the base and adds no state of its own.
		/// </summary>
		public SimpleCatalogValueApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogValueApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		/// <summary>
		/// The service typed interface which allows a compiler to use type information marked by call sites code.
		/// </summary>
		public override ISimpleCatalogValueApiServiceAsyncClient Service { get { return this; } }
		
/// <inheritdoc/>
		public Task<Response<int>> CreateSimpleCatalogValueAsync(CreateSimpleCatalogValueCommand command)
		{
			// This method has no try/catch, so a failure is not logged here. It reaches the caller
			// through the returned task, or directly if the sender throws before returning a task.
			var t = _httpSender.PostAsync<Response<int>>(command, "catalogs", "simpleCatalogValue", "createSimpleCatalogValue");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<int> CreateSimpleCatalogValue(CreateSimpleCatalogValueCommand command)
		{
			// Only the blocking variants log. The catch records exc.ToString(), which carries the
			// exception type, message and stack trace, at warning level. The bare throw then
			// rethrows the same exception with its original stack trace for the caller.
			try
			{
				// The three endpoint strings must stay identical to those in
				// CreateSimpleCatalogValueAsync, because the two variants of one operation address
				// the same endpoint and expect the same Response<int> shape.
				return _httpSender.Post<Response<int>>(command, "catalogs", "simpleCatalogValue", "createSimpleCatalogValue");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
/// <inheritdoc/>
		public Task<Response<GetResult<SimpleCatalogValue>>> GetSimpleCatalogValueAsync(GetSimpleCatalogValueRequest request)
		{
			// Reads go through the same PostAsync/Post pair as the commands, and the request
			// object is passed in the payload position just as a command is.
			var t = _httpSender.PostAsync<Response<GetResult<SimpleCatalogValue>>>(request, "catalogs", "simpleCatalogValue", "getSimpleCatalogValue");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<GetResult<SimpleCatalogValue>> GetSimpleCatalogValue(GetSimpleCatalogValueRequest request)
		{
			try
			{
				// The failure path is the same as in CreateSimpleCatalogValue: log a warning, then
				// rethrow.
				return _httpSender.Post<Response<GetResult<SimpleCatalogValue>>>(request, "catalogs", "simpleCatalogValue", "getSimpleCatalogValue");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
/// <inheritdoc/>
		public Task<Response<GetResult<SimpleCatalogValueResourceEditModel>>> GetSimpleCatalogValueForEditAsync(GetSimpleCatalogValueForEditRequest request)
		{
			// This call is typed for SimpleCatalogValueResourceEditModel instead of
			// SimpleCatalogValue. Only the fourth string distinguishes its endpoint from the plain
			// get.
			var t = _httpSender.PostAsync<Response<GetResult<SimpleCatalogValueResourceEditModel>>>(request, "catalogs", "simpleCatalogValue", "getSimpleCatalogValueForEdit");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<GetResult<SimpleCatalogValueResourceEditModel>> GetSimpleCatalogValueForEdit(GetSimpleCatalogValueForEditRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<SimpleCatalogValueResourceEditModel>>>(request, "catalogs", "simpleCatalogValue", "getSimpleCatalogValueForEdit");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
/// <inheritdoc/>
		public Task<Response<Unit>> RemoveSimpleCatalogValueAsync(RemoveSimpleCatalogValueCommand command)
		{
			// Remove and Update are typed Response<Unit>, so the response carries no data value
			// for the caller to read.
			var t = _httpSender.PostAsync<Response<Unit>>(command, "catalogs", "simpleCatalogValue", "removeSimpleCatalogValue");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<Unit> RemoveSimpleCatalogValue(RemoveSimpleCatalogValueCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "catalogs", "simpleCatalogValue", "removeSimpleCatalogValue");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
/// <inheritdoc/>
		public Task<Response<Unit>> UpdateSimpleCatalogValueAsync(UpdateSimpleCatalogValueCommand command)
		{
			// The update command is passed whole. Which fields it changes is decided by the
			// command object, not by this method.
			var t = _httpSender.PostAsync<Response<Unit>>(command, "catalogs", "simpleCatalogValue", "updateSimpleCatalogValue");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<Unit> UpdateSimpleCatalogValue(UpdateSimpleCatalogValueCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "catalogs", "simpleCatalogValue", "updateSimpleCatalogValue");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
	}
	
	/// <summary>
	/// From Catalogs.WebApi.Contract api.
	/// </summary>
	internal class SimpleCatalogValueBatchApiServiceClient : WebClient<ISimpleCatalogValueBatchApiServiceAsyncClient>, ISimpleCatalogValueBatchApiServiceAsyncClient, ISimpleCatalogValueBatchApiServiceClient
	{
		/// <summary>
		/// Same wiring as the other clients; the only difference is the logger type parameter.
		/// </summary>
		public SimpleCatalogValueBatchApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogValueBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		/// <summary>
		/// The service typed interface which allows a compiler to use type information marked by call sites code.
		/// </summary>
		public override ISimpleCatalogValueBatchApiServiceAsyncClient Service { get { return this; } }
		
/// <inheritdoc/>
		public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
		{
			// One call sends a whole BatchCommand to the simpleCatalogValueBatch endpoint and is
			// typed to get back a list of SequenceResult.
			var t = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "catalogs", "simpleCatalogValueBatch", "executeBatch");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
		{
			try
			{
				return _httpSender.Post<Response<IList<SequenceResult>>>(command, "catalogs", "simpleCatalogValueBatch", "executeBatch");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
	}
	
	/// <summary>
	/// From Catalogs.WebApi.Contract api.
	/// </summary>
	internal class CountryApiServiceClient : WebClient<ICountryApiServiceAsyncClient>, ICountryApiServiceAsyncClient, ICountryApiServiceClient
	{
		public CountryApiServiceClient(WebClientConfiguration config, ILog<CountryApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		/// <summary>
		/// The service typed interface which allows a compiler to use type information marked by call sites code.
		/// </summary>
		public override ICountryApiServiceAsyncClient Service { get { return this; } }
		
/// <inheritdoc/>
		public Task<Response<List<EntityDescriptor>>> LookupCountryAsync(LookupCountryRequest request)
		{
			// The lookup is typed to return EntityDescriptor entries rather than full country
			// models.
			var t = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "catalogs", "country", "lookupCountry");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<List<EntityDescriptor>> LookupCountry(LookupCountryRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<EntityDescriptor>>>(request, "catalogs", "country", "lookupCountry");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
	}

	/// <summary>
	/// From Catalogs.WebApi.Contract api.
	/// </summary>
	internal class PostalDistrictApiServiceClient : WebClient<IPostalDistrictApiServiceAsyncClient>, IPostalDistrictApiServiceAsyncClient, IPostalDistrictApiServiceClient
	{
		public PostalDistrictApiServiceClient(WebClientConfiguration config, ILog<PostalDistrictApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		/// <summary>
		/// The service typed interface which allows a compiler to use type information marked by call sites code.
		/// </summary>
		public override IPostalDistrictApiServiceAsyncClient Service { get { return this; } }
		
/// <inheritdoc/>
		public Task<Response<GetResult<PostalDistrict>>> GetPostalDistrictByCodeAsync(GetPostalDistrictByCodeRequest request)
		{
			// The request pairs a required CountryName with a required PostalCode, and the result
			// is wrapped in GetResult like the other single-item gets.
			var t = _httpSender.PostAsync<Response<GetResult<PostalDistrict>>>(request, "catalogs", "postalDistrict", "getPostalDistrictByCode");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<GetResult<PostalDistrict>> GetPostalDistrictByCode(GetPostalDistrictByCodeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<PostalDistrict>>>(request, "catalogs", "postalDistrict", "getPostalDistrictByCode");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
/// <inheritdoc/>
		public Task<Response<List<PostalDistrict>>> LookupPostalDistrictAsync(LookupPostalDistrictRequest request)
		{
			// Unlike the by-code get, this lookup is typed to return a plain List<PostalDistrict>.
			var t = _httpSender.PostAsync<Response<List<PostalDistrict>>>(request, "catalogs", "postalDistrict", "lookupPostalDistrict");
			t.ConfigureAwait(false);
			return t;
		}

/// <inheritdoc/>
		public Response<List<PostalDistrict>> LookupPostalDistrict(LookupPostalDistrictRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<PostalDistrict>>>(request, "catalogs", "postalDistrict", "lookupPostalDistrict");
			}
			catch(Exception exc)
			{
				_log.Warn(exc.ToString());
				throw;
			}
		}
		
	}
	#endregion //Async Clients
	
	/// <summary>
	/// As an IModuleRegistrar, this class adds the catalog web clients to the container when
	/// RegisterComponents is called.
	/// </summary>
	internal class ModuleInit : IModuleRegistrar
	{
		/// <summary>
		/// Each client class is registered under four service types, in this order: IWebClient of
		/// its async interface, the async interface, IWebClient of its sync interface, and the sync
		/// interface. Eight classes times four gives the 32 lines below. A new operation needs no
		/// change here, but a new client class needs all four lines, or the missing interface gets
		/// no mapping from this registrar.
		/// </summary>
		public void RegisterComponents(IQualaraAppContainerRegistry registry)
		{
			registry.Register<IWebClient<ICatalogApiServiceAsyncClient>, CatalogApiServiceClient>();
			registry.Register<ICatalogApiServiceAsyncClient, CatalogApiServiceClient>();
			registry.Register<IWebClient<ICatalogApiServiceClient>, CatalogApiServiceClient>();
			registry.Register<ICatalogApiServiceClient, CatalogApiServiceClient>();
			registry.Register<IWebClient<ICatalogValueApiServiceAsyncClient>, CatalogValueApiServiceClient>();
			registry.Register<ICatalogValueApiServiceAsyncClient, CatalogValueApiServiceClient>();
			registry.Register<IWebClient<ICatalogValueApiServiceClient>, CatalogValueApiServiceClient>();
			registry.Register<ICatalogValueApiServiceClient, CatalogValueApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogApiServiceAsyncClient>, SimpleCatalogApiServiceClient>();
			registry.Register<ISimpleCatalogApiServiceAsyncClient, SimpleCatalogApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogApiServiceClient>, SimpleCatalogApiServiceClient>();
			registry.Register<ISimpleCatalogApiServiceClient, SimpleCatalogApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogBatchApiServiceAsyncClient>, SimpleCatalogBatchApiServiceClient>();
			registry.Register<ISimpleCatalogBatchApiServiceAsyncClient, SimpleCatalogBatchApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogBatchApiServiceClient>, SimpleCatalogBatchApiServiceClient>();
			registry.Register<ISimpleCatalogBatchApiServiceClient, SimpleCatalogBatchApiServiceClient>();
			// SimpleCatalogValueApiServiceClient implements both
			// ISimpleCatalogValueApiServiceAsyncClient and ISimpleCatalogValueApiServiceClient,
			// which is what allows all four of these registrations to point at it.
			registry.Register<IWebClient<ISimpleCatalogValueApiServiceAsyncClient>, SimpleCatalogValueApiServiceClient>();
			registry.Register<ISimpleCatalogValueApiServiceAsyncClient, SimpleCatalogValueApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogValueApiServiceClient>, SimpleCatalogValueApiServiceClient>();
			registry.Register<ISimpleCatalogValueApiServiceClient, SimpleCatalogValueApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogValueBatchApiServiceAsyncClient>, SimpleCatalogValueBatchApiServiceClient>();
			registry.Register<ISimpleCatalogValueBatchApiServiceAsyncClient, SimpleCatalogValueBatchApiServiceClient>();
			registry.Register<IWebClient<ISimpleCatalogValueBatchApiServiceClient>, SimpleCatalogValueBatchApiServiceClient>();
			registry.Register<ISimpleCatalogValueBatchApiServiceClient, SimpleCatalogValueBatchApiServiceClient>();
			registry.Register<IWebClient<ICountryApiServiceAsyncClient>, CountryApiServiceClient>();
			registry.Register<ICountryApiServiceAsyncClient, CountryApiServiceClient>();
			registry.Register<IWebClient<ICountryApiServiceClient>, CountryApiServiceClient>();
			registry.Register<ICountryApiServiceClient, CountryApiServiceClient>();
			registry.Register<IWebClient<IPostalDistrictApiServiceAsyncClient>, PostalDistrictApiServiceClient>();
			registry.Register<IPostalDistrictApiServiceAsyncClient, PostalDistrictApiServiceClient>();
			registry.Register<IWebClient<IPostalDistrictApiServiceClient>, PostalDistrictApiServiceClient>();
			registry.Register<IPostalDistrictApiServiceClient, PostalDistrictApiServiceClient>();
		}
	}
}
