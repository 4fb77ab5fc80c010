using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Message emitted when a data merge operaiton concerning an actor has been started.
/// </summary>
public class ActorMergeMessage : IMessage
{
  /// <summary>
  /// Same members as the completion message, without Description, TableName and
  /// UpdatedIdsDescription.
  /// </summary>
  public DateTimeOffset CreatedAt { get; set; }
  public int CreatedByUserId { get; set; }
  public string EventType { get; set; }
  public int FromId { get; set; }
  public int MergeOperationId { get; set; }
  public string SenderModule { get; set; }
  public int SerializedMessageId { get; set; }
  public TenantDescriptor Tenant { get; set; }
  public int ToId { get; set; }
}
