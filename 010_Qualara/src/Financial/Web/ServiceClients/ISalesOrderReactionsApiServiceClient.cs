/*
 * Declares two blocking reads, one per reaction kind. Each takes a dedicated request object and
 * returns the matching reaction type inside Response, with no GetResult wrapper, unlike most reads
 * in these clients.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderReactionsApiServiceClient
{
    [MustUseReturnValue]
    Response<SalesOrderReactionOnBooleanFieldChange> GetSalesOrderReactionOnBooleanFieldChange(
        GetSalesOrderReactionOnBooleanFieldChangeRequest request);

    [MustUseReturnValue]
    Response<SalesOrderReactionOnTrigger> GetSalesOrderReactionOnTrigger(
        GetSalesOrderReactionOnTriggerRequest request);
}
