/*
 * Declares the synchronous calls for creating, deleting, updating and reading sales order product
 * rules. Each takes one command or request object, returns its outcome inside Response, and is
 * tagged MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderProductRuleApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateSalesOrderProductRule(CreateSalesOrderProductRuleCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteSalesOrderProductRule(DeleteSalesOrderProductRuleCommand command);

    /// <summary>
    /// Matching rules come back as a read-only list, while GetSalesOrderProductRules below returns
    /// a mutable IList.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<SalesOrderProductRule>> GetMatchingSalesOrderProductRules(
        GetMatchingSalesOrderProductRulesRequest request);

    [MustUseReturnValue]
    Response<IList<SalesOrderProductRule>> GetSalesOrderProductRules(GetSalesOrderProductRulesRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSalesOrderProductRule(UpdateSalesOrderProductRuleCommand command);
}
