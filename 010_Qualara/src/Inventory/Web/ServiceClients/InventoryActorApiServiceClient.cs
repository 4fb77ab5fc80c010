/*
 * Calls a remote inventory actor API over HTTP POST and offers each of its three operations (list
 * of actors, page of actors, actor texts) in both a task-returning form and a blocking form. Every
 * method passes the request object and a fixed set of three path strings to the injected sender,
 * then returns the sender's typed response wrapper unchanged. The blocking forms log the full text
 * of any exception as a warning and rethrow it. The task forms return the sender's task directly,
 * so a failure reaches whoever awaits it without being logged here.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	using Qualara.Actors.Web.ServiceClients;
	using Qualara.Core.Contract.Api;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;
	using Qualara.Core.Contract.WebClient;

	internal class InventoryActorApiServiceClient : WebClient<IInventoryActorApiServiceAsyncClient>,
	                                                IInventoryActorApiServiceAsyncClient,
	                                                IInventoryActorApiServiceClient
	{
		public InventoryActorApiServiceClient(WebClientConfiguration config, ILog<InventoryActorApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, so the async client interface exposed through the base type is
		/// served by the same object and sender.
		/// </summary>
		public override IInventoryActorApiServiceAsyncClient Service => this;

		/// <summary>
		/// The path strings here must stay identical to those in GetActors so that both forms reach
		/// the same remote operation.
		/// </summary>
		public Task<Response<IList<Actor>>> GetActorsAsync(GetInventoryActorsRequest request)
		{
			var call = _httpSender.PostAsync<Response<IList<Actor>>>(request, "inventory", "inventoryActor", "getActors");
			call.ConfigureAwait(false);
			return call;
		}

		public Response<IList<Actor>> GetActors(GetInventoryActorsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<Actor>>>(request, "inventory", "inventoryActor", "getActors");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				// A bare throw rethrows the same exception with its original stack trace, so the
				// caller sees the sender's failure after it has been logged.
				throw;
			}
		}

		public Task<Response<GetActorsPageResult>> GetActorsPageAsync(GetInventoryActorsPageRequest request)
		{
			var call = _httpSender.PostAsync<Response<GetActorsPageResult>>(request, "inventory", "inventoryActor", "getActorsPage");
			call.ConfigureAwait(false);
			return call;
		}

		public Response<GetActorsPageResult> GetActorsPage(GetInventoryActorsPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetActorsPageResult>>(request, "inventory", "inventoryActor", "getActorsPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<IList<KeyedResult<int, EntityDescriptor>>>> GetActorTextsAsync(GetInventoryActorTextsRequest request)
		{
			var call = _httpSender.PostAsync<Response<IList<KeyedResult<int, EntityDescriptor>>>>(request,
			                                                                                      "inventory",
			                                                                                      "inventoryActor",
			                                                                                      "getActorTexts");
			call.ConfigureAwait(false);
			return call;
		}

		public Response<IList<KeyedResult<int, EntityDescriptor>>> GetActorTexts(GetInventoryActorTextsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, EntityDescriptor>>>>(request,
				                                                                                 "inventory",
				                                                                                 "inventoryActor",
				                                                                                 "getActorTexts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
