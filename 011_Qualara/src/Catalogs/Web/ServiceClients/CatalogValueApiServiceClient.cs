/*
 * Forwards catalog value queries to a remote API through the injected HTTP sender. Each operation
 * is offered as a task-returning method and as a blocking method that logs failures and rethrows
 * them. Every call passes its request along with "catalogs", "catalogValue" and an operation name.
 * The object also serves as its own async service.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Catalogs.Web.ServiceClients
{
	internal class CatalogValueApiServiceClient : WebClient<ICatalogValueApiServiceAsyncClient>, ICatalogValueApiServiceAsyncClient, ICatalogValueApiServiceClient
	{
		public CatalogValueApiServiceClient(WebClientConfiguration config, ILog<CatalogValueApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}


		/// <summary>
		/// Returns this, so service calls made through the base class land on the methods below.
		/// </summary>
		public override ICatalogValueApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Entries pair an int key with a CatalogValue, and the sender's task is handed back
		/// unawaited.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.CatalogValue>>> GetCatalogValuesAsync(GetCatalogValuesRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.CatalogValue>>>(request, "catalogs", "catalogValue", "getCatalogValues");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.CatalogValue>> GetCatalogValues(GetCatalogValuesRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<int, Qualara.Catalogs.Web.ServiceClients.CatalogValue>>>(request, "catalogs", "catalogValue", "getCatalogValues");
			}
			catch (System.Exception e)
			{
				// Writes the exception text at warning level before the bare throw rethrows it
				// with its original stack. The async methods have no such handler, so their
				// failures reach the awaiting caller unlogged.
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Here the entries are keyed by string rather than by int as in GetCatalogValues, and each
		/// one carries a CatalogValuesContainer.
		/// </summary>
		public Task<ResponseList<KeyedResult<string, CatalogValuesContainer>>> GetCatalogValuesForCatalogsAsync(GetCatalogValuesForCatalogsRequest request)
		{
			var task = _httpSender.PostAsync<ResponseList<KeyedResult<string, CatalogValuesContainer>>>(request, "catalogs", "catalogValue", "getCatalogValuesForCatalogs");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<string, CatalogValuesContainer>> GetCatalogValuesForCatalogs(GetCatalogValuesForCatalogsRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<string, CatalogValuesContainer>>>(request, "catalogs", "catalogValue", "getCatalogValuesForCatalogs");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// IsCatalogValueEnabled and IsCatalogValueExists both return a Response of bool computed
		/// remotely; the request is not checked on this side.
		/// </summary>
		public Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsCatalogValueEnabledAsync(IsCatalogValueEnabledRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalogValue", "isCatalogValueEnabled");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<bool> IsCatalogValueEnabled(IsCatalogValueEnabledRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalogValue", "isCatalogValueEnabled");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsCatalogValueExistsAsync(IsCatalogValueExistsRequest request)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalogValue", "isCatalogValueExists");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<bool> IsCatalogValueExists(IsCatalogValueExistsRequest request)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "catalogs", "catalogValue", "isCatalogValueExists");
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
