/*
 * Claim match change tying a purchase invoice item and a sales order item to a claim action code
 * with a decimal quantity; all four are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddClaimMatchChange : IClaimMatchChange
    {
        public required int ClaimActionCodeId { get; set; }
        public required int PurchaseInvoiceItemId { get; set; }
        public required decimal Quantity { get; set; }
        public required int SalesOrderItemId { get; set; }
    }
}
