/*
 * Describes one file attached to an actor: its title, file name, MIME type, the media item id and
 * audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorAttachment Id={Id}")]
public class ActorAttachment
{
  public int ActorId { get; set; }
  /// <summary>
  /// Both the AttachmentType object and the nullable AttachmentTypeId are carried, and nothing here
  /// keeps the two in agreement.
  /// </summary>
  public ActorAttachmentType AttachmentType { get; set; }
  public int? AttachmentTypeId { get; set; }
  public ModificationInfo CreatedInfo { get; set; }
  public string FileName { get; set; }
  public int Id { get; set; }
  public int MediaItemId { get; set; }
  public string MimeType { get; set; }
  public string Title { get; set; }
  public ModificationInfo UpdatedInfo { get; set; }
}
