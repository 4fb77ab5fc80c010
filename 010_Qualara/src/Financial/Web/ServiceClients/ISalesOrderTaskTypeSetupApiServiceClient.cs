/*
 * Declares the blocking calls for maintaining sales order task type setups. Create yields a
 * CreateResult, while delete and update yield Unit. Reads return one setup in GetResult or several
 * as int-keyed KeyedResult entries, the same shapes the sales order type client uses.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderTaskTypeSetupApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateSalesOrderTaskTypeSetup(CreateSalesOrderTaskTypeSetupCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteSalesOrderTaskTypeSetup(DeleteSalesOrderTaskTypeSetupCommand command);

    [MustUseReturnValue]
    Response<GetResult<SalesOrderTaskTypeSetup>> GetSalesOrderTaskTypeSetup(
        GetSalesOrderTaskTypeSetupRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, SalesOrderTaskTypeSetup>>> GetSalesOrderTaskTypeSetups(
        GetSalesOrderTaskTypeSetupsRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSalesOrderTaskTypeSetup(UpdateSalesOrderTaskTypeSetupCommand command);
}
