/*
 * Blocking contract for product-location bulk operations. A delete operation and a set-priority
 * operation are each created through their own command and return CreateBulkOperationResult,
 * cancellation returns CancelBulkOperationResult, and status is read back as
 * GetResult<BulkOperationStatus>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductLocationBulkOperationApiServiceClient {
		[MustUseReturnValue]
		Response<CancelBulkOperationResult> CancelProductLocationBulkOperation(CancelProductLocationBulkOperationCommand command);

		[MustUseReturnValue]
		Response<CreateBulkOperationResult> CreateProductLocationDeleteBulkOperation(CreateProductLocationDeleteBulkOperationCommand command);

		[MustUseReturnValue]
		Response<CreateBulkOperationResult> CreateProductLocationSetPriorityBulkOperation(CreateProductLocationSetPriorityBulkOperationCommand command);

		[MustUseReturnValue]
		Response<GetResult<BulkOperationStatus>> GetProductLocationBulkOperationStatus(GetProductLocationBulkOperationStatusRequest request);
	}
}
