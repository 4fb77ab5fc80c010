/*
 * Command to create an invoice from the sales order named by a required id; the operator is
 * optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateInvoiceBasedOnSalesOrderCommand :  ICommand
    {

        public Optional<OperatorDescriptor> Operator { get; set; }

        public required int SalesOrderId { get; set; }
    }
}
