/*
 * Tracks one stock adjustment requisition for an invoice: its state, error text, an optional
 * delivery id, and creation and update audit records.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseInvoiceStockAdjustmentRequisition Id={Id}")]
public class PurchaseInvoiceStockAdjustmentRequisition {
   public ModificationInfo CreatedInfo { get; set; }
   public string? Error { get; set; }
   public int Id { get; set; }
   public int? PurchaseDeliveryId { get; set; }
   public int PurchaseInvoiceId { get; set; }
   public PurchaseInvoiceStockAdjustmentRequisitionState State { get; set; }
   public ModificationInfo? UpdatedInfo { get; set; }
}
