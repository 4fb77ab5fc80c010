/*
 * Carries a required SalesOrderEditLayoutKind as an update contract against the SalesOrderType
 * model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSalesOrderTypeLayoutUpdate : IModelUpdateContract<SalesOrderType>
{
    public required SalesOrderEditLayoutKind Kind { get; set; }
}
