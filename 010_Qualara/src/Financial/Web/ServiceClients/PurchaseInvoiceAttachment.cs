/*
 * Describes one file attached to a purchase invoice: its media item, file name, MIME type and
 * title, its attachment type, its export info, and audit records for creation and update.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseInvoiceAttachment Id={Id}")]
public class PurchaseInvoiceAttachment {
   public ModificationInfo CreatedInfo { get; set; }
   public FinancialExportAttachmentToEconomicInfo? ExportToEconomicInfo { get; set; }
   public string FileName { get; set; }
   /// <summary>
   /// The type object and its id are both nullable and set separately; nothing in this class keeps
   /// them consistent.
   /// </summary>
   public FinancialAttachmentType? FinancialAttachmentType { get; set; }
   public int? FinancialAttachmentTypeId { get; set; }
   public int Id { get; set; }
   public bool IsNotRemovable { get; set; }
   public int MediaItemId { get; set; }
   public string? MimeType { get; set; }
   public int PurchaseInvoiceId { get; set; }
   public string? Title { get; set; }
   /// <summary>
   /// Nullable, unlike CreatedInfo.
   /// </summary>
   public ModificationInfo? UpdatedInfo { get; set; }
}
