/*
 * Result-less command setting a card reader operation's status, both given as required strings.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateCardReaderOperationStatusCommand : ICommand
    {
        public required string OperationId { get; set; }

        public required string Status { get; set; }
    }
}
