/*
 * Exposes the catalog operations of a remote API as pairs of methods: one returns a task and one
 * blocks. Each method passes its request unchanged to the injected HTTP sender, together with
 * "catalogs", "catalog" and an operation name, and returns the typed response the sender produces.
 * One object acts as both the sync and the async client, and Service returns that same instance.
 * The class declares no fields of its own, so calls may be made in any order.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Catalogs.Web.ServiceClients
{
	/// <summary>
	/// Both client interfaces are implemented on one object, so a caller holding either one reaches
	/// the same sender and logger. The base class takes the async interface as its type argument,
	/// which is why Service has that type.
	/// </summary>
	internal class CatalogApiServiceClient : WebClient<ICatalogApiServiceAsyncClient>, ICatalogApiServiceAsyncClient, ICatalogApiServiceClient
	{
		/// <summary>
		/// The configuration, typed logger and sender go straight to the base class, which is where
		/// the _httpSender and _log fields used below come from.
		/// </summary>
		public CatalogApiServiceClient(WebClientConfiguration config, ILog<CatalogApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}


		/// <summary>
		/// Returns this instance rather than a separate object, so the service the base class
		/// exposes is this class's own async methods.
		/// </summary>
		public override ICatalogApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// The sender's task is returned without being awaited, so any failure reaches whoever
		/// awaits it. Unlike in the blocking twin, it is not written to the warning log.
		/// </summary>
		public Task<global::Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.Catalog>>> GetCatalogBySystemNameAsync(GetCatalogBySystemNameRequest request)
		{
			var task = _httpSender.PostAsync<global::Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.Catalog>>>(request, "catalogs", "catalog", "getCatalogBySystemName");
			task.ConfigureAwait(false);
			return task;
		}

		public global::Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.Catalog>> GetCatalogBySystemName(GetCatalogBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<global::Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Catalogs.Web.ServiceClients.Catalog>>>(request, "catalogs", "catalog", "getCatalogBySystemName");
			}
			catch (System.Exception e)
			{
				// Writes the full exception text at warning level. The bare throw then rethrows
				// the original exception with its stack intact, so callers still see the failure.
				// Every blocking method in this client follows the same pattern.
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Entries in the ResponseList pair an int key with a Catalog.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.Catalog>>> GetCatalogsAsync(GetCatalogsRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.Catalog>>>(request, "catalogs", "catalog", "getCatalogs");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.Catalog>> GetCatalogs(GetCatalogsRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.Catalog>>>(request, "catalogs", "catalog", "getCatalogs");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// IsCatalogEnabled, IsCatalogExists and IsCatalogSystemNameUnique each return a Response
		/// carrying a bool. They differ only in request type and operation name, and nothing is
		/// checked on this side.
		/// </summary>
		public Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsCatalogEnabledAsync(IsCatalogEnabledRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalog", "isCatalogEnabled");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<bool> IsCatalogEnabled(IsCatalogEnabledRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalog", "isCatalogEnabled");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsCatalogExistsAsync(IsCatalogExistsRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalog", "isCatalogExists");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<bool> IsCatalogExists(IsCatalogExistsRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalog", "isCatalogExists");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsCatalogSystemNameUniqueAsync(IsCatalogSystemNameUniqueRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalog", "isCatalogSystemNameUnique");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<bool> IsCatalogSystemNameUnique(IsCatalogSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalog", "isCatalogSystemNameUnique");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike GetCatalogs, the lookup returns a plain List of Catalog inside a Response, with
		/// no key attached to each entry.
		/// </summary>
		public Task<global::Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Catalogs.Web.ServiceClients.Catalog>>> LookupCatalogsAsync(LookupCatalogsRequest request)
		{
			var task = _httpSender.PostAsync<global::Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Catalogs.Web.ServiceClients.Catalog>>>(request, "catalogs", "catalog", "lookupCatalogs");
			task.ConfigureAwait(false);
			return task;
		}

		public global::Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Catalogs.Web.ServiceClients.Catalog>> LookupCatalogs(LookupCatalogsRequest request)
		{
			try
			{
				return _httpSender.Post<global::Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Catalogs.Web.ServiceClients.Catalog>>>(request, "catalogs", "catalog", "lookupCatalogs");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
