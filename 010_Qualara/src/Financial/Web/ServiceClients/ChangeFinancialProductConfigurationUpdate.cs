/*
 * Update contract for the FinancialProductConfiguration in this namespace, named in full. It
 * carries only a nullable sales order item state id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class
    ChangeFinancialProductConfigurationUpdate : IModelUpdateContract<Qualara.Financial.Web.ServiceClients.FinancialProductConfiguration>
{
    public Optional<int?> SalesOrderItemStateId { get; set; }
}
