/*
 * Model update for a SalesOrder whose only member, the required OperatorUserId, picks the operator
 * user.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderOperatorUpdate : IModelUpdateContract<SalesOrder>
    {
        public required int OperatorUserId { get; set; }
    }
}
