/*
 * Provides awaitable versions of the sales order type client it extends. These cover creating,
 * updating and deleting types and making one the default for an organizational unit. They also
 * read a type, the default type, the full keyed list, its edit layout and defined layout kinds,
 * and check whether a system name is unique or an edit layout is defined. Each member keeps the
 * argument and payload type of its synchronous namesake.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderTypeApiServiceAsyncClient : ISalesOrderTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CheckSalesOrderEditLayoutDefinedResult>> CheckSalesOrderEditLayoutDefinedAsync(
        CheckSalesOrderEditLayoutDefinedRequest request);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSalesOrderTypeAsync(CreateSalesOrderTypeCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteSalesOrderTypeAsync(DeleteSalesOrderTypeCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderType>>> GetDefaultSalesOrderTypeAsync(GetDefaultSalesOrderTypeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderEditLayout>>> GetSalesOrderEditLayoutAsync(
        GetSalesOrderEditLayoutRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderType>>> GetSalesOrderTypeAsync(GetSalesOrderTypeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SalesOrderTypeDefinedLayoutKinds>>> GetSalesOrderTypeDefinedLayoutKindsAsync(
        GetSalesOrderTypeDefinedLayoutKindsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, SalesOrderType>>>> GetSalesOrderTypesAsync(
        GetSalesOrderTypesRequest request);

    /// <summary>
    /// The uniqueness answer is the bool payload of the Response, not a separate result object, so
    /// callers read it straight from the payload.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<bool>> IsSaleOrderTypeSystemNameUniqueAsync(IsSaleOrderTypeSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> MakeSalesOrderTypeDefaultForOrganizationalUnitAsync(
        MakeSalesOrderTypeDefaultForOrganizationalUnitCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSalesOrderTypeAsync(UpdateSalesOrderTypeCommand command);
}
