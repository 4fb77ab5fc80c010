/*
 * Command to copy the sales order named by a required id; the operator descriptor may be left out.
 */
using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopySalesOrderCommand :  ICommand
    {

        public Optional<OperatorDescriptor> Operator { get; set; }

        public required int SalesOrderId { get; set; }
    }
}
