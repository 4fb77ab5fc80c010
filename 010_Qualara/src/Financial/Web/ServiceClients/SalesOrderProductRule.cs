/*
 * Defines a sales order product rule and its five child link lists: products to add, allowed sales
 * order types, task types, trigger products and trigger product categories. Each child row holds
 * its own Id, the owning rule's Id and one required target id. The rule's lists are required and
 * are not created in a constructor, so an initializer must supply each one, even if it is empty.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderProductRule Id={Id}")]
    public class SalesOrderProductRule
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public required string DisplayName { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Three flags sit beside the lists; nothing in this class ties RequiresTaskType to
        /// TaskTypes having entries, or RequiresAssignee to MakesAssigneeOperator.
        /// </summary>
        public bool MakesAssigneeOperator { get; set; }

        public required IList<SalesOrderProductRuleProductToAdd> ProductsToAdd { get; set; }

        public bool RequiresAssignee { get; set; }

        public bool RequiresTaskType { get; set; }

        public required IList<SalesOrderProductRuleSalesOrderType> SalesOrderTypes { get; set; }

        public required IList<SalesOrderProductRuleTaskType> TaskTypes { get; set; }

        public required IList<SalesOrderProductRuleTriggerProductCategory> TriggerProductCategories { get; set; }

        public required IList<SalesOrderProductRuleTriggerProduct> TriggerProducts { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }

    public class SalesOrderProductRuleProductToAdd
    {
        public int Id { get; set; }

        public required int ProductId { get; set; }

        /// <summary>
        /// SalesOrderProductRuleId is not required and stays 0 unless set, unlike the required
        /// ProductId.
        /// </summary>
        public int SalesOrderProductRuleId { get; set; }
    }

    public class SalesOrderProductRuleSalesOrderType
    {
        public int Id { get; set; }

        public int SalesOrderProductRuleId { get; set; }

        public required int SalesOrderTypeId { get; set; }
    }

    public class SalesOrderProductRuleTaskType
    {
        public int Id { get; set; }

        public int SalesOrderProductRuleId { get; set; }

        public required int TaskTypeId { get; set; }
    }

    public class SalesOrderProductRuleTriggerProduct
    {
        public int Id { get; set; }

        public required int ProductId { get; set; }

        public int SalesOrderProductRuleId { get; set; }
    }

    public class SalesOrderProductRuleTriggerProductCategory
    {
        public int Id { get; set; }

        public required int ProductCategoryId { get; set; }

        public int SalesOrderProductRuleId { get; set; }
    }
}
