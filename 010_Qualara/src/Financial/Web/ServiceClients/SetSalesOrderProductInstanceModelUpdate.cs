/*
 * Model update for a SalesOrder that holds one required SalesProductInstanceReference naming the
 * product instance to set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderProductInstanceModelUpdate : IModelUpdateContract<SalesOrder>
    {
        public required SalesProductInstanceReference ProductInstance { get; set; }
    }
}
