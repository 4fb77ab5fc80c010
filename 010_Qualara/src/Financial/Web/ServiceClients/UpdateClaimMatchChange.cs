/*
 * One claim match change giving claim id, purchase invoice item id and quantity, all required.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateClaimMatchChange : IClaimMatchChange
    {
        public required int ClaimId { get; set; }
        public required int PurchaseInvoiceItemId { get; set; }
        public required decimal Quantity { get; set; }
    }
}
