/*
 * Declares the synchronous client contract for actor bulk operations: start one from a filter
 * command or from an id command, read its status, or cancel it. Both start paths return the same
 * CreateBulkOperationResult, so code after the start need not know which path was taken.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.BulkOperations.Models;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorBulkOperationApiServiceClient
	{

        #region CreateActorBulkOperationForFilterCommand

        /// <summary>
        /// Every member is tagged MustUseReturnValue. No member has out or ref parameters, so the
        /// returned Response is the only channel for the call's result.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateBulkOperationResult> CreateActorBulkOperationForFilter(CreateActorBulkOperationForFilterCommand command);

        #endregion


        #region CreateActorBulkOperationForIdsCommand

        [MustUseReturnValue]
        Response<CreateBulkOperationResult> CreateActorBulkOperationForIds(CreateActorBulkOperationForIdsCommand command);

        #endregion

        #region GetActorBulkOperationStatusRequest

        [MustUseReturnValue]
        Response<GetResult<BulkOperationStatus>> GetActorBulkOperationStatus(GetActorBulkOperationStatusRequest request);

        #endregion

        #region CancelActorBulkOperationCommand

        [MustUseReturnValue]
        Response<CancelBulkOperationResult> CancelActorBulkOperation(CancelActorBulkOperationCommand command);

        #endregion
    }
}
