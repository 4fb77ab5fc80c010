/*
 * Declares the blocking calls for sales order types. These are maintenance commands, a command
 * that makes a type the default for an organizational unit, reads of one type, the default type or
 * all types as int-keyed entries, and checks on edit layouts and system name uniqueness. Each call
 * takes a single command or request object and returns a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderTypeApiServiceClient
{
    /// <summary>
    /// Checking whether an edit layout is defined returns a dedicated result type, whereas fetching
    /// the layout itself through GetSalesOrderEditLayout wraps it in GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<CheckSalesOrderEditLayoutDefinedResult> CheckSalesOrderEditLayoutDefined(
        CheckSalesOrderEditLayoutDefinedRequest request);

    [MustUseReturnValue]
    Response<CreateResult> CreateSalesOrderType(CreateSalesOrderTypeCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteSalesOrderType(DeleteSalesOrderTypeCommand command);

    [MustUseReturnValue]
    Response<GetResult<SalesOrderType>> GetDefaultSalesOrderType(GetDefaultSalesOrderTypeRequest request);

    [MustUseReturnValue]
    Response<GetResult<SalesOrderEditLayout>> GetSalesOrderEditLayout(GetSalesOrderEditLayoutRequest request);

    [MustUseReturnValue]
    Response<GetResult<SalesOrderType>> GetSalesOrderType(GetSalesOrderTypeRequest request);

    [MustUseReturnValue]
    Response<GetResult<SalesOrderTypeDefinedLayoutKinds>> GetSalesOrderTypeDefinedLayoutKinds(
        GetSalesOrderTypeDefinedLayoutKindsRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, SalesOrderType>>> GetSalesOrderTypes(GetSalesOrderTypesRequest request);

    [MustUseReturnValue]
    Response<bool> IsSaleOrderTypeSystemNameUnique(IsSaleOrderTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> MakeSalesOrderTypeDefaultForOrganizationalUnit(
        MakeSalesOrderTypeDefaultForOrganizationalUnitCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSalesOrderType(UpdateSalesOrderTypeCommand command);
}
