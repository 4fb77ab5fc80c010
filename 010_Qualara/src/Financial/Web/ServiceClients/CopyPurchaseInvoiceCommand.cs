/*
 * Command to copy the purchase invoice named by a required id; the operator may be left out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopyPurchaseInvoiceCommand :  ICommand
    {

        public Optional<OperatorDescriptor> Operator { get; set; }

        public required int PurchaseInvoiceId { get; set; }
    }
}
