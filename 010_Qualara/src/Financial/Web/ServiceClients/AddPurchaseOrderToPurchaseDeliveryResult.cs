/*
 * Result with a code, an id and a purchase order state; the debugger view shows only Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"CreateResult: Id={Id}")]
    public class AddPurchaseOrderToPurchaseDeliveryResult
    {
        public AddPurchaseOrderToPurchaseDeliveryResultCode Code { get; set; }
        public int Id { get; set; }
        public PurchaseOrderState InvalidState { get; set; }
    }
}
