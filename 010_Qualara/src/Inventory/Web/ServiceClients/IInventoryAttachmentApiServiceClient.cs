/*
 * Synchronous inventory attachment operations: create, which yields an int, delete, which yields a
 * DeleteResultCode, update, which yields Unit, single and paged reads, and lookups by product,
 * product instance and target. Every result is wrapped in Response.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryAttachmentApiServiceClient
{
    [MustUseReturnValue] Response<int> CreateInventoryAttachment(CreateInventoryAttachmentCommand command);
    [MustUseReturnValue] Response<DeleteResultCode> DeleteInventoryAttachment(DeleteInventoryAttachmentCommand command);
    [MustUseReturnValue] Response<GetResult<InventoryAttachment>> GetInventoryAttachment(GetInventoryAttachmentRequest request);
    [MustUseReturnValue] Response<InventoryAttachmentPagedResult> GetInventoryAttachmentPage(GetInventoryAttachmentPageRequest request);
    /// <summary>
    /// Returns IReadOnlyList, whereas the product-instance lookup below returns a mutable IList.
    /// </summary>
    [MustUseReturnValue] Response<IReadOnlyList<InventoryAttachment>> GetInventoryAttachmentsByProduct(GetInventoryAttachmentsByProductRequest request);
    [MustUseReturnValue] Response<IList<InventoryAttachment>> GetInventoryAttachmentsByProductInstance(GetInventoryAttachmentsByProductInstanceRequest request);
    /// <summary>
    /// Groups the results as KeyedResult entries, each pairing an int key with an IList of
    /// attachments.
    /// </summary>
    [MustUseReturnValue] Response<IList<KeyedResult<int, IList<InventoryAttachment>>>> GetInventoryAttachmentsByTarget(GetInventoryAttachmentsByTargetRequest request);
    [MustUseReturnValue] Response<Unit> UpdateInventoryAttachment(UpdateInventoryAttachmentCommand command);
}
