/*
 * Records one delivery against an invoice item: its date, its quantity and a creation audit
 * record.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseInvoiceItemDelivery Id={Id}")]
public class PurchaseInvoiceItemDelivery {
   public ModificationInfo CreatedInfo { get; set; }
   public DateTimeOffset DeliveryDate { get; set; }
   public int Id { get; set; }
   public decimal Quantity { get; set; }
}
