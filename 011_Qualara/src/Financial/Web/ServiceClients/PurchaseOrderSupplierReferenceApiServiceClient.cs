/*
 * Exposes one remote lookup, finding purchase orders by supplier reference, in synchronous and
 * asynchronous forms over the shared IHttpSender. Both forms POST the request with the segments
 * "financial", "purchaseOrderSupplierReference" and the operation name, and return
 * Response<GetListResult<PurchaseOrder>> as the sender produced it. The sync form logs any
 * exception at Warn and rethrows it; the async form returns the sender's task without logging.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
	internal class PurchaseOrderSupplierReferenceApiServiceClient : WebClient<IPurchaseOrderSupplierReferenceApiServiceAsyncClient>, IPurchaseOrderSupplierReferenceApiServiceAsyncClient, IPurchaseOrderSupplierReferenceApiServiceClient
	{
		public PurchaseOrderSupplierReferenceApiServiceClient(WebClientConfiguration config, ILog<PurchaseOrderSupplierReferenceApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		public override IPurchaseOrderSupplierReferenceApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		public Task<Response<GetListResult<PurchaseOrder>>> GetPurchaseOrdersBySupplierReferenceAsync(GetPurchaseOrdersBySupplierReferenceRequest request)
		{
			// The second segment here is purchaseOrderSupplierReference, not purchaseOrder, and
			// both forms must keep that string identical.
			var task = this._httpSender.PostAsync<Response<GetListResult<PurchaseOrder>>>(request, "financial", "purchaseOrderSupplierReference", "getPurchaseOrdersBySupplierReference");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<GetListResult<PurchaseOrder>> GetPurchaseOrdersBySupplierReference(GetPurchaseOrdersBySupplierReferenceRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<GetListResult<PurchaseOrder>>>(request, "financial", "purchaseOrderSupplierReference", "getPurchaseOrdersBySupplierReference");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
	}
}
