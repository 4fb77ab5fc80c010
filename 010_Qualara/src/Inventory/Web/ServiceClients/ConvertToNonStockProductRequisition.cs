/*
 * Record of a background requisition to convert a product to non-stock, tracking its work-queue
 * state, error text and creation, update and conversion times; the debugger shows Id.
 */
using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("ConvertToNonStockProductRequisition Id={Id}")]
    public class ConvertToNonStockProductRequisition
    {
        public DateTimeOffset ConversionDate { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string Error { get; set; }
        public int Id { get; set; }
        public int ProductId { get; set; }
        public Qualara.Core.Contract.WorkQueues.BackgroundWorkerRequisitionState State { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
    }
}
