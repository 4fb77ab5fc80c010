/*
 * Task-returning counterpart of the inventory attachment contract, which it extends, so one
 * implementation serves both calling styles. It covers create, which yields an int, delete, which
 * yields a DeleteResultCode, and update, which yields Unit. It also covers single and paged reads,
 * plus lookups by product, product instance and target.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryAttachmentApiServiceAsyncClient : IInventoryAttachmentApiServiceClient
{
    [MustUseReturnValue] Task<Response<int>> CreateInventoryAttachmentAsync(CreateInventoryAttachmentCommand command);
    [MustUseReturnValue] Task<Response<DeleteResultCode>> DeleteInventoryAttachmentAsync(DeleteInventoryAttachmentCommand command);
    [MustUseReturnValue] Task<Response<GetResult<InventoryAttachment>>> GetInventoryAttachmentAsync(GetInventoryAttachmentRequest request);
    [MustUseReturnValue] Task<Response<InventoryAttachmentPagedResult>> GetInventoryAttachmentPageAsync(GetInventoryAttachmentPageRequest request);
    /// <summary>
    /// Unlike the product-instance lookup below, this returns IReadOnlyList, so callers cannot add
    /// to the result through this type.
    /// </summary>
    [MustUseReturnValue] Task<Response<IReadOnlyList<InventoryAttachment>>> GetInventoryAttachmentsByProductAsync(GetInventoryAttachmentsByProductRequest request);
    [MustUseReturnValue] Task<Response<IList<InventoryAttachment>>> GetInventoryAttachmentsByProductInstanceAsync(GetInventoryAttachmentsByProductInstanceRequest request);
    /// <summary>
    /// Returns one KeyedResult per int key, each holding its own list of attachments.
    /// </summary>
    [MustUseReturnValue] Task<Response<IList<KeyedResult<int, IList<InventoryAttachment>>>>> GetInventoryAttachmentsByTargetAsync(GetInventoryAttachmentsByTargetRequest request);
    [MustUseReturnValue] Task<Response<Unit>> UpdateInventoryAttachmentAsync(UpdateInventoryAttachmentCommand command);
}
