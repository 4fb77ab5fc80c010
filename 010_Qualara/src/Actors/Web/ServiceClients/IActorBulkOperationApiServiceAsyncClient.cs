/*
 * Task-returning bulk-operation calls for actors that create a bulk operation, read its status and
 * cancel it. The interface extends IActorBulkOperationApiServiceClient, so implementations must
 * provide the synchronous forms too.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorBulkOperationApiServiceAsyncClient : IActorBulkOperationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CancelBulkOperationResult>> CancelActorBulkOperationAsync(CancelActorBulkOperationCommand command);

    /// <summary>
    /// The two creation entry points, one for a filter and one for ids, return the same
    /// CreateBulkOperationResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CreateBulkOperationResult>> CreateActorBulkOperationForFilterAsync(CreateActorBulkOperationForFilterCommand command);

    [MustUseReturnValue]
    Task<Response<CreateBulkOperationResult>> CreateActorBulkOperationForIdsAsync(CreateActorBulkOperationForIdsCommand command);

    /// <summary>
    /// The status is wrapped in a GetResult inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<BulkOperationStatus>>> GetActorBulkOperationStatusAsync(GetActorBulkOperationStatusRequest request);
}
