/*
 * Request to discard one sales order quote, identified by its id, declaring Unit as the type of
 * its result.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardSalesOrderQuoteCommand : ICommandWithResult<Unit>
{
    public required int SalesOrderQuoteId { get; set; }
}
