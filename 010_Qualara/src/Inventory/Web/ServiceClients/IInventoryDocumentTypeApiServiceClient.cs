/*
 * Synchronous inventory document type operations: create, which returns an int, delete, which
 * returns a DeleteResultCode, single and list reads, a system-name uniqueness check, and update,
 * which returns Unit.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryDocumentTypeApiServiceClient
{
    [MustUseReturnValue] Response<int> CreateInventoryDocumentType(CreateInventoryDocumentTypeCommand command);
    [MustUseReturnValue] Response<DeleteResultCode> DeleteInventoryDocumentType(DeleteInventoryDocumentTypeCommand command);
    [MustUseReturnValue] Response<GetResult<InventoryDocumentType>> GetInventoryDocumentType(GetInventoryDocumentTypeRequest request);
    /// <summary>
    /// Returns ResponseList rather than Response, unlike the other members.
    /// </summary>
    [MustUseReturnValue] ResponseList<InventoryDocumentType> GetInventoryDocumentTypes(GetInventoryDocumentTypesRequest request);
    [MustUseReturnValue] Response<bool> IsInventoryDocumentTypeSystemNameUnique(IsInventoryDocumentTypeSystemNameUniqueRequest request);
    [MustUseReturnValue] Response<Unit> UpdateInventoryDocumentType(UpdateInventoryDocumentTypeCommand command);
}
