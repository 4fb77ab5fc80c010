/*
 * Command to allocate stock reserves and return reserves for one sale in a single call. Both
 * source lists are Optional, and the reason kind is required.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AllocateSaleReservesAndReturnReservesCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public Optional<IList<AllocateSaleReserveSource>> AllocateReserveSources { get; set; }
        public Optional<IList<AllocateSaleReturnReserveSource>> AllocateReturnReserveSources { get; set; }
        public required SaleReservationReasonKind ReasonKind { get; set; }
        public required int SaleId { get; set; }
    }
}
