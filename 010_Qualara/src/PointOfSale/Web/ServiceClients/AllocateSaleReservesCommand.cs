/*
 * Command to reserve stock for one sale from a list of sources. The list is required, but an empty
 * list still satisfies the required modifier.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AllocateSaleReservesCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required int SaleId { get; set; }
        public required IList<AllocateSaleReserveSource> Sources { get; set; }
    }
}
