/*
 * Command to copy the quote named by a required id. Neither the operator nor the AsRevision flag
 * has to be set.
 */
using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopySalesOrderQuoteCommand :  ICommand
    {

        public Optional<bool> AsRevision { get; set; }

        public Optional<OperatorDescriptor> Operator { get; set; }

        public required int QuoteId { get; set; }
    }
}
