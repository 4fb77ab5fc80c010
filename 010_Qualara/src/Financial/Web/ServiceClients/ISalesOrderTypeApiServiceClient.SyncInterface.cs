/*
 * Declares the synchronous calls a web client makes for sales order types. They create, update,
 * delete and read a type, find the default type and make a type the default for an organizational
 * unit. They also check a system name for uniqueness, read the edit layout and read which layout
 * kinds a type defines. Every call takes one request or command object and returns its result
 * wrapped in Response<T>, with Unit where a command carries no data back.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesOrderTypeApiServiceClient
    {
        [MustUseReturnValue]
        Response<CheckSalesOrderEditLayoutDefinedResult> CheckSalesOrderEditLayoutDefined(CheckSalesOrderEditLayoutDefinedRequest request);
        /// <summary>
        /// Creating returns a CreateResult, while updating and deleting return only
        /// Response&lt;Unit&gt;.
        /// </summary>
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
        Response<GetResult<SalesOrderTypeDefinedLayoutKinds>> GetSalesOrderTypeDefinedLayoutKinds(GetSalesOrderTypeDefinedLayoutKindsRequest request);
        /// <summary>
        /// The list pairs each returned SalesOrderType with an int key through KeyedResult&lt;int,
        /// SalesOrderType&gt;.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, SalesOrderType>>> GetSalesOrderTypes(GetSalesOrderTypesRequest request);
        [MustUseReturnValue]
        Response<bool> IsSaleOrderTypeSystemNameUnique(IsSaleOrderTypeSystemNameUniqueRequest request);
        [MustUseReturnValue]
        Response<Unit> MakeSalesOrderTypeDefaultForOrganizationalUnit(MakeSalesOrderTypeDefaultForOrganizationalUnitCommand command);
        [MustUseReturnValue]
        Response<Unit> UpdateSalesOrderType(UpdateSalesOrderTypeCommand command);
    }
}
