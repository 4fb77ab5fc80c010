/*
 * Command adding an item to a purchase delivery by barcode; the barcode and delivery id are
 * required, and the organizational unit is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddPurchaseDeliveryItemByBarcodeCommand : ICommand, IRequest
    {
        public required string Barcode { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required int PurchaseDeliveryId { get; set; }
    }
}
