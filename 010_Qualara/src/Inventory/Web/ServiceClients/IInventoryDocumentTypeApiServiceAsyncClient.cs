/*
 * Extends the synchronous inventory document type contract with Task-returning forms of its six
 * members. They create a document type, which yields an int, delete, which yields a
 * DeleteResultCode, read one or all, check system-name uniqueness, and update.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryDocumentTypeApiServiceAsyncClient : IInventoryDocumentTypeApiServiceClient
{
    [MustUseReturnValue] Task<Response<int>> CreateInventoryDocumentTypeAsync(CreateInventoryDocumentTypeCommand command);
    [MustUseReturnValue] Task<Response<DeleteResultCode>> DeleteInventoryDocumentTypeAsync(DeleteInventoryDocumentTypeCommand command);
    [MustUseReturnValue] Task<Response<GetResult<InventoryDocumentType>>> GetInventoryDocumentTypeAsync(GetInventoryDocumentTypeRequest request);
    /// <summary>
    /// This is the only member here that returns ResponseList instead of Response.
    /// </summary>
    [MustUseReturnValue] Task<ResponseList<InventoryDocumentType>> GetInventoryDocumentTypesAsync(GetInventoryDocumentTypesRequest request);
    [MustUseReturnValue] Task<Response<bool>> IsInventoryDocumentTypeSystemNameUniqueAsync(IsInventoryDocumentTypeSystemNameUniqueRequest request);
    [MustUseReturnValue] Task<Response<Unit>> UpdateInventoryDocumentTypeAsync(UpdateInventoryDocumentTypeCommand command);
}
