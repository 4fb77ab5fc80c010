/*
 * Partial update of a sales order product rule: its name, trigger products and product categories,
 * the sales order types and task types it covers, the products it adds, and flags for requiring an
 * assignee or task type and for making the assignee the operator. Every id list is wrapped as
 * Optional<IList<int>>.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeSalesOrderProductRuleModelUpdate : IModelUpdateContract<SalesOrderProductRule>
{
    public Optional<string> DisplayName { get; set; }

    public Optional<bool> MakesAssigneeOperator { get; set; }

    public Optional<IList<int>> ProductToAddIds { get; set; }

    public Optional<bool> RequiresAssignee { get; set; }

    public Optional<bool> RequiresTaskType { get; set; }

    public Optional<IList<int>> SalesOrderTypeIds { get; set; }

    public Optional<IList<int>> TaskTypeIds { get; set; }

    public Optional<IList<int>> TriggerProductCategoryIds { get; set; }

    public Optional<IList<int>> TriggerProductIds { get; set; }
}
