/*
 * Result-less command carrying one required value: the id of the sale.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettleSaleReservesCommand : ICommand
    {
        public required int SaleId { get; set; }
    }
}
