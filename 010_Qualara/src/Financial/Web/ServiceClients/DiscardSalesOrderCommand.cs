/*
 * Request to discard one sales order by id, with an optional reason text that callers need not
 * set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardSalesOrderCommand : ICommand
{
    public required int SalesOrderId { get; set; }

    public Optional<string> Reason { get; set; }
}
