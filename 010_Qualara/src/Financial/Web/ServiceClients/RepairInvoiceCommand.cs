/*
 * Command with a required invoice id plus a required InvoicePartsToRepair value choosing the
 * parts.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairInvoiceCommand : ICommand
{
    public required int InvoiceId { get; set; }
    public required InvoicePartsToRepair PartsToRepair { get; set; }
}
