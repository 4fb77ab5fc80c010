/*
 * Plain data holder for one entry of a bulk email send operation. It is tied to its parent through
 * BulkSendEmailsOperationId and carries a result kind, an optional error message and created and
 * updated audit stamps.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Describes a bulk send email operation item.
/// </summary>
[DebuggerDisplay("BulkSendEmailOperationItem Id={Id}")]
public class BulkSendEmailOperationItem
{
  public int BulkSendEmailsOperationId { get; set; }
  public ModificationInfo CreatedInfo { get; set; }
  public string? ErrorMessage { get; set; }
  public int Id { get; set; }
  public string? RecipientsInfo { get; set; }
  public SendEmailKind ResultKind { get; set; }
  public Guid UniqueId { get; set; }
  public ModificationInfo UpdatedInfo { get; set; }
}
