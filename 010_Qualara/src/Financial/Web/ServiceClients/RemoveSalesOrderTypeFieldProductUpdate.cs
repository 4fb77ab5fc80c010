/*
 * Carries a required Guid as an update contract that targets SalesOrderTypeField, not
 * SalesOrderType.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSalesOrderTypeFieldProductUpdate : IModelUpdateContract<SalesOrderTypeField>
{
    public required Guid Uuid { get; set; }
}
