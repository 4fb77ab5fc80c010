using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Api client specification
    /// </summary>
    public interface ISalesOrderProductRuleApiServiceAsyncClient : ISalesOrderProductRuleApiServiceClient
    {
        /// <summary>
        /// Create SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateSalesOrderProductRuleAsync(CreateSalesOrderProductRuleCommand command);

        /// <summary>
        /// Delete SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> DeleteSalesOrderProductRuleAsync(DeleteSalesOrderProductRuleCommand command);

        /// <summary>
        /// Get SalesOrderProductRules matching context
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<SalesOrderProductRule>>> GetMatchingSalesOrderProductRulesAsync(GetMatchingSalesOrderProductRulesRequest request);

        /// <summary>
        /// Get all SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<SalesOrderProductRule>>> GetSalesOrderProductRulesAsync(GetSalesOrderProductRulesRequest request);

        /// <summary>
        /// Update SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateSalesOrderProductRuleAsync(UpdateSalesOrderProductRuleCommand command);
    }

    /// <summary>
    /// Api client sync/async specifications
    /// </summary>
    public interface ISalesOrderProductRuleApiServiceClient
    {
        /// <summary>
        /// Create SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateSalesOrderProductRule(CreateSalesOrderProductRuleCommand command);

        /// <summary>
        /// Delete SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> DeleteSalesOrderProductRule(DeleteSalesOrderProductRuleCommand command);

        /// <summary>
        /// Get SalesOrderProductRules matching context
        /// </summary>
        [MustUseReturnValue]
        Response<IReadOnlyList<SalesOrderProductRule>> GetMatchingSalesOrderProductRules(GetMatchingSalesOrderProductRulesRequest request);

        /// <summary>
        /// Get all SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Response<IList<SalesOrderProductRule>> GetSalesOrderProductRules(GetSalesOrderProductRulesRequest request);

        /// <summary>
        /// Update SalesOrderProductRule
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateSalesOrderProductRule(UpdateSalesOrderProductRuleCommand command);
    }
}
