/*
 * Declares the Task-returning forms of the sales price type client calls. Because the interface
 * inherits ISalesPriceTypeApiServiceClient, any implementation must supply both the blocking and
 * the awaitable form of each call. Each async method wraps in Task exactly the Response type its
 * blocking twin returns, so callers can switch forms without changing how they handle results.
 * Commands drive create, update, delete and the update-by-source setup and cancel calls, while
 * requests drive the reads.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Inheriting the blocking interface means a reference of this type exposes both method sets.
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

    /// <summary>
    /// Each KeyedResult pairs one sales price type with the set of setup operation kinds in
    /// progress for it, and the HashSet holds each kind at most once per type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>>> GetSalesPriceTypeSetupOperationsInProgressAsync(GetSalesPriceTypeSetupOperationsInProgressRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>>> GetSalesPriceTypeUsageAsync(GetSalesPriceTypeUsageRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsSalesPriceTypeSystemNameUniqueAsync(IsSalesPriceTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>>> SetupUpdateBySourcePriceTypeAsync(SetupUpdateBySourcePriceTypeCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<UpdateSalesPriceTypeResultCode>>> UpdateSalesPriceTypeAsync(UpdateSalesPriceTypeCommand command);
}
