/*
 * Declares the client calls for sales price types: create, read by id or by system name, list,
 * update, delete, system-name uniqueness and usage. It also covers setting up or cancelling an
 * update by a source price type, plus queries on setup status and on setup operations in progress.
 * Each call takes one request or command. The async interface extends the sync one and repeats
 * each of its twelve methods with Task and an Async suffix.
 */
#nullable disable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISalesPriceTypeApiServiceClient
{
    /// <summary>
    /// Cancel and SetupUpdateBySourcePriceType form a pair; each reports through a CommandResult
    /// with its own result code enum.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>> CancelUpdateBySourcePriceType(CancelUpdateBySourcePriceTypeCommand command);

    /// <summary>
    /// Creation returns a dedicated CreateSalesPriceTypeResult, unlike the template and variant
    /// clients, which return an int or a ProductVariantUpdateResult.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateSalesPriceTypeResult> CreateSalesPriceType(CreateSalesPriceTypeCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteSalesPriceType(DeleteSalesPriceTypeCommand command);

    /// <summary>
    /// SalesPricesSetupStatusResult comes back without a GetResult wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<SalesPricesSetupStatusResult> GetSalesPricesSetupStatus(GetSalesPricesSetupStatusRequest request);

    [MustUseReturnValue]
    Response<GetResult<SalesPriceType>> GetSalesPriceType(GetSalesPriceTypeRequest request);

    [MustUseReturnValue]
    Response<GetResult<SalesPriceType>> GetSalesPriceTypeBySystemName(GetSalesPriceTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Response<IList<SalesPriceType>> GetSalesPriceTypes(GetSalesPriceTypesRequest request);

    /// <summary>
    /// Each entry keys a SalesPriceType to a set of setup operation kinds. Because the set is a
    /// HashSet, a kind appears at most once per type.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>> GetSalesPriceTypeSetupOperationsInProgress(
        GetSalesPriceTypeSetupOperationsInProgressRequest request);

    [MustUseReturnValue]
    Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>> GetSalesPriceTypeUsage(GetSalesPriceTypeUsageRequest request);

    [MustUseReturnValue]
    Response<bool> IsSalesPriceTypeSystemNameUnique(IsSalesPriceTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>> SetupUpdateBySourcePriceType(SetupUpdateBySourcePriceTypeCommand command);

    /// <summary>
    /// Update returns a CommandResult with UpdateSalesPriceTypeResultCode, so callers read an
    /// outcome code instead of the Unit that the template update returns.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<UpdateSalesPriceTypeResultCode>> UpdateSalesPriceType(UpdateSalesPriceTypeCommand command);
}

/// <summary>
/// Extends the sync contract, so implementers provide twenty-four methods in all.
/// </summary>
public interface ISalesPriceTypeApiServiceAsyncClient : ISalesPriceTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>>> CancelUpdateBySourcePriceTypeAsync(CancelUpdateBySourcePriceTypeCommand command);

    [MustUseReturnValue]
    Task<Response<CreateSalesPriceTypeResult>> CreateSalesPriceTypeAsync(CreateSalesPriceTypeCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteSalesPriceTypeAsync(DeleteSalesPriceTypeCommand command);

    [MustUseReturnValue]
    Task<Response<SalesPricesSetupStatusResult>> GetSalesPricesSetupStatusAsync(GetSalesPricesSetupStatusRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesPriceType>>> GetSalesPriceTypeAsync(GetSalesPriceTypeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesPriceType>>> GetSalesPriceTypeBySystemNameAsync(GetSalesPriceTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<IList<SalesPriceType>>> GetSalesPriceTypesAsync(GetSalesPriceTypesRequest request);

    [MustUseReturnValue]
    Task<Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>>> GetSalesPriceTypeSetupOperationsInProgressAsync(
        GetSalesPriceTypeSetupOperationsInProgressRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>>> GetSalesPriceTypeUsageAsync(GetSalesPriceTypeUsageRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsSalesPriceTypeSystemNameUniqueAsync(IsSalesPriceTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>>> SetupUpdateBySourcePriceTypeAsync(SetupUpdateBySourcePriceTypeCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<UpdateSalesPriceTypeResultCode>>> UpdateSalesPriceTypeAsync(UpdateSalesPriceTypeCommand command);
}
