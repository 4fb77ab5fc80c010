/*
 * Command to copy the invoice named by a required id; the operator descriptor need not be set.
 */
using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopyInvoiceCommand :  ICommand
    {
        public required int InvoiceId { get; set; }

        public Optional<OperatorDescriptor> Operator { get; set; }
    }
}
