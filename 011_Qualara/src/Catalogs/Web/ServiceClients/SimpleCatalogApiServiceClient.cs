/*
 * Gives callers the simple catalog operations of a remote API: create, several kinds of read, a
 * read of an edit model, and update. Each operation comes as a task-returning method that hands
 * back the sender's task directly, and as a blocking method that logs any exception at warning
 * level and rethrows it. Every call passes its request or command to the shared HTTP sender with
 * "catalogs", "simpleCatalog" and the operation name. Service returns this object, so the base
 * class reaches the same methods.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Catalogs.Web.ServiceClients
{
	internal class SimpleCatalogApiServiceClient : WebClient<ISimpleCatalogApiServiceAsyncClient>, ISimpleCatalogApiServiceAsyncClient, ISimpleCatalogApiServiceClient
	{
		public SimpleCatalogApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}


		/// <summary>
		/// Returning this keeps a single instance behind both the sync and async interfaces.
		/// </summary>
		public override ISimpleCatalogApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Commands travel exactly as requests do; the only visible difference is the parameter
		/// name. The Response carries an int result.
		/// </summary>
		public Task<global::Qualara.Core.Contract.Api.Response.Response<int>> CreateSimpleCatalogAsync(CreateSimpleCatalogCommand command)
		{
			var task = _httpSender.PostAsync<global::Qualara.Core.Contract.Api.Response.Response<int>>(command, "catalogs", "simpleCatalog", "createSimpleCatalog");
			task.ConfigureAwait(false);
			return task;
		}

		public global::Qualara.Core.Contract.Api.Response.Response<int> CreateSimpleCatalog(CreateSimpleCatalogCommand command)
		{
			try
			{
				return _httpSender.Post<global::Qualara.Core.Contract.Api.Response.Response<int>>(command, "catalogs", "simpleCatalog", "createSimpleCatalog");
			}
			catch (System.Exception e)
			{
				// ToString records the exception's type, message and stack before the bare throw
				// rethrows the same object. Wrapping or replacing the exception here would change
				// what callers catch.
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Uses the same GetCatalogsRequest type and operation name as the catalog client, but
		/// addresses "simpleCatalog" instead of "catalog" and expects SimpleCatalog entries keyed
		/// by int. The two calls therefore return different shapes.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>> GetCatalogsAsync(GetCatalogsRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getCatalogs");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>> GetCatalogs(GetCatalogsRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getCatalogs");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// GetSimpleCatalog and GetSimpleCatalogBySystemName both yield a single SimpleCatalog
		/// inside a GetResult. They differ in request type and operation name.
		/// </summary>
		public Task<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>> GetSimpleCatalogAsync(GetSimpleCatalogRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalog");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>> GetSimpleCatalog(GetSimpleCatalogRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalog");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>> GetSimpleCatalogBySystemNameAsync(GetSimpleCatalogBySystemNameRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalogBySystemName");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>> GetSimpleCatalogBySystemName(GetSimpleCatalogBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalogBySystemName");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The plural request is paired with a ResponseList whose entries are keyed by string,
		/// whereas GetSimpleCatalogBySystemName returns a single GetResult.
		/// </summary>
		public Task<ResponseList<KeyedResult<string, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>> GetSimpleCatalogBySystemNamesAsync(GetSimpleCatalogBySystemNamesRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<string, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalogBySystemNames");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<string, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>> GetSimpleCatalogBySystemNames(GetSimpleCatalogBySystemNamesRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<string, Qualara.Catalogs.Web.ServiceClients.SimpleCatalog>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalogBySystemNames");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns a SimpleCatalogResourceEditModel, not a SimpleCatalog, so its shape differs from
		/// the one the other reads produce.
		/// </summary>
		public Task<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalogResourceEditModel>>> GetSimpleCatalogForEditAsync(GetSimpleCatalogForEditRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalogResourceEditModel>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalogForEdit");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalogResourceEditModel>> GetSimpleCatalogForEdit(GetSimpleCatalogForEditRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.SimpleCatalogResourceEditModel>>>(request, "catalogs", "simpleCatalog", "getSimpleCatalogForEdit");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The Response carries Unit as its payload, so there is no result value to read beyond
		/// what Response itself holds.
		/// </summary>
		public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateSimpleCatalogAsync(UpdateSimpleCatalogCommand command)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "catalogs", "simpleCatalog", "updateSimpleCatalog");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Blocking form of the update; any exception from the sender is logged and then rethrown
		/// unchanged.
		/// </summary>
		public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateSimpleCatalog(UpdateSimpleCatalogCommand command)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "catalogs", "simpleCatalog", "updateSimpleCatalog");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
