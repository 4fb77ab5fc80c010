/*
 * Refers to a product instance draft, with its own id and creation time.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseInvoiceProductInstanceDraftReference Id={Id}")]
public class PurchaseInvoiceProductInstanceDraftReference {
   public DateTimeOffset CreatedAt { get; set; }
   public int Id { get; set; }
   public PurchaseProductInstanceDraft? InstanceDraft { get; set; }
}
