/*
 * Command carrying the required invoice id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairInvoiceAccountingDataCommand : ICommand
{
    public required int InvoiceId { get; set; }
}
