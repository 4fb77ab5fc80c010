/*
 * Command carrying a required list of sales order groups to invoice.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class BulkInvoiceSalesOrdersCommand : ICommand
{
    public required IList<SalesOrdersToInvoice> SalesOrders { get; set; }
}
