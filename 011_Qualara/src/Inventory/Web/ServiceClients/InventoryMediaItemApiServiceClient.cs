/*
 * Wraps the inventory thumbnail endpoint in a typed client that offers the call both as a Task and
 * as a blocking method. Both forms hand the request and the route parts "inventory",
 * "inventoryMediaItem" and "getInventoryThumbnailStream" to the inherited IHttpSender as a stream
 * download rather than a post. Only the blocking form logs a failure, at Warn, before rethrowing
 * it.
 */
using System;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients {
	using Qualara.Core.Contract.WebClient;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;


	internal class InventoryMediaItemApiServiceClient : WebClient<IInventoryMediaItemApiServiceAsyncClient>,
		IInventoryMediaItemApiServiceAsyncClient, IInventoryMediaItemApiServiceClient
	{
		public InventoryMediaItemApiServiceClient(WebClientConfiguration config, ILog<InventoryMediaItemApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{ }

		/// <summary>
		/// Service returns the instance itself, which works because this class also implements the
		/// async interface that the base class exposes.
		/// </summary>
		public override IInventoryMediaItemApiServiceAsyncClient Service { get { return this; } }

		public System.Threading.Tasks.Task<Response<Qualara.Core.Contract.Api.Streams.IStreamWithMetadata>> GetInventoryThumbnailStreamAsync(GetInventoryThumbnailStreamRequest request)
		{
			var task = _httpSender.GetStreamAsync(request, "inventory", "inventoryMediaItem", "getInventoryThumbnailStream");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<Qualara.Core.Contract.Api.Streams.IStreamWithMetadata> GetInventoryThumbnailStream(GetInventoryThumbnailStreamRequest request)
		{
			try
			{
				return _httpSender.GetStream(request, "inventory", "inventoryMediaItem", "getInventoryThumbnailStream");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	} // InventoryMediaItemApiServiceClient

} // Qualara.Inventory.Web.ServiceClients
