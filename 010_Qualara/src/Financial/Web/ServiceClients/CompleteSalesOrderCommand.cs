/*
 * Command to complete the sales order named by a required id; the operator descriptor may be left
 * out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompleteSalesOrderCommand :  ICommand
    {

        public required int SalesOrderId { get; set; }

        public Optional<OperatorDescriptor> Operator { get; set; }
    }
}
