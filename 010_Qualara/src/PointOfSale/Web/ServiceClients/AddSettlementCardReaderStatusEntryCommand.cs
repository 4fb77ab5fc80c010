/*
 * Command that appends a card reader status text to the settlement with the given id.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSettlementCardReaderStatusEntryCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required int SettlementId { get; set; }
        public required string StatusText { get; set; }
    }
}
