/*
 * Declares the blocking client calls for sales price types: create, read by request or by system
 * name, list, usage, system name uniqueness, setup status, update, delete, and setting up or
 * cancelling update by a source price type. Every call takes a single command or request object
 * and returns a Response wrapping its payload, and every member carries MustUseReturnValue. Single
 * lookups come back as GetResult, and the update-by-source and update calls each report a
 * CommandResult over their own result code type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISalesPriceTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>> CancelUpdateBySourcePriceType(CancelUpdateBySourcePriceTypeCommand command);

    [MustUseReturnValue]
    Response<CreateSalesPriceTypeResult> CreateSalesPriceType(CreateSalesPriceTypeCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteSalesPriceType(DeleteSalesPriceTypeCommand command);

    [MustUseReturnValue]
    Response<SalesPricesSetupStatusResult> GetSalesPricesSetupStatus(GetSalesPricesSetupStatusRequest request);

    /// <summary>
    /// This lookup and GetSalesPriceTypeBySystemName share the GetResult&lt;SalesPriceType&gt;
    /// shape, so callers can handle either lookup the same way.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SalesPriceType>> GetSalesPriceType(GetSalesPriceTypeRequest request);

    [MustUseReturnValue]
    Response<GetResult<SalesPriceType>> GetSalesPriceTypeBySystemName(GetSalesPriceTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Response<IList<SalesPriceType>> GetSalesPriceTypes(GetSalesPriceTypesRequest request);

    [MustUseReturnValue]
    Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>> GetSalesPriceTypeSetupOperationsInProgress(GetSalesPriceTypeSetupOperationsInProgressRequest request);

    [MustUseReturnValue]
    Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>> GetSalesPriceTypeUsage(GetSalesPriceTypeUsageRequest request);

    [MustUseReturnValue]
    Response<bool> IsSalesPriceTypeSystemNameUnique(IsSalesPriceTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>> SetupUpdateBySourcePriceType(SetupUpdateBySourcePriceTypeCommand command);

    [MustUseReturnValue]
    Response<CommandResult<UpdateSalesPriceTypeResultCode>> UpdateSalesPriceType(UpdateSalesPriceTypeCommand command);
}
