/*
 * Sends a simple catalog batch command to a remote API through the injected HTTP sender. The
 * result is a Response holding a list of SequenceResult values. The async method returns the
 * sender's task directly, while the blocking one logs any exception at warning level and rethrows
 * it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Catalogs.Web.ServiceClients
{
	internal class SimpleCatalogBatchApiServiceClient : WebClient<ISimpleCatalogBatchApiServiceAsyncClient>, ISimpleCatalogBatchApiServiceAsyncClient, ISimpleCatalogBatchApiServiceClient
	{
		public SimpleCatalogBatchApiServiceClient(WebClientConfiguration config, ILog<SimpleCatalogBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}


		public override ISimpleCatalogBatchApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// The whole BatchCommand goes out in one post with "catalogs", "simpleCatalogBatch" and
		/// "executeBatch"; nothing here inspects or splits the command.
		/// </summary>
		public Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
		{
			var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command, "catalogs", "simpleCatalogBatch", "executeBatch");
			task.ConfigureAwait(false);
			return task;
		}

		public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>> ExecuteBatch(BatchCommand command)
		{
			try
			{
				return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command, "catalogs", "simpleCatalogBatch", "executeBatch");
			}
			catch (System.Exception e)
			{
				// The exception text is logged before the bare throw, so the caller gets the
				// original exception and stack.
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
